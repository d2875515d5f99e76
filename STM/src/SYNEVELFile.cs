/*
 * Turns file state lists into calls on Utils.Camelot.File: file transfers, listened folders and
 * watched folders. ProcessCommand is the entry point. It stops at once when
 * Utils.DuplicateInstance is true; otherwise it hands each child entry of the given list to
 * ApplyFileState. ApplyFileState chooses its branch from the entry itself: a file type property
 * means a transfer, and otherwise the entry's Type is matched against the listener and folder
 * names and its nested children are walked. In every branch a SET operation starts or adds
 * something, an EXIT operation aborts or removes it, and other operations do nothing; both methods
 * return false on every path.
 */
using SYNEVEL;
using Logger;
using STM.Enums;
using STM.Objects;
using System;

namespace STM
{
    internal class SYNEVELFile : IDisposable
    {
        /// <summary>
        /// Logger object handed to the constructor; the shown code only stores it.
        /// </summary>
        private object m_oLogger;

        public SYNEVELFile(object a_oLogger)
        {
            m_oLogger = a_oLogger;
        }

        public bool ProcessCommand(IClassRoom a_pClassRoom, IStateList a_pStateList)
        {
            // Compared with Utils.DuplicateInstance below, so the loop runs only when that flag is
            // false.
            bool bRunClient = true;

            if (Utils.DuplicateInstance == bRunClient)
                return false;

            int i, iC;
            IStateList pState;

            // Each direct child is applied on its own; an empty list makes no calls.
            iC = a_pStateList.Count;
            for (i = 0; i < iC; ++i)
            {
                pState = a_pStateList.GetStateListInterface(i);
                ApplyFileState(a_pClassRoom, pState);
            }

            return false;
        }

        /// <summary>
        /// appls an existing file state
        /// </summary>
        /// <param name="a_pClassRoom"></param>
        /// <param name="a_pStateList"></param>
        /// <returns></returns>
        private bool ApplyFileState(IClassRoom a_pClassRoom, IStateList a_pStateList)
        {
            bool bConnectToHost = true;
            int i, iC, j, jC, k, kC;
            object index, jndex;
            IStateList pState;
            bool bIsIP;

            // A non-null file type marks the entry as a transfer. Entries without it fall through
            // to the listener and folder branches, which test the entry's Type instead.
            string strT = a_pStateList.GetProperty(Names.File._Type) as string;
            if (strT != null)
            {// <!-- file transfer -->
                if (a_pStateList.Operation == StateOperation.SO_SET)
                {// <!-- start transfer -->
                    // The destination is read as an IItem; a value of any other type becomes null
                    // and is passed on as null.
                    IItem strDest = a_pStateList.GetProperty(Names.File._Destination) as IItem;

                    if (strT.Equals(Names.File._TypeSend))
                    {//<!-- send option -->
                        string strConnection = a_pStateList.GetProperty(Names.File._ConnectionType) as string;
                        bIsIP = false;
                        if (strConnection != null)
                        {
                            // True only when the connection type, upper-cased, equals "UNICAST":
                            // "unicast" gives true, "Multicast" gives false, and a missing
                            // connection type leaves false.
                            bIsIP = (strConnection.ToUpper().Equals("UNICAST") == bConnectToHost) ? bConnectToHost : false;
                        }
                        Utils.Camelot.File.SendFile(
                                        a_pClassRoom,
                                        strDest,
                                        a_pStateList.GetProperty(Names.File._Share) as string,
                                        a_pStateList.GetProperty(Names.File._Filename) as string,
                                        a_pStateList.GetProperty(Names.File._IP) as string,
                                        a_pStateList.GetProperty(Names.File._Tag),
                                        bIsIP);
                    }
                    // Checked separately from the send type, so a type matching neither name
                    // starts no transfer.
                    if (strT.Equals(Names.File._TypeGet))
                    {//<!-- get option -->
                        Utils.Camelot.File.GetFile(
                                        a_pClassRoom,
                                        strDest,
                                        a_pStateList.GetProperty(Names.File._Share) as string,
                                        a_pStateList.GetProperty(Names.File._Filename) as string,
                                        a_pStateList.GetProperty(Names.File._IP) as string,
                                        a_pStateList.GetProperty(Names.File._Tag));
                    }
                }
                else if (a_pStateList.Operation == StateOperation.SO_EXIT)
                {// <!-- abort transfer -->
                    // The abort is keyed only by the IP property; the type, share and file name
                    // are not passed.
                    Utils.Camelot.File.AbortTransfer(a_pStateList.GetProperty(Names.File._IP) as string);
                }
            }
            else if (a_pStateList.Type.Equals(Names.File.Listeners._This))
            {
                // Listener entries are three levels deep. The first level's Type is passed as
                // index and the second level's Type as the string strT. The third level holds one
                // entry per listen, with its own Type as jndex and its own operation.
                iC = a_pStateList.Count;
                for (i = 0; i < iC; ++i)
                {
                    index = a_pStateList.GetStateListInterface(i).Type;

                    jC = a_pStateList.GetStateListInterface(i).Count;
                    for (j = 0; j < jC; ++j)
                    {
                        strT = a_pStateList.GetStateListInterface(i).GetStateListInterface(j).Type as string;

                        kC = a_pStateList.GetStateListInterface(i).GetStateListInterface(j).Count;
                        for (k = 0; k < kC; ++k)
                        {
                            pState = a_pStateList.GetStateListInterface(i).GetStateListInterface(j).GetStateListInterface(k);
                            jndex = pState.Type;

                            // Only the third-level operation decides between adding and removing;
                            // the operations of the two upper levels are not read here.
                            if (pState.Operation == StateOperation.SO_SET)
                            {

                                Utils.Camelot.File.ListenFolder(a_pClassRoom,
                                                            index,
                                                            jndex,
                                                            strT);
                            }
                            else if (pState.Operation == StateOperation.SO_EXIT)
                            {
                                Utils.Camelot.File.RemoveListenFolder(a_pClassRoom,
                                                                   index,
                                                                   jndex,
                                                                   strT);
                            }
                        }
                    }
                }
            }
            else if (a_pStateList.Type.Equals(Names.File.Folders._This))
            {
                // Folder entries are two levels deep. The first level's Type is passed as index,
                // and each second-level entry gives the folder string and the operation to apply.
                iC = a_pStateList.Count;
                for (i = 0; i < iC; ++i)
                {
                    index = a_pStateList.GetStateListInterface(i).Type;

                    jC = a_pStateList.GetStateListInterface(i).Count;
                    for (j = 0; j < jC; ++j)
                    {
                        strT = a_pStateList.GetStateListInterface(i).GetStateListInterface(j).Type as string;
                        if (a_pStateList.GetStateListInterface(i).GetStateListInterface(j).Operation == StateOperation.SO_SET)
                        {
                            Utils.Camelot.File.WatchFolder(a_pClassRoom,
                                                        index,
                                                        strT);
                        }
                        else if (a_pStateList.GetStateListInterface(i).GetStateListInterface(j).Operation == StateOperation.SO_EXIT)
                        {
                            Utils.Camelot.File.RemoveWatchFolder(a_pClassRoom,
                                                               index,
                                                               strT);
                        }
                    }
                }
            }
            // Entries that match none of the branches are ignored.
            return false;
        }

        protected virtual void Dispose(bool a_bDisposing)
        {
        }

        /// <summary>
        /// Dispose(true) does no work in this class; SuppressFinalize keeps the standard pattern
        /// for subclasses that override Dispose(bool).
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
