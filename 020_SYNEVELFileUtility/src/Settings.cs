using System;

namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// Where the file data travels. Each setting is an environment variable, read when it is used;
	/// without them a single receiver's TCP link stays on this machine.
	/// </summary>
	internal static class Settings
	{
		/// <summary>
		/// SYNEVEL_FILE_ADDRESS: the address a sender listens on for its receiver's TCP link and
		/// hands to the receiver (127.0.0.1).
		/// </summary>
		public static string Address
		{
			get { return Get("SYNEVEL_FILE_ADDRESS", "127.0.0.1"); }
		}

		/// <summary>
		/// SYNEVEL_FILE_PORT: the TCP port of that link (0, a free port).
		/// </summary>
		public static int Port
		{
			get { return int.Parse(Get("SYNEVEL_FILE_PORT", "0")); }
		}

		/// <summary>
		/// SYNEVEL_FILE_MULTICAST_PORT: the UDP port of the multicast data (6131); the group is
		/// the address the caller gives with the transfer.
		/// </summary>
		public static int MulticastPort
		{
			get { return int.Parse(Get("SYNEVEL_FILE_MULTICAST_PORT", "6131")); }
		}

		private static string Get(string a_Name, string a_Default)
		{
			string value = Environment.GetEnvironmentVariable(a_Name);
			return string.IsNullOrEmpty(value) ? a_Default : value;
		}
	}
}
