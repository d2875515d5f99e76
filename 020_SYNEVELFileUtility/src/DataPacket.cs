namespace SYNEVEL.FileUtility
{ 
	/// <summary>
	/// A class to hold data read or to send...
	/// </summary>
	internal class DataPacket
	{
		/// <summary>
		/// Only the first Length bytes are valid; Position is the offset in the file.
		/// </summary>
		public byte[] Data;
		public int Length;
		public int Position;
	}
}
