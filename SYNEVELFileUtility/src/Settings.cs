using System;

namespace SYNEVEL.FileUtility
{
	/// <summary>
	/// Where the file data travels. Each setting is an environment variable, read when it is used.
	/// </summary>
	internal static class Settings
	{
		/// <summary>
		/// SYNEVEL_FILE_PORT: the TCP port a sender listens on, on all its addresses, for a single
		/// receiver's link (0, a free port).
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
