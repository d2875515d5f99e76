using System.Runtime.InteropServices;

namespace Input
{
    // The user32 SendInput structures: ScreenView queues the viewer's mouse and keyboard as INPUT,
    // and the Server replays them. type 0 is a mouse input, 1 a keyboard input; ScreenView's own
    // events use 3 + their code.

    [StructLayout(LayoutKind.Explicit)]
    public struct INPUT
    {
        [FieldOffset(0)] public int type;
        [FieldOffset(4)] public MOUSEINPUT mi;
        [FieldOffset(4)] public KEYBDINPUT ki;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct MOUSEINPUT
    {
        public int dx;
        public int dy;
        public int mouseData;
        public int dwFlags;
        public int time;
        public int dwExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct KEYBDINPUT
    {
        public ushort wVk;
        public ushort wScan;
        public int dwFlags;
        public int time;
        public int dwExtraInfo;
    }
}
