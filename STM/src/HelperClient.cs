using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace STM.Helper.Client
{
	/// <summary>
	/// Where the helper service of this machine listens, and the password it is asked with. The
	/// helper runs with the rights the applications lack: it watches their processes, switches
	/// device drivers and starts or stops services for them. It listens on loopback only.
	/// </summary>
	public static class Settings
	{
		private static string m_strPassword = "";

		/// <summary>
		/// The password sent with every request; the application sets it once at start.
		/// </summary>
		public static string Password
		{
			get { return m_strPassword; }
			set { m_strPassword = value ?? ""; }
		}

		/// <summary>
		/// STM_HELPER_PORT: the helper's TCP port on 127.0.0.1 (6160). An environment variable,
		/// read when it is used.
		/// </summary>
		public static int Port
		{
			get
			{
				string strValue = Environment.GetEnvironmentVariable("STM_HELPER_PORT");
				return int.Parse(string.IsNullOrEmpty(strValue) ? "6160" : strValue);
			}
		}
	}

	/// <summary>
	/// One request to the helper: a line of tab-separated fields (password, command, arguments)
	/// and one line back, "OK" or what went wrong. When no helper runs the connect throws a
	/// SocketException, which the callers expect.
	/// </summary>
	internal static class HelperConnection
	{
		public static void Request(string a_strCommand, params string[] a_Arguments)
		{
			using (TcpClient pClient = new TcpClient())
			{
				pClient.Connect(IPAddress.Loopback, Settings.Port);

				NetworkStream pStream = pClient.GetStream();
				StreamWriter pWriter = new StreamWriter(pStream, new UTF8Encoding(false));
				StreamReader pReader = new StreamReader(pStream, Encoding.UTF8);

				StringBuilder pLine = new StringBuilder(Settings.Password);
				pLine.Append('\t').Append(a_strCommand);
				foreach (string strArgument in a_Arguments)
					pLine.Append('\t').Append((strArgument ?? "").Replace('\t', ' ').Replace('\n', ' ').Replace('\r', ' '));
				pWriter.Write(pLine.Append('\n').ToString());
				pWriter.Flush();

				string strReply = pReader.ReadLine();
				if (strReply != "OK")
					throw new InvalidOperationException("Helper " + a_strCommand + ": " + (strReply ?? "no answer"));
			}
		}
	}

	/// <summary>
	/// Processes the helper watches: one that ends without being removed is started again with
	/// its arguments.
	/// </summary>
	public static class Watches
	{
		public static void Add(Process a_Process, string a_strArguments)
		{
			HelperConnection.Request("WATCH", a_Process.Id.ToString(), a_Process.ProcessName, a_strArguments);
		}

		public static void Remove(Process a_Process)
		{
			HelperConnection.Request("UNWATCH", a_Process.Id.ToString());
		}
	}

	/// <summary>
	/// Switches a device driver (the device path the tutor's lock names) off and on.
	/// </summary>
	public static class DriverState
	{
		public static void Disable(string a_strDriverPath)
		{
			HelperConnection.Request("DISABLEDRIVER", a_strDriverPath);
		}

		public static void Enable(string a_strDriverPath)
		{
			HelperConnection.Request("ENABLEDRIVER", a_strDriverPath);
		}
	}

	/// <summary>
	/// Starts and stops a service of this machine by name.
	/// </summary>
	public static class ServiceControl
	{
		public static void Start(string a_strServiceName)
		{
			HelperConnection.Request("STARTSERVICE", a_strServiceName);
		}

		public static void Stop(string a_strServiceName)
		{
			HelperConnection.Request("STOPSERVICE", a_strServiceName);
		}
	}
}
