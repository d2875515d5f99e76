using System;
using System.IO;

namespace Roundabout.Util
{
	/// <summary>
	/// The bus's messages between members and the server. Each travels as one frame.
	/// </summary>
	internal enum MessageType : byte
	{
		Join = 1,		// member -> server: user name, computer name, custom info
		Welcome,		// server -> member: the member's own IClient
		Left,			// server -> members: the IClient that left
		ToClient,		// member -> server: id, extension, data
		ToGroup,		// member -> server: group, extension, data
		ToServer,		// member -> server: extension, data
		Data,			// server -> member: sender IClient, extension, data
		FinderQuery,	// Finder -> server (UDP): nothing more
		FinderReply		// server -> Finder (UDP): server name, port
	}

	/// <summary>
	/// Frames on a TCP stream: a 4-byte little-endian length, then that many bytes.
	/// </summary>
	public static class Wire
	{
		public static void WriteFrame(Stream a_Stream, byte[] a_pFrame)
		{
			a_Stream.Write(BitConverter.GetBytes(a_pFrame.Length), 0, 4);
			a_Stream.Write(a_pFrame, 0, a_pFrame.Length);
			a_Stream.Flush();
		}

		/// <summary>
		/// The next frame, or null when the stream has ended.
		/// </summary>
		public static byte[] ReadFrame(Stream a_Stream)
		{
			byte[] pLength = ReadExactly(a_Stream, 4);
			if (pLength == null)
				return null;
			int iLength = BitConverter.ToInt32(pLength, 0);
			if (iLength < 0)
				throw new InvalidDataException("Bad frame length");
			return ReadExactly(a_Stream, iLength);
		}

		private static byte[] ReadExactly(Stream a_Stream, int a_iCount)
		{
			byte[] pData = new byte[a_iCount];
			int iRead = 0;
			while (iRead < a_iCount)
			{
				int n = a_Stream.Read(pData, iRead, a_iCount - iRead);
				if (n <= 0)
					return null;
				iRead += n;
			}
			return pData;
		}

		/// <summary>
		/// A message: its type, then what a_Body writes.
		/// </summary>
		internal static byte[] Message(MessageType a_Type, Action<BinaryWriter> a_Body)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(ms);
			writer.Write((byte)a_Type);
			if (a_Body != null)
				a_Body(writer);
			writer.Flush();
			return ms.ToArray();
		}

		internal static void WriteData(BinaryWriter a_Writer, byte[] a_pData, int a_iLength)
		{
			a_Writer.Write(a_iLength);
			a_Writer.Write(a_pData, 0, a_iLength);
		}

		internal static byte[] ReadData(BinaryReader a_Reader)
		{
			return a_Reader.ReadBytes(a_Reader.ReadInt32());
		}
	}
}
