// Stand-in for the classroom server program (the code calls it Crossroad), which the commit does
// not hold. Usage: ClassroomServer [name]; the name defaults to the machine's, the address and
// port come from Roundabout.Configuration.Settings. It runs until it is stopped.
using System;
using System.Threading;
using Roundabout.Configuration;

namespace ClassroomServer
{
	internal static class Program
	{
		private static void Main(string[] args)
		{
			string strName = args.Length > 0 ? args[0] : Environment.MachineName;
			CrossroadServer server = new CrossroadServer(strName);
			server.Start();
			CrossroadServer.Log(string.Format("Classroom server {0} listening on {1}:{2}", strName, Settings.ServerAddress, Settings.Port));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
