/*
 * Stores application settings in one of three backends chosen by QueryType: an in-memory
 * dictionary, an XML file read and rewritten through a DataSet, or a registry key under a
 * caller-supplied hive. Open records where each backend lives. Set and Get act on that backend at
 * once, on the caller's thread. Setting and Query pack their arguments into an object array and
 * queue it; a background thread started by Init dequeues one command per pass, runs it and reports
 * through the QueryResult event. Separate monitors serialise XML and registry access, and an
 * operation is dropped without notice when its lock is not obtained within 50 ms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Threading;
using System.Xml;
using Logger;
using Microsoft.Win32;
using Microsoft.Win32.Security;

namespace StudentApplication.Class
{
    // This class stores the applications data in a db

    public class AppDataDB
    {
        // ----------------------------------------------
        // Add current user postfix if this is the base
        // ----------------------------------------------

        private string registryCurrentUserPostfix = "";

        // ----------- Data stores
        private string xmlFileDirectory;
        /// <summary>
        /// Set by Open(Xml); the full path is xmlFileDirectory + xmlFileName with no separator
        /// added, so the directory must end with one.
        /// </summary>
        private string xmlFileName;

        /// <summary>
        /// Set by Open(Registry) and joined without a separator. For example, main "Software\App\"
        /// and sub "Settings" give "Software\App\Settings", so main normally ends with a backslash.
        /// </summary>
        private string registryMainBranch;
        private string registrySubBranch;
        /// <summary>
        /// Scratch fields shared by readFromRegistry and writeToRegistry; both assign and close
        /// them only while holding readWriteRegistryLockObject.
        /// </summary>
        private RegistryKey registryEntry;
        private RegistryKey settingsSubkey;

        private System.Threading.Thread queryHandlerThread;
        /// <summary>
        /// Read by the worker at the top of every pass; Close clears it so the loop ends after the
        /// current pass.
        /// </summary>
        private bool queryHandlerThreadLoop;
        /// <summary>
        /// Milliseconds slept after each pass. Since a pass handles at most one command, the queue
        /// drains at roughly 20 commands per second.
        /// </summary>
        private const int QUERYHANDLER_THREAD_INTERVAL = 50;

        // ----------- Xml layout
        private const string DSUBTABLENAME = "Dummy table";
        private const string DITEM = "Dummy item";
        private const string DITEMVALUE = "Dummy value";
        /// <summary>
        /// Element names written by createXmlFileAndDataEntry. When the file is read back they
        /// become column 0 and column 1 of the sub-table, which setValue, readValue and
        /// createDataEntry address by position.
        /// </summary>
        private const string CNAME = "Name";
        private const string CVALUE = "Value";

        // --- Events
        public event AppDataDBEventHandler QueryResult;

        // ----------- Data for queue handling -----------
        private Queue commandQ;

        /// <summary>
        /// Created by Open(RunTimeTemp) and used only by Set and Get on the caller's thread. It has
        /// no lock, and the worker thread never touches it.
        /// </summary>
        private Dictionary<object, object> localRunTimeData;

        // ----------- Locks
        private object queueLockObject = new object();
        /// <summary>
        /// XML and registry have separate monitors, so a slow file operation does not hold back
        /// registry calls, and the reverse.
        /// </summary>
        private object readWriteXmlLockObject = new object();
        private object readWriteRegistryLockObject = new object();
        /// <summary>
        /// 500000 ticks of 100 ns each is 50 ms. Every Monitor.TryEnter in this class gives up
        /// after this and abandons its operation without an error.
        /// </summary>
        private TimeSpan monitorTryEnterWaitTime = new TimeSpan(500000L);

        // Database data

        private enum ActionType
        {
            none = 0,
            /// <summary>
            /// Stored in slot 1 of a queued command so the worker knows whether to read or write.
            /// </summary>
            query = 1,
            setting = 2
        }

        /// <summary>
        /// Chooses the backend. None matches no case anywhere, so calls with it do nothing.
        /// </summary>
        public enum QueryType
        {
            None,
            Xml,
            Registry,
            RunTimeTemp
        }

        public AppDataDB()
        {
        }

        //-------------------------------------------------------------
        // 	NAME:	Init()
        //	DESC:	Method is used to initialise class for service.
        //-------------------------------------------------------------
        public void Init()
        {
            // Starts a new thread

            queryHandlerThreadLoop = true;
            // The thread starts before commandQ exists. The worker skips a null queue, and Setting
            // and Query return early until the assignment below, so commands sent before Init
            // completes are lost.
            queryHandlerThread = new Thread(new ThreadStart(this.QueryThreadRun));
            queryHandlerThread.Name = "Application data db query thread";
            queryHandlerThread.Priority = ThreadPriority.BelowNormal;
            queryHandlerThread.Start();

            commandQ = new Queue();
        }

        //-------------------------------------------------------------
        // 	NAME:	Open()
        //	DESC:	Open the data storage.
        //-------------------------------------------------------------
        public void Open(QueryType type, string directory, string file, string currentuserPostfix)
        {
            // Each backend is configured separately, so Open is called once per backend in use.
            // Calling it again for RunTimeTemp replaces the dictionary and discards every stored
            // value.
            switch (type)
            {
                case QueryType.RunTimeTemp:
                    // Init the ref table
                    localRunTimeData = new Dictionary<object, object>();
                    break;

                case QueryType.Xml:
                        xmlFileDirectory = directory;
                        xmlFileName = file;
                    break;

                case QueryType.Registry:
                        registryMainBranch = directory;
                        registrySubBranch = file;
                        // The postfix is applied only when the hive passed to a registry command
                        // is Registry.CurrentUser and the postfix is non-empty.
                        registryCurrentUserPostfix = currentuserPostfix;
                    break;
            }


            return;
        }

        //-------------------------------------------------------------
        // 	NAME:	Close()
        //	DESC:	Stops the query thread.
        //-------------------------------------------------------------
        public void Close()
        {
            // The flag is cleared first; Abort then interrupts the worker even in the middle of a
            // command. The resulting ThreadAbortException reaches the outer catch in
            // QueryThreadRun and is logged, and Join waits for the thread to finish. Before Init
            // the thread is null and only the flag changes.
            queryHandlerThreadLoop = false;
            if (queryHandlerThread != null)
            {
                queryHandlerThread.Abort();
                queryHandlerThread.Join();
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	Set()
        //	DESC:	Sets data to registry or if no registry to xml file.
        //-------------------------------------------------------------
        public void Set(QueryType type, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5)
        {
            // Runs synchronously on the caller's thread and raises no event, unlike Setting, which
            // queues the same work for the worker.
            switch (type)
            {
                case QueryType.RunTimeTemp:
                    if (localRunTimeData != null)
                        localRunTimeData[parameter4] = parameter5;
                    break;

                case QueryType.Xml:
                    // parameter1 xmlFileDirectory + xmlFileName;
                    // parameter2 = item
                    // parameter3 = itemValue
                    // parameter4 settings
                    // parameter5 = value

                    writeToXmlFile(xmlFileDirectory + xmlFileName, (string)parameter2, (string)parameter3, parameter4, parameter5);
                    break;
                
                case QueryType.Registry:
                    // -------------------------------------
                    // Handle registry settings per user (HKCU)
                    // -------------------------------------

                    string subBranch = "";

                    // Do we have a registry for current user
                    if (((RegistryKey)parameter2).Equals(Registry.CurrentUser) && registryCurrentUserPostfix != "")
                    {
                        subBranch = registryMainBranch + registryCurrentUserPostfix + "\\" + registrySubBranch;
                    }
                    else
                    {
                        subBranch = registryMainBranch + registrySubBranch;
                    }

                    subBranch = registryMainBranch + registrySubBranch;
                    // parameter3 is the value name and parameter4 the data. The key itself must
                    // already exist, because writeToRegistry opens keys and never creates them.
                    writeToRegistry(subBranch, (RegistryKey)parameter2, (string)parameter3, (object)parameter4);
                    break;
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	Get()
        //	DESC:	Queries the database.
        //-------------------------------------------------------------
        public object Get(QueryType type, object parameter1, object parameter2, object parameter3, object parameter4)
        {
            // Stays null for every miss: an unopened or unknown backend, a missing file, key or
            // item, or a lock timeout.
            object returnValue = null;
            switch (type)
            {
                case QueryType.RunTimeTemp:
                    // ContainsKey avoids a KeyNotFoundException. A stored null cannot be told
                    // apart from a missing key.
                    if (localRunTimeData != null && localRunTimeData.ContainsKey(parameter4))
                    {
                        returnValue = localRunTimeData[parameter4];
                    }
                    break;
                case QueryType.Xml:
                    // Values come back as strings because the DataSet infers its schema from the
                    // file. A missing file or directory yields null, while other read errors, such
                    // as malformed XML, propagate to the caller.
                    readFromXmlFile(xmlFileDirectory + xmlFileName, (string)parameter2, (string)parameter3, (object)parameter4, ref returnValue);
                    break;
                
                case QueryType.Registry:
                    // -------------------------------------
                    // Handle registry settings per user (HKCU)
                    // -------------------------------------

                    string subBranch = "";

                    // Do we have a registry for current user
                    if (((RegistryKey)parameter2).Equals(Registry.CurrentUser) && registryCurrentUserPostfix != "")
                    {
                        subBranch = registryMainBranch + registryCurrentUserPostfix + "\\" + registrySubBranch;
                    }
                    else
                    {
                        subBranch = registryMainBranch + registrySubBranch;
                    }

                    subBranch = registryMainBranch + registrySubBranch;
                    // GetValue returns the stored registry type, for example an int for a DWORD,
                    // or null when the key or value name is absent.
                    readFromRegistry(subBranch, (RegistryKey)parameter2, (string)parameter3, ref returnValue);
                    break;
            }
            return returnValue;
        }

        //-------------------------------------------------------------
        // 	NAME:	Setting()
        //	DESC:	Puts command in queue. This command is to be executed 
        //          independently and result will be an event if enough
        //          parameters is defined for this command.
        //-------------------------------------------------------------
        public void Setting(QueryType type, object parameter1, object parameter2, object parameter3, object parameter4, object parameter5)
        {
            // Queues a write. The result is a SetOk event whose Index is parameter1, or an
            // Exception event if the command fails.
            bool lockTaken = false;
            try
            {
                // Check for valid value

                if (commandQ == null)
                    return;

                // The command is dropped with no event if the worker holds the queue lock for
                // longer than 50 ms.
                lockTaken = Monitor.TryEnter(queueLockObject, monitorTryEnterWaitTime);
                if (!lockTaken)
                    return;

                // Add command to queue

                object[] objectTable;

                objectTable = null;
                // Seven slots: 0 type, 1 action, 2 index, then 3 to 6 for the backend data.
                // Registry commands read the same array through RegistryQueryItemIndex: slot 3 is
                // the hive (parameter2), slot 4 the value name (parameter3), slot 5 the data
                // (parameter4). Only Xml uses parameter5.
                objectTable = new object[7];

                objectTable[(int)QueryItemIndex.type] = type;
                objectTable[(int)QueryItemIndex.actionType] = ActionType.setting;
                // Must be a boxed int. Anything else makes the worker's (int) cast throw, and
                // listeners then receive an Exception event with Index 2 instead of a result.
                objectTable[(int)QueryItemIndex.index] = parameter1;
                objectTable[(int)xmlQueryItemIndex.mainTable] = parameter2;
                objectTable[(int)xmlQueryItemIndex.subTable] = parameter3;
                objectTable[(int)xmlQueryItemIndex.item] = parameter4;
                objectTable[(int)xmlQueryItemIndex.itemValue] = parameter5;

                commandQ.Enqueue(new queueItem(objectTable));
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(queueLockObject);
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	Query()
        //	DESC:	Puts command in queue. This command is to be executed 
        //          independently and result will be an event if enough
        //          parameters is defined for this command.
        //-------------------------------------------------------------
        public void Query(QueryType type, object parameter1, object parameter2, object parameter3, object parameter4)
        {
            bool lockTaken = false;
            try
            {
                // Check for valid value

                if (commandQ == null)
                    return;

                lockTaken = Monitor.TryEnter(queueLockObject, monitorTryEnterWaitTime);
                if (!lockTaken)
                    return;

                // Add command to queue

                object[] objectTable;

                objectTable = null;
                // Six slots, one fewer than Setting, because a read carries no value. Slot 6
                // therefore does not exist for queries.
                objectTable = new object[6];

                objectTable[(int)QueryItemIndex.type] = type;
                objectTable[(int)QueryItemIndex.actionType] = ActionType.query;
                objectTable[(int)QueryItemIndex.index] = parameter1;
                objectTable[(int)xmlQueryItemIndex.mainTable] = parameter2;
                objectTable[(int)xmlQueryItemIndex.subTable] = parameter3;
                objectTable[(int)xmlQueryItemIndex.item] = parameter4;

                commandQ.Enqueue(new queueItem(objectTable));
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(queueLockObject);
            }
        }

        // ---------------------------
        // Items in the queue
        // ---------------------------
        private enum QueryItemIndex
        {
            /// <summary>
            /// Slots common to every queued command; the backend-specific slots start at 3.
            /// </summary>
            type = 0,
            actionType = 1,
            index = 2
        }

        private enum xmlQueryItemIndex
        {
            mainTable = 3,
            subTable = 4,
            item = 5,
            itemValue = 6
        }

        /// <summary>
        /// Overlaps xmlQueryItemIndex on the same slots. The worker picks which layout to read from
        /// the type in slot 0.
        /// </summary>
        private enum RegistryQueryItemIndex
        {
            registryKey = 3,
            item = 4,
            itemValue = 5
        }

        //-------------------------------------------------------------
        // 	NAME:	QueryThreadRun()
        //	DESC:	Executes the queued commands.
        //-------------------------------------------------------------
        private void QueryThreadRun()
        {
            try
            {
                while (queryHandlerThreadLoop)
                {
                    // ------------------------
                    // Data in queue
                    // ------------------------

                    // Check sync message queue
                    queueItem commandItem = null;
                    // Blocks while holding the lock, whereas producers only try for 50 ms. At most
                    // one command is taken per pass.
                    lock (queueLockObject)
                    {
                        if (commandQ != null && commandQ.Count != 0)
                            commandItem = (queueItem)commandQ.Dequeue();
                    }

                    if (commandItem != null)
                    {

                        // nothing to do perhaps the item is empty?
                        if (commandItem == null || commandItem.Table == null)
                            continue;

                        try
                        {
                            // Check for queue type
                            QueryType type = (QueryType)commandItem.Table[(int)QueryItemIndex.type];

                            // The command to be executed
                            ActionType action = (ActionType)commandItem.Table[(int)QueryItemIndex.actionType];


                            // Do action
                            if (type == QueryType.Xml)
                            {
                                if (action == ActionType.setting)
                                {
                                    writeToXmlFile(xmlFileDirectory + xmlFileName, (string)commandItem.Table[(int)xmlQueryItemIndex.mainTable], (string)commandItem.Table[(int)xmlQueryItemIndex.subTable], commandItem.Table[(int)xmlQueryItemIndex.item], commandItem.Table[(int)xmlQueryItemIndex.itemValue]);

                                    // Index echoes the caller's parameter1 so the listener can
                                    // pair this event with its Setting call.
                                    OnMyEvent(new AppDataDBEventArgs(AppDataDBEventType.SetOk, (int)commandItem.Table[(int)QueryItemIndex.index]));
                                }

                                if (action == ActionType.query)
                                {
                                    object returnValue = null;
                                    readFromXmlFile(xmlFileDirectory + xmlFileName, (string)commandItem.Table[(int)xmlQueryItemIndex.mainTable], (string)commandItem.Table[(int)xmlQueryItemIndex.subTable], commandItem.Table[(int)xmlQueryItemIndex.item], ref returnValue);
                                    // returnValue is null when the file, the sub-table or the item
                                    // is not found.
                                    OnMyEvent(new AppDataDBEventArgs(AppDataDBEventType.QueryOk, (int)commandItem.Table[(int)QueryItemIndex.index], returnValue));
                                }
                            }

                            if (type == QueryType.Registry)
                            {
                                if (action == ActionType.setting)
                                {
                                    // -------------------------------------
                                    // Handle registry settings per user (HKCU)
                                    // -------------------------------------

                                    string subBranch = "";

                                    // Do we have a registry for current user
                                    if (((RegistryKey)commandItem.Table[(int)RegistryQueryItemIndex.registryKey]).Equals(Registry.CurrentUser) && registryCurrentUserPostfix != "")
                                    {
                                        subBranch = registryMainBranch + registryCurrentUserPostfix + "\\" + registrySubBranch;
                                    }
                                    else
                                    {
                                        subBranch = registryMainBranch + registrySubBranch;
                                    }


                                    writeToRegistry(subBranch,
                                        (RegistryKey)commandItem.Table[(int)RegistryQueryItemIndex.registryKey],
                                        (string)commandItem.Table[(int)RegistryQueryItemIndex.item],
                                        (object)commandItem.Table[(int)RegistryQueryItemIndex.itemValue]);

                                    OnMyEvent(new AppDataDBEventArgs(AppDataDBEventType.SetOk, (int)commandItem.Table[(int)QueryItemIndex.index]));
                                }

                                if (action == ActionType.query)
                                {
                                    object returnValue = null;

                                    // -------------------------------------
                                    // Handle registry settings per user (HKCU)
                                    // -------------------------------------

                                    string subBranch = "";

                                    // Do we have a registry for current user
                                    if (((RegistryKey)commandItem.Table[(int)RegistryQueryItemIndex.registryKey]).Equals(Registry.CurrentUser) && registryCurrentUserPostfix != "")
                                    {
                                        subBranch = registryMainBranch + registryCurrentUserPostfix + "\\" + registrySubBranch;
                                    }
                                    else
                                    {
                                        subBranch = registryMainBranch + registrySubBranch;
                                    }

                                    readFromRegistry(subBranch,
                                        (RegistryKey)commandItem.Table[(int)RegistryQueryItemIndex.registryKey],
                                        (string)commandItem.Table[(int)RegistryQueryItemIndex.item],
                                        ref returnValue);

                                    // Registry queries report the raw registry object, unlike XML
                                    // queries, which report strings.
                                    OnMyEvent(new AppDataDBEventArgs(AppDataDBEventType.QueryOk, (int)commandItem.Table[(int)QueryItemIndex.index], returnValue));
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure in a command, including bad casts of queued parameters,
                            // is reported with Index 2 rather than the command's index, and the
                            // loop carries on with the next command.
                            OnMyEvent(new AppDataDBEventArgs(AppDataDBEventType.Exception, 2, e));
                        }
                    }

                    // Sleeps whether or not a command was handled, which adds up to 50 ms of
                    // latency to every queued command.
                    System.Threading.Thread.Sleep(QUERYHANDLER_THREAD_INTERVAL);
                }
            }
            catch (Exception e)
            {
                // Only exceptions that escape the inner try land here, such as the abort raised by
                // Close. Because this catch sits outside the while, the thread ends once the error
                // is logged.
                Logger.LoggerClient.Log.LogError("Student_main", new string[] { "QueryThreadRun() Exception occured: \n" + e.ToString() });
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	writeToXmlFile()
        //	DESC:	This method write setting to XML file.
        //-------------------------------------------------------------
        private void writeToXmlFile(string filename, string table, string subtable, object item, object itemValue)
        {
            // Dataset holds main table
            DataSet ds = null;
            bool lockTaken = false;

            try
            {
                // -------------- Lock read and write to the same time

                lockTaken = Monitor.TryEnter(readWriteXmlLockObject, monitorTryEnterWaitTime);
                // On a lock timeout the write is abandoned and nothing is returned to show it.
                if (!lockTaken)
                    return;

                ds = new DataSet();

                try
                {
                    // Rereads the whole file on every write so that entries from other calls are
                    // kept when the file is rewritten.
                    readXml(ref ds, filename);
                }
                catch (FileNotFoundException)
                {
                    // Create we do not have one at all
                    ds.DataSetName = table;


                    // Creates a file that already holds this entry and then reads it, so the
                    // DataSet has the sub-table. setValue below then finds the row and assigns the
                    // same value again.
                    createXmlFileAndDataEntry(filename, table, subtable, item, itemValue);
                    SetOpenFileAccess(filename);
                    readXml(ref ds, filename);
                }
                catch (DirectoryNotFoundException)
                {
                    // Creates xmlFileDirectory from Open, not a directory taken from filename.
                    // Access is widened on the directory first and then on the new file.
                    ds.DataSetName = table;

                    // Clone to sub directory
                    createDirectory(xmlFileDirectory);

                    // Assign privileges on target directory
                    SetOpenFileAccess(xmlFileDirectory);


                    createXmlFileAndDataEntry(filename, table, subtable, item, itemValue);
                    SetOpenFileAccess(filename);
                    readXml(ref ds, filename);
                }

                // Find the value to write
                if (!setValue(ref ds, subtable, item, itemValue))
                {
                    // Runs only when no row in the named sub-table has a matching Name. The row is
                    // appended to the first table of the DataSet, whatever subtable says.
                    createDataEntry(table, subtable, item, itemValue, ref ds);
                }

                // Overwrites the whole file with the DataSet's current contents.
                writeXml(ref ds, filename);
            }
            finally
            {
                // Release lock as soon as possible
                if (lockTaken)
                    Monitor.Exit(readWriteXmlLockObject);
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	readFromXmlFile()
        //	DESC:	This method read setting to XML file.
        //-------------------------------------------------------------
        private void readFromXmlFile(string filename, string table, string subtable, object item, ref object returnValue)
        {
            bool lockTaken = false;

            try
            {
                lockTaken = Monitor.TryEnter(readWriteXmlLockObject, monitorTryEnterWaitTime);
                if (!lockTaken)
                    return;

                // Fetch the data

                System.Data.DataSet ds = new DataSet();

                // No cache is kept; every read loads and parses the file again.
                readXml(ref ds, filename);

                // Find value to read from
                readValue(ref ds, subtable, item, ref returnValue);

                // Reached whether or not the item was found; returnValue is left unchanged on a
                // miss.
                return;
            }
            catch (DirectoryNotFoundException)
            {
                // A missing directory or file counts as no value rather than an error, so callers
                // get null.
                return;
            }
            catch (FileNotFoundException)
            {
                return;
            }
            finally
            {
                // Release lock as soon as possible
                if (lockTaken)
                    Monitor.Exit(readWriteXmlLockObject);
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	readFromRegistry()
        //	DESC:	This method read setting to Registry.
        //-------------------------------------------------------------
        private void readFromRegistry(string registryPath, RegistryKey entry, string item, ref object retValue)
        {
            bool lockTaken = false;

            try
            {
                lockTaken = Monitor.TryEnter(readWriteRegistryLockObject, monitorTryEnterWaitTime);
                if (!lockTaken)
                    return;

                // -----------------
                // Find registry entry
                registryEntry = null;
                settingsSubkey = null;

                registryEntry = entry;
                // -----------------

                // Get the registry
                if (registryEntry != null)
                {
                    // Opens the key read-only. It is null when the path is missing, and retValue
                    // then keeps its prior value.
                    settingsSubkey = registryEntry.OpenSubKey(registryPath);
                    if (settingsSubkey != null)
                    {
                        retValue = settingsSubkey.GetValue(item);
                    }
                }
            }
            finally
            {
                // Cleanup runs only when the lock was taken, because the fields are shared with
                // the other registry helper. Both the subkey and the hive passed in are closed.
                if (lockTaken)
                {
                    // --------------
                    // Clean up
                    if (settingsSubkey != null)
                        settingsSubkey.Close();
                    if (registryEntry != null)
                        registryEntry.Close();

                    // ---------------------
                    // Release right away
                    Monitor.Exit(readWriteRegistryLockObject);
                }
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	writeToRegistry()
        //	DESC:	This method write setting to Registry.
        //-------------------------------------------------------------
        private void writeToRegistry(string registryPath, RegistryKey entry, string item, object itemValue)
        {
            bool lockTaken = false;

            try
            {
                lockTaken = Monitor.TryEnter(readWriteRegistryLockObject, monitorTryEnterWaitTime);
                if (!lockTaken)
                    return;

                // -----------------
                // Find registry entry
                registryEntry = null;
                settingsSubkey = null;

                registryEntry = entry;
                // -----------------

                // Get the registry
                if (registryEntry != null)
                {
                    // Opens the key writable but never creates it. A missing path means nothing is
                    // written and no error is reported.
                    settingsSubkey = registryEntry.OpenSubKey(registryPath, true);
                    if (settingsSubkey != null)
                    {
                        // SetValue picks the registry kind from the .NET type, for example an int
                        // becomes a DWORD and a string becomes a string value.
                        settingsSubkey.SetValue(item, itemValue);
                    }
                }
            }
            finally
            {
                if (lockTaken)
                {
                    // --------------
                    // Clean up
                    if (settingsSubkey != null)
                        settingsSubkey.Close();
                    if (registryEntry != null)
                        registryEntry.Close();

                    // ---------------------
                    // Release right away
                    Monitor.Exit(readWriteRegistryLockObject);
                }
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	readXml()
        //	DESC:	This method reads XML file to DataSet.
        //-------------------------------------------------------------
        private void readXml(ref DataSet ds, string fileFullName)
        {
            // ReadXml infers the schema. The root element names the DataSet, each repeated child
            // becomes a row of a table named after that child, and leaf elements become string
            // columns. Missing paths throw FileNotFoundException or DirectoryNotFoundException,
            // which the callers catch.
            ds.ReadXml(fileFullName);
        }

        //-------------------------------------------------------------
        // 	NAME:	writeXml()
        //	DESC:	This method write to XML file from DataSet.
        //-------------------------------------------------------------
        private void writeXml(ref DataSet ds, string fileFullName)
        {
            try
            {
                // IgnoreSchema writes data only, so the next read infers the schema again and
                // every value comes back as a string.
                ds.WriteXml(fileFullName, XmlWriteMode.IgnoreSchema);
            }
            catch (FileNotFoundException)
            {
                return;
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	createXmlFileAndDataEntry()
        //	DESC:	This method create a new XML file.
        //-------------------------------------------------------------
        private void createXmlFileAndDataEntry(string fileFullName, string tableName, string subtableName, object item, object itemValue)
        {
            // Create the xml file

            XmlTextWriter textWriter = new XmlTextWriter(fileFullName, System.Text.Encoding.Unicode);
            // Writes an XML declaration marked standalone, encoded as UTF-16.
            textWriter.WriteStartDocument(true);
            textWriter.Formatting = Formatting.Indented;
            // Example: table "Settings", subtable "Entry", item "Volume", value 7 produce
            // <Settings><Entry><Name>Volume</Name><Value>7</Value></Entry></Settings>, which reads
            // back as table "Entry" with columns Name and Value and one row.
            textWriter.WriteStartElement(tableName);  // Main table
            textWriter.WriteStartElement(subtableName);  // Sub table

            // This is the data entry
            textWriter.WriteRaw(Environment.NewLine);

            // Indent
            for (int i = 0; i < 4; i++)
                textWriter.WriteRaw(textWriter.IndentChar.ToString());

            // WriteRaw emits the text exactly as given, without escaping. item and itemValue are
            // turned into text with ToString, so a null argument throws NullReferenceException.
            textWriter.WriteRaw("<" + CNAME + ">" + item.ToString() + "</" + CNAME + ">");
            textWriter.WriteRaw(Environment.NewLine);

            // Indent
            for (int i = 0; i < 4; i++)
                textWriter.WriteRaw(textWriter.IndentChar.ToString());

            textWriter.WriteRaw("<" + CVALUE + ">" + itemValue.ToString() + "</" + CVALUE + ">");

            textWriter.WriteRaw(Environment.NewLine);

            // Indent
            for (int i = 0; i < 2; i++)
                textWriter.WriteRaw(textWriter.IndentChar.ToString());
            // Closes only the sub-table element; Close then closes the still-open root element and
            // the file.
            textWriter.WriteEndElement();

            textWriter.Close();

            return;
        }

        //-------------------------------------------------------------
        // 	NAME:	SetOpenFileAccess()
        //	DESC:	This method grants everyone full access to a file or directory
        //-------------------------------------------------------------
        private void SetOpenFileAccess(string fileOrDirPath)
        {
            // Adds an allow entry for the World SID with GENERIC_ALL and object and container
            // inheritance to the existing DACL, then writes the DACL back. Any failure is only
            // logged, so file creation goes on regardless.
            try
            {
                // Get the directory's currently assigned security descriptor.
                SecurityDescriptor descriptor = SecurityDescriptor.GetFileSecurity(fileOrDirPath, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);

                // Get the descriptor's Dacl
                Dacl acl = descriptor.Dacl;

                // Append new access rule
                acl.AddAce(new AceAccessAllowed(Sids.World, AccessType.GENERIC_ALL, AceFlags.OBJECT_INHERIT_ACE | AceFlags.CONTAINER_INHERIT_ACE));

                descriptor.SetDacl(acl);

                // Save new descriptor to the directory.
                descriptor.SetFileSecurity(fileOrDirPath, SECURITY_INFORMATION.DACL_SECURITY_INFORMATION);
            }
            catch (Exception exc)
            {
                Logger.LoggerClient.Log.LogError("Student_main", new string[] { "Failed setting file access. " + exc.Message.ToString() });
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	createDirectory()
        //	DESC:	This method creates directory if doesn't exist.
        //-------------------------------------------------------------
        private void createDirectory(string directory)
        {
            // Creates every missing parent directory and does nothing when the directory already
            // exists.
            Directory.CreateDirectory(directory);
            return;
        }

        //-------------------------------------------------------------
        // 	NAME:	createDataEntry()
        //	DESC:	This method create a new item-itemvalue in XML file.
        //-------------------------------------------------------------
        private bool createDataEntry(string tableName, string subtableName, object item, object itemValue, ref DataSet ds)
        {
            // New row my layout is: sub-table, 2-columns, one unknown number of rows
            DataRow dRow = ds.Tables[0].NewRow();

            // Fills by position, assuming Name is column 0 and Value is column 1, the order in
            // which createXmlFileAndDataEntry writes them.
            dRow[0] = item.ToString();
            dRow[1] = itemValue.ToString();

            ds.Tables[0].Rows.Add(dRow);
            // Commits the new row as unchanged. writeXml writes the current rows either way.
            ds.AcceptChanges();

            // Always returns false; writeToXmlFile ignores the result.
            return false;
        }

        //-------------------------------------------------------------
        // 	NAME:	setValue()
        //	DESC:	This method set data in dataset.
        //-------------------------------------------------------------
        private bool setValue(ref DataSet ds, string tableToFind, object item, object itemValue)
        {
            // Example: a sub-table "Entry" holding a row whose Name is "Volume", with item
            // "Volume" and itemValue "9", sets that row's Value to "9" and returns true. A false
            // result makes the caller append a new row instead.
            bool returnValue = false;

            // If the table name null or empty it is no use
            if (tableToFind == null)
                return returnValue;

            foreach (DataTable t in ds.Tables)
            {
                if (t.TableName.Equals(tableToFind))
                {
                    if (item == null)
                        return returnValue;

                    // Assume the two first columns are valid
                    foreach (DataRow r in t.Rows)
                    {
                        // Column 0 holds strings, so only a string item with the same case can
                        // match; an int 5 never equals the text "5". Every matching row is
                        // updated, because the loop does not stop at the first.
                        if (r[0].Equals(item))
                        {
                            r[1] = itemValue;
                            returnValue = true;
                        }
                    }
                }
            }
            return returnValue;
        }

        //-------------------------------------------------------------
        // 	NAME:	readValue()
        //	DESC:	This method reads data from loaded xml file.
        //-------------------------------------------------------------
        private void readValue(ref DataSet ds, string tableToFind, object item, ref object returnObject)
        {
            // If the table name null or empty it is no use
            if (tableToFind == null)
                return;

            foreach (DataTable t in ds.Tables)
            {
                // Sub-table names are compared with ordinal, case-sensitive string equality.
                if (t.TableName.Equals(tableToFind))
                {
                    if (item == null)
                        return ;

                    // Assume the two first columns are valid
                    foreach (DataRow r in t.Rows)
                    {
                        // When several rows match, the last one wins; the value is the string
                        // stored in column 1.
                        if (r[0].Equals(item))
                            returnObject = r[1];
                    }
                }
            }
        }

        //-------------------------------------------------------------
        // 	NAME:	OnMyEvent()
        //	DESC:	This method fires an event to the parent.
        //-------------------------------------------------------------
        protected virtual void OnMyEvent(AppDataDBEventArgs e)
        {
            // Copying the event to a local means a handler that unsubscribes after the null check
            // cannot cause a null call.
            AppDataDBEventHandler myEvent = QueryResult;

            // If not associated with a method disregard this event
            if (myEvent != null)
            {
                // Find the delegates/message targets associated with the Dialog
                Delegate[] delegateMessages = myEvent.GetInvocationList();

                // Send data to parent via message
                foreach (AppDataDBEventHandler messageTarget in delegateMessages)
                {
                    ISynchronizeInvoke syncMessageTarget = messageTarget.Target as ISynchronizeInvoke;

                    try
                    {
                        // If the target implements the ISynchronizeInvoker
                        // with a true value, this must be done via delegate
                        if (syncMessageTarget != null && syncMessageTarget.InvokeRequired)
                            syncMessageTarget.Invoke(messageTarget, new object[] { this, e });
                        else	// no, dont need to delegate this one. The underlying object isnt located on a different thread
                            messageTarget(this, e);
                    }
                    catch
                    {
                        // keep state
                    }
                }
            }
        }

        // Item for queue

        private class queueItem
        {
            /// <summary>
            /// The packed command array built by Setting or Query. The wrapper holds the array
            /// itself, not a copy.
            /// </summary>
            private object[] localObjectTable;
            private int tableLength;

            /// <summary>
            /// Leaves Table null; QueryThreadRun skips such items.
            /// </summary>
            public queueItem()
            {
            }

            public queueItem(object[] objectTable)
            {
                localObjectTable = objectTable;

                tableLength = objectTable.Length;
            }

            public object[] Table
            {
                get
                {
                    return localObjectTable;
                }
            }

            /// <summary>
            /// The length is returned boxed as an object.
            /// </summary>
            public object Length
            {
                get
                {
                    return tableLength;
                }
            }
        }
    }

    /// <summary>
    /// Each constructor fills only its own fields; the others keep their defaults of 0 or null, so
    /// listeners check Event before reading ReturnValue or ExceptionValue.
    /// </summary>
    public class AppDataDBEventArgs : EventArgs
    {
        private AppDataDBEventType type;
        private Exception exception;
        private int index;
        private object returnObject;

        public AppDataDBEventArgs(AppDataDBEventType typeParameter)
        {
            this.type = typeParameter;
        }

        /// <summary>
        /// Used by the worker's catch, which always passes 2 as idx.
        /// </summary>
        public AppDataDBEventArgs(AppDataDBEventType typeParameter, int idx, Exception e)
        {
            this.type = typeParameter;
            this.index = idx;
            this.exception = e;
        }

        public AppDataDBEventArgs(AppDataDBEventType typeParameter, int idx)
        {
            this.type = typeParameter;
            this.index = idx;
        }

        public AppDataDBEventArgs(AppDataDBEventType typeParameter, int idx, object returnValue)
        {
            this.type = typeParameter;
            this.index = idx;
            this.returnObject = returnValue;
        }

        public AppDataDBEventType Event
        {
            get
            {
                return type;
            }
        }

        public Exception ExceptionValue
        {
            get
            {
                return exception;
            }
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public object ReturnValue
        {
            get
            {
                return this.returnObject;
            }
        }
    }
}
