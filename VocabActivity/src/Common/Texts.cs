/*
 * Creates one shared Localization object on first access, initialised with "StudyLocalization" and
 * the application folder, and lets callers switch its culture. It also joins string arrays into a
 * readable list.
 */
using StudentLocalization;
using System.Windows.Forms;

namespace VocabActivity.Common
{
    public class Texts
    {
        static Localization loc;
        public static Localization Localization {
            get {
                if (loc == null)
                {
                    loc = new Localization();
                    loc.Init("StudyLocalization", Application.StartupPath);
                }
                return loc;
            }
        }

        public static void SetCulture(string c)
        {

            Localization.Culture = c;


        }

        internal static string ArrayToStringList(string[] p)
        {
            // A null or empty array gives an empty string, and {"a","b"} gives "a, b".
            string x = "";
            if (p != null) {
                for (int i = 0; i < p.Length; i++)
                {
                    x += p[i];
                    if (i != p.Length - 1)
                        x += ", ";
                }
            }
            return x;
        }
    }
}
