/*
 * Converts objects to and from BinaryFormatter bytes. The stream overloads work at the caller's
 * current MemoryStream position, leave the stream open and advance it, so several objects can be
 * written or read one after another. The array overloads create and dispose their own stream.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace VocabActivity.Common
{
    class BinarySerialization
    {
        public static long SerializeObject(MemoryStream mem, object o)
        {
            // The returned length is the number of bytes written from the entry position. For
            // example, a position of 100 before and 340 after gives 240.
            long start = mem.Position;
            BinaryFormatter b = new BinaryFormatter();
            b.Serialize(mem, o);

            return mem.Position - start;
        }

        public static object DeserializeObject(MemoryStream mem)
        {
            BinaryFormatter b = new BinaryFormatter();

            // Reads one object starting at the stream's current position and leaves the position
            // just after it.
            object obj = b.Deserialize(mem);
            return obj;
        }

        public static byte[] SerializeObject(object o)
        {
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream mem = new MemoryStream();
            b.Serialize(mem, o);
            // GetBuffer returns the whole internal array, which can be longer than the data
            // written, so only the first Position bytes are copied below.
            byte[] buffer = mem.GetBuffer();
            long ende = mem.Position;

            byte[] r = new byte[ende];
            mem.Close();
            mem.Dispose();

            // The local reference to the buffer array stays valid after Dispose, so copying after
            // the stream is closed still works.
            System.Buffer.BlockCopy(buffer, 0, r, 0, (int)ende);
            
            return r;
        }

        public static object DeserializeObject(byte[] data)
        {
            BinaryFormatter b = new BinaryFormatter();
            MemoryStream mem = new MemoryStream(data);

            object obj = b.Deserialize(mem);
            mem.Close();
            mem.Dispose();
            return obj;
        }
    }
}
