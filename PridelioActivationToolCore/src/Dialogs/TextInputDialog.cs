using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pridelio.ActivationTool
{
    /// <summary>
    /// Asks for one line of text; OK hands the text to its callback, Cancel calls the other one.
    /// </summary>
    internal class TextInputDialog : Form
    {
        private readonly TextBox input;

        private TextInputDialog(string message, bool isPassword)
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 130);
            input = new TextBox { Location = new Point(12, 60), Width = 336, UseSystemPasswordChar = isPassword };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, 95) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, 95) };
            Controls.AddRange(new Control[] { new Label { Text = message, Location = new Point(12, 12), Size = new Size(336, 44) }, input, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        internal static void RequestText(IWin32Window owner, string message, bool isPassword, Action<string> onOk, Action<DialogResult> onCancel)
        {
            using (TextInputDialog dialog = new TextInputDialog(message, isPassword))
            {
                DialogResult result = dialog.ShowDialog(owner);
                if (result == DialogResult.OK)
                    onOk(dialog.input.Text);
                else if (onCancel != null)
                    onCancel(result);
            }
        }
    }
}
