/*
 * Holds a message as enum header fields plus an ordered list of arbitrary data objects, and turns
 * it into bytes and back. The Data getter serializes the whole packet with BinaryFormatter, then
 * deflate-compresses it behind a two-byte prefix, caching the result until a setter or AddData
 * clears the cached flag. GetDeserializedPacket reverses this by skipping the prefix, inflating
 * and deserializing. The typed lookups scan the data list for items whose runtime type exactly
 * equals the requested one.
 */
using System;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.IO.Compression;
using System.Collections;

namespace STM
{
[Serializable()]
internal class Packet
{
  public Packet()
  {
      m_pDataList = new ArrayList();
      m_pSender = null;
      m_bSerialized = false;
      m_i64DataLen = 0;
      m_pFromClassRoom = null;
      // -1 marks a packet whose id has not been assigned.
      m_iPacketId = -1;
  }
  
  public Enums.PacketType Type
  {
      get { return m_Type; }
      set { m_Type = value; m_bSerialized = false; }
  }
  
  public Enums.PacketCommand Command
  {
      get { return m_Command; }
      set { m_Command = value; m_bSerialized = false; }
  }

  public Enums.PacketClass Class
  {
      get { return m_Class; }
      set { m_Class = value; m_bSerialized = false; }
  }
  
  public Enums.StateOperation Operation
  {
      get { return m_StateOperation; }
      set { m_StateOperation = value; m_bSerialized = false; }
  }

  public User Sender
  {
      get { return m_pSender; }
      set { m_pSender = value; m_bSerialized = false; }
  }
  
  public User FromRelayUser
  {
      get {
        return m_pRelayUser;
      }
      set {
        m_pRelayUser = value;
      }
  }

  [System.Runtime.CompilerServices.IndexerName("DataItem")]
  public object this[int index]
  {
      get {
        object obj = null;
        // An index at or past Count yields null rather than throwing.
        if (index < this.Count)
        {
            obj = m_pDataList[index];
        }
        // KeepAlive keeps this packet reachable until the list item has been read; the same call
        // recurs throughout the class.
        System.GC.KeepAlive(this);
        return obj;
      }
  }
  
  public void AddData(object a_pDataObject)
  {
      m_pDataList.Add(a_pDataObject);
      m_bSerialized = false;
  }
  
  /// <summary>
  /// Returns false and leaves a_pObject untouched when no match exists.
  /// </summary>
  public bool GetData(Type a_pType, int a_iIndex, ref object a_pObject)
  {
      int i = IndexOf(a_pType, a_iIndex);
      if (i == -1)
      {
          return false;
      }
      a_pObject = m_pDataList[i];
      System.GC.KeepAlive(this);
      return true;
  }
  
  public bool GetData(Type a_pType, ref object a_pObject)
  {
      bool result;
      int i = IndexOf(a_pType, 0);
      if (i != -1)
      {
          a_pObject = m_pDataList[i];
          System.GC.KeepAlive(this);
          result = true;
      }
      else
      {
          result = false;
      }
      return result;
  }

  public bool GetData(int a_iIndex, ref object a_pObject)
  {
      bool result;
      if (a_iIndex >= this.Count)
      {
          result = false;
      }
      else
      {
          a_pObject = m_pDataList[a_iIndex];
          System.GC.KeepAlive(this);
          result = true;
      }
      return result;
  }
  
  /// <summary>
  /// Returns the position of the a_iIndex-th (zero-based) item whose exact type is a_pType; derived
  /// types do not match. Example: for [string, int, string], IndexOf(typeof(string), 1) skips
  /// position 0, decrementing to 0, and returns 2.
  /// </summary>
  public int IndexOf(Type a_pType, int a_iIndex)
  {
      int result;
      int cnt = Count;
      for (int i = 0; i < cnt; i++)
      {
          if (m_pDataList[i].GetType().Equals(a_pType))
          {
              if (a_iIndex == 0)
              {
                  result = i;
                  System.GC.KeepAlive(this);
                  return result;
              }
              a_iIndex--;
          }
      }
      
      result = -1;
      System.GC.KeepAlive(this);
      return result;
  }

  public int IndexOf(Type a_pType)
  {
      return IndexOf(a_pType, 0);
  }

  public int Count
  {
      get { 
        int iCount = m_pDataList.Count;
        System.GC.KeepAlive(this);
        return iCount; 
      }
  }

  public Objects.IClassRoom FromClassRoom
  {
      get {
        return m_pFromClassRoom;
      }
      set {
        if (value == null)
        {
            m_pFromClassRoom = null;
        }
        else
        {
            // Only the Simple form of the classroom is kept, not the object passed in.
            m_pFromClassRoom = value.Simple;
        }
        System.GC.KeepAlive(this);
      }
  }
  
  public byte[] Data
  {
      get {
      // The cached bytes are reused until a setter or AddData clears the flag.
      if (m_bSerialized == true)
      {                
          return m_pData;
      }
    
      m_bSerialized = true;

        {
        BinaryFormatter bfFormat = new BinaryFormatter();
        MemoryStream msStream = new MemoryStream();
  
        // Sender, the cache flag, the length and the cached bytes are NonSerialized, so they are
        // left out of the stream.
        bfFormat.Serialize(msStream, this);
  
        m_pData = msStream.GetBuffer();

        Compress();
        return m_pData;
        }
      }
  }

  public static Packet GetDeserializedPacket(byte[] a_pData)
  {
      BinaryFormatter formatter = new BinaryFormatter();
      formatter.Binder = new SYNEVELCommon.MessageTypeBinder();
      // Decompress strips the two prefix bytes written by Compress before inflating.
      MemoryStream ms = new MemoryStream(Decompress(a_pData));
      ms.Position = 0;
      System.Object obj = formatter.Deserialize(ms);
      // Only an exact Packet is accepted; any other deserialized object gives null.
      if (obj.GetType().Equals(typeof(Packet)))
      {
          return (Packet)obj;
      }
      return null;
  }

  public static int GetPacketType(byte[] a_pData)
  {
      int result;
      if (a_pData.Length >= 1)
      {
          // For bytes produced by Data this is the first prefix byte, 3; an empty array gives 0.
          result = a_pData[0];
      }
      else
      {
          result = 0;
      }
      return result;
  }
  
  public long DataLen
  {
      get {
        // Reading Data forces serialization so the length below is current; on a deserialized
        // packet the field is 0 until then.
        byte[] pData = Data;
        return m_i64DataLen;
      }
  }
  
  public int PacketId
  {
      get { return m_iPacketId; }
      // An unchanged id keeps the cached bytes valid.
      set { if (m_iPacketId == value)
            {
                return;
            }
            m_bSerialized = false;
            m_iPacketId = value;
      }
  }

  public override string ToString()
  {
      string pStr = System.Convert.ToString(m_pDataList.Count);
      string ret = "Packet :: " +
                   string.Format("id={0} class={1} command={2} ", m_iPacketId, m_Class, m_Command) +
                   string.Format("type={0} operation={1} count={2}", m_Type, m_StateOperation, pStr);
      System.GC.KeepAlive(this);
      return ret;
  }

private void Compress()
{
  MemoryStream ms = new MemoryStream();
  ms.WriteByte(3);  
  ms.WriteByte(2);
  DeflateStream cs = new DeflateStream(ms, CompressionMode.Compress, true); 
  cs.Write(m_pData, 0, m_pData.Length);
  cs.Flush();
  cs.Close();
  ms.Flush();
  // GetBuffer hands back the stream's underlying array, which can be longer than the written
  // bytes.
  m_pData = ms.GetBuffer();
  // Position is the number of bytes actually written, prefix included, which DataLen reports.
  m_i64DataLen = ms.Position;
  ms.Close();
  System.GC.KeepAlive(this);
}

private static byte[] Decompress(byte[] a_pData)
{
  MemoryStream msTmp =  new MemoryStream(a_pData, 2, a_pData.Length - 2);
  DeflateStream dsMain = new DeflateStream(msTmp, CompressionMode.Decompress);
  byte[] pData = new byte[4096];
  // Inflates in 4096-byte chunks until Read returns 0.
  int iBytesRead = dsMain.Read(pData, 0, pData.Length);
  MemoryStream msMain = new MemoryStream();
  while (iBytesRead != 0)
  {
      msMain.Write(pData, 0, iBytesRead);
      iBytesRead = dsMain.Read(pData, 0, pData.Length);
  }
  return msMain.GetBuffer();
}
  
Enums.PacketType m_Type;
Enums.PacketCommand m_Command;
Enums.PacketClass m_Class;
Enums.StateOperation m_StateOperation;
ArrayList m_pDataList;
[NonSerialized]
User m_pSender;
User m_pRelayUser;
[NonSerialized]
bool m_bSerialized;
[NonSerialized]
long m_i64DataLen;
[NonSerialized]
byte[] m_pData;
Objects.IClassRoom m_pFromClassRoom;
int m_iPacketId;

}

}
