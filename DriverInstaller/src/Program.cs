namespace DriverInstaller
{
	using System;
	using System.Windows.Forms;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Globalization;

 	static class Program
	{
		// Pridelio Headset
		const string PRIDELIO_HEADSET_HARDWAREID = "USB\\VID_0D8C&PID_0102&MI_00";

		[DllImport("SetupTools_x64.dll")]
		private static extern uint UpdatePlayDevice(String FullInfPath, String HardwareId );
		
		[DllImport("SetupTools_x64.dll")]
		private static extern uint InstallDriver(String FullInfPath);

		/// The main entry point for the application.
		[STAThread]
		static void Main(String[] args)
		{
			// Anything other than exactly one argument exits without action.
			if (args.Length != 1)
				return;
			
			// Get current OS
			String infPath = Application.StartupPath + "\\HeadsetDrivers\\";
			// Major below 6 covers XP; 6.0 is Vista, 6.1 is Windows 7, and 6.2 or later, or any
			// major above 6, ends without doing anything.
			if (Environment.OSVersion.Version.Major < 6)
    		{
				infPath = infPath + "XP\\";
			}
			else if (Environment.OSVersion.Version.Major == 6)
			{
				if( Environment.OSVersion.Version.Minor == 1)
				{
					// Window 7 or Window 7 64 bit
					infPath = infPath + "Win7\\";
				}
				else if( Environment.OSVersion.Version.Minor == 0)
				{
					infPath = infPath + "VISTA\\";
				}
				else if( Environment.OSVersion.Version.Minor >= 2)
				{
					// Windows 8
					return;
				}
				else
					// unknown
					return;
			}
			else
				// Unknow OS
				return;

			infPath = infPath + "cm106.inf";

			// Commands are matched case-sensitively, and an unknown command does nothing.
			if( args[ 0 ] == "UPDATE" )
			{
				// The returned status code is ignored.
				UpdatePlayDevice(infPath, PRIDELIO_HEADSET_HARDWAREID);
			}
			else if ( args[ 0 ] == "REGISTERCUSTOMCULTURES")
			{
				RegisterCustomCulture("en-SVA", "en");
			}
			else if ( args[ 0 ] == "UNREGISTERCUSTOMCULTURES")
			{
				UnregisterCustomculture("en-SVA");
			}
			else if( args[ 0 ] == "INSTALL" ) // PNPUTIL.exe  /i /a filename.inf
			{

				// Only Vista and Windows 7 reach PnpUtil here; XP would have passed the folder
				// check above, so it is excluded again.
				if (Environment.OSVersion.Version.Major < 6)
				{
					return;
				}
				else if (Environment.OSVersion.Version.Major > 6)
				{
					return;
				}
				else if ((Environment.OSVersion.Version.Major == 6) && (Environment.OSVersion.Version.Minor >= 2))
				{
					return;
				}
				String exeFilename = Environment.SystemDirectory + "\\PnpUtil.exe";
				Process driverInstall = new Process();
				driverInstall.StartInfo.FileName = exeFilename;
				
				// The path is quoted because it is built from the startup folder, which may
				// contain spaces; /i /a adds the package to the driver store and installs it.
				driverInstall.StartInfo.Arguments = "/i /a \"" + infPath + "\"";
				driverInstall.StartInfo.WorkingDirectory = System.IO.Path.GetTempPath();
				// Start the process.
				driverInstall.Start();
				// Wait for a while until the appilication is done
				driverInstall.WaitForExit(10000);
			}
		}

		private static void UnregisterCustomculture(String CustomCultureName)
		{
			// This allows you to unregister a culture.
			CultureAndRegionInfoBuilder.Unregister(CustomCultureName);
		}

		/// <summary>
		/// The DefaultCultureName argument is not read; the base is always en-US.
		/// </summary>
		private static void RegisterCustomCulture(String CustomCultureName, String DefaultCultureName) {

			try {


				// Create a new CultureAndRegionInfoBuilder.

				CultureAndRegionInfoBuilder myCustomCulture = new CultureAndRegionInfoBuilder(CustomCultureName, CultureAndRegionModifiers.None);


				// You can create a CultureInfo object to give to the
				// CultureAndRegionInfoBuilder that contains a basic culture data. This
				// can help in creating a new culture by providing a base culture
				// to build off of.

				CultureInfo baseCulture = new CultureInfo("en-US");
				// Region data is loaded after culture data, so US region values take the place of
				// any region values copied from en-US.
				myCustomCulture.LoadDataFromCultureInfo(baseCulture);


				//Passing a RegionInfo object to the LoadDataFromRegionInfo can
				// provide region specific information for the CultureAndInfoRegionBuilder.

				RegionInfo baseRegionInfo = new RegionInfo("US");
				myCustomCulture.LoadDataFromRegionInfo(baseRegionInfo);

				// Finish populating the data and save it.
				myCustomCulture.Register();


				
			}
			catch (InvalidOperationException E) {

				// Failures are only written to the console, so the process still exits normally.
				Console.WriteLine(E);

			}
			catch (ArgumentException E ) {

				Console.WriteLine(E);

			}

		}
	}
}
