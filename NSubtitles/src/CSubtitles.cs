using System.Collections;
using System.Collections.Generic;

namespace NSubtitles
{
    /// <summary>
    /// One subtitle: the text (RTF) shown from iStart to iEnd, in ms of the media time.
    /// </summary>
    public class CSubtitle
    {
        public long iStart;
        public long iEnd;
        public string iText;

        public CSubtitle(long aStart, long aEnd, string aText)
        {
            iStart = aStart;
            iEnd = aEnd;
            iText = aText;
        }
    }

    /// <summary>
    /// The subtitles of a subtitle annotation, in the order they were added.
    /// </summary>
    public class CSubtitles : IEnumerable<CSubtitle>
    {
        private readonly List<CSubtitle> subtitles = new List<CSubtitle>();

        public void Add(long aStart, long aEnd, string aText)
        {
            subtitles.Add(new CSubtitle(aStart, aEnd, aText));
        }

        public int Count
        {
            get { return subtitles.Count; }
        }

        public IEnumerator<CSubtitle> GetEnumerator()
        {
            return subtitles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
