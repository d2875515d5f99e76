/*
 * Message record exchanged over the util link, and its wire form. GetBytes serialises the whole
 * object with BinaryFormatter, so Classroom and Destination must hold serialisable objects, and
 * ParseMessage reverses it on the other side; both raise ApplicationException on failure.
 * AddHeader prepends the frame header that ExternalAppUtilConnection.ParseMessage looks for.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Pridelio.ExternalApplicationUtil
{
  [Serializable]
  public class ExternalApplicationUtilMessage
  {
    public ExternalApplicationUtilMessage()
    {
    }

    public byte[] Payload
    {
      get
      {
        return payload;
      }
      set
      {
        payload = value as byte[];
      }
    }

    public int PayloadLength
    {
      get
      {
        if (Payload != null)
        { return Payload.Length; }
        return 0;
      }
    }

    public object Classroom
    {
      get
      {
        return classroom;
      }
      set
      {
        classroom = value;
      }
    }

    public object Destination
    {
      get
      {
        return destination;
      }
      set
      {
        destination = value;
      }
    }

    public int MessageId
    {
      get
      {
        return messageId;
      }
      set
      {
        messageId = value;
      }
    }

    public int UtilId
    {
      get
      {
        return utilId;
      }
      set
      {
        utilId = value;
      }
    }

    public int FromUtilId
    {
      get
      {
        return fromUtilId;
      }
      set
      {
        fromUtilId = value;
      }
    }

    public byte[] GetBytes()
    {
      byte[] returnArray = null;

      try
      {
        MemoryStream ms = new MemoryStream();
        BinaryFormatter bf = new BinaryFormatter();

        bf.Serialize(ms, this);

        // GetBuffer returns the stream's whole internal array, which can be longer than what was
        // written, so it is trimmed to Position. Example: 300 bytes written into a 512-byte buffer
        // give a 300-byte copy.
        returnArray = ms.GetBuffer();

        if (ms.Position < returnArray.Length
          )
        {
          byte[] tempArray = new byte[ms.Position];
          Array.Copy( returnArray, 0, tempArray, 0, ms.Position );
          returnArray = tempArray;
        }

        // The serialised bytes are kept on the object; originalData is NonSerialized, so it is
        // never part of the stream.
        originalData = returnArray;
      }
      catch (SerializationException se)
      {
        throw new ApplicationException( "Message serialization failed.", se
          );
      }
      catch (Exception e)
      {
        throw new ApplicationException( "Message serialization failed.",
          e);
      }

      return returnArray;
    }

    public static ExternalApplicationUtilMessage ParseMessage(
        ref byte[] bytes)
    {
      ExternalApplicationUtilMessage returnMessage = null;

      BinaryFormatter bf = new BinaryFormatter();
      MemoryStream ms = new MemoryStream( bytes );

      try
      {
        ms.Position = 0;
        returnMessage = (ExternalApplicationUtilMessage)bf.Deserialize(
          ms );
      }
      catch (SerializationException se)
      {
        throw new ApplicationException(
          "Message serialization failed.", se
          );
      }
      catch (Exception e)
      {
        throw new ApplicationException( "Message serialization failed.",
          e );
      }

      // originalData refers to the caller's array itself.
      returnMessage.originalData = bytes;

      return returnMessage;
    }

    /// <summary>
    /// Frame layout is '#' (byte 35, the MessageDelimiterChar), then datalen as four BitConverter
    /// bytes in host byte order, then the body. Example: datalen 120 gives 125 bytes. data is read
    /// only when datalen is above 0, so it may be null for an empty body.
    /// </summary>
    public static byte[] AddHeader(byte[] data, int datalen)
    {
      byte[] datatosend = new byte[datalen + 5];
      datatosend[0] = 35; //the # mark
      byte[] temp = BitConverter.GetBytes(datalen);
      Array.Copy( temp, 0, datatosend, 1, 4 );

      if (datalen > 0)
      {
        Array.Copy(data, 0, datatosend, 5, datalen);
      }

      return datatosend;
    }

    [ NonSerialized ]
    public byte[] originalData = null;

    private byte[] payload = null;
    private object classroom = null;
    private object destination = null;
    int messageId = 0;
    int utilId = 0;
    int fromUtilId = 0;
  }
}
