/*
 * Holds one exercise's progress as read by LessonInfo: its title, score, total score and numeric
 * status. All values are set once in the constructor and are read-only afterwards.
 */
namespace ContentWindow2
{
    public class ExerciseInfo
    {
        private string title;
        private int score;
        private int totalscore;
        private int status;
        public string Title
        {
            get { return title; }
        }
        public int Score
        {
            get { return score; }
        }
        public int TotalScore
        {
            get { return totalscore; }
        }

        /// <summary>
        /// The raw integer from the XML. ExerciseStatus names 0, 1 and 2, but other values are kept
        /// as they are.
        /// </summary>
        public int Status
        {
            get { return status; }
        }

        public ExerciseInfo(string title, int score, int totalscore, int status)
        {
            this.title = title;
            this.score = score;
            this.totalscore = totalscore;
            this.status = status;
        }
    }
}
