using System.Windows.Forms;
using Microsoft.Win32;

namespace BitmapBmpLibraryControl
{
    public partial class BitmapBmpControl : UserControl
    {
        /// <summary>
        /// Editions numbered from 0 in listed order, so reordering changes their values.
        /// </summary>
        public enum AppType
        {
            Default,	
            Primary,	
            BellavexVoiceAssist,	
            CyreTec,	
        }	
    }
}
