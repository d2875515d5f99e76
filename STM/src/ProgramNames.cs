using Microsoft.Win32;

namespace STM
{
	/// <summary>
	/// The programs a workstation is told to start by name: the name is looked up as Windows does,
	/// under "App Paths" in the registry (the name, or the name with ".exe").
	/// </summary>
	internal class ProgramNames
	{
		private const string APP_PATHS = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\App Paths\\";

		/// <summary>
		/// The program's path, or null when the name is not registered.
		/// </summary>
		public string GetName(string a_strName)
		{
			if (a_strName == null || a_strName.Length == 0)
			{
				return null;
			}
			return Lookup(a_strName) ?? Lookup(a_strName + ".exe");
		}

		private static string Lookup(string a_strName)
		{
			foreach (RegistryKey root in new RegistryKey[] { Registry.CurrentUser, Registry.LocalMachine })
			{
				using (RegistryKey key = root.OpenSubKey(APP_PATHS + a_strName, false))
				{
					string strPath = key == null ? null : key.GetValue("") as string;
					if (strPath != null && strPath.Length > 0)
					{
						return strPath;
					}
				}
			}
			return null;
		}
	}
}
