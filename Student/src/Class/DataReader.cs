using System;
using System.IO;
using Microsoft.Win32;
namespace StudentApplication.Class
{
    /// <summary>
    /// Looks each setting up through layered stores in the order memory, XML file, current-user
    /// registry, local-machine registry, then the built-in default table.
    /// </summary>
    public class DataReader
    {
        /// <summary>
        /// //////////////////////////////////////////////////
        /// If new data is added to class, during update its value will be saved in the values table below. Make sure to update all the tables below.
        /// Please read the notes at top of the table in each section carefully.
        /// item enum are listed in a sequence that they are inserted in xml file
        /// Data with index less than 13 is saved in the registry, that is LocationX, LocationY,Culture, TemporaryFilesDirectory
        /// MyFilesDirectory, SessionFilesDirectory,AlwaysOnTop,SaveSampleRate,SaveBitsPerSample,SaveChannel
        /// LiteConnectionServers,TutorFilesPath,AudioGraph,
        /// 
        /// </summary>
        public enum ReaderDataType : int//////NEVER CHANGE THE SEQUENCE OF ITEM DEFITION, IT UPDATES DATABLE below, ADD NEW ITEM AT END onlym it makes update easier/
        {
            /// <summary>
            /// The numeric value of each member is used directly as an index into
            /// constDataEntryTable, constRegistryEntryTable and defaultValuesTable, so members must
            /// stay in the same order as those arrays. Inserting a member in the middle shifts
            /// every later item onto its neighbour's names and default.
            /// </summary>
            LocationX = 0,//// always at 0
            LocationY,
            Culture,
            TemporaryFilesDirectory,
            MyFilesDirectory,
            SessionFilesDirectory,
            AlwaysOnTop,
            SaveSampleRate,
            SaveBitsPerSample,
            SaveChannel,
            LiteConnectionServers,
            TutorFilesPath,
            AudioGraph,
            ServerName,
            ContextName,
            AppType,
            StartMinimized,
            StartPlayerVisible,
            ExitFake,
            UpdateIntervalSpeak,
            UpdateIntervalPlayback,
            UpdateIntervalUserInterface,
            FeatureRecap,
            PlaybackVolumeControl,
            RecordingMicrophone,
            RecordingWaveOutMix,
            InstallDate,			// when this version of the installer was installed
            InstallVersion,
            StudentConfPath,		// where is the conf file
            ProcessorAffinity,
            UpdatePath,				// where is the path to look for updates
            InstallPath,			// where are we running from
            License,
            LicensedUser,
            LicensedUserId,
            StartupFileAssociate,
            TutorSelection,
            ChangeServer,
            KeepMonitorLine,
            ScreenFullScreen,
            ScreenStayOnTop,
            ConnectDisconnect,
            ChangeServerEnabled,
            LiteConnectionQueryEnabled,
            ShowStudentName,
            InputSoundDevice,
            OutputSoundDevice,
            LiteConnectionMode,//bool false run as non lite connection mode true lite connection 
            ShowLicHolder,
            ShowPrimaryContent,
            ContentLocation,
            /// <summary>
            /// The enum has 52 members (0 to 51). Each of the three tables must also hold 52
            /// entries, or Get and Set throw IndexOutOfRangeException for the missing tail.
            /// </summary>
            BrandName
        };

        //
        AppDataDB myAppData;//                     << AppDataDB, QueryType.RunTimeTemp Xml Registry>>
        /// <summary>
        /// Equals 13 (ServerName). Set uses it as the split point between registry and XML storage.
        /// Get ignores it and searches every store for every item.
        /// </summary>
        private const int LOCALAMCHINESTARTINDEX = (int)DataReader.ReaderDataType.ServerName;//index number of item that is been saved locally in app machine not in registry
        //*************************************************************************************************//
        //if remove or add any item make sure that all columns are same length at end.
        private String[] constDataEntryTable = new String[] {
            "LocationX",
            "LocationY",
            "Culture",
            "TemporaryFilesDirectory",
            "MyFilesDirectory",
            "SessionFilesDirectory",
            "AlwaysOnTop",
            "SaveSampleRate",
            "SaveBitsPerSample",
            "SaveChannel",
            "LiteConnectionServers",
            "TutorFilesPath",
            "AudioGraph",
            "Servername",
            "ContextName",
            "AppType",
            "StartMinimized",
            "StartPlayerVisible",
            "ExitFake",
            "UpdateIntervalSpeak",
            "UpdateIntervalPlayback",
            "UpdateIntervalUserInterface",
            "FeatureRecap",
            "PlaybackVolumeControl",
            "RecordingMicrophone",
            "RecordingWaveOutMix",
            "InstallDate",
            "InstallVersion",
            "StudentConfPath",
            "ProcessorAffinity",
            "UpdatePath",
            "InstallPath",
            "License",
            "LicensedUser",
            "LicensedUserId",
            "StartupFileAssociate",
            "TutorSelection",
            "ChangeServer",
            "KeepMonitorLine",
            "ScreenFullScreen",
            "ScreenStayOnTop",
            "ConnectDisconnect",
            "ChangeServerEnabled",
            "LiteConnectionQueryEnabled",
            "ShowStudentName",
            "InputSoundDevice",
            "OutputSoundDevice",
            "LiteConnectionMode",
            "ShowLicHolder",
            "ShowPrimaryContent",
            "ContentLocation",
            "BrandName"};

        //Registry value names, item case no is enum above
        //if remove or add any item make sure that all columns are same length at end.
        private String[] constRegistryEntryTable = new String [] {
            "Location x",
            "Location y",
            "Culture",
            "Temporary files directory",
            "My files directory",
            "Session files directory",
            "Always on top",
            "Save Sample Rate",
            "Save Bits Per Sample",
            "Save Channel",
            "LiteConnectionServers" ,
            "TutorFilesPath",
            "AudioGraph" ,
            "Server name",
            "Context name",
            "AppType",
            "Start minimized",
            "StartPlayerVisible",
            "Exit fake",
            "Update Interval Speak",
            "Update Interval Playback",
            "Update Interval User Interface",
            "Feature Recap",
            "Playback Volume Control",
            "Recording Microphone",
            "Recording Wave Out Mix",
            "InstallDate",
            "InstallVersion",
            "StudentConfPath",
            "ProcessorAffinity",
            "UpdatePath",
            "InstallPath",
            "License",
            "LicensedUser",
            "LicensedUserId",
            "Startup file associate",
            "Tutor selection",
            "ChangeServer",
            "KeepMonitorLine",
            "ScreenFullScreen",
            "ScreenStayOnTop",
            "ConnectDisconnect",
            "ChangeServerEnabled",
            "LiteConnectionQueryEnabled",
            "ShowStudentName"  ,
            "InputSoundDevice" ,
            "OutputSoundDevice" ,
            "LiteConnectionMode",
            "ShowLicHolder",
            "ShowPrimaryContent",
            "ContentLocation",
            "BrandName"                                              };
        /// <summary>
        /// Defaults are strings, including the numeric and boolean ones. With nothing stored
        /// anywhere, Get(SaveSampleRate) returns the string "48000", so callers parse the result.
        /// false.ToString() and true.ToString() give "False" and "True", matching the literal
        /// entries further down. Get never writes a default back to any store.
        /// </summary>
        private String[] defaultValuesTable = new String[] {
            "0",                                                     //LocationX
            "0",                                                     //LocationY
            "en",                                                    //Culture
            "",                                                      //TemporaryFilesDirectory
            "",                                                      //MyFilesDirectory
            "",                                                      //SessionFilesDirectory
            false.ToString(),                                        //AlwaysOnTop
            "48000",                                                 //SaveSampleRate
            "16",                                                    //SaveBitsPerSample
            "0",                                                     //SaveChannel
            "",                                                      //LiteConnectionServers
            "",                                                      //TutorFilesPath
            "0",                                                     //AudioGraph
            "localhost",                                             //ServerName
            "",                                                      //ContextName
            "STUDY_STUDENT",                                         //AppType
            "",                                                      //StartMinimized
            "",                                                      //StartPlayerVisible
            "0",                                                     //ExitFake
            "200",                                                   //UpdateIntervalSpeak
            "200",                                                   //UpdateIntervalPlayback
            "200",                                                   //UpdateIntervalUserInterface
            true.ToString(),                                         //FeatureRecap
            "0",                                                     //PlaybackVolumeControl
            "0",                                                     //RecordingMicrophone
            "0",                                                     //RecordingWaveOutMix
            "",                                                      //InstallDate
            "",                                                      //InstallVersion
            "",                                                      //StudentConfPath
            "1",                                                     //ProcessorAffinity
            "",                                                      //UpdatePath
            "",                                                      //InstallPath
            "",                                                      //License
            "",                                                      //LicensedUser
            "",                                                      //LicensedUserId
            "False",                                                 //StartupFileAssociate
            "False",                                                 //TutorSelection
            "False",                                                 //ChangeServer
            "True",                                                  //KeepMonitorLine
            "True",                                                  //ScreenFullScreen
            "True",                                                  //ScreenStayOnTop
            "False",                                                 //ConnectDisconnect
            "False",                                                 //ChangeServerEnabled
            "False",                                                 //LiteConnectionQueryEnabled
            "False",                                                 //ShowStudentName
            "",                                                      //InputSoundDevice
            "",                                                      //OutputSoundDevice
            "0",                                                     //LiteConnectionMode
            "False",                                                 //ShowLicHolder
            "False",                                                 //ShowPrimaryContent
            "",                                                      //ContentLocation
            ""};                                                     //BrandName
        //
        //
        //
        public event DataReaderEventHandler DataResult = null;
        string logIdPrefix = "";
        #region Constructor
        public DataReader(string logPrefix)
        {
            // Prepended to the action log id, so "X" logs under "X_action".
            logIdPrefix = logPrefix;
            myAppData = null;
            myAppData = new AppDataDB();
            // Subscribed once here, so every QueryResult from the database is re-raised as
            // DataResult.
            myAppData.QueryResult += new AppDataDBEventHandler(myAppData_QueryResult);
        }
        #endregion
        /// <summary>
        /// Init the Database
        /// </summary>
        public void Init()
        {
            myAppData.Init();
        }
        /// <summary>
        /// Open the object's file for scanning ignoring notifications
        /// </summary>
        /// <param name="ApplicationDataPath"></param>
        /// <param name="ApplicationDataFileName"></param>
        public void Open(string ApplicationDataPath, string ApplicationDataFileName, string RegistryMainBranch, string RegistrySubBranch, string RegistryCurrentUserPostfix)
        {
            Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { " DataReader Open" });
            if (myAppData != null)
            {
                // The stores are opened in the order Get consults them. The memory store takes no
                // location.
                myAppData.Open(AppDataDB.QueryType.RunTimeTemp, null, null, null);
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { " DataReader Open Xml directory:" + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + ApplicationDataPath + " File:" + ApplicationDataFileName });
                // The directory is CommonApplicationData and ApplicationDataPath joined with a
                // backslash, so "Sub" gives "<CommonApplicationData>\Sub".
                // RegistryCurrentUserPostfix is passed to both the XML and the registry store.
                myAppData.Open(AppDataDB.QueryType.Xml, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + ApplicationDataPath, ApplicationDataFileName, RegistryCurrentUserPostfix);
                Logger.LoggerClient.Log.LogInformation(logIdPrefix + "_action", new string[] { " DataReader Open Registry branch:" + RegistryMainBranch + " SubBranch:" + RegistrySubBranch });
                myAppData.Open(AppDataDB.QueryType.Registry, RegistryMainBranch, RegistrySubBranch, RegistryCurrentUserPostfix);
            }
        }
        /// <summary>
        /// Close the object's file for scanning
        /// </summary>
        public void Close()
        {
            if (myAppData != null)
            {
                myAppData.Close();
            }
        }
        
        /// <summary>
        /// Returns the requested key's value from an item in the ReaderData table
        /// </summary>
        /// <param name="type">The type of data to retrieve</param>
        /// <param name="defaultValue">If there is no return, what to send</param>
        /// <returns>data for the given header</returns>
        public object Get(ReaderDataType type, object defaultValue = null)
        {
            object rvalue = null;
            if (myAppData != null)
            {
                // Memory is checked first, so a value given to Set earlier in this run wins over
                // the file and registry, even if those have changed since.
                rvalue = myAppData.Get(AppDataDB.QueryType.RunTimeTemp, 0, 0, 0, constDataEntryTable[(int)type]);
                if (rvalue == null)
                {
                    // Only the XML read is guarded. A failure there is logged as a warning and
                    // lookup continues in the registry, while an exception from the memory or
                    // registry stores, and a corrupt file's XmlException, reach the caller (the
                    // start deletes a corrupt file, MainForm.initConfiguration).
                    try
                    {
                        // Items below LOCALAMCHINESTARTINDEX are also looked up here, so an XML
                        // entry for one of them takes precedence over the registry value Set
                        // wrote.
                        rvalue = myAppData.Get(AppDataDB.QueryType.Xml, 0, "StudentSettings", "Setting", constDataEntryTable[(int)type]);
                    }
                    catch (Exception ex) when (!(ex is System.Xml.XmlException))
                    {
                        Logger.LoggerClient.Log.LogWarning("DataReader", new string[] { "Reading StudentSettings from file failed due to :" + ex.ToString() });
                    }
                    if (rvalue == null)
                    {
                        // Registry lookups use constRegistryEntryTable names, which differ from
                        // the XML names for many items; LocationX, for example, is read as
                        // "Location x". The current-user hive is tried before the local-machine
                        // hive, so a per-user value overrides a machine-wide one.
                        rvalue = myAppData.Get(AppDataDB.QueryType.Registry, 0, Registry.CurrentUser, constRegistryEntryTable[(int)type], null);
                        if (rvalue == null)
                        {
                            rvalue = myAppData.Get(AppDataDB.QueryType.Registry, 0, Registry.LocalMachine, constRegistryEntryTable[(int)type], null);
                            if (rvalue == null)
                            {
                                // The default table has a string for every item, so reaching this
                                // step always produces a non-null result.
                                rvalue = defaultValuesTable[(int)type];
                            }
                        }
                    }
                }
            }

            return rvalue ?? defaultValue;
        }

        public void Set(ReaderDataType type, object data)
        {
            if (myAppData != null)
            {
                // A null is turned into an empty string before it reaches either store.
                if (data == null)
                {
                    data = "";
                }
                // The memory copy is written first and on every call, so Get returns the new value
                // in this run whichever persistent store takes it.
                myAppData.Set(AppDataDB.QueryType.RunTimeTemp, 0, 0, 0, constDataEntryTable[(int)type], data);
                // AudioGraph (12) goes to the current-user registry as "AudioGraph", while
                // ServerName (13) goes to the XML file under the key "Servername". Set never
                // writes the local-machine hive, so a value there can be overridden from here but
                // not changed.
                if ((int)type >= LOCALAMCHINESTARTINDEX)
                    myAppData.Set(AppDataDB.QueryType.Xml, 0, "StudentSettings", "Setting", constDataEntryTable[(int)type], data);
                else
                    myAppData.Set(AppDataDB.QueryType.Registry, 0, Registry.CurrentUser, constRegistryEntryTable[(int)type], data,null);
            }
        }

        /// <summary>
        /// The sender becomes this DataReader. The event args pass through unchanged, on whatever
        /// thread the database raised them.
        /// </summary>
        private void myAppData_QueryResult(object sender, AppDataDBEventArgs e)
        {
            if (DataResult != null)
                DataResult(this, e);
        }
    }
}
