// Stand-in for the helper service of the student's computer, which the commit does not hold. The
// real one runs with the rights the applications lack; this one is plain: it takes the requests
// of STM.Helper.Client (026) on 127.0.0.1:STM_HELPER_PORT (default 6160), one line of
// tab-separated fields each (password, command, arguments), prints what it does and answers one
// line, "OK" or what went wrong. It stands in for the device drivers too: switching one only
// prints it. It runs no services, so a service it is asked to start or stop is not found. It runs
// until it is stopped; when the port is taken, another helper runs, and it ends.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace HelperService
{
	internal static class Program
	{
		private static int Main()
		{
			TcpListener pListener = new TcpListener(IPAddress.Loopback, STM.Helper.Client.Settings.Port);
			try
			{
				pListener.Start();
			}
			catch (SocketException ex)
			{
				Console.Error.WriteLine("helper not started: " + ex.Message);
				return 1;
			}
			Console.WriteLine("helper listening");
			while (true)
			{
				using (TcpClient pClient = pListener.AcceptTcpClient())
				{
					try
					{
						NetworkStream pStream = pClient.GetStream();
						string strLine = new StreamReader(pStream, Encoding.UTF8).ReadLine();
						byte[] pReply = Encoding.UTF8.GetBytes(Answer(strLine == null ? new string[0] : strLine.Split('\t')) + "\n");
						pStream.Write(pReply, 0, pReply.Length);
					}
					catch (IOException)
					{
						// The caller went away before the answer.
					}
				}
			}
		}

		private static string Answer(string[] a_pFields)
		{
			if (a_pFields.Length < 3)
				return "bad request";
			string strArgument = a_pFields[2];
			switch (a_pFields[1])
			{
			case "WATCH":
				Console.WriteLine("watching " + (a_pFields.Length > 3 ? a_pFields[3] : "") + " " + strArgument);
				return "OK";
			case "UNWATCH":
				Console.WriteLine("not watching " + strArgument);
				return "OK";
			case "DISABLEDRIVER":
				Console.WriteLine("driver disabled " + strArgument);
				return "OK";
			case "ENABLEDRIVER":
				Console.WriteLine("driver enabled " + strArgument);
				return "OK";
			case "STARTSERVICE":
			case "STOPSERVICE":
				return "no service " + strArgument;
			default:
				return "unknown command " + a_pFields[1];
			}
		}
	}
}
