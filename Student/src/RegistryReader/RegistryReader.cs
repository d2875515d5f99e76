/*
 * Declares only enums and a callback delegate: registry value types, configuration events and
 * properties, open results, and the keys for student and configuration settings.
 */
using System;
using Microsoft.Win32;

namespace RegistryReader
{
    public enum RegistryEntryType { None, String, Integer, ByteTable, Boolean };
    public enum ConfigurationEventType{None, SessionFolderTest, OpenFileTest, CopyDoneMyFiles, CopyDoneSessionFiles, DeleteFileDone, SoftwareUpdateFileExistTest, CreateDirectoryTest, MyFilesFolderTest}
    public enum ConfigurationProperty { None, ExternalFilterAll, ExternalFilterCurrentEntry, DefaultOpenSaveDirectory, LocalMachineRegistry}
    public enum OpenReturnValue {None, Ok, ErrorLocalMachineEntry}

    /// <summary>
    /// Members are numbered from 0 in order, so Last, which follows ChangeServer (34), has the
    /// value 35: the count of the entries before it.
    /// </summary>
    public enum StudentRegistryEntry
    {
        LocationX, LocationY, Culture, Server, Context, TempDir, MyFilesDir, SessionFilesDir,
        AppType, AlwaysOnTop, StartMinimized, StartPlayerVisible, ExitFake,
        IntervalSpeak, IntervalPlay, IntervalUpdateUI, SampleRate, BitsPerSecond, Channel, FeatureRecap, MixerPlaybackVolumeControl, MixerRecordingMicrophone, MixerRecordingWaveOutMix, InstallDate, InstallVersion, StudentConfPath, ProcessorAffinity, SwUpdatePathAndFile, InstallPath, License, LicensedUser, LicensedUserId, AssociateFiles, TutorSelection, ChangeServer,  Last
    }

    public enum ConfigEntry { MajorVersion, MinorVersion, BuildVersion, Title, Copyright, Trademark }

    public delegate void ConfigurationCallbackEventHandler(object sender, ConfigurationEventArgs e);
}
