using System;
using System.Runtime.InteropServices;

namespace FilterControl
{
	/// <summary>
	/// GLOBAL_FILTER of the packet filtering API (fltdefs.h).
	/// </summary>
	public enum _GlobalFilter
	{
		GF_FRAGMENTS = 2,
		GF_STRONGHOST = 8,
		GF_FRAGCACHE = 9
	}

	/// <summary>
	/// The iphlpapi packet filtering functions the filter classes call.
	/// </summary>
	internal static class Module1
	{
		internal const int PF_ACTION_FORWARD = 0;
		internal const int PF_IPV4 = 0;

		[DllImport("iphlpapi.dll")]
		internal static extern uint PfCreateInterface(uint dwName, int inAction, int outAction, bool bUseLog, bool bMustBeUnique, out IntPtr ppInterface);

		[DllImport("iphlpapi.dll")]
		internal static extern uint PfBindInterfaceToIPAddress(IntPtr pInterface, int pfatLinkType, byte[] ipLinkAddress);

		[DllImport("iphlpapi.dll")]
		internal static extern uint PfAddGlobalFilterToInterface(int pInterface, _GlobalFilter gfFilter);

		[DllImport("iphlpapi.dll")]
		internal static extern uint PfRemoveGlobalFilterFromInterface(int pInterface, _GlobalFilter gfFilter);

		[DllImport("iphlpapi.dll")]
		internal static extern uint PfUnBindInterface(int pInterface);

		[DllImport("iphlpapi.dll")]
		internal static extern uint PfDeleteInterface(int pInterface);
	}
}
