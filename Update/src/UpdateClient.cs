/*
 * Asks a server whether the running version needs updating and, when the server replies with a
 * source folder and file name, copies that file into a local folder on a background thread. The
 * constructor subscribes to the extension interface's data event. QueryVersionUpdate sends the
 * version, and each reply reaching extInterface_DataReceived stores the source and file in fields
 * that CopyThread then reads. The three events must be hooked before querying, and they are raised
 * on the copy thread.
 */
using System;
using System.Threading;
using System.IO;

namespace Update
{
	/// <summary>
	/// UpdateClient.
	/// Options:
	///		Check to see if update available, if so and prompt user
	///		Download update file and begin update
	/// </summary>
	public class UpdateClient : IDisposable
	{
		private Roundabout.ExtensionInterface extInterface;
		private string mVersion;
		private string mCopyLocation;

		private string mCopySource;
		private string mCopyFile;
		private Thread mCopyThread;

		private delegate void delegateCopyThread(string source, string destination);

		public delegate void UpdateReceiveStart(string SrcUpdateFile, string DestUpdateFile);
		public event UpdateReceiveStart eUpdateReceiveStarted;
		public delegate void UpdateReceiveFinished(string SrcUpdateFile, string DestUpdateFile);
		public event UpdateReceiveFinished eUpdateReceiveFinished;
		public delegate void UpdateReceiveError(string SrcUpdateFile, string DestUpdateFile, string error);
		public event UpdateReceiveError eUpdateReceiveError;

		public UpdateClient(Roundabout.ExtensionInterface extInterface, string aVersion, string copyLocation)
		{
			if(aVersion == null)
			{
				throw new InvalidOperationException("Version needed for update functionality");
			}
			if(copyLocation == null)
			{
				throw new InvalidOperationException("Need a copy location for the update");
			}
			mVersion = aVersion;
			mCopyLocation = copyLocation;
			// Paths are later built by plain concatenation, so the trailing backslash keeps the
			// file name inside the folder.
			if(!mCopyLocation.EndsWith("\\"))
			{
				mCopyLocation += @"\";
			}

			this.extInterface = extInterface;
			// Replies arrive through this handler, and Dispose releases the interface.
			this.extInterface.DataReceived += new Roundabout.ClientEvents.DataReceivedCallback(extInterface_DataReceived);
		}

		~UpdateClient()
		{
			if(mCopyThread != null)
			{
				mCopyThread.Abort();
			}
			mCopyThread = null;
		}

		public void Dispose()
		{
			if(extInterface != null)
			{
				extInterface.Release();
				extInterface = null;
			}
			if(mCopyThread != null)
			{
				mCopyThread.Abort();
			}
			mCopyThread = null;
		}

		private void extInterface_DataReceived(Roundabout.IClient aFrom, byte[] aData)
		{
			RawPacket.Property PathNameProp = null;
			RawPacket.Property FileNameProp = null;

			RawPacket Packet = new RawPacket(aData);
			PathNameProp = Packet.GetType(((int)Command.UpdatePath));
			FileNameProp = Packet.GetType(((int)Command.UpdateFile));

			// Packets lacking either the path or the file property are ignored without any reply.
			if((PathNameProp == null) || (FileNameProp == null))
			{
				return;
			}

			string copyFile = FileNameProp.ValueString;
			// The name is checked before any shared field changes, so a rejected reply leaves the
			// previous copy settings untouched.
			if(!IsInsideCopyLocation(copyFile))
			{
				return;
			}

			mCopySource = PathNameProp.ValueString;
			mCopyFile = copyFile;
			if(!mCopySource.EndsWith("\\"))
			{
				mCopySource += @"\";
			}

			// Each accepted reply starts a new thread, and mCopyThread keeps only the latest,
			// which is the one Dispose and the finalizer abort.
			mCopyThread = new Thread(new ThreadStart(this.CopyThread));
			mCopyThread.Start();
		}

		/// <summary>
		/// Resolves both paths to absolute form so that segments such as .. are applied, then
		/// requires the target to be longer and to start with the folder, ignoring case. With
		/// C:\App\, the name ..\x.exe resolves to C:\x.exe and is rejected, while sub\x.exe passes.
		/// An empty name resolves to the folder itself and fails the length test.
		/// </summary>
		private bool IsInsideCopyLocation(string fileName)
		{
			try
			{
				string basePath = Path.GetFullPath(mCopyLocation);
				string targetPath = Path.GetFullPath(mCopyLocation + fileName);
				return targetPath.Length > basePath.Length
					&& targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
			}
			catch(System.Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads the fields set by the last accepted reply and overwrites any existing destination
		/// file. Exceptions reach the error event as full text instead of propagating.
		/// </summary>
		private void CopyThread()
		{
			try
			{
				if(eUpdateReceiveStarted != null)
				{
					eUpdateReceiveStarted(mCopySource + mCopyFile, mCopyLocation + mCopyFile);
				}

				File.Copy(mCopySource + mCopyFile, mCopyLocation + mCopyFile, true);

				if(eUpdateReceiveFinished != null)
				{
					eUpdateReceiveFinished(mCopySource + mCopyFile, mCopyLocation + mCopyFile);
				}
			}
			catch(System.Exception e)
			{
				if(eUpdateReceiveError != null)
				{
					eUpdateReceiveError(mCopySource + mCopyFile, mCopyLocation + mCopyFile, e.ToString());
				}
			}
		}

		/// <summary>
		/// QueryVersionUpdate will ask the server whether an update is required.
		/// The server will automatically detect that an update exists and will provide the
		/// file and source location of the application version the
		/// server wants the client to have. If the server detects no version update is
		/// required based upon the incoming version, no reply is sent back - thus allowing
		/// all normal application execution to proceed. 
		/// NOTE: the events must be hooked prior to calling this method, otherwise this 
		/// method will throw an InvalidOperationException.
		/// </summary>
		public void QueryVersionUpdate()
		{
			if((eUpdateReceiveStarted == null) || (eUpdateReceiveFinished == null) || (eUpdateReceiveError == null))
			{
				throw new InvalidOperationException("Cannot query update before Update events are hooked");
			}

			RawPacket out_pack = new RawPacket();
			// The request carries only the version string, under the QueryUpdate code.
			out_pack.Add(new RawPacket.Property((int)Command.QueryUpdate, mVersion));
			extInterface.SendDataToServer(out_pack.Data, (int)out_pack.DataLen);
		}
	}
}
