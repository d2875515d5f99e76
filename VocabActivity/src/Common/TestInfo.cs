/*
 * Serializable description of a test: title, instructions, time limit, word list, and how many
 * words to draw at random. Equality and the hash code depend on Id alone, so list lookups find a
 * test by its id whatever its content.
 */
using System;
using System.Collections.Generic;

namespace VocabActivity.Common
{
    [Serializable()]
    public class TestInfo
    {
        public int Id;
        public string Name;
        public string Instructions;
        public List<TestEntry> Words;
        public TimeSpan Time;
        public int Random;

        public TestInfo(int id)
        {
            Id = id;
            Words = new List<TestEntry>();
            // Time starts at Zero here, while the text loader sets it to MinValue.
            Time = TimeSpan.Zero;
            Random = 0;
        }

        public TestInfo(TestInfo copy)
        {
            Id = copy.Id;
            Name = copy.Name;
            Instructions = copy.Instructions;
            Random = copy.Random;
            Time = copy.Time;
            // Copies the list but not the entries, so removing words from the copy leaves the
            // original list intact.
            Words = new List<TestEntry>(copy.Words);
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
