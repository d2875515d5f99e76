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
            // The student application picks one of these by its product id. GetImage has no
            // case of its own for them, so they get the same pictures as Default.
            StudyStudentTutor,
            StudyStudentClassroom,
            StudyStudentSolo,
            StudyStudentNone,
        }	
    }
}
