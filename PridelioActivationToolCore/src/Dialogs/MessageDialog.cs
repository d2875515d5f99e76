using System;
using System.Windows.Forms;

namespace Pridelio.ActivationTool
{
    /// <summary>
    /// A modal message with OK (and Cancel unless okOnly); the choice goes to its callback.
    /// </summary>
    internal static class MessageDialog
    {
        internal static void ShowMessage(IWin32Window owner, string message, bool okOnly, Action<DialogResult> onOk, Action<DialogResult> onCancel, string caption)
        {
            DialogResult result = MessageBox.Show(owner, message, caption ?? Application.ProductName,
                okOnly ? MessageBoxButtons.OK : MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            Action<DialogResult> callback = result == DialogResult.OK ? onOk : onCancel;
            if (callback != null)
                callback(result);
        }
    }
}
