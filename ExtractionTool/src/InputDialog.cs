using System.Windows.Forms;
using System.Resources;
using NCommon;

/// <summary> 
/// InputDialog class shows progress
/// </summary>
public sealed partial class InputDialog : System.Windows.Forms.Form
{
    /// <summary>
    /// Handlers take no arguments; the dialog calls them on Cancel.
    /// </summary>
    public delegate void TickHandler();

    /// <summary>
    /// Shows the Cancel button, whose click hands on to the callback (pausing the recording).
    /// </summary>
    public void SetPauseCallback(TickHandler callback)
    {
        AddTickHandler(callback);
        buttonCancel.Visible = true;
    }

    /// <summary>
    /// The time the dialog has been open, in milliseconds.
    /// </summary>
    public int GetDuration()
    {
        return GetDelayMilliseconds();
    }
}
