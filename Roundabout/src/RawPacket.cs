using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// A packet of typed properties, the unit of data that the parts send over the Roundabout bus.
/// Each property has an int type and an int, bool, string or byte[] value (an enum travels as its
/// int). Data writes the properties one after another: the type (int), a value kind (byte) and the
/// value; ints are 4 bytes, a bool 1 byte, strings (UTF-8) and byte arrays carry a 4-byte length
/// first, and a null string has the kind Null and no value.
/// </summary>
public class RawPacket
{
	public const int PROPERTY_EMPTY = 0;
	public const int PACKET_PROPERTY_CMD = 1;
	public const int PACKET_PROPERTY_TYPE = 2;
	public const int PACKET_PROPERTY_SOURCE_ID = 3;
	public const int PACKET_PROPERTY_DEST_ID = 4;
	public const int PACKET_PROPERTY_FILENAME = 5;
	public const int PACKET_PROPERTY_PATH = 6;
	public const int PACKET_PROPERTY_DATA = 7;
	public const int PACKET_PROPERTY_DATA_LENGTH = 8;
	public const int PACKET_PROPERTY_COMPRESSED = 9;
	public const int PACKET_PROPERTY_HASH = 10;
	public const int PACKET_PROPERTY_ERROR = 11;
	public const int PACKET_PROPERTY_STATUS = 12;
	public const int PACKET_PROPERTY_TAG = 13;
	public const int PACKET_PROPERTY_SRC_SHARE_NAME = 14;
	public const int PACKET_PROPERTY_FILTERTYPE = 15;
	public const int PACKET_PROPERTY_TRANSFER_METHOD = 16;
	public const int PACKET_PROPERTY_HANDSHAKE = 17;
	public const int PACKET_PROPERTY_IP_PORT = 18;
	public const int PACKET_PROPERTY_MAX_TRANSFER_RATE = 19;
	public const int PROPERTY_USE_MULTICAST = 20;

	private enum ValueKind : byte
	{
		Null = 0,
		Int = 1,
		Bool = 2,
		String = 3,
		Bytes = 4
	}

	/// <summary>
	/// One typed value. A byte[] value is kept as a slice of the array it came in (OriginalData,
	/// DataIndex, DataLength); Data hands out a copy of the slice.
	/// </summary>
	public class Property
	{
		private int m_iType;
		private ValueKind m_Kind;
		private object m_Value;
		private byte[] m_pData;
		private int m_iIndex;
		private int m_iLength;

		public Property(int a_iType, int a_iValue)
		{
			m_iType = a_iType;
			m_Kind = ValueKind.Int;
			m_Value = a_iValue;
		}

		public Property(int a_iType, bool a_bValue)
		{
			m_iType = a_iType;
			m_Kind = ValueKind.Bool;
			m_Value = a_bValue;
		}

		public Property(int a_iType, string a_strValue)
		{
			m_iType = a_iType;
			m_Kind = a_strValue == null ? ValueKind.Null : ValueKind.String;
			m_Value = a_strValue;
		}

		public Property(int a_iType, Enum a_Value) : this(a_iType, Convert.ToInt32(a_Value))
		{
		}

		public Property(int a_iType, byte[] a_pData, int a_iIndex, int a_iLength)
		{
			m_iType = a_iType;
			m_Kind = ValueKind.Bytes;
			m_pData = a_pData;
			m_iIndex = a_iIndex;
			m_iLength = a_iLength;
		}

		public int Type
		{
			get { return m_iType; }
		}

		/// <summary>
		/// The int, bool or string value, a copy of the bytes, or null.
		/// </summary>
		public object Value
		{
			get { return m_Kind == ValueKind.Bytes ? Data : m_Value; }
		}

		public int ValueInt
		{
			get { return Convert.ToInt32(m_Value); }
		}

		public string ValueString
		{
			get { return m_Value == null ? null : Convert.ToString(m_Value); }
		}

		public bool Get
		{
			get { return Convert.ToBoolean(m_Value); }
		}

		public byte[] Data
		{
			get
			{
				if (m_pData == null)
					return null;
				byte[] pCopy = new byte[m_iLength];
				Buffer.BlockCopy(m_pData, m_iIndex, pCopy, 0, m_iLength);
				return pCopy;
			}
		}

		public byte[] OriginalData
		{
			get { return m_pData; }
		}

		public int DataIndex
		{
			get { return m_iIndex; }
		}

		public int DataLength
		{
			get { return m_iLength; }
		}

		internal void Write(BinaryWriter a_Writer)
		{
			a_Writer.Write(m_iType);
			a_Writer.Write((byte)m_Kind);
			switch (m_Kind)
			{
				case ValueKind.Int:
					a_Writer.Write((int)m_Value);
					break;
				case ValueKind.Bool:
					a_Writer.Write((bool)m_Value);
					break;
				case ValueKind.String:
					byte[] pText = Encoding.UTF8.GetBytes((string)m_Value);
					a_Writer.Write(pText.Length);
					a_Writer.Write(pText);
					break;
				case ValueKind.Bytes:
					a_Writer.Write(m_iLength);
					a_Writer.Write(m_pData, m_iIndex, m_iLength);
					break;
			}
		}

		/// <summary>
		/// Reads one property at a_iPos of a_pData and moves a_iPos past it.
		/// </summary>
		internal static Property Read(byte[] a_pData, ref int a_iPos)
		{
			int iType = ReadInt(a_pData, ref a_iPos);
			ValueKind kind = (ValueKind)a_pData[a_iPos++];
			switch (kind)
			{
				case ValueKind.Null:
					return new Property(iType, (string)null);
				case ValueKind.Int:
					return new Property(iType, ReadInt(a_pData, ref a_iPos));
				case ValueKind.Bool:
					return new Property(iType, a_pData[a_iPos++] != 0);
				case ValueKind.String:
				{
					int iLength = ReadLength(a_pData, ref a_iPos);
					string strValue = Encoding.UTF8.GetString(a_pData, a_iPos, iLength);
					a_iPos += iLength;
					return new Property(iType, strValue);
				}
				case ValueKind.Bytes:
				{
					int iLength = ReadLength(a_pData, ref a_iPos);
					Property pProp = new Property(iType, a_pData, a_iPos, iLength);
					a_iPos += iLength;
					return pProp;
				}
				default:
					throw new InvalidDataException("Unknown property value kind " + kind);
			}
		}

		private static int ReadInt(byte[] a_pData, ref int a_iPos)
		{
			if (a_iPos + 4 > a_pData.Length)
				throw new InvalidDataException("Packet ends inside a property");
			int iValue = BitConverter.ToInt32(a_pData, a_iPos);
			a_iPos += 4;
			return iValue;
		}

		private static int ReadLength(byte[] a_pData, ref int a_iPos)
		{
			int iLength = ReadInt(a_pData, ref a_iPos);
			if (iLength < 0 || a_iPos + iLength > a_pData.Length)
				throw new InvalidDataException("Packet ends inside a property");
			return iLength;
		}
	}

	private List<Property> m_pProperties = new List<Property>();
	private byte[] m_pBinary;

	/// <summary>
	/// True while m_pBinary holds the packet as last written by GetData; every change clears it.
	/// </summary>
	protected bool m_bBinary;

	public RawPacket()
	{
	}

	public RawPacket(byte[] a_pData) : this(a_pData, 0)
	{
	}

	/// <summary>
	/// Reads the properties that start at a_iOffset (a derived packet may put a header before
	/// them). Throws InvalidDataException when the bytes are not a packet.
	/// </summary>
	public RawPacket(byte[] a_pData, int a_iOffset)
	{
		int iPos = a_iOffset;
		while (iPos < a_pData.Length)
			m_pProperties.Add(Property.Read(a_pData, ref iPos));
	}

	public int Count
	{
		get { return m_pProperties.Count; }
	}

	public void Add(Property a_pProperty)
	{
		m_pProperties.Add(a_pProperty);
		m_bBinary = false;
	}

	/// <summary>
	/// The property at a_iIndex, or null past the end.
	/// </summary>
	public Property GetAt(int a_iIndex)
	{
		if (a_iIndex < 0 || a_iIndex >= m_pProperties.Count)
			return null;
		return m_pProperties[a_iIndex];
	}

	/// <summary>
	/// The first property of the type, or null.
	/// </summary>
	public Property GetType(int a_iType)
	{
		return GetAt(IndexOf(a_iType));
	}

	/// <summary>
	/// The index of the first property of the type, or -1.
	/// </summary>
	public int IndexOf(int a_iType)
	{
		return m_pProperties.FindIndex(p => p.Type == a_iType);
	}

	public byte[] Data
	{
		get
		{
			if (!m_bBinary)
				GetData(new MemoryStream());
			return m_pBinary;
		}
	}

	/// <summary>
	/// The length of the data last written, by Data or by a derived packet's own GetData call.
	/// </summary>
	public long DataLen
	{
		get
		{
			if (!m_bBinary)
				GetData(new MemoryStream());
			return m_pBinary.Length;
		}
	}

	/// <summary>
	/// Writes the properties after whatever a_Stream already holds and returns all of it.
	/// </summary>
	protected byte[] GetData(MemoryStream a_Stream)
	{
		BinaryWriter writer = new BinaryWriter(a_Stream);
		foreach (Property pProp in m_pProperties)
			pProp.Write(writer);
		writer.Flush();
		m_pBinary = a_Stream.ToArray();
		m_bBinary = true;
		return m_pBinary;
	}
}
