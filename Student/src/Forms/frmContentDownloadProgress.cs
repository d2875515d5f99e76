/*
 * Small borderless form showing a download label and progress bar.
 */
using System.Windows.Forms;

namespace StudentApplication.Forms {
    public partial class frmContentDownloadProgress : Form {
        public frmContentDownloadProgress() {
            InitializeComponent();
        }
    }
}
