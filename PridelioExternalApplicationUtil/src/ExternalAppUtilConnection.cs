/*
 * Base for both ends of the util link: it frames outgoing messages and turns a stream of received
 * bytes back into messages for the side-specific HandleMessage. GetExtAppConnection lets the
 * subclass for the requested side initialise itself and then returns the shared static
 * extAppConnetion. SendData serialises a message, prepends the five-byte header and sends it
 * through socketHandler, which a subclass must set first. ReceiveData is the socket owner callback
 * and drains every complete frame from the queue.
 */
using System;
using System.Collections;
using SYNEVELCommon;

namespace Pridelio.ExternalApplicationUtil
{
  public abstract class ExternalAppUtilConnection : IExternalApplicationUtilInterface, IExternalUtilSocketOwnerInterface
  {
    public abstract void Start(int utilId, Object aClassroom, Object aSession);
    public abstract void Stop(int utilId, Object aClassroom, Object aSession);
    public abstract void Properties(int utilId, Object aClassroom, Object aSession, Hashtable aProperties);
    public abstract void PassData(byte[] data, Object aClassroom, Object aSession);
    public abstract void PassData(byte[] data, int aSendToUtilType, Object aClassroom, Object aSession);
    public abstract void ConnectionStatusChanged(ExtUtilConnectionCommons.ConnectionState conState);
    public const int MessageHeaderLength = 5;
    public const char MessageDelimiterChar = (char)'#';

    static protected ExternalAppUtilConnection extAppConnetion = null;
    protected IExtUtilSocketInterface socketHandler;
    protected IExternalAppUtilMessagingInteface owner = null;

        
    /// <summary>
    /// type is not used here, and a null owner is rejected before LoadSettings runs.
    /// </summary>
    protected ExternalAppUtilConnection(ExtUtilConnectionCommons.ConnectionType type, IExternalAppUtilMessagingInteface ownerObject)
    {
      owner = ownerObject;

      if (owner == null)
      {
        throw new ArgumentException("Owner cannot be null.", "ownerObject");
      }

      LoadSettings();
    }

    protected void LoadSettings()
    {
    }

    public static ExternalAppUtilConnection GetExtAppConnection(ExtUtilConnectionCommons.ConnectionType type, IExternalAppUtilMessagingInteface ownerObject)
    {
      switch (type)
      {
        case ExtUtilConnectionCommons.ConnectionType.SYNEVELConnection:
          SYNEVELSideExtAppUtilConnection.InitExtAppConnection(type, ownerObject);
          break;
        case ExtUtilConnectionCommons.ConnectionType.ExtAppConnection:
          AppSideExtAppUtilConnection.InitExtAppConnection(type, ownerObject);
          break;
      }

      // A type matching neither case leaves the field as it was, possibly null.
      return extAppConnetion;
    }

    public void SendData(int utilId, int fromUtilId, int messageId,
      byte[] data, Object aClassroom, Object aSession)
    {
      ExternalApplicationUtilMessage message = new ExternalApplicationUtilMessage();
      message.Classroom = aClassroom;
      message.Destination = aSession;
      message.Payload = data;
      message.MessageId = messageId;
      message.UtilId = utilId;
      message.FromUtilId = fromUtilId;

      byte[] msgBytes = message.GetBytes();
      int msgBytesLen = 0;
      if (msgBytes != null)
      {
        msgBytesLen = msgBytes.Length;
      }

      byte[] datatosend = ExternalApplicationUtilMessage.AddHeader(msgBytes, msgBytesLen);
      // utilId doubles as the routing type: the socket handler delivers to connections tagged with
      // that value.
      socketHandler.Send(datatosend, datatosend.Length, utilId);
    }

    public void ReceiveData(DynamicByteQueue dataQueue, ref int utilId)
    {
      ExternalApplicationUtilMessage message = null;
      while ((message = ParseMessage(dataQueue)) != null)
      {
        // After the loop, utilId holds FromUtilId of the last parsed message.
        // ListeningSocketHandler passes its container UtilType here, which is how a connection
        // learns its util.
        utilId = message.FromUtilId;
        HandleMessage(message);
      }
    }

    ExternalApplicationUtilMessage ParseMessage(DynamicByteQueue dataQueue)
    {
      if (dataQueue.Length == 0)
      {
        return null;
      }
      ExternalApplicationUtilMessage message = null;

      Int32 temp = 0;
      // Bytes before the next '#' are thrown away so parsing resyncs on a frame start.
      while (dataQueue.Length > 0)
      {
        if (dataQueue.Peek(1, out temp)[0] == (byte)MessageDelimiterChar)
        {
          break;
        }
        dataQueue.Dequeue(1, out temp);
      }


      // Strictly more than the header must be queued, and bytes 1 to 4 give the body length.
      // Example: 125 queued bytes with length 120 form one frame; with only 65 queued, nothing is
      // removed and null is returned until more arrives.
      if (dataQueue.Length > MessageHeaderLength)
      {
        Int32 datalen = BitConverter.ToInt32(dataQueue.Peek(MessageHeaderLength, out temp), 1);

        if (dataQueue.Length >= MessageHeaderLength + datalen)
        {
          Int32 ret=0;
          dataQueue.Dequeue(MessageHeaderLength, out ret);

          byte[] messageBytes = dataQueue.Dequeue(datalen, out ret);
          message = ExternalApplicationUtilMessage.ParseMessage(ref messageBytes);
        }
      }
      return message;
    }

    // this is abstract since inheriting classes have implementations of their own

    protected abstract void HandleMessage(ExternalApplicationUtilMessage message);
  }
}
