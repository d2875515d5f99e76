/*
 * Answers update queries that arrive over a Roundabout extension interface. The constructor
 * subscribes to incoming data and reads the update path and file name once from the local machine
 * registry. Each received packet that carries a QueryUpdate version is compared with the entry
 * assembly's version. Only when the server is newer does it reply to the sender with the path and
 * file. Dispose releases the interface.
 */
using System;
using System.Reflection;
using Logger;
using SYNEVELCommon;

namespace Update
{
	public class UpdateServer : IDisposable
	{
		private const string UpdateRegFileValue = "UpdateFile";
		private const string UpdateRegPathValue = "UpdatePath";

		private Roundabout.ExtensionInterface extInterface;
		private string UpdatePath;
		private string UpdateFile;

		private string UpdateRegKey
		{
			get
			{
                return SYNEVELCommonDefs.GetSharedComponentsRegistryRoot() + "\\Update";
			}
		}

		public UpdateServer(Roundabout.ExtensionInterface extInterface)
		{
			this.extInterface = extInterface;
			this.extInterface.DataReceived += new Roundabout.ClientEvents.DataReceivedCallback(extInterface_DataReceived);

			Microsoft.Win32.RegistryKey aKey = null;
			try
			{
				// If the key is absent, aKey is null and the GetValue call throws; the empty catch
				// then leaves both fields null, so no reply is ever sent.
				aKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(UpdateRegKey, false);
				UpdatePath = (string)aKey.GetValue(UpdateRegPathValue, null);
				UpdateFile = (string)aKey.GetValue(UpdateRegFileValue, null);
			}
			catch
			{
				// do nothing if this fails
			}
			finally
			{
				if(aKey != null)
				{
					aKey.Close();
				}
			}
		}

		public void Dispose()
		{
			if(extInterface != null)
			{
				extInterface.Release();
				extInterface = null;
			}
		}

		private void extInterface_DataReceived(Roundabout.IClient aFrom, byte[] aData)
		{
			RawPacket.Property VersionProp = null;

			RawPacket Packet = new RawPacket(aData);
			VersionProp = Packet.GetType((int)Command.QueryUpdate);

			if(VersionProp == null)
			{
				// not the packet we're looking for
				return;
			}

			if(VersionProp.ValueString == null)
			{
				return;
			}

			if(VersionProp.ValueString == "")
			{
				return;
			}

			// Without both registry values there is nothing to offer the client, so the query goes
			// unanswered.
			if((UpdatePath == null) || (UpdateFile == null) || (UpdatePath == "") || (UpdateFile == ""))
			{
				return;
			}

			// Determine if processing needs to occur
			if(!IsVersionUpdateNeeded(VersionProp.ValueString))
			{
				return;
			}

			// send update reply
			RawPacket out_pack = new RawPacket();
			out_pack.Add(new RawPacket.Property((int)Command.UpdatePath, UpdatePath));
			out_pack.Add(new RawPacket.Property((int)Command.UpdateFile, UpdateFile));
			// The reply goes only to the querying client, addressed by its UniqueId.
			this.extInterface.SendData(aFrom.UniqueId, out_pack.Data, (int)out_pack.DataLen);
		}

		/// <summary>
		/// Called when an incoming QueryUpdate is received
		/// </summary>
		private bool IsVersionUpdateNeeded(string version)
		{
			AssemblyName assemblyName = new AssemblyName(Assembly.GetEntryAssembly().FullName);
			Version clientVersion;
			// A version string that Version cannot parse counts as no update needed.
			if(!Version.TryParse(version, out clientVersion))
			{
				return false;
			}

			LoggerClient.Log.LogInformation("Update", "IsVersionUpdateNeeded: assemblyName.Version = " + assemblyName.Version?.ToString());
			LoggerClient.Log.LogInformation("Update", "IsVersionUpdateNeeded: clientVersion = " + clientVersion?.ToString());

			if(assemblyName.Version <= clientVersion)
			{
				LoggerClient.Log.LogInformation("Update", "IsVersionUpdateNeeded: update is NOT needed.");
				return false;
			}

			LoggerClient.Log.LogInformation("Update", "IsVersionUpdateNeeded: update is needed.");
			return true;
		}
	}
}
