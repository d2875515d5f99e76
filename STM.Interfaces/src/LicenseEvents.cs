using System;
using System.Collections.Generic;

using Pridelio.Licensing;
using Pridelio.Licensing.ServerClientCommon;

namespace STM.Events
{
	/// <summary>
	/// The licence server's answer to a licence command (036 Pridelio.Licensing), passed on from
	/// the state manager to the application. It travels inside a packet, so it is serializable.
	/// </summary>
	[Serializable]
	public class LicenseReply
	{
		public License License;
		public Command Action;
		public Result Result;
		public List<SwidResult> AvailableSWIDs;
	}

	public delegate void STMLicenseEvent(LicenseReply a_Reply);

	public partial interface ICommonEvents
	{
		event STMLicenseEvent eventLicense;
	}
}
