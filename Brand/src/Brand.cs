using System.Drawing;
using BitmapsStudy;

namespace Brand
{
    /// <summary>
    /// Which brand information the installation carries. none: no extra brand information.
    /// </summary>
    public enum BrandType
    {
        none,
        Dsll,
        Brand3,
    }

    /// <summary>
    /// The brand of the student program: its names, where its settings live, its colours, and
    /// (per instance) its images. The names are the ones the program uses elsewhere: the
    /// "Study Student" captions, SOFTWARE\Pridelio\Study\Student\Settings and Student.Settings.
    /// </summary>
    public class Brand
    {
        /// <summary>
        /// The student program's licence modes; each one is shown with the default edition's
        /// images.
        /// </summary>
        public enum AppType { StudyStudentNone, StudyStudentTutor, StudyStudentClassroom, StudyStudentSolo };

        public static readonly string ApplicationName = "Study Student";
        public static readonly string BrandName = "Pridelio";
        public static readonly string FamilyName = "Study";
        public static readonly BrandType BrandId = BrandType.none;
        public static readonly string DefaultCulture = "en-US";

        /// <summary>
        /// The /POSTFIX= value of this instance, set by the program at start.
        /// </summary>
        public static string PostFix;

        public static readonly string LicenseInstanceName = "Student";
        public static readonly string FileAssociateName = "StudyStudent";

        /// <summary>
        /// RegistryMainPath + "\" + RegistrySubPath is RegistryFullPath.
        /// </summary>
        public static readonly string RegistryMainPath = "SOFTWARE\\Pridelio\\Study\\Student";
        public static readonly string RegistrySubPath = "Settings";
        public static readonly string RegistryFullPath = RegistryMainPath + "\\" + RegistrySubPath;

        /// <summary>
        /// The data file is CommonApplicationData\ApplicationDataPath\Start[_postfix]End.
        /// </summary>
        public static readonly string ApplicationDataPath = "Pridelio\\Study";
        public static readonly string ApplicationDataFileNameStart = "Student";
        public static readonly string ApplicationDataFileNameEnd = ".Settings";

        public static readonly Color ColorMenuTextBackground = Color.Transparent;
        public static readonly Color ColorActiveTextBackground = Color.Transparent;
        public static readonly Color ColorInActiveTextBackground = Color.Transparent;

        private BrandBitmapCollection bitmaps;

        public Brand(AppType type)
        {
            bitmaps = new BrandBitmapCollection(Study.AppType.Default);
        }

        /// <summary>
        /// The brand's image of the given kind, or null when it has none.
        /// </summary>
        public Image GetObject(BrandPropertyType index)
        {
            return bitmaps.GetObject(index);
        }
    }
}
