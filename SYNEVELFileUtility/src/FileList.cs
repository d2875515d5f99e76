using System.IO;
using Logger;

namespace SYNEVEL.FileUtility
{
	public class FileList
	{
		/// <summary>
        /// Get all the files in a directory
		/// </summary>
		/// <param name="a_Path">Directory path</param>
		/// <returns>FileInfo array containing all the files in the directory</returns>
		public static FileInfo[] Get(string a_Path)
		{
			// Checked first so a missing folder fails with DirectoryNotFoundException naming the
			// path.
			if (!Directory.Exists(a_Path))
				throw new DirectoryNotFoundException(a_Path);
			// Only files directly in this folder; subfolders are not searched.
			string[] OrgArray = Directory.GetFiles(a_Path);
			FileInfo[] retArray = new FileInfo[OrgArray.Length];
			FileInfo f = null;
			for (int nPos = 0; nPos < retArray.Length; nPos++)
			{
				try
				{
					f = new FileInfo(OrgArray[nPos]);
				}
				catch (FileNotFoundException ex)
				{
					LoggerClient.Log.LogInformation("File","FILE: " + ex.ToString());
				}
				retArray[nPos] = f;
			}
			return retArray;
		}
	}
}
