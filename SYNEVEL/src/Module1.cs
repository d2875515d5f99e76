using System.Threading;

namespace SYNEVEL
{
	/// <summary>
	/// The client's global helpers: the Roundabout member as a SYNEVEL address, and the kernel32
	/// calls it makes, as their plain managed equivalents.
	/// </summary>
	internal static class Module1
	{
		private static int s_ExecutionState;

		/// <summary>
		/// The member's server name and id, with its user, computer and IP address. The bus does not
		/// carry the member's network card address: it is unknown, the empty string.
		/// </summary>
		public static SYNEVELCommon.SYNEVELClientAddress RoundaboutToSYNEVELClient(Roundabout.IClient a_Client)
		{
			if (a_Client == null)
				return null;

			SYNEVELCommon.SYNEVELClientAddress cAddress = new SYNEVELCommon.SYNEVELClientAddress(a_Client.Domain, a_Client.UniqueId);
			cAddress.m_pInfo = new SYNEVELCommon.SYNEVELClientInfo();
			cAddress.m_pInfo.m_strUserName = a_Client.UserName;
			cAddress.m_pInfo.m_strComputerName = a_Client.ComputerName;
			cAddress.m_pInfo.m_strIPAddress = a_Client.IPAddress;
			cAddress.m_pInfo.m_strMACAddress = "";
			return cAddress;
		}

		/// <summary>
		/// Keeps the thread's execution state and returns the one before, as Windows does. There is
		/// no system sleep here for it to hold off.
		/// </summary>
		public static uint SetThreadExecutionState(uint a_Flags)
		{
			return (uint)Interlocked.Exchange(ref s_ExecutionState, (int)a_Flags);
		}

		public static uint GetTickCount()
		{
			return (uint)System.Environment.TickCount;
		}

		public static void Sleep(uint a_Milliseconds)
		{
			Thread.Sleep((int)a_Milliseconds);
		}
	}
}
