using System.Drawing;
using System.Windows.Forms;

namespace Pridelio.ActivationTool
{
    /// <summary>
    /// A plain message window with an OK button.
    /// </summary>
    internal class CustomMessageBox : Form
    {
        internal CustomMessageBox(string message)
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(360, 120);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(270, 85) };
            Controls.Add(new Label { Text = message, Location = new Point(12, 12), Size = new Size(336, 64) });
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
