/*
 * Declares entry points into the native CDRip.dll for choosing and opening a CD drive, reading its
 * track layout, extracting tracks to WAV files, controlling the tray and polling progress or
 * errors. Every member is an extern or a delegate type, so the class keeps no state and each call
 * goes straight to the native library. Progress and sector data can also come back through
 * callback delegates registered with the setter functions.
 */
using System.Runtime.InteropServices;

public static class CdRipper{

	/// <summary>
	/// With CharSet.Auto on Windows, the char and string arguments in this class are marshaled as
	/// UTF-16, and default marshaling reads each bool return as a 4-byte Win32 BOOL.
	/// </summary>
	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_Open(char drive);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern void RIP_Close();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_IsOpened();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetTrackCount();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetNumAudioTracks();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetTrackTime(int track);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetTrackSize(int track);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetProgress();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern char RIP_GetCDDriveLetter(int drive);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetCDDriveCount();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetTrack();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetSector();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_GetSectors();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_IsAudioTrack(int track);

	
	/// <summary>
	/// Delegates passed to the setter functions below must stay referenced by the caller for as
	/// long as native code may invoke them, because the marshaled function pointer does not keep
	/// the delegate from garbage collection.
	/// </summary>
	public delegate void ProgressCallback(int progress, int maxProgress);
	
	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern void RIP_SetProgressCallBack(ProgressCallback callBack);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern void RIP_SetTrackProgressCallBack(ProgressCallback callBack);

	
	
	/// <summary>
	/// SizeParamIndex=3 sizes data from the fourth parameter, length, so each callback copies
	/// length bytes into a new managed array.
	/// </summary>
	public delegate void ReadSectorCallback(int sector, int maxSectors, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex=3)] byte[] data, int length);
	

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern void RIP_SetReadSectorCallBack(ReadSectorCallback callBack);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_ExtractTrack(int track, string wavFile);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_ExtractTracks(  int[] track, int n, string wavFile);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern void RIP_StopExtractTrack();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_LockCD();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_UnlockCD();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_IsDone();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_LoadCD();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_IsCDReady(char drive);

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern bool RIP_EjectCD();

	[DllImport("CDRip.dll", CharSet=CharSet.Auto)]
	public static extern int RIP_Error();
}
