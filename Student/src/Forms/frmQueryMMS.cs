using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using StudentLocalization;

namespace StudentApplication.Forms
{
    public partial class frmQueryMMS : Form
    {
        private Localization LOCAL = new Localization();

        /// <summary>
        /// Setting the culture reloads every caption at once, so it can change the texts even after
        /// the form is shown.
        /// </summary>
        public string Culture
        {
            set
            {
                LOCAL.Culture = value;
                LoadLocalizationTexts();
            }
        }

        public string Address
        {
            get { return textBoxMMSAddress.Text.Trim(); }
        }

        public frmQueryMMS(string strCulture)
        {
            InitializeComponent();
            // Init has to run before the Culture assignment below, because that assignment loads
            // the texts.
            LOCAL.Init("StudyLocalization", Application.StartupPath);
            Culture = strCulture;
        }

        private void LoadLocalizationTexts()
        {
            Text = LOCAL.GetString("MMSQUERY_TITLE", "Open MMS Stream...");
            labelMMSAddress.Text = LOCAL.GetString("MMSQUERY_ADDRESSLABEL", "MMS stream address");
            buttonOk.Text = LOCAL.GetString("aboutOkText", "&OK");
            buttonCancel.Text = LOCAL.GetString("mwCancelButtonText", "&Cancel");
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (!textBoxMMSAddress.Text.Trim().ToLowerInvariant().StartsWith(@"mms://"))
            {
                MessageBox.Show(LOCAL.GetString("",
                    "Only MMS streams are accepted. Please, provide a link that starts with \"mms://\" prefix"), LOCAL.GetString("MMSQUERY_TITLE", "Open MMS Stream..."), MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                textBoxMMSAddress.Focus();
                textBoxMMSAddress.SelectAll();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
