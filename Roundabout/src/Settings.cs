using System;

namespace Roundabout.Configuration
{
	/// <summary>
	/// Where the bus meets its server. Each setting is an environment variable, read when it is
	/// used; without them the server, its members and the Finder all stay on this machine.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// ROUNDABOUT_SERVER_ADDRESS: the address the server listens on (127.0.0.1).
		/// </summary>
		public static string ServerAddress
		{
			get { return Get("ROUNDABOUT_SERVER_ADDRESS", "127.0.0.1"); }
		}

		/// <summary>
		/// ROUNDABOUT_PORT: the server's TCP port for members and UDP port for the Finder (6150).
		/// </summary>
		public static int Port
		{
			get { return int.Parse(Get("ROUNDABOUT_PORT", "6150")); }
		}

		/// <summary>
		/// ROUNDABOUT_FINDER_ADDRESSES: the addresses the Finder asks, separated by commas
		/// (127.0.0.1).
		/// </summary>
		public static string[] FinderAddresses
		{
			get { return Get("ROUNDABOUT_FINDER_ADDRESSES", "127.0.0.1").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries); }
		}

		private static string Get(string a_strName, string a_strDefault)
		{
			string strValue = Environment.GetEnvironmentVariable(a_strName);
			return string.IsNullOrEmpty(strValue) ? a_strDefault : strValue;
		}
	}
}
