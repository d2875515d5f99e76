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
}
