/*
 * One vocabulary item: the prompt word, its accepted answers, the answer given, and a flag set by
 * the teacher.
 */
using System;

namespace VocabActivity.Common
{
    [Serializable()]
    public class TestEntry
    {
        public int id;
        public string Vocab; //eng
        public string[] Answers; //"Polster","Sessel"
        public string Answer; //input
        public bool TeacherMarked;
    }
}
