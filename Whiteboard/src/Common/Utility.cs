using System;

namespace Whiteboard.Common
{
    public class Utility
    {
        private Utility()
        {
        }

        /// <summary>
        /// Length of a chunk's header: the marker followed by the delimiter.
        /// </summary>
        public static int GetHeaderLength(byte[] marker)
        {
            return marker.Length + Constants.WBDELIM.Length;
        }

        /// <summary>
        /// The byte count of a message such as "_|_OBJECTSAVAILABLE=1234" (the number after '='),
        /// or 0 when it has none.
        /// </summary>
        public static int ParseUpcomingByteSize(string message)
        {
            int result = 0;
            int index = message.IndexOf('=');
            if(index >= 0)
            {
                int.TryParse(message.Substring(index + 1).Trim(), out result);
            }
            return result;
        }
    }
}
