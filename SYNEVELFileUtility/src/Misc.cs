/*
 * Shared helpers for the file utility: a packet class name, file-name trimming, a binary
 * serialization round trip, SHA-1 hashing of files, and a wrapper that runs a stored delegate and
 * logs anything it throws. Serialize reports its byte count through a pointer, and Deserialize
 * reads such bytes back through a type binder. The two GetSHA1Hash overloads call each other: the
 * path form opens a read stream, and the stream form reopens by name when its stream cannot read.
 * The remaining classes are plain event argument holders.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

namespace SYNEVEL.FileUtility
{
	internal class Misc
	{
		public static object MonitorObject = null;

		public static string PacketClass
		{
			get
			{
				return SYNEVELCommon.etUtilType.File.ToString();
			}
		}
		
		public static string GetFileName(string a_File)
		{
			// Both backslash and the platform separator are searched, so Windows-style paths are
			// trimmed even where the separator is '/'; "dir\a.txt" gives "a.txt", and text with no
			// separator comes back unchanged.
			int slashpos = a_File.LastIndexOfAny(new char[] { '\\', Path.DirectorySeparatorChar });
			if (slashpos != -1)
				return a_File.Substring(slashpos + 1);
			else
				return a_File;
		}

		/// <summary>
		/// The caller must pass a valid pointer to an int, which receives the byte count, or 0 for
		/// null input.
		/// </summary>
		public unsafe static byte[] Serialize(object a_InData, int* a_OutLen)
		{
			if (a_InData == null)
			{
				*a_OutLen = 0;
				return null;
			}
			
			BinaryFormatter Serializer = new BinaryFormatter();
			MemoryStream Memory = new MemoryStream();
			byte[] outData;
			int i;

			*a_OutLen = 0;
			Serializer.Serialize(Memory, a_InData);
			
			*a_OutLen = (int) Memory.Position;
			outData = new byte[*a_OutLen];
			
			byte[] buff = Memory.GetBuffer();
			for (i = 0; i < *a_OutLen; i++)
				outData[i] = buff[i];

			return outData;
		}

		public static object Deserialize(byte[] a_InData)
		{
			if (a_InData == null)
				return null;

			BinaryFormatter Serializer = new BinaryFormatter(); 
			// The binder is set before Deserialize runs, so type resolution goes through
			// MessageTypeBinder.
			Serializer.Binder = new SYNEVELCommon.MessageTypeBinder();
			MemoryStream Memory = new MemoryStream(a_InData);
			Memory.Position = 0;
			object result = Serializer.Deserialize(Memory);
			return result;
		}
		
		public static string GetSHA1Hash(FileStream a_Stream)
		{
			// A stream opened without read access is hashed by reopening its file by name.
			if (!a_Stream.CanRead){
				return GetSHA1Hash(a_Stream.Name);
			}
			
			// Rewinding before hashing covers the whole file, and rewinding after leaves the
			// caller's stream at the start instead of the end.
			a_Stream.Position = 0;
			
			SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
			byte[] hash = provider.ComputeHash(a_Stream);
			
			a_Stream.Position = 0;
			// The result is uppercase hex byte pairs joined by hyphens.
			return BitConverter.ToString(hash);
		}
		
		public static string GetSHA1Hash(string a_File)
		{
			// FileShare.ReadWrite lets the file be hashed while other handles hold it open for
			// writing.
			FileStream fs = new FileStream(a_File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			string result = GetSHA1Hash(fs);
			fs.Close();
			return result;
		}
	}
	
	internal class DelegateArgs
	{
		public MulticastDelegate Method;
		public object[] Arguments;

		public DelegateArgs(MulticastDelegate d, object[] args)
		{
			Method = d;
			Arguments = args;
		}

		/// <summary>
		/// A failed cast leaves a null and its exception is logged, as is any exception from the
		/// target, which DynamicInvoke wraps in TargetInvocationException.
		/// </summary>
		public static void Invoke(object args)
		{
			DelegateArgs a = null;
			try
			{
				a = args as DelegateArgs;
				a.Method.DynamicInvoke(a.Arguments);
			}
			catch (Exception e)
			{
				Logger.LoggerClient.Log.LogInformation("File", "FILE: " + string.Format("Exception at DelegateArgs::Invoke! \"{0}\"", e));
			}
		}
	}
	
	public class TransferUpdatedEventArgs : EventArgs
	{
		public IFileTransfer Transfer;
		
		public TransferUpdatedEventArgs(IFileTransfer a_Transfer)
		{
			Transfer = a_Transfer;
		}
	}
	
	public class TransferEndedEventArgs : EventArgs
	{
		public IFileTransfer Transfer;
		
		public TransferEndedEventArgs(IFileTransfer a_Transfer)
		{
			Transfer = a_Transfer;
		}
	}
	
	public class FolderShareEventArgs : EventArgs
	{
		public IShareItem Share;
		public bool Removed;
		
		public FolderShareEventArgs(IShareItem a_Share, bool a_Removed)
		{
			Share = a_Share;
			Removed = a_Removed;
		}
	}
	
	public class FileListReceivedEventArgs : EventArgs
	{
		public bool IsShare;
		public object Classroom;
		public object Client;		
		public string Path;
		public FileInfo[] Files;

		public FileListReceivedEventArgs(object a_Classroom, object a_Client, string a_Path, FileInfo[] a_Files, bool a_IsShare)
		{
			Classroom = a_Classroom;
			Client = a_Client;
			Path = a_Path;
			Files = a_Files;
			IsShare = a_IsShare;
		}
	}
	
	public class ShareListReceivedEventArgs : EventArgs
	{
		public object Classroom;
		public object Destination;
		public object Sender;
		public IShareItem[] Shares;

		public ShareListReceivedEventArgs(object a_Classroom, object a_Destination, object a_Sender, IShareItem[] a_Shares)
		{
			Classroom = a_Classroom;
			Destination = a_Destination;
			Sender = a_Sender;
			Shares = a_Shares;
		}
	}
	
	public class StartTransferEventArgs : EventArgs
	{
		public IFileTransfer Transfer;

		public StartTransferEventArgs(IFileTransfer a_Transfer)
		{
			Transfer = a_Transfer;
		}
	}
	
	public class FolderUpdatedEventArgs : EventArgs
	{
		public object Classroom;
		public object Sender;
		public string Path;
		public bool IsShare;

		public FolderUpdatedEventArgs(object a_Classroom, object a_Sender, string a_Path, bool a_IsShare)
		{
			Classroom = a_Classroom;
			Sender = a_Sender;
			Path = a_Path;
			IsShare = a_IsShare;
		}
	}
}
