/*
 * Client side of a licensing exchange: each request method builds a RawPacket with the command
 * code in property 0, the SWID in property 1 and an optional serialized tag in property 5, then
 * sends it through the ExtensionInterface given to the constructor. Replies come back through
 * comm_DataReceived, which reads the same property slots, parses the payload for that command and
 * raises one of three events. The tag is deserialized and passed back with every event, which lets
 * a caller pair a reply with its request. A malformed reply is dropped without raising an event.
 */
using System;
using System.Collections.Generic;
using Roundabout;

namespace Pridelio.Licensing
{
    public class ClientExtension
    {
        /// <summary>
        /// Raised for Aquire and Release replies; license is null for Release and for an Aquire
        /// reply that has no property 4.
        /// </summary>
        public delegate void LicenseResultHandler(Pridelio.Licensing.ServerClientCommon.Command command,
            string SWID,
            Pridelio.Licensing.License license,
            Pridelio.Licensing.ServerClientCommon.Result result,
            object tag);
        public delegate void LicenseSWIDCountHandler(SwidResult swidResult,
            object tag);
        /// <summary>
        /// Receives every entry of a ListSWIDs reply that parsed as SWID=free/total; other entries
        /// are left out of the list.
        /// </summary>
        public delegate void LicenseSWIDsHandler(List<SwidResult> SWIDs,
            object tag);
        
        public event LicenseResultHandler LicenseResult;
        public event LicenseSWIDsHandler LicenseSWIDs;
        public event LicenseSWIDCountHandler LicenseSWIDCount;

        /// <summary>
        /// The constructor subscribes to this object's DataReceived, so every packet it delivers is
        /// handled by comm_DataReceived.
        /// </summary>
        private ExtensionInterface comm;
        public ClientExtension(ExtensionInterface i)
        {
            comm = i;
            comm.DataReceived += new ClientEvents.DataReceivedCallback(comm_DataReceived);
        }

        void comm_DataReceived(IClient aFrom, byte[] aData)
        {
            RawPacket rp = new RawPacket(aData);

            RawPacket.Property cmd, tmp;
            Pridelio.Licensing.ServerClientCommon.Command command;
            string SWID;
            Pridelio.Licensing.ServerClientCommon.Result res;
            Pridelio.Licensing.License license = null;
            object tag = null;

            // Property 0 holds the command; a packet without it is ignored before anything else is
            // read.
            cmd = rp.GetType(0);
            if (cmd == null)
                return;
            command = (Pridelio.Licensing.ServerClientCommon.Command)cmd.ValueInt;

            // The tag is read before the switch so that every reply kind hands it to its event; it
            // is whatever object the matching request serialized into property 5.
            tmp = rp.GetType(5);
            if (tmp != null)
                tag = Pridelio.Licensing.ServerClientCommon.BinarySerialization.Deserialize(tmp.Data);

            switch (command)
            {
                case Pridelio.Licensing.ServerClientCommon.Command.ListSWIDs:
                    tmp = rp.GetType(2);
                    if (tmp == null)
                        return;
                    List<SwidResult> SWIDs = new List<SwidResult>();
                    // Property 2 holds entries separated by '|'; each becomes one SwidResult if it
                    // parses.
                    foreach (string s in tmp.ValueString.Split('|'))
                    {
                        SwidResult result = new SwidResult();
                        string text = s;
                        string[] split;

                        //check possible swid trial date.
                        if (text.Contains("[T#]".Substring(0, 2)))
                        {
                            // "[T#]".Substring(0, 2) is "[T", so the marker is "[T" up to the next
                            // "]". For "ABC[Tx]=3/10", idxEx points just past "[T", idxEnd at the
                            // "]", ExpireDate becomes "x" and text becomes "ABC=3/10".
                            int idxEx = text.IndexOf("[T#]".Substring(0, 2)) + 2;
                            int idxEnd = text.IndexOf("]", idxEx);
                            result.ExpireDate = text.Substring(idxEx, idxEnd - idxEx);
                            result.IsTrial = true;
                            text = text.Substring(0, idxEx - 2) + text.Substring(idxEnd + 1, text.Length - idxEnd - 1);
                        }

                        // After the marker is cut out, an entry with no '=' or with more than one
                        // is skipped, as is one whose count part lacks exactly one '/'.
                        split = text.Split('=');
                        if (split.Length == 2)
                        {
                            result.SWID = split[0]; 
                            split = split[1].Split('/');
                            if (split.Length == 2)
                            {
                                // The server sends "SWID=free/total".
                                result.AvailableLicenseCount = int.Parse(split[0]);
                                result.TotalLicenseCount = int.Parse(split[1]);
                                SWIDs.Add(result);
                            }
                        }
                    }
                    // Raised even when no entry parsed, in which case the list is empty.
                    if (LicenseSWIDs != null)
                        LicenseSWIDs.DynamicInvoke(new object[] { SWIDs, tag });
                    break;
                case Pridelio.Licensing.ServerClientCommon.Command.QueryLicenseCount:
                    string swid = "";
                    // -1 marks counts not yet parsed.
                    int totalLicenseCount = -1, availableLicenseCount = -1;

                    tmp = rp.GetType(2);
                    if (tmp == null)
                        return;
                    // The payload uses the same SWID=free/total shape as a ListSWIDs entry, but a
                    // trial marker is not handled here; any other shape ends the handler without
                    // an event.
                    string[] split2 = tmp.ValueString.Split('=');
                    if (split2.Length != 2)
                        return;
                    swid = split2[0];
                    string[] split3 = split2[1].Split('/');
                    if (split3.Length != 2)
                        return;
                    // A count that is not an integer breaks out of the switch, so no
                    // LicenseSWIDCount event is raised.
                    try
                    {
                        availableLicenseCount = int.Parse(split3[0]);
                        totalLicenseCount = int.Parse(split3[1]);
                    }
                    catch { break; }

                    SwidResult result2 = new SwidResult();
                    result2.SWID = swid;
                    result2.TotalLicenseCount = totalLicenseCount;
                    result2.AvailableLicenseCount = availableLicenseCount;

                    if (LicenseSWIDCount != null)
                        LicenseSWIDCount.DynamicInvoke(new object[] { result2, tag });
                    break;
                case Pridelio.Licensing.ServerClientCommon.Command.Aquire:
                    // An Aquire reply needs the SWID in property 1 and the result code in property
                    // 3; without either, no event is raised.
                    tmp = rp.GetType(1);
                    if (tmp == null)
                        return;
                    SWID = tmp.ValueString;
                    tmp = rp.GetType(3);
                    if (tmp == null)
                        return;
                    res = (Pridelio.Licensing.ServerClientCommon.Result)tmp.ValueInt;

                    tmp = rp.GetType(4);
                    if (tmp != null)
                        license = (Pridelio.Licensing.License)Pridelio.Licensing.ServerClientCommon.BinarySerialization.Deserialize(tmp.Data);

                    if (LicenseResult != null)
                        LicenseResult.DynamicInvoke(new object[] { command, SWID, license, res, tag });
                    break;
                // A Release reply reads the same two properties as Aquire and never carries a
                // license.
                case Pridelio.Licensing.ServerClientCommon.Command.Release:
                    tmp = rp.GetType(1);
                    if (tmp == null)
                        return;
                    SWID = tmp.ValueString;
                    tmp = rp.GetType(3);
                    if (tmp == null)
                        return;
                    res = (Pridelio.Licensing.ServerClientCommon.Result)tmp.ValueInt;
                    if (LicenseResult != null)
                        LicenseResult.DynamicInvoke(new object[] { command, SWID, null, res, tag });
                    break;
            }
        }

        /// <summary>
        /// The request methods below share one layout: command in property 0, SWID in property 1
        /// where one applies, and tag in property 5.
        /// </summary>
        public void QueryLicenseCount(Object tag, String SWID)
        {
            RawPacket rp = new RawPacket();
            rp.Add(new RawPacket.Property(0, (int)Pridelio.Licensing.ServerClientCommon.Command.QueryLicenseCount));
            rp.Add(new RawPacket.Property(1, SWID));

            // With a null tag, property 5 is left out and the reply's event gets a null tag.
            if (tag != null)
            {
                byte[] tmp = Pridelio.Licensing.ServerClientCommon.BinarySerialization.Serialize(tag);
                rp.Add(new RawPacket.Property(5, tmp, 0, tmp.Length));
            }

            comm.SendDataToServer(rp.Data, (int)rp.DataLen);
        }

        /// <summary>
        /// A ListSWIDs request carries no SWID; the reply lists every SWID with its counts.
        /// </summary>
        public void QueryAvailableSWIDs(Object tag)
        {
            RawPacket rp = new RawPacket();
            rp.Add(new RawPacket.Property(0, (int)Pridelio.Licensing.ServerClientCommon.Command.ListSWIDs));

            if (tag != null)
            {
                byte[] tmp = Pridelio.Licensing.ServerClientCommon.BinarySerialization.Serialize(tag);
                rp.Add(new RawPacket.Property(5, tmp, 0, tmp.Length));
            }

            comm.SendDataToServer(rp.Data, (int)rp.DataLen);
        }

        /// <summary>
        /// The outcome arrives later as a LicenseResult event with command Aquire.
        /// </summary>
        public void AquireLicense(String SWID, Object tag)
        {
            RawPacket rp = new RawPacket();
            rp.Add(new RawPacket.Property(0, (int)Pridelio.Licensing.ServerClientCommon.Command.Aquire));
            rp.Add(new RawPacket.Property(1, SWID));

            if (tag != null)
            {
                byte[] tmp = Pridelio.Licensing.ServerClientCommon.BinarySerialization.Serialize(tag);
                rp.Add(new RawPacket.Property(5, tmp, 0, tmp.Length));
            }

            comm.SendDataToServer(rp.Data, (int)rp.DataLen);
        }

        /// <summary>
        /// The outcome arrives later as a LicenseResult event with command Release and a null
        /// license.
        /// </summary>
        public void ReleaseLicense(String SWID, Object tag)
        {
            RawPacket rp = new RawPacket();
            rp.Add(new RawPacket.Property(0, (int)Pridelio.Licensing.ServerClientCommon.Command.Release));
            rp.Add(new RawPacket.Property(1, SWID));

            if (tag != null)
            {
                byte[] tmp = Pridelio.Licensing.ServerClientCommon.BinarySerialization.Serialize(tag);
                rp.Add(new RawPacket.Property(5, tmp, 0, tmp.Length));
            }

            comm.SendDataToServer(rp.Data, (int)rp.DataLen);
        }

        /// <summary>
        /// This request carries no SWID and no tag, and comm_DataReceived has no case for
        /// ReleaseAll, so any reply to it raises no event.
        /// </summary>
        public void ReleaseAllLicenses()
        {
            RawPacket rp = new RawPacket();
            rp.Add(new RawPacket.Property(0, (int)Pridelio.Licensing.ServerClientCommon.Command.ReleaseAll));

            comm.SendDataToServer(rp.Data, (int)rp.DataLen);
        }
    }
}
