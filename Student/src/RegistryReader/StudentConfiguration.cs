using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

using Logger;
using StudentApplication.Class;

namespace RegistryReader
{
	/// <summary>
	/// The student's configuration: the settings under its registry key (HKLM, with HKCU over
	/// it), the version texts of the program, and the file work on the student's folders (create,
	/// test, copy, delete, list). Results of the file work come back as CallbackEvent.
	/// </summary>
	public class StudentConfiguration
	{
		public enum CreateDirectoryType { None, MyFiles, SessionFiles, TempFiles }
		public enum FileCopyTargetType { None, MyFiles, SessionFiles }
		public enum DirectoryType { None, MyDocuments, MyFiles, Temporary, Application }

		public event ConfigurationCallbackEventHandler CallbackEvent;

		/// <summary>
		/// The program's own file format.
		/// </summary>
		private const string NATIVE_EXTENSION = ".mff";

		private readonly string logIdPrefix;
		private readonly string registryPath;
		private readonly string myFilesFolder;
		private readonly PlayerFileSupport fileSupport = new PlayerFileSupport();
		private RegistryKey localMachineKey;
		private string title;

		public StudentConfiguration(string logPrefix, string registryFullPath, string myFilesDirectory)
		{
			logIdPrefix = logPrefix;
			registryPath = registryFullPath;
			myFilesFolder = myFilesDirectory;
		}

		/// <summary>
		/// Opens the settings key of the local machine and reads the list of file types the player
		/// takes. ErrorLocalMachineEntry when the key is not there.
		/// </summary>
		public OpenReturnValue Open()
		{
			fileSupport.LoadData();
			try
			{
				localMachineKey = Registry.LocalMachine.OpenSubKey(registryPath, false);
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration Open " + registryPath + ": " + ex.Message);
			}
			return localMachineKey != null ? OpenReturnValue.Ok : OpenReturnValue.ErrorLocalMachineEntry;
		}

		public void Close()
		{
			if (localMachineKey != null)
			{
				localMachineKey.Close();
				localMachineKey = null;
			}
		}

		/// <summary>
		/// A user who may change the machine's settings: an administrator of this computer.
		/// </summary>
		public bool AdminUser
		{
			get
			{
				try
				{
					var principal = new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent());
					return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		#region Settings and version texts

		/// <summary>
		/// The value of a setting: the user's (HKCU) over the machine's (HKLM), null when neither
		/// has it.
		/// </summary>
		public object GetRegistryEntry(StudentRegistryEntry entry)
		{
			string name = entry.ToString();
			try
			{
				using (RegistryKey userKey = Registry.CurrentUser.OpenSubKey(registryPath, false))
				{
					object value = userKey != null ? userKey.GetValue(name) : null;
					if (value != null)
						return value;
				}
				return localMachineKey != null ? localMachineKey.GetValue(name) : null;
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration GetRegistryEntry " + name + ": " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// A setting's value as text, or its default when no registry key holds it.
		/// </summary>
		public string GetDefaultEntry(StudentRegistryEntry entry)
		{
			object value = GetRegistryEntry(entry);
			if (value != null)
				return value.ToString();
			switch (entry)
			{
				case StudentRegistryEntry.Context:
					return "Corridor";
				default:
					return "";
			}
		}

		/// <summary>
		/// The parts of the program's version.
		/// </summary>
		public int GetPropertyInt(ConfigEntry entry)
		{
			Version version = Assembly.GetExecutingAssembly().GetName().Version;
			switch (entry)
			{
				case ConfigEntry.MajorVersion:
					return version.Major;
				case ConfigEntry.MinorVersion:
					return version.Minor;
				case ConfigEntry.BuildVersion:
					return version.Build;
				default:
					return 0;
			}
		}

		/// <summary>
		/// The program's version, title, copyright and trademark texts.
		/// </summary>
		public string GetPropertyString(ConfigEntry entry)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			switch (entry)
			{
				case ConfigEntry.MajorVersion:
				case ConfigEntry.MinorVersion:
				case ConfigEntry.BuildVersion:
					return GetPropertyInt(entry).ToString(System.Globalization.CultureInfo.InvariantCulture);
				case ConfigEntry.Title:
					if (title != null)
						return title;
					var titleAttribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
					return titleAttribute != null ? titleAttribute.Title : assembly.GetName().Name;
				case ConfigEntry.Copyright:
					var copyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
					return copyright != null ? copyright.Copyright : "";
				case ConfigEntry.Trademark:
					var trademark = (AssemblyTrademarkAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTrademarkAttribute));
					return trademark != null ? trademark.Trademark : "";
				default:
					return "";
			}
		}

		/// <summary>
		/// Only the title can be set: the window's title replaces the program's own.
		/// </summary>
		public bool SetPropertyString(ConfigEntry entry, string value)
		{
			if (entry != ConfigEntry.Title)
				return false;
			title = value;
			return true;
		}

		/// <summary>
		/// Fixed values of the configuration: the registry root of the machine's settings.
		/// </summary>
		public static object GetProperty(ConfigurationProperty property)
		{
			switch (property)
			{
				case ConfigurationProperty.LocalMachineRegistry:
					return "HKEY_LOCAL_MACHINE";
				case ConfigurationProperty.ExternalFilterAll:
					return "*.*";
				case ConfigurationProperty.DefaultOpenSaveDirectory:
					return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				default:
					return null;
			}
		}

		/// <summary>
		/// The name a track of an audio CD is shown by, e.g. "Track 03".
		/// </summary>
		public static string MakeCDAudioFileName(long track)
		{
			return "Track " + track.ToString("00", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads a settings file that regedit has exported and writes its values back to the
		/// registry, each to its key of the current user.
		/// </summary>
		public void RegistryFileReadAndWrite(string fullPath)
		{
			new Thread(() =>
			{
				try
				{
					string[] lines = readWhenWritten(fullPath);
					RegistryKey key = null;
					Regex keyLine = new Regex(@"^\[(HKEY_[A-Z_]+)\\(.+)\]$");
					Regex stringValue = new Regex("^\"(.*)\"=\"(.*)\"$");
					Regex dwordValue = new Regex("^\"(.*)\"=dword:([0-9a-fA-F]{8})$");
					foreach (string raw in lines)
					{
						string line = raw.Trim();
						Match m;
						if ((m = keyLine.Match(line)).Success)
						{
							if (key != null)
								key.Close();
							key = Registry.CurrentUser.CreateSubKey(m.Groups[2].Value);
						}
						else if (key != null && (m = stringValue.Match(line)).Success)
						{
							key.SetValue(m.Groups[1].Value, m.Groups[2].Value.Replace("\\\\", "\\").Replace("\\\"", "\""));
						}
						else if (key != null && (m = dwordValue.Match(line)).Success)
						{
							key.SetValue(m.Groups[1].Value, unchecked((int)Convert.ToUInt32(m.Groups[2].Value, 16)), RegistryValueKind.DWord);
						}
					}
					if (key != null)
						key.Close();
					LoggerClient.Log.LogInformation(logIdPrefix + "_action", "StudentConfiguration registry file read: " + fullPath);
				}
				catch (Exception ex)
				{
					LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration RegistryFileReadAndWrite " + fullPath + ": " + ex.Message);
				}
			}) { Name = "RegistryFileReadAndWrite", IsBackground = true }.Start();
		}

		/// <summary>
		/// The lines of a file another program is still writing, once it lets go of it.
		/// </summary>
		private static string[] readWhenWritten(string path)
		{
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					return File.ReadAllLines(path);
				}
				catch (IOException)
				{
					if (attempt >= 50)
						throw;
					Thread.Sleep(100);
				}
			}
		}

		#endregion

		#region File types

		/// <summary>
		/// Associates the file types ("*.a;*.b") with this program for the current user.
		/// </summary>
		public void FileAssociate(string fileTypes, string properName)
		{
			FileAssociate associate = new FileAssociate();
			foreach (string type in fileTypes.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string extension = type.Trim().TrimStart('*');
				if (extension.Length == 0)
					continue;
				try
				{
					associate.Associate(extension, properName, false);
					using (RegistryKey command = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + properName + "\\shell\\open\\command"))
						command.SetValue("", "\"" + Application.ExecutablePath + "\" \"%1\"");
				}
				catch (Exception ex)
				{
					LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration FileAssociate " + extension + ": " + ex.Message);
				}
			}
			try
			{
				associate.NotifyFileSystemAboutAssociationChange();
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration association change notice: " + ex.Message);
			}
		}

		/// <summary>
		/// A file the player opens, which the file lists show.
		/// </summary>
		public bool MyFilesExtension(string fileName)
		{
			return MyNativeExtension(fileName) || fileSupport.IsSupported(fileName);
		}

		/// <summary>
		/// A file of the program's own format.
		/// </summary>
		public bool MyNativeExtension(string fileName)
		{
			return fileName != null && fileName.EndsWith(NATIVE_EXTENSION, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The name a file is shown by in the lists.
		/// </summary>
		public string GetFileName(string path)
		{
			return Path.GetFileName(path);
		}

		#endregion

		#region Folders and files

		public string GetDirectory(DirectoryType type)
		{
			switch (type)
			{
				case DirectoryType.MyDocuments:
					return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				case DirectoryType.MyFiles:
					return myFilesFolder;
				case DirectoryType.Temporary:
					return Path.GetTempPath();
				case DirectoryType.Application:
					return Application.StartupPath;
				default:
					return null;
			}
		}

		/// <summary>
		/// The files of a folder that the list shows, or null when the folder cannot be read.
		/// </summary>
		public string[] GetFilesAndPaths(PlayerControl.LFFileListDirectory list, string folder)
		{
			try
			{
				List<string> files = new List<string>();
				foreach (string file in Directory.GetFiles(folder))
				{
					if (MyFilesExtension(file))
						files.Add(file);
				}
				files.Sort(StringComparer.CurrentCultureIgnoreCase);
				return files.ToArray();
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration GetFilesAndPaths " + list + " " + folder + ": " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Makes the folder unless it is there; CreateDirectoryTest tells whether it now is.
		/// </summary>
		public void CreateDirectory(CreateDirectoryType type, string folder)
		{
			bool result = false;
			try
			{
				if (!string.IsNullOrEmpty(folder))
				{
					Directory.CreateDirectory(folder);
					result = true;
				}
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration CreateDirectory " + folder + ": " + ex.Message);
			}
			raise(new ConfigurationEventArgs(ConfigurationEventType.CreateDirectoryTest, type, folder, result));
		}

		/// <summary>
		/// Tests, on a thread of its own as a network folder may keep it waiting, whether the
		/// session folder can be read; SessionFolderTest tells.
		/// </summary>
		public void DirectoryExists(string folder)
		{
			new Thread(() =>
			{
				bool result = false;
				try
				{
					result = Directory.Exists(folder);
					if (result)
						Directory.GetFiles(folder);
				}
				catch (Exception)
				{
					result = false;
				}
				raise(new ConfigurationEventArgs(ConfigurationEventType.SessionFolderTest, folder, result));
			}) { Name = "DirectoryExists", IsBackground = true }.Start();
		}

		/// <summary>
		/// Tests a file before the player opens it: MyFilesFolderTest names the folder it is in,
		/// OpenFileTest whether it is there (a stream address always passes).
		/// </summary>
		public void OpenFileTest(string file)
		{
			bool isAddress = file.Contains("://");
			bool result = isAddress || File.Exists(file);
			string folder = isAddress ? null : Path.GetDirectoryName(file);
			raise(new ConfigurationEventArgs(ConfigurationEventType.MyFilesFolderTest, folder, folder != null));
			raise(new ConfigurationEventArgs(ConfigurationEventType.OpenFileTest, file, result));
		}

		/// <summary>
		/// Copies the files into the folder, on a thread of its own; CopyDoneMyFiles or
		/// CopyDoneSessionFiles tells whether all were copied.
		/// </summary>
		public void FileCopy(FileCopyTargetType target, string[] files, string folder)
		{
			new Thread(() =>
			{
				bool result = true;
				foreach (string file in files)
				{
					try
					{
						File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
					}
					catch (Exception ex)
					{
						result = false;
						LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration FileCopy " + file + ": " + ex.Message);
					}
				}
				raise(new ConfigurationEventArgs(target == FileCopyTargetType.SessionFiles
					? ConfigurationEventType.CopyDoneSessionFiles : ConfigurationEventType.CopyDoneMyFiles, folder, result));
			}) { Name = "FileCopy", IsBackground = true }.Start();
		}

		/// <summary>
		/// Deletes the file; DeleteFileDone tells whether it is gone.
		/// </summary>
		public void FileDelete(string file)
		{
			bool result = false;
			try
			{
				File.Delete(file);
				result = !File.Exists(file);
			}
			catch (Exception ex)
			{
				LoggerClient.Log.LogError(logIdPrefix + "_error", "StudentConfiguration FileDelete " + file + ": " + ex.Message);
			}
			raise(new ConfigurationEventArgs(ConfigurationEventType.DeleteFileDone, file, result));
		}

		/// <summary>
		/// Tests that the software update package is there; SoftwareUpdateFileExistTest tells,
		/// with its name.
		/// </summary>
		public void SoftwareUpdateFileExists(string file)
		{
			bool result = false;
			try
			{
				result = !string.IsNullOrEmpty(file) && File.Exists(file);
			}
			catch (Exception)
			{
			}
			raise(new ConfigurationEventArgs(ConfigurationEventType.SoftwareUpdateFileExistTest, file, result));
		}

		private void raise(ConfigurationEventArgs e)
		{
			ConfigurationCallbackEventHandler handler = CallbackEvent;
			if (handler != null)
				handler(this, e);
		}

		#endregion
	}
}
