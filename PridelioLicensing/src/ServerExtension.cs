/*
 * Runs a shared license pool on a server: it turns validated licenses into free counts per product
 * ID (SWID) and answers client packets that list, count, acquire and release them. The constructor
 * subscribes to the communication events, creates the LicenseHelper and calls UpdateLicenses,
 * which starts validation and waits for licenseHelper_OnLicensesAvailable to rebuild the pool.
 * That handler merges licenses of the same SWID, falls back to demo or trial licenses, and takes
 * back reservations the new totals can no longer cover. The free counts in licenses, the merged
 * License objects in swidLicense and the per-client reservations in usedLicenses are shared state,
 * changed under locks by both the network callbacks and the license update.
 */
using System;
using System.Collections.Generic;
using Logger;
using Microsoft.Win32;
using Roundabout;
using Pridelio.Licensing.ServerClientCommon;
using System.Threading;
using Pridelio.Shared;
using SYNEVELCommon;
using CryptoTools;

namespace Pridelio.Licensing
{
    /// <summary>
    /// Owns the license pool for one ExtensionInterface; Dispose must be called to release the
    /// interface and the helper.
    /// </summary>
    public class ServerExtension : IDisposable
    {
        /// <summary>
        /// Validates licenses and raises eOnLicensesAvailable with the result; its instance is also
        /// the lock object that guards the internet-update flag and the pool rebuild.
        /// </summary>
        private LicenseHelper licenseHelper;

        /// <summary>
        /// Only these product IDs are pooled; IsShareableLicense checks against this array, and
        /// GetSWIDs hands it out.
        /// </summary>
        string[] serverSharedLicenses = new [] {
            ProductCodes.STUDY_1200,
            ProductCodes.STUDY_700,
            ProductCodes.STUDY_500,
            ProductCodes.STUDY_PRIMARY,
            ProductCodes.SINCLAIR_VOICENET
        };
        
        /// <summary>
        /// Days added to the stored trial start date to get the trial expiration.
        /// </summary>
        private const int TRIAL_PERIOD_DAYS = 15;
        /// <summary>
        /// Number of users given to each generated trial license.
        /// </summary>
        private const int TRIAL_LICENSE_COUNT = 30;

        /// <summary>
        /// Source of client packets and leave events, and the channel all replies go through; null
        /// after Dispose.
        /// </summary>
        private ExtensionInterface comm;
        /// <summary>
        /// Free licenses per SWID, or LicenseUsage.Unlimited; replaced as a whole at the end of
        /// every successful update.
        /// </summary>
        private Dictionary<string, int> licenses;
        /// <summary>
        /// Merged License object per SWID; every code path that adds a key to the update dictionary
        /// adds the same key here, so lookups by a key of licenses find an entry.
        /// </summary>
        private Dictionary<string, License> swidLicense;
        /// <summary>
        /// Set by the update handler and polled, then reset, by WaitForLicenseUpdate.
        /// </summary>
        private bool licensesUpdated = false;

        // (user, SWID), count
        private Dictionary<IClient, Dictionary<string, int>> usedLicenses;

        /// <summary>
        /// Events are hooked before the first update, so packets may arrive before any license is
        /// loaded; in that case licenses is empty and requests get NoSuchLicense or empty lists.
        /// </summary>
        public ServerExtension(ExtensionInterface i)
        {
            this.comm = i;
            comm.DataReceived += new ClientEvents.DataReceivedCallback(comm_DataReceived);
            comm.ClientLeft += new ClientEvents.ClientChangedCallback(comm_ClientLeft);

            swidLicense = new Dictionary<string, License>();
            licenses = new Dictionary<string, int>();
            usedLicenses = new Dictionary<IClient, Dictionary<string, int>>();


            licenseHelper = new LicenseHelper(serverSharedLicenses);
            licenseHelper.eOnLicensesAvailable += new LicenseHelper.LicensesAvailableHandler(licenseHelper_OnLicensesAvailable);


            // Blocks the constructor for up to about five seconds while the first validation
            // result is awaited.
            UpdateLicenses();
        }

        /// <summary>
        /// Reads the DemoInstallation value under the study registry root from the local machine
        /// hive; a missing value counts as 0, and only the value 1 marks a demo installation.
        /// </summary>
        private bool IsDemoInstallation()
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(SYNEVELCommon.SYNEVELCommonDefs.GetStudyRegistryRoot(), false);
            int iDemoInstallation = (int)rk.GetValue("DemoInstallation", 0);
            rk.Close();

            return iDemoInstallation == 1;
        }

        /// <summary>
        /// True while an update over the internet is in progress, so that an empty result of that
        /// update is processed instead of starting another one.
        /// </summary>
        bool bUpdatingLicensesFromInternet = false;

        /// <summary>
        /// Receives validation results, rebuilds the free counts, and reconciles them with
        /// reservations clients already hold.
        /// </summary>
        private void licenseHelper_OnLicensesAvailable(ValidationResult result, List<License> availableLicenses)
        {
            // A null list keeps the current pool unchanged and only clears the internet-update
            // flag.
            if (availableLicenses == null) 
            { 
                Logger.LoggerClient.Log.LogWarning(GetType(), "NULL licenses - no action!"); 
                lock (licenseHelper)
                {
                    bUpdatingLicensesFromInternet = false;
                }
                return; 
            }

            // The first empty result starts an update over the internet and keeps the old pool;
            // that update reports back through this handler with the flag set, so a second empty
            // result goes on to the demo or trial fallback below.
            if (availableLicenses.Count  == 0 && !bUpdatingLicensesFromInternet) 
            {
                lock (licenseHelper)
                {
                    Logger.LoggerClient.Log.LogWarning(GetType(), "0 licenses!");
                    Logger.LoggerClient.Log.LogWarning(GetType(), "Updating license over internet");
                    bUpdatingLicensesFromInternet = true;

                    licenseHelper.StartUpdateLicenseFromInternet();
                }
                return; 
            }

            lock (licenseHelper)
            {
                bUpdatingLicensesFromInternet = false;

                // Built in full before being swapped into licenses, so readers of the old
                // dictionary never see a half-built pool.
                Dictionary<string, int> updated = new Dictionary<string, int>();

                Logger.LoggerClient.Log.LogInformation(GetType(), "Licenses updated!");

                // Cleared so that only licenses from this result, plus any demo or trial license,
                // remain.
                swidLicense.Clear();
                Logger.LoggerClient.Log.LogInformation(this.GetType(), "  Update: Enumerating all licenses. Cnt: " + availableLicenses.Count.ToString());
                try
                {
                    foreach (License l in availableLicenses)
                    {

                        // Licenses for products outside the shared list are logged and skipped.
                        if (!IsShareableLicense(l.ProductId))
                        {
                            Logger.LoggerClient.Log.LogInformation(this.GetType(),
                                                                   "License not for server share. SWID: " + l.ProductId);
                            continue;
                        }

                        Logger.LoggerClient.Log.LogInformation(this.GetType(), "  Update: Current: " + l.ToString());

                        // The first license for a SWID sets its count and becomes the License
                        // object stored for it; later licenses for the same SWID change that
                        // stored object.
                        if (!updated.ContainsKey(l.ProductId))
                        {
                            if (l.IsUserLimited)
                            {
                                updated.Add(l.ProductId, l.AllowedUsers);
                            }
                            else
                            {
                                updated.Add(l.ProductId, (int)ServerClientCommon.LicenseUsage.Unlimited);
                            }
                            swidLicense.Add(l.ProductId, l);
                            continue;
                        }
                        // One unlimited license makes the whole SWID unlimited, and once unlimited
                        // it stays so for the rest of the loop.
                        if (l.IsUserLimited == false || updated[l.ProductId] == (int)ServerClientCommon.LicenseUsage.Unlimited)
                        {
                            updated[l.ProductId] = (int)ServerClientCommon.LicenseUsage.Unlimited;
                            swidLicense[l.ProductId].AllowedUsers = (int)ServerClientCommon.LicenseUsage.Unlimited;
                            swidLicense[l.ProductId].IsUserLimited =false;
                            continue;
                        }
                        // The inner loop only matches the one entry for this SWID, so the new
                        // total is this license's users plus the total so far; for example
                        // licenses of 10 and 5 users for one SWID give 15.
                        int currentValue = 0;
                        currentValue += l.AllowedUsers;
                        foreach (KeyValuePair<string, int> pair in updated)
                        {
                            if (pair.Key.Equals(l.ProductId))
                            {
                                currentValue += pair.Value;
                            }
                        }
                        updated[l.ProductId] = currentValue;
                        swidLicense[l.ProductId].AllowedUsers = currentValue;
                        swidLicense[l.ProductId].IsUserLimited = true;

                    }
                } catch (Exception ex)
                {
                    Logger.LoggerClient.Log.LogError(GetType(), "Error on LicenseAvailableHandkler: " + ex.ToString());
                }

                // create demo license
                if (IsDemoInstallation())
                {
                    swidLicense.Clear();
                    updated.Clear();

                    CreateDemoLicenses(updated);
                }
                // create trial licenses
                else if (!IsValidLicensePresent())
                {
                    GenerateTrialLicenses(updated);
                }

                Logger.LoggerClient.Log.LogInformation(GetType(), "Updated licenses:");
                foreach (KeyValuePair<string, int> pair in updated)
                {
                    Logger.LoggerClient.Log.LogInformation(GetType(), "  SWID:"+pair.Key+" count:"+pair.Value.ToString());
                }
                // Both pool dictionaries are locked so client requests cannot change reservations
                // while they are checked against the new totals.
                lock (licenses) lock (usedLicenses)
                {
                    Dictionary<IClient, Dictionary<string, int>>.Enumerator e = usedLicenses.GetEnumerator();

                    //Update current values
                    Logger.LoggerClient.Log.LogInformation(GetType(), "  Update user counts and notify about license removals:");
                    // For each client and SWID, the held count is subtracted from the new free
                    // count; this runs client by client, so later clients see what earlier ones
                    // used up.
                    while (e.MoveNext())
                    {
                        Dictionary<string, int>.Enumerator e2 =
                            e.Current.Value.GetEnumerator();
                        while (e2.MoveNext())
                        {
                            Logger.LoggerClient.Log.LogInformation(GetType(),
                                                                   "  Update: " + e.Current.Key.ToString() + " - SWID:" +
                                                                   e2.Current.Key + " count:" + e2.Current.Value.ToString());
                            if (updated.ContainsKey(e2.Current.Key))
                            {
                                Logger.LoggerClient.Log.LogInformation(GetType(),
                                                                       "  Update: SWID " + e2.Current.Key +
                                                                       " exists in updated licenses");
                                // Unlimited SWIDs need no accounting, so their reservations are
                                // kept as they are.
                                int freeLicenses = updated[e2.Current.Key];
                                if (freeLicenses != (int)ServerClientCommon.LicenseUsage.Unlimited)
                                {
                                    int usedLicenses = e2.Current.Value;
                                    int misaligned = 0;
                                    // Example: 5 free and the first client holds 3 leaves 2 free;
                                    // a second client holding 4 then has 2 in excess, and 0 stay
                                    // free.
                                    if (usedLicenses > freeLicenses)
                                    {
                                        misaligned = usedLicenses - freeLicenses;
                                        freeLicenses = 0;
                                    }
                                    else
                                    {
                                        freeLicenses -= usedLicenses;
                                    }
                                    Logger.LoggerClient.Log.LogInformation(GetType(),
                                                                           "  Update: SWID " + e2.Current.Key +
                                                                           " free: " + freeLicenses.ToString() +
                                                                           " used: " + usedLicenses.ToString() +
                                                                           " excess used: " + misaligned.ToString());
                                    updated[e2.Current.Key] = freeLicenses;

                                    // Each license in excess gets its own Release message,
                                    // matching the one message per license that ReleaseLicense
                                    // sends.
                                    if (misaligned > 0)
                                    {

                                        Logger.LoggerClient.Log.LogInformation(GetType(),
                                                                               "  Update: Free " + misaligned.ToString() +
                                                                               " licenses from user " +
                                                                               e.Current.Key.ToString());
                                        for (int i = 0; i < misaligned; i++)
                                        {
                                            SendLicenseResult(e.Current.Key, e2.Current.Key, null,
                                                              ServerClientCommon.Command.Release,
                                                              ServerClientCommon.Result.Success, null);
                                        }
                                        // Passing false keeps keys in the dictionaries being
                                        // enumerated: the count is lowered, or set to 0, but no
                                        // entry is added or removed.
                                        ChangeUseCount(e.Current.Key, e2.Current.Key, -misaligned, false);
                                    }
                                }
                            }
                            else
                            {
                                Logger.LoggerClient.Log.LogInformation(GetType(),
                                                                       " Update: SWID " + e2.Current.Key +
                                                                       " does NOT exist in updated licenses. Release for all for user " +
                                                                       e.Current.Key.ToString());
                                ChangeUseCount(e.Current.Key, e2.Current.Key, -e2.Current.Value, false);
                                for (int i = 0; i < e2.Current.Value; i++)
                                {
                                    SendLicenseResult(e.Current.Key, e2.Current.Key, null,
                                                      ServerClientCommon.Command.Release, ServerClientCommon.Result.Success,
                                                      null);
                                }
                            }
                        }
                    }
                }
                Logger.LoggerClient.Log.LogInformation(GetType(), "Updated licenses after reservations:");
                foreach (KeyValuePair<string, int> pair in updated)
                {
                    Logger.LoggerClient.Log.LogInformation(GetType(), "  SWID:" + pair.Key + " count:" + pair.Value.ToString());
                }

                // Only logs the reservations that are left; nothing is changed here.
                Dictionary<IClient, Dictionary<string, int>>.Enumerator ue = usedLicenses.GetEnumerator();
                Logger.LoggerClient.Log.LogInformation(GetType(), "Users and licenses reserved");
                while (ue.MoveNext())
                {
                    string entries = "";
                    Dictionary<string, int>.Enumerator se = ue.Current.Value.GetEnumerator();
                    while (se.MoveNext())
                    {
                        entries += se.Current.Key + "=" + se.Current.Value.ToString()+" ";
                    }
                    Logger.LoggerClient.Log.LogInformation(GetType(), "  Licenses for client "+ue.Current.Key+": "+entries);
                }

                // The new pool replaces the old one, including the free counts after
                // reconciliation.
                this.licenses = updated;

                // Lets a waiting UpdateLicenses call return early.
                this.licensesUpdated = true;
            }
        }

        /// <summary>
        /// Releases the interface only once; calling Dispose again skips it.
        /// </summary>
        public void Dispose()
        {
            if (this.comm != null)
            {
                this.comm.Release();
                this.comm = null;
            }
            
            if (licenseHelper != null)
            {
                licenseHelper.Dispose();
            }
        }

        #region ExtensionFunctions

        /// <summary>
        /// Starts validation and blocks for up to five seconds for the result; exceptions are
        /// swallowed, so a failed update keeps the old pool.
        /// </summary>
        public void UpdateLicenses()
        {
            try
            {
                lock (licenseHelper)
                {
                    Logger.LoggerClient.Log.LogInformation(GetType(), "Starting UpdateLicenses sequence...");
                    this.licenseHelper.StartGenericValidationProcess();

                    WaitForLicenseUpdate(5000);
                    Logger.LoggerClient.Log.LogInformation(GetType(), "UpdateLicenses sequence passed.");
                }
            } catch(Exception )
            {
            }
        }

        /// <summary>
        /// Polls in steps of 100 ms, so 5000 ms gives at most 50 checks; the flag is reset on
        /// return whether or not an update arrived.
        /// </summary>
        private void WaitForLicenseUpdate(int timeOutMs)
        {
            while (!licensesUpdated && timeOutMs > 0)
            {
                timeOutMs -= 100;
                Thread.Sleep(100);
            }
            licensesUpdated = false;
        }

        /// <summary>
        /// Returns every limited license the leaving client held to the free pool and forgets the
        /// client; unlimited SWIDs and SWIDs no longer in the pool have nothing to give back.
        /// </summary>
        private void comm_ClientLeft(IClient aClient)
        {
            lock (licenses) lock (usedLicenses)
            {
                if (usedLicenses.ContainsKey(aClient))
                {
                    Logger.LoggerClient.Log.LogInformation(this.GetType(), "Removing licenses of user " + aClient.ToString());
                    Dictionary<string, int>.Enumerator e =
                        usedLicenses[aClient].GetEnumerator();
                    
                    while (e.MoveNext())
                    {
                        string SWID = e.Current.Key;

                        if (licenses.ContainsKey(SWID) && licenses[SWID] != (int)ServerClientCommon.LicenseUsage.Unlimited)
                        {
                            int count = usedLicenses[aClient][SWID];
                            if (count > 0)
                            {
                                // Example: 2 free and the client held 3 gives 5 free.
                                licenses[SWID] += count;
                                Logger.LoggerClient.Log.LogInformation(GetType(), "Removing licenses of user " + aClient.ToString() + " SWID:"+SWID+" used:"+count.ToString());
                            }
                        }
                    }

                    usedLicenses.Remove(aClient);
                }
            }
        }

        /// <summary>
        /// Decodes one client packet and dispatches on its command; packets with no command ID, or
        /// with a command that needs a SWID but has none, are dropped without reply.
        /// </summary>
        private void comm_DataReceived(IClient aFrom, byte[] aData)
        {
            RawPacket rawPacket = new RawPacket(aData);

            RawPacket.Property p;

            ServerClientCommon.Command command;
            string SWID;
            byte[] tag = null;

            p = rawPacket.GetType((int)RawPacketProperties.CommandID);
            if (p == null) return;
            command = (ServerClientCommon.Command)p.ValueInt;

            // Optional tag bytes are sent back unchanged in the reply, so the client can match
            // replies to requests.
            p = rawPacket.GetType((int)RawPacketProperties.TagData);
            if (p != null)
            {
                tag = p.Data;
            }

            switch (command)
            {
                case ServerClientCommon.Command.ListSWIDs:
                    //Response
                    SendSWIDs(aFrom, tag);
                    // Sends every pooled SWID with its counts.
                    break;
                case ServerClientCommon.Command.QueryLicenseCount:
                    p = rawPacket.GetType((int)RawPacketProperties.CommandSWID);
                    if (p == null) return;
                    SWID = p.ValueString;
                    // Sends the counts of one SWID.
                    SendLicenseCount(aFrom, SWID, tag);
                    break;                    
                case ServerClientCommon.Command.Aquire:
                    p = rawPacket.GetType((int)RawPacketProperties.CommandSWID);
                    if (p == null) return;
                    SWID = p.ValueString;
                    // Reserves one license of the SWID for this client.
                    AquireLicense(aFrom, SWID, tag);
                    break;
                case ServerClientCommon.Command.Release:
                    p = rawPacket.GetType((int)RawPacketProperties.CommandSWID);
                    if (p == null) return;
                    SWID = p.ValueString;
                    // A client Release packet frees exactly one license.
                    ReleaseLicense(aFrom, SWID, 1, tag);
                    break;
                case ServerClientCommon.Command.ReleaseAll:
                    // Frees everything this client holds; no reply carries a tag.
                    ReleaseAllLicenses(aFrom);
                    break;
            }

        }

        /// <summary>
        /// Adds count (negative to release) to the client's reservation of a SWID. With
        /// allowedToModify true, missing entries are created and entries that fall to zero or below
        /// are removed; with false, missing entries are left alone and low counts are set to 0, so
        /// the dictionaries keep their keys.
        /// </summary>
        private void ChangeUseCount(IClient client, string SWID, int count, bool allowedToModify)
        {
            lock (usedLicenses)
            {
                if (!usedLicenses.ContainsKey(client))
                {
                    if (allowedToModify)
                    {
                        usedLicenses.Add(client, new Dictionary<string, int>());
                    }
                    else return;
                }
                if (!usedLicenses[client].ContainsKey(SWID))
                {
                    if (allowedToModify)
                    {
                        usedLicenses[client].Add(SWID, 0);
                    }
                    else return;
                }
                usedLicenses[client][SWID] += count;
                Logger.LoggerClient.Log.LogInformation(this.GetType(),
                                                       "Change use count of user " + client + " SWID:" + SWID + " count:" +
                                                       count + " reserved total to this client:" +
                                                       usedLicenses[client][SWID].ToString());

                // Example: holding 1 and count -1 gives 0, which removes the SWID when
                // modification is allowed.
                if (usedLicenses[client][SWID] <= 0)
                {
                    if (allowedToModify)
                    {
                        usedLicenses[client].Remove(SWID);
                    }
                    else usedLicenses[client][SWID] = 0;
                }
            }
        }

        /// <summary>
        /// The normal form used by acquire and release, which may create and remove entries.
        /// </summary>
        private void ChangeUseCount(IClient client, string SWID, int count)
        {
            ChangeUseCount(client, SWID, count, true);
        }

        /// <summary>
        /// Replies with "SWID=free/total" for one SWID; a SWID not in the pool gives "=0/0" after
        /// the SWID, and an unlimited one gives Unlimited for both numbers.
        /// </summary>
        private void SendLicenseCount(IClient client, string SWID, object tag)
        {
            String result = "";

            lock (licenses)
            {
                int userCount = 0;
                int remainingCnt = 0;

                // The loop finds at most one key, since dictionary keys are unique; total comes
                // from the merged License and free from the pool.
                foreach (string licenseSwid in licenses.Keys)
                {
                    if (licenseSwid.Equals(SWID))
                    {
                        if (swidLicense[licenseSwid].IsUserLimited == false)
                        {
                            userCount = (int)ServerClientCommon.LicenseUsage.Unlimited;
                            remainingCnt = (int)ServerClientCommon.LicenseUsage.Unlimited;
                            break;
                        }

                        userCount += swidLicense[licenseSwid].AllowedUsers;
                        remainingCnt += licenses[licenseSwid];
                    }
                }

                 result = SWID+ "=" + remainingCnt.ToString() + "/" + userCount.ToString();
            }

            RawPacket rawPacket = new RawPacket();
            rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.CommandID, (int)ServerClientCommon.Command.LicenseCount));
            rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.CommandResult, result));

            if (tag != null)
            {
                byte[] t = (byte[])tag;
                rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.TagData, t, 0, t.Length));
            }
            comm.SendData(client.UniqueId, rawPacket.Data, (int)rawPacket.DataLen);
        }

        /// <summary>
        /// Reserves one license under the pool lock and answers Success with the License attached,
        /// OutOfLicenses, or NoSuchLicense.
        /// </summary>
        private void AquireLicense(IClient client, string SWID, object tag)
        {
            lock (licenses)
            {
                // SWIDs outside the shared list are refused before the pool is checked.
                if (!IsShareableLicense(SWID))
                {
                    Logger.LoggerClient.Log.LogInformation(this.GetType(), "Aquire license for user " + client + " SWID:" + SWID + ". Shared license.");
                    SendLicenseResult(client, SWID, null, ServerClientCommon.Command.Aquire, ServerClientCommon.Result.NoSuchLicense, tag);
                    return;
                }

                if (licenses.ContainsKey(SWID))
                {
                    // Positive counts are checked first, so the Unlimited branch is only reached
                    // when the stored value is not positive.
                    if (licenses[SWID] > 0)
                    {
                        licenses[SWID]--;
                        ChangeUseCount(client, SWID, 1);
                        Logger.LoggerClient.Log.LogInformation(this.GetType(), "Aquire license for user " + client + " SWID:" + SWID + ". Total free: " + licenses[SWID]);
                        SendLicenseResult(client, SWID, swidLicense[SWID], ServerClientCommon.Command.Aquire, ServerClientCommon.Result.Success, tag);
                    }
                    else if (licenses[SWID] == (int)ServerClientCommon.LicenseUsage.Unlimited)
                    {
                        // Unlimited SWIDs keep no free count but still record the reservation, so
                        // a later release can be matched.
                        ChangeUseCount(client, SWID, 1);
                        Logger.LoggerClient.Log.LogInformation(this.GetType(), "Aquire license for user " + client + " SWID:" + SWID + ". Unlimited license.");
                        SendLicenseResult(client, SWID, swidLicense[SWID], ServerClientCommon.Command.Aquire, ServerClientCommon.Result.Success, tag);
                    }
                    else
                    {
                        Logger.LoggerClient.Log.LogInformation(this.GetType(), "Aquire license for user " + client + " SWID:" + SWID + ". Out of licenses!");
                        SendLicenseResult(client, SWID, null, ServerClientCommon.Command.Aquire, ServerClientCommon.Result.OutOfLicenses, tag);
                    }
                }
                else
                {
                    Logger.LoggerClient.Log.LogInformation(this.GetType(), "Aquire license for user " + client + " SWID:" + SWID + ". License not found!");
                    SendLicenseResult(client, SWID, null, ServerClientCommon.Command.Aquire, ServerClientCommon.Result.NoSuchLicense, tag);
                }
            }
        }

        /// <summary>
        /// Copies the client's reservations first, because releasing them removes entries from the
        /// dictionary that would otherwise be enumerated.
        /// </summary>
        private void ReleaseAllLicenses(IClient client)
        {
            lock (licenses)
            {
                List<KeyValuePair<string, int>> usedLicenseCopy = new List<KeyValuePair<string, int>>();

                if (usedLicenses.ContainsKey(client))
                {
                    foreach (KeyValuePair<string, int> p in usedLicenses[client])
                    {
                        usedLicenseCopy.Add(p);
                    }
                }

                foreach (KeyValuePair<string, int> p in usedLicenseCopy)
                {
                    // Releases the full held count of each SWID; each license gets its own reply
                    // message.
                    ReleaseLicense(client, p.Key, p.Value, null);
                }
                
            }
        }

        /// <summary>
        /// Returns up to count licenses of a SWID to the pool, sending one Success message per
        /// license, or a single Fail or NoSuchLicense message when there is nothing to release.
        /// </summary>
        private void ReleaseLicense(IClient client, string SWID, int count, object tag)
        {
            lock (licenses)
            {
                if (licenses.ContainsKey(SWID))
                {
                    if (usedLicenses.ContainsKey(client) && usedLicenses[client].ContainsKey(SWID))
                    {
                        int usedCount = usedLicenses[client][SWID];
                        if (usedCount > 0)
                        {
                            // Never releases more than the client holds: holding 3 and asking for
                            // 5 releases 3 and sends three messages.
                            int released = Math.Min(usedCount, count);
                            // Unlimited SWIDs have no free count to raise.
                            if (licenses[SWID] != (int)ServerClientCommon.LicenseUsage.Unlimited)
                            {
                                licenses[SWID] += released;
                            }
                            ChangeUseCount(client, SWID, -released);
                            Logger.LoggerClient.Log.LogInformation(GetType(), "Release " + released.ToString() + "license(s) for user " + client + " SWID:" + SWID + ". Total free: " + licenses[SWID]);
                            for (int i = 0; i < released; i++)
                            {
                                SendLicenseResult(client, SWID, swidLicense[SWID], ServerClientCommon.Command.Release, ServerClientCommon.Result.Success, tag);
                            }
                        }
                        else
                        {
                            Logger.LoggerClient.Log.LogInformation(this.GetType(), "Release license for user " + client + " SWID:" + SWID + ". Nothing to release!");
                            SendLicenseResult(client, SWID, null, ServerClientCommon.Command.Release, ServerClientCommon.Result.Fail, tag);
                        }
                    }
                    else
                    {
                        Logger.LoggerClient.Log.LogInformation(this.GetType(), "Release license for user " + client + " SWID:" + SWID + ". This client has no licenses reserved for this SWID!");
                        SendLicenseResult(client, SWID, null, ServerClientCommon.Command.Release, ServerClientCommon.Result.Fail, tag);
                    }
                }
                else
                {
                    Logger.LoggerClient.Log.LogInformation(this.GetType(), "Release license for user " + client + " SWID:" + SWID + ". No such license!");
                    SendLicenseResult(client, SWID, null, ServerClientCommon.Command.Release, ServerClientCommon.Result.NoSuchLicense, tag);
                }
            }
        }

        /// <summary>
        /// Plain linear match against the shared list; comparison is ordinal and case-sensitive.
        /// </summary>
        private bool IsShareableLicense(string productId)
        {
            foreach (string shared in serverSharedLicenses)
            {
                if (productId.Equals(shared))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Replies with "SWID=free/total" entries joined by '|', with "[T...]" plus the expiration
        /// date after the SWID for trial licenses; an empty pool gives an empty string.
        /// </summary>
        private void SendSWIDs(IClient to, object tag)
        {
            String result = "";

            lock (licenses)
            {
                Dictionary<string, int>.KeyCollection.Enumerator e = licenses.Keys.GetEnumerator();
                while (e.MoveNext())
                {
                    // Looks up the merged License by key, relying on both dictionaries holding the
                    // same SWIDs.
                    if (!IsShareableLicense(swidLicense[e.Current].ProductId))
                        continue;
                    
                    int userCount = swidLicense[e.Current].AllowedUsers;
                    int remainingCnt = licenses[e.Current];
                    if (swidLicense[e.Current].IsUserLimited == false)
                    {
                        userCount = (int)ServerClientCommon.LicenseUsage.Unlimited;
                        remainingCnt = (int)ServerClientCommon.LicenseUsage.Unlimited;
                    }
                    result += e.Current;
                    if (swidLicense[e.Current].IsTrial) {
                        result += "[T#]".Replace("#", swidLicense[e.Current].ExpirationDate.ToString());
                    }
                    result += "=" + remainingCnt.ToString() + "/" + userCount.ToString() +"|";
                }
                // Removes the trailing separator after the last entry.
                result = result.Trim(new Char[] {'|'});
            }
            
            RawPacket rawPacket = new RawPacket();
            rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.CommandID, (int)ServerClientCommon.Command.ListSWIDResults));
            rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.CommandResult, result));

            if (tag != null)
            {
                byte[] t = (byte[])tag;
                rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.TagData, t, 0, t.Length));
            }

            comm.SendData(to.UniqueId, rawPacket.Data, (int)rawPacket.DataLen);
        }

        /// <summary>
        /// Builds a reply packet with the command, SWID and result code; the License is
        /// binary-serialized into the packet only when one is given, and the tag is echoed when
        /// present.
        /// </summary>
        private void SendLicenseResult(IClient to, String SWID, License license, ServerClientCommon.Command command, ServerClientCommon.Result result, object tag)
        {
            RawPacket rawPacket = new RawPacket();
            rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.CommandID, (int)command));
            rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.CommandSWID, SWID));
            rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.CommandResultCode, (int)result));

            if (license != null)
            {         
                byte[] t = BinarySerialization.Serialize(license);
                rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.LicenseData, t, 0, t.Length));
            }

            if (tag != null)
            {
                byte[] t = (byte[])tag;
                rawPacket.Add(new RawPacket.Property((int)RawPacketProperties.TagData, t, 0, t.Length));
            }
            
            comm.SendData(to.UniqueId, rawPacket.Data, (int)rawPacket.DataLen);
        }

        #endregion

        #region TrialLicense

        /// <summary>
        /// Adds one trial license for each of three SWIDs made from a prefix and the entry
        /// assembly's major version as two digits, for example major version 8 gives "S1208"; a
        /// SWID is skipped when no trial can be made.
        /// </summary>
        private void GenerateTrialLicenses(Dictionary<string, int> updated)
        {
            int MajorVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Major;

            // 12, 07, 05
            string[] swids = new[]
            {
                "S12" + MajorVersion.ToString("00"),
                "S07" + MajorVersion.ToString("00"), 
                "S05" + MajorVersion.ToString("00") 
            };
            
            for (int i = 0; i < swids.Length; i++ )
            {
                License trial = CreateTrialLicense(swids[i]);
                if (trial != null)
                {
                    
                    updated.Add(swids[i], trial.AllowedUsers);
                    swidLicense.Add(swids[i], trial);
                }
            }
        }

        /// <summary>
        /// Creates a trial license based on which trial period is available.
        /// 
        /// We need to respect the major version so that a 2012 user cannot get a trial license for a 2014 version.
        /// </summary>
        private License CreateTrialLicense(String productId)
        {
            DateTime expiration;
            int count;
            if (!QueryTrialLicense(out count, out expiration)) 
                return null;

            // Limit is one day past the trial period so a trial that started today, ending in 15
            // days, always fits.
            DateTime limitedExpiration = DateTime.Now.AddDays(TRIAL_PERIOD_DAYS + 1);

            // Prevent in advance registering of trial licenses
            if (limitedExpiration < expiration)
                return null;

            // Prevent relativy registering of trial licenses 
            if (expiration < DateTime.Now)
                return null;

            return new License()
            {
                IsTrial = true,
                AllowedUsers = count,
                ExpirationDate = expiration,
                IsTimeLimited = true,
                IsUserLimited = true,
                LicenseName = "PRIDELIO Study Trial License for 2 weeks",
                LicenseUser = "Trial Tutor",
                ProductCode = "TRIAL",
                ProductId = productId
            };
        }

        /// <summary>
        /// Adds one five-user license that never expires for the "S12" SWID with the current major
        /// version, in both the count dictionary and swidLicense.
        /// </summary>
        private void CreateDemoLicenses(Dictionary<string, int> updated)
        {
            int MajorVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Major;

            License demoLicense = new License();
            demoLicense.IsTrial = false;
            demoLicense.AllowedUsers = 5;
            demoLicense.IsTimeLimited = false;
            demoLicense.IsUserLimited = true;
            demoLicense.LicenseName = "Pridelio Study Teacher Training";
            demoLicense.LicenseUser = "Teacher Training Tutor";
            demoLicense.ProductCode = "TRAINING";
            demoLicense.ProductId = "S12" + MajorVersion.ToString("00");

            updated.Add(demoLicense.ProductId, demoLicense.AllowedUsers);
            swidLicense.Add(demoLicense.ProductId, demoLicense);
        }

        #endregion

        #region Utility functions

        /// <summary>
        /// True if any merged license is unexpired and either not user-limited or limited to at
        /// least one user; an empty dictionary gives false.
        /// </summary>
        private bool IsValidLicensePresent()
        {
            foreach (KeyValuePair<string, License> pair in swidLicense)
            {
                if (pair.Value.IsTimeLimited && pair.Value.ExpirationDate < DateTime.Now)
                {
                    continue;
                }

                if (pair.Value.IsUserLimited && pair.Value.AllowedUsers < 1)
                {
                    continue;
                }
                return true;
            }

            //No valid license encountered
            return false;
        }

        /// <summary>
        /// Reads the stored trial start date, parsed with the invariant culture, and returns its
        /// expiration and the trial user count; any failure is logged and gives false with count 0
        /// and a default date.
        /// </summary>
        private bool QueryTrialLicense(out int count, out DateTime expiration)
        {
            try
            {
                String value = Crypto.DecryptTrialLicenseFromRegistry();
                DateTime expirationLocal = DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                expiration = expirationLocal.AddDays(TRIAL_PERIOD_DAYS);
                count = TRIAL_LICENSE_COUNT;
                return true;
            }
            catch(Exception ex)
            {
                Logger.LoggerClient.Log.LogError(GetType(), "UpdateTrialLicenses Exception occured: " + ex.ToString());
            }
            expiration = new DateTime();
            count = 0;

            return false;
        }
        #endregion
        
        #region PublicHelpers

        /// <summary>
        /// Returns the same array used by IsShareableLicense, so changes a caller makes to it also
        /// change which SWIDs are pooled.
        /// </summary>
        public String[] GetSWIDs()
        {
            return serverSharedLicenses;
        }

        #endregion
    }
}
