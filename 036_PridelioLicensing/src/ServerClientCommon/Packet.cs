namespace Pridelio.Licensing.ServerClientCommon
{
	public enum Result
	{
		Success = 0,
		Fail = 1,
		OutOfLicenses = 2,
		NoSuchLicense = 3
	}

	public enum Command
	{
		Aquire = 0,
		Release = 1,
		ListSWIDs = 2,
		QueryLicenseCount = 3,
		ReleaseAll = 4
	}

	enum PacketVar
	{
		Command = 0,
		SWID = 1,
		SWIDs = 2,
		Result = 3,
		License = 4,
		Tag = 5
	}
}
