/*
 * Loads the list of file extensions the player accepts from SupportedFile.dat beside the
 * executable, one per line. IsSupported then tests a file name or extension against that list.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Logger;

namespace StudentApplication.Class
{
	/// <summary>
	/// Holds the file extensions supported by the player.
	/// </summary>
	public class PlayerFileSupport
	{
		ArrayList fileExtensions;
		const string extensionsFile = "SupportedFile.dat";


		public PlayerFileSupport()
		{
			fileExtensions = new ArrayList();
		}

		public void LoadData()
		{
            string strTemp = null;

            string inifileDir = Application.StartupPath;
            if (!inifileDir.EndsWith("\\"))
                inifileDir += "\\";

            // Clearing first makes a repeated LoadData replace the list rather than add to it.
            fileExtensions.Clear();

			try
			{
				StreamReader sr = new StreamReader(inifileDir + extensionsFile);

				while((strTemp = sr.ReadLine()) != null)
				{
					// Lines are only trimmed, not lowercased, so entries must be lowercase with a
					// leading dot, such as ".mp3", to match IsSupported. A blank line adds "".
					fileExtensions.Add(strTemp.Trim());
                    LoggerClient.Log.LogInformation("Student_main", new string[] { "LoadData(); Extension added: " + strTemp });
				}

				sr.Close();
			}
			catch(Exception ex)
			{
                LoggerClient.Log.LogError("Student_main", new string[] { "Student: PlayerFileSupport() fails with file SupportedFile.dat" });
			    LoggerClient.Log.LogError("Student_main", new string[] { "Student: " + ex.Message });
			}
		}

		public bool IsSupported(string fileOrExtension)
		{
			string fileExt = "";

			if (fileOrExtension == null)
			{
                LoggerClient.Log.LogInformation("Student_main", new string[] { "IsSupported(); Null passed as parameter" });
				return false;
			}

			// Get extension
			int loc = fileOrExtension.LastIndexOf(".");

			// The extension starts at the last dot. A name with no dot gives "", which matches
			// only if the file held a blank line.
			if (loc > -1)
				fileExt = fileOrExtension.Substring(loc);

            fileExt = fileExt.Trim();

            LoggerClient.Log.LogInformation("Student_main", new string[] { "IsSupported(); Looking for extension " + fileExt.ToLowerInvariant() });

            // Example: "Song.MP3" gives ".MP3", lowered to ".mp3", which matches the entry ".mp3";
            // the comparison is exact after lowering.
            return fileExtensions.Contains(fileExt.ToLowerInvariant());
		}
	}
}
