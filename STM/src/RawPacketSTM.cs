/*
 * Wraps RawPacket as a property-list packet whose class and id are stored under two fixed property
 * keys and cached in fields. One constructor parses received bytes, and the other starts a new
 * packet of a given class. Data prefixes the base output with one leading byte.
 */
using System;
using System.IO;

namespace STM
{

public class RawPacketSTM : RawPacket
{
  /// <summary>
  /// Reading Class and PacketId here fills m_iClass and m_iId from the parsed properties.
  /// </summary>
  public RawPacketSTM(byte[] a_pData) : base(a_pData, 1)
  {
      int iClass = Class;
      int iId = PacketId;
  }

  public RawPacketSTM(int a_iClass) : base()
  {
      Add(new Property(0x683B6D, a_iClass));
      
      m_iClass = a_iClass;
      m_pSender = null;
      m_iId = -1;
  }

  public int PacketId
  {
      get {
        Property pProp = GetType(0x683B6E);
        if (pProp == null)
        {
            return 0;
        }
        m_iId = Convert.ToInt32(pProp.Value);
        System.GC.KeepAlive(this);
        return m_iId;
      }
      // The id is written once. Only the class constructor starts m_iId at -1, so after the first
      // set, later sets do nothing. Packets parsed from bytes hold the stored id or 0, so sets are
      // ignored unless that stored id is -1.
      set {
        if (m_iId != -1)
        {
            return;
        }
        m_iId = value;
        Add(new Property(0x683B6E, value));
      }
  }
  
  public int Class
  {
      get {
        Property pProp = GetType(0x683B6D);
        if (pProp == null)
        {
            return 0;
        }
        m_iClass = Convert.ToInt32(pProp.Value);
        System.GC.KeepAlive(this);
        return m_iClass;
      }
  }

  public Objects.IUser Sender
  {
      get {
        return m_pSender;
      }
      set {
        m_pSender = value;
        m_bBinary = false;
      }
  }
  
  public byte[] Data
  {
      get {
        MemoryStream msS = new MemoryStream();
        msS.WriteByte(4);
        System.GC.KeepAlive(this);
        return GetData(msS);
      }
  }

private Objects.IUser m_pSender;
private int m_iClass;
private int m_iId;
}

}
