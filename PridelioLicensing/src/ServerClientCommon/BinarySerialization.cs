/*
 * Converts an object graph to and from a byte array with BinaryFormatter; Deserialize reads back
 * what Serialize wrote.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace Pridelio.Licensing.ServerClientCommon
{
	class BinarySerialization
	{
		public static Byte[] Serialize(Object o)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			formatter.Serialize(stream, o);
			// GetBuffer returns the whole internal buffer, which can be longer than what was
			// written, so only Position bytes are copied.
			Byte[] data = stream.GetBuffer();
			long len = stream.Position;
			Byte[] packet = new Byte[len];
			stream.Close();
			stream.Dispose();

			Buffer.BlockCopy(data, 0, packet, 0, (int)len);
			return packet;
		}

		public static Object Deserialize(Byte[] data)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream(data);
			Object deserializedObject = formatter.Deserialize(stream);
			stream.Close();
			stream.Dispose();

			return deserializedObject;
		}
	}
}
