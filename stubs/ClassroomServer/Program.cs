// Stand-in for the classroom server program (the code calls it Crossroad), which the commit does
// not hold, and for the service that runs the classroom's state manager beside it: the project's
// own STM (026), started here as UserType_StateManager. Usage: ClassroomServer [name]; the name
// defaults to the machine's, the address and port come from Roundabout.Configuration.Settings.
// The state manager finds this server by its name and connects to it like any member. It runs
// until it is stopped.
using System;
using System.Threading;
using Roundabout.Configuration;
using STM;
using STM.Enums;
using STM.Objects;

namespace ClassroomServer
{
	internal static class Program
	{
		private static void Main(string[] args)
		{
			string strName = args.Length > 0 ? args[0] : Environment.MachineName;
			CrossroadServer server = new CrossroadServer(strName);
			server.Start();

			// The server counts as listening once its state manager runs, so that those who wait
			// for it find the classroom served.
			ManualResetEvent running = new ManualResetEvent(false);
			StateManager stateManager = new StateManager();
			stateManager.Initialize(null);
			stateManager.Events.eventLoginStatusChanged += delegate (LoginStatus status)
			{
				if (status == LoginStatus.LoginStatus_Login)
				{
					CrossroadServer.Log("state manager running");
					running.Set();
				}
			};
			stateManager.Events.eventClassRoomUserChanged += delegate (IClassRoom classRoom, IUser user, StateOperation operation)
			{
				CrossroadServer.Log(string.Format("state manager: {0} {1} classroom {2}", user, operation == StateOperation.ADD ? "added to" : "removed from", classRoom.Name));
			};
			stateManager.Interface.Connect(UserType.UserType_StateManager, strName, "");
			if (!running.WaitOne(30000))
				CrossroadServer.Log("state manager not running");

			CrossroadServer.Log(string.Format("Classroom server {0} listening on {1}:{2}", strName, Settings.ServerAddress, Settings.Port));
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
