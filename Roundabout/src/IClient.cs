using System.IO;

namespace Roundabout
{
	/// <summary>
	/// A member of the bus as the server knows it. UniqueId is the address to send to; the server
	/// itself is id 0, and Domain is the name of the server the member joined.
	/// </summary>
	public interface IClient
	{
		int UniqueId { get; }
		string Domain { get; }
		string UserName { get; }
		string ComputerName { get; }
		string IPAddress { get; }
		string UserCustomInfo { get; }
	}

	/// <summary>
	/// The one IClient of the bus. Two objects for the same id on the same server are equal, so a
	/// member can be a dictionary key across the packets it sends.
	/// </summary>
	internal class Client : IClient
	{
		public int UniqueId { get; set; }
		public string Domain { get; set; }
		public string UserName { get; set; }
		public string ComputerName { get; set; }
		public string IPAddress { get; set; }
		public string UserCustomInfo { get; set; }

		public override bool Equals(object obj)
		{
			Client other = obj as Client;
			return other != null && other.UniqueId == UniqueId && other.Domain == Domain;
		}

		public override int GetHashCode()
		{
			return UniqueId;
		}

		public override string ToString()
		{
			return string.Format("{0} ({1}@{2}, {3}{4})", UniqueId, UserName, ComputerName, IPAddress,
				string.IsNullOrEmpty(UserCustomInfo) ? "" : ", " + UserCustomInfo);
		}

		internal void Write(BinaryWriter a_Writer)
		{
			a_Writer.Write(UniqueId);
			a_Writer.Write(Domain ?? "");
			a_Writer.Write(UserName ?? "");
			a_Writer.Write(ComputerName ?? "");
			a_Writer.Write(IPAddress ?? "");
			a_Writer.Write(UserCustomInfo ?? "");
		}

		internal static Client Read(BinaryReader a_Reader)
		{
			return new Client
			{
				UniqueId = a_Reader.ReadInt32(),
				Domain = a_Reader.ReadString(),
				UserName = a_Reader.ReadString(),
				ComputerName = a_Reader.ReadString(),
				IPAddress = a_Reader.ReadString(),
				UserCustomInfo = a_Reader.ReadString()
			};
		}
	}
}
