/*
 * Serializable answers from one student for the test with the given Id. As with TestInfo, two
 * results are equal when their ids match. Words is left null by the constructor.
 */
using System;
using System.Collections.Generic;

namespace VocabActivity.Common
{
    [Serializable()]
    public class TestResult
    {
        public int Id;
        public string StudentName;
        public List<TestEntry> Words;

        public TestResult(int id)
        {
            Id = id;
        }
        public override bool Equals(object obj)
        {
            return obj.GetHashCode() == GetHashCode();
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
