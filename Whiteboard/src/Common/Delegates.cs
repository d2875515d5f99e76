namespace Whiteboard.Common
{
    /// <summary>A change of the board (a DrawControl command list) to send to the others.</summary>
    public delegate void ClientSendData(System.Collections.ArrayList message);
    /// <summary>A shape added to the board, to send to the others.</summary>
    public delegate void ClientSendObject(object graph);
    public delegate void ClientSendMessageString(string msg);
    /// <summary>The window asks for the culture it should show.</summary>
    public delegate void ClientSendCurrentCulture();
    /// <summary>The window asks to be closed.</summary>
    public delegate void ClientSendClose();
    /// <summary>The window asks whether background images are fitted to its size.</summary>
    public delegate void ClientSendFitToScreen();
    /// <summary>The window asks whether clipboard pictures are pasted automatically.</summary>
    public delegate void ClientSendAutoPaste();
}
