namespace Whiteboard.Common
{
    /// <summary>
    /// Markers of the whiteboard's data packets and the place of its settings.
    /// A chunk of split data starts with its marker and WBDELIM: CLDAT for data that a client
    /// sends, WBDAT for the whole board sent to a client that joins (between _|_SENDALL_START and
    /// _|_SENDALL_END).
    /// </summary>
    public class Constants
    {
        public static readonly byte[] CLDAT = System.Text.Encoding.ASCII.GetBytes("CLDAT");
        public static readonly byte[] WBDAT = System.Text.Encoding.ASCII.GetBytes("WBDAT");
        public static readonly byte[] WBDELIM = System.Text.Encoding.ASCII.GetBytes("_|_");

        /// <summary>
        /// Key under HKCU/HKLM that holds the window placement and the culture.
        /// </summary>
        public const string REG_REGISTRYPATH = "Software\\Pridelio\\Study\\Whiteboard";

        private Constants()
        {
        }
    }
}
