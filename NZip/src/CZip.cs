/*
 * Packs files and folders into a zip archive, or extracts a zip archive into a folder, using
 * SharpZipLib. It can run synchronously through the static Zip and UnZip methods, or on a
 * background thread. The constructors store the paths, the item list and one callback. AsyncZip
 * and AsyncUnZip then start a thread running ThreadZip or ThreadUnZip, which turn any exception
 * into EcZipFail and report the result through whichever callback was supplied. Packing walks each
 * listed item: a file becomes one entry at the archive root, and a folder becomes entries under
 * its own name, with subfolders recursed using "/"-separated prefixes. The static helpers log and
 * return false on failure, and Zip and UnZip turn that false into an exception.
 */
using System;
using System.Collections;

using System.IO;
using ICSharpCode.SharpZipLib.Zip;


namespace NZip {
	public class CZip{

	/// <summary>
	/// Each constructor sets only one of these two callbacks; the other stays null, so exactly one
	/// is invoked when work finishes.
	/// </summary>
	private NCommon.ZipCallBack callback;
	private NCommon.ZipCallBackWithFile callbackFile;
	private IEnumerable iArrayList;
	private string iZipFileName = "";
	private string iSourceFileName = "";
	/// <summary>
	/// Holds only the most recently started worker; calling AsyncZip or AsyncUnZip again replaces
	/// the reference.
	/// </summary>
	private System.Threading.Thread thread = null;

	public CZip(string aZipFileName,string aSourceFileName,IEnumerable aArrayList,NCommon.ZipCallBackWithFile callbackDelegate){
	iZipFileName=aZipFileName;
	iSourceFileName=aSourceFileName;
	iArrayList=aArrayList;
	callbackFile=callbackDelegate;
	}

	public CZip(string aZipFileName,string aSourceFileName,IEnumerable aArrayList,NCommon.ZipCallBack callbackDelegate){
		iZipFileName=aZipFileName;
		iSourceFileName=aSourceFileName;
		iArrayList=aArrayList;
		callback=callbackDelegate;
	}

	/// <summary>
	/// UnZip either returns EcOk or throws, so the catch is the only path to EcZipFail; the
	/// callback runs on the worker thread.
	/// </summary>
	public void ThreadUnZip(){
			
		NCommon.TError err ;
		try{
			 err = UnZip(iZipFileName,iSourceFileName);
		}catch
		{
			err=NCommon.TError.EcZipFail;
		}
	
		if(callback!=null)
		callback(err);
		if (callbackFile!=null)
		callbackFile(err,iZipFileName);
	}
	/// <summary>
	/// ThreadZip packs iArrayList into iZipFileName, with the same mapping of exceptions to
	/// EcZipFail as ThreadUnZip.
	/// </summary>
	public void ThreadZip(){
		NCommon.TError err;
		try{
			err=Zip(iZipFileName,iSourceFileName,iArrayList);
		}catch
		{
			err=NCommon.TError.EcZipFail;
		}
		
		if(callback!=null)
		callback(err);
		if (callbackFile!=null)
			callbackFile(err,iZipFileName);
	}

	/// <summary>
	/// AsyncZip returns at once; the outcome is reported only through the stored callback.
	/// </summary>
	public void AsyncZip(){
	thread= new System.Threading.Thread(this.ThreadZip);
	thread.Start();
	}

	public void AsyncUnZip(){
	thread= new System.Threading.Thread(this.ThreadUnZip);
	thread.Start();
	}
	/// <summary>
	/// ZipFiles
	/// </summary>
	/// <param name="fileToZip">a path to files to zip</param>
	/// <param name="outputStream">output stream for the zip file</param>

	private static bool ZipFileToStream(string pathPrefix, string fileToZip, ZipOutputStream outputStream)
		{
			FileStream file = null;
			try
			{
				System.IO.FileInfo fi = new System.IO.FileInfo(fileToZip);

				// The entry name is the file name under the prefix: prefix "docs" and file
				// "C:\x\a.txt" give "docs/a.txt", while an empty prefix gives "a.txt".
				ZipEntry entry = new ZipEntry((pathPrefix.Length > 0 ? pathPrefix + "/" : "") + fi.Name);
				// FileShare.ReadWrite allows the file to be read even while other handles have it
				// open for writing.
				file=new System.IO.FileStream(fileToZip,System.IO.FileMode.Open,System.IO.FileAccess.Read,
					System.IO.FileShare.ReadWrite); 

				if (!file.CanRead)
				{
					Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Cannot read " + fileToZip + " ." });
				return false;
				}
				entry.DateTime = fi.LastWriteTime;

				outputStream.PutNextEntry(entry);

				byte[] buffer = new byte[1024];
				int readCount;
				// Copies the file in 1024-byte chunks until Read returns 0 at end of file.
				while ((readCount = file.Read(buffer, 0, buffer.Length)) > 0)
					{
						outputStream.Write(buffer, 0, readCount);
					}

				outputStream.Flush();
				file.Close();

			}
			catch (Exception e)
			{
				if (file != null)
				{
					file.Close();
				}
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Zipping for " + fileToZip + " failed." });
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Exception: " + e.ToString() });
				return false;
			}

			return true;
		}

	private static bool ZipFolderRecursivelyToStream(string pathPrefix, string folderToZip, ZipOutputStream outputStream)
		{
			try
			{
				{
					// A file that fails is logged inside ZipFileToStream and skipped; the walk
					// continues with the remaining files and subfolders.
					foreach (string pathToFile in Directory.GetFiles(folderToZip))
					{
						ZipFileToStream(pathPrefix, pathToFile, outputStream);
					}

					// Each subfolder first gets a directory entry ending in "/", such as
					// "logs/sub/", and its contents are then named "logs/sub/x".
					foreach (string pathToFolder in Directory.GetDirectories(folderToZip))
					{
						System.IO.FileInfo fi = new FileInfo(pathToFolder);
						string folderPrefix = (pathPrefix.Length > 0 ? pathPrefix + "/" : "") + fi.Name;
						string entryName = folderPrefix + "/";
						ZipEntry entry = new ZipEntry(entryName);
						outputStream.PutNextEntry(entry);
						outputStream.Flush();

						ZipFolderRecursivelyToStream(folderPrefix, pathToFolder, outputStream);
					}


				}
			}
			catch (Exception e)
			{
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Folder zipping failed." });
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Exception: " + e.ToString() });
				return false;
			}

			return true;
		}

	private static bool ZipFileOrFolderToStream(string fileOrFolderToZip, ZipOutputStream destinationStream)
		{
			// GetAttributes throws for a missing path; that exception reaches the catch in
			// ZipFilesOrFolders and aborts the whole archive.
			if ((File.GetAttributes(fileOrFolderToZip) & FileAttributes.Directory) != FileAttributes.Directory)
			{
				return ZipFileToStream("", fileOrFolderToZip, destinationStream);
			}
			else
			{
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(fileOrFolderToZip);
				// The folder's own name becomes the top-level prefix, so "C:\data\logs" yields
				// entries under "logs/".
				return ZipFolderRecursivelyToStream(di.Name, fileOrFolderToZip, destinationStream);
			}
		}

	private static bool ZipFilesOrFolders(System.Collections.IEnumerable filesOrFoldersToZip, string destinationZip, bool overwrite)
		{
			// An existing archive is kept when overwrite is false; PackOrExtractZIP always passes
			// true.
			if (File.Exists(destinationZip) && !overwrite)
			{
				Logger.LoggerClient.Log.LogWarning("NZip", new string[] { "NZip: File " + destinationZip + " already exists. Zipping cancelled." });
				return false;
			}

			ZipOutputStream destinationStream = null;
			try
			{
				destinationStream = new ZipOutputStream(File.Create(destinationZip));
				System.Collections.IEnumerator etor = filesOrFoldersToZip.GetEnumerator();

				while (etor.MoveNext())
				{
					// Items are turned into paths with ToString, so the collection may hold any
					// objects whose string form is a path.
					string fileOrFolderToZip = etor.Current.ToString();
					{
						if (ZipFileOrFolderToStream(fileOrFolderToZip, destinationStream) == false)
						{
							// An early return leaves the archive unfinished; the finally block closes the stream.
							return false;
						}
					}
				}

				// Finish writes the archive's central directory, which the archive needs in order
				// to be read; the later Close in finally runs again on the closed stream.
				destinationStream.Finish();
				destinationStream.Close();
			}
			catch (Exception Ex)
			{
				Logger.LoggerClient.Log.LogWarning("NZip", new string[] { "NZip: Exception: " + Ex.ToString() });
				return false;
			}
			finally
			{
				if (destinationStream != null)
				{
					destinationStream.Close();
				}
			}

			return true;
		}

	private static bool UnzipFile(string sourceZip, string destinationFolder)
		{
			try
			{
				FastZip fastZip = new FastZip();
				fastZip.ExtractZip(sourceZip, destinationFolder, "");
			}
			catch (Exception e)
			{
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Unzipping " + sourceZip + " failed." });
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Exception: " + e.ToString() });
				return false;
			}

			return true;
		}

		public static bool PackOrExtractZIP(System.Collections.IEnumerable enumerator, string destinationFolder, bool bExtract)
		{
			// In extract mode each item is an archive path, and the loop stops at the first
			// failure, leaving earlier extractions on disk.
			if (bExtract == true)
			{
				System.Collections.IEnumerator etor = enumerator.GetEnumerator();
				while (etor.MoveNext())
				{
					if (UnzipFile(etor.Current.ToString(), destinationFolder) == false)
					{
						return false;
					}
				}
			}
			else
			{
				// In pack mode destinationFolder is used as the path of the archive file to
				// create.
				if (ZipFilesOrFolders(enumerator, destinationFolder, true) == false)
				{
					return false;
				}
			}
			return true;

		}

		/// <summary>
		/// Zip either returns EcOk or throws; callers never receive a failure code from it.
		/// </summary>
		public static NCommon.TError Zip(string zipFileName, string sourceFileName, System.Collections.IEnumerable aArrayList)
		{
			ArrayList list = new ArrayList();

			if (PackOrExtractZIP(aArrayList, zipFileName, false) == false)
			{
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "NZip: Error: ZipFailure" });
				throw new System.Exception("NZip: Adding file to a ZIP failed " + zipFileName);
			}

			return NCommon.TError.EcOk ;
		}

		public static NCommon.TError UnZip(string zipFileName, string sourceFolder)
		{
			ArrayList list = new ArrayList();
			// The single archive is wrapped in a list so that the shared PackOrExtractZIP path
			// handles it.
			list.Add(zipFileName);

			if (PackOrExtractZIP(list, sourceFolder, true) == false)
			{
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "Error: ZipFailure" });
				Logger.LoggerClient.Log.LogError("NZip", new string[] { "Unzipping failed: " + zipFileName + " -> " + sourceFolder });
				throw new System.Exception("Unzipping failed: " + zipFileName + " -> " + sourceFolder);
			}
			return NCommon.TError.EcOk;
		}

		

	}
}
