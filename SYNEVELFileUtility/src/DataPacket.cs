using System;

namespace SYNEVEL.FileUtility
{ 
	/// <summary>
	/// A class to hold data read or to send...
	/// On the wire a packet is its file position and its payload length (an int each) and then
	/// the payload: one datagram when multicast, one after another on the TCP link.
	/// </summary>
	internal class DataPacket
	{
		public const int HeaderSize = 8;

		/// <summary>
		/// Only the first Length bytes are valid; Position is the offset in the file.
		/// A packet to send holds its wire form; a packet read holds the payload only.
		/// </summary>
		public byte[] Data;
		public int Length;
		public int Position;

		/// <summary>
		/// The packet to send for the first a_Length bytes of a_Buffer, read at a_Position.
		/// </summary>
		public DataPacket(byte[] a_Buffer, int a_Length, int a_Position)
		{
			Data = new byte[HeaderSize + a_Length];
			Buffer.BlockCopy(BitConverter.GetBytes(a_Position), 0, Data, 0, 4);
			Buffer.BlockCopy(BitConverter.GetBytes(a_Length), 0, Data, 4, 4);
			Buffer.BlockCopy(a_Buffer, 0, Data, HeaderSize, a_Length);
			Length = Data.Length;
			Position = a_Position;
		}

		private DataPacket()
		{
		}

		/// <summary>
		/// The packet that starts at a_Offset of the a_Count bytes read, or null while they do not
		/// hold all of it yet.
		/// </summary>
		public static DataPacket Read(byte[] a_Data, int a_Offset, int a_Count)
		{
			if (a_Count < HeaderSize)
				return null;
			int length = BitConverter.ToInt32(a_Data, a_Offset + 4);
			if (length < 0 || length > a_Data.Length - HeaderSize)
				throw new System.IO.InvalidDataException("Bad data packet length " + length);
			if (a_Count < HeaderSize + length)
				return null;
			DataPacket packet = new DataPacket();
			packet.Position = BitConverter.ToInt32(a_Data, a_Offset);
			packet.Length = length;
			packet.Data = new byte[length];
			Buffer.BlockCopy(a_Data, a_Offset + HeaderSize, packet.Data, 0, length);
			return packet;
		}
	}
}
