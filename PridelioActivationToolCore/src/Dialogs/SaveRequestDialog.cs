using System;
using System.Windows.Forms;

namespace Pridelio.ActivationTool
{
    /// <summary>
    /// Tells the user that a request file is to be saved: OK goes on to choose the folder, Cancel
    /// gives up.
    /// </summary>
    internal static class SaveRequestDialog
    {
        internal static void Show(IWin32Window owner, string message, Action<DialogResult> onSave, Action<DialogResult> onCancel)
        {
            MessageDialog.ShowMessage(owner, message, false, onSave, onCancel, null);
        }
    }
}
