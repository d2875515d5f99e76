/*
 * Enumerations shared by client and server code: result codes, commands, raw packet property
 * indexes and the seat count of an unlimited licence. Aliases share one numeric value, so they
 * compare equal, and a switch cannot list two names of one value as separate cases.
 */
namespace Pridelio.Licensing.ServerClientCommon
{
	// The licence protocol between ClientExtension and ServerExtension. The server, the client,
	// STM and Student name some values differently; names that mean one thing share its value.
	public enum Result
	{
		Success = 0,
		CommandOk = Success,
		Fail = 1,
		InternalError = Fail,
		// No seat of the licence is free.
		OutOfLicenses = 2,
		Refuse = OutOfLicenses,
		// The SWID has no licence on the server.
		NoSuchLicense = 3,
		NotActivatedAnyModules = NoSuchLicense
	}

	// A reply carries the command of its request.
	public enum Command
	{
		Aquire = 0,
		Lease = Aquire,
		Release = 1,
		ListSWIDs = 2,
		ListSWIDResults = ListSWIDs,
		LicensesQuery = ListSWIDs,
		QueryLicenseCount = 3,
		LicenseCount = QueryLicenseCount,
		ReleaseAll = 4
	}

	/// <summary>
	/// Aliases equal their partners, e.g. SWIDs and CommandResult are both 2.
	/// </summary>
	enum RawPacketProperties
	{
		Command = 0,
		CommandID = Command,
		SWID = 1,
		CommandSWID = SWID,
		// The SWID list or count of a ListSWIDs or QueryLicenseCount reply.
		SWIDs = 2,
		CommandResult = SWIDs,
		Result = 3,
		CommandResultCode = Result,
		License = 4,
		LicenseData = License,
		Tag = 5,
		TagData = Tag
	}

	// The seat count of a licence without a user limit; not positive, so it is never counted
	// down.
	public enum LicenseUsage
	{
		Unlimited = -1
	}
}
