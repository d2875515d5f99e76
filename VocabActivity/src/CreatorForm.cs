using System.Windows.Forms;

namespace VocabActivity
{
    /// <summary>
    /// The tutor's test editor. Only its id counter is used here: every test loaded by Storing
    /// takes the next id, so two tests started in one session never share an id (the teacher
    /// and the students match tests and results by it).
    /// </summary>
    public class CreatorForm : Form
    {
        public static int id = 0;
    }
}
