using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace MixerControl
{
    /// <summary>
    /// The device half of the mixer: the native volume mixer, the associations of the study roles
    /// with devices, volumes, sidetone and the settings file.
    /// </summary>
    public partial class Mixer
    {
        // The major version of Windows XP, whose mixer works through the winmm mixer API.
        private const int WindowsXPVersion = 5;

        // How often a burst of native audio device events is handed on as one notification.
        private const int AudioEventInterval = 1000;

        /// <summary>
        /// The settings live in folder (null: the user's LanguageLab folder), where a relative
        /// settings file name is taken. The native mixer is the one the Windows version calls for;
        /// where the Windows 7 mixer cannot be made, the XP mixer serves.
        /// </summary>
        public unsafe Mixer(string folder)
        {
            this.sync = new object();
            this.SyncAudioEvent = new object();
            this.volumeChangedHandlers = new List<VolumeChangedHandler>();
            this.associations = new Dictionary<int, AudioDevice>();
            this.volumes = new Dictionary<int, float>();
            this.oldVolumes = new Dictionary<int, float>();
            // No sidetone state was reported yet, so the first check reports it.
            this.oldVolume = float.NaN;
            this.activeCaptureDevice = StudyAudioDevice.Microphone;
            this.defaultFolder = folder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LanguageLab");
            this.defaultFile = Path.Combine(this.defaultFolder, "AudioDeviceAssociations.xml");
            this.deviceAssociationFilename = this.defaultFile;
            try
            {
                this.volumeMixer = Module1.CreateVolumeMixer(Environment.OSVersion.Version.Major, this);
            }
            catch (Exception ex)
            {
                Logger.LoggerClient.Log.LogWarning("MixerControl", new string[] { "Mixer: " + ex.Message + ", using the XP mixer" });
                this.volumeMixer = Module1.CreateVolumeMixer(WindowsXPVersion, this);
            }
            this.volumeMixer->RefreshWMIData();
            bool support = false;
            this.isSidetoneSupported = this.volumeMixer->IsMonitoringSupported(&support) && support;
            this.audioEventTimer = new System.Timers.Timer(AudioEventInterval);
            this.audioEventTimer.Elapsed += this.DeviceEventTimerHandler;
            this.audioEventTimer.Start();
            this.volumeCheckTimer = new Timer(this.CheckVolumes, null, VolumeUpdateTime, VolumeUpdateTime);
        }

        ~Mixer()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The devices of a kind that the native mixer lists now.
        /// </summary>
        public unsafe List<AudioDevice> GetAudioDevices(DeviceType type)
        {
            List<AudioDevice> devices = new List<AudioDevice>();
            std.AudioDeviceList* list = null;
            lock (this.sync)
            {
                try
                {
                    if (this.volumeMixer->GetDevices(&list, (_DeviceType)type))
                    {
                        for (_AudioDevice** device = list->first; device < list->last; device++)
                        {
                            devices.Add(Module1.ToManaged(*device));
                        }
                    }
                }
                finally
                {
                    Module1.DeleteAudioDeviceList(list);
                }
            }
            return devices;
        }

        /// <summary>
        /// The devices a role can be associated with: playback devices for the playback role,
        /// recording devices for the others (on XP the loopback is the stereo mix line of a
        /// recording device).
        /// </summary>
        public List<AudioDevice> GetAudioDevices(StudyAudioDevice study)
        {
            return this.GetAudioDevices(study == StudyAudioDevice.Playback ? DeviceType.Playback : DeviceType.Capture);
        }

        /// <summary>
        /// Associates the role with the device; null removes the association.
        /// </summary>
        public void AssociateDevice(StudyAudioDevice study, AudioDevice device)
        {
            lock (this.sync)
            {
                if (device == null)
                    this.associations.Remove((int)study);
                else
                    this.associations[(int)study] = device;
                // The next volume check reports the volume of the new device.
                this.oldVolumes.Remove((int)study);
            }
            this.OnDeviceAssociationsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Each role whose device is not present now gets the nearest present device of its kind:
        /// the one with the same hardware id, else the same device name, else the default one. A
        /// role with none keeps its device, which may come back.
        /// </summary>
        public void AssociateNearestDevices()
        {
            bool changed = false;
            lock (this.sync)
            {
                foreach (int study in new List<int>(this.associations.Keys))
                {
                    AudioDevice device = this.associations[study];
                    List<AudioDevice> present = this.GetAudioDevices(device.Type);
                    if (present.Contains(device))
                        continue;
                    AudioDevice nearest = present.Find(d => !string.IsNullOrEmpty(device.HardwareId) && d.HardwareId == device.HardwareId)
                        ?? present.Find(d => d.DeviceName == device.DeviceName)
                        ?? present.Find(d => d.IsDefault);
                    if (nearest != null)
                    {
                        this.associations[study] = nearest;
                        this.oldVolumes.Remove(study);
                        changed = true;
                    }
                }
            }
            if (changed)
                this.OnDeviceAssociationsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The volume of the role's device, 0 to 1.
        /// </summary>
        public unsafe float GetVolume(StudyAudioDevice study)
        {
            lock (this.sync)
            {
                _AudioDevice* device = this.ToNativeAssociated(study);
                try
                {
                    float volume = 0f;
                    if (!this.volumeMixer->GetVolume(device, &volume))
                        throw new GetVolumeFailedException(study);
                    return volume;
                }
                finally
                {
                    FreeNative(device);
                }
            }
        }

        /// <summary>
        /// Sets the volume of the role's device; remember keeps it as the role's volume, which the
        /// settings file saves and ResetVolumes restores.
        /// </summary>
        private unsafe void SetVolume(StudyAudioDevice study, float volume, bool remember)
        {
            lock (this.sync)
            {
                _AudioDevice* device = this.ToNativeAssociated(study);
                try
                {
                    if (!this.volumeMixer->SetVolume(device, volume))
                        throw new SetVolumeFailedException(study);
                }
                finally
                {
                    FreeNative(device);
                }
                if (remember)
                    this.volumes[(int)study] = volume;
            }
        }

        /// <summary>
        /// Sets each associated role back to its remembered volume.
        /// </summary>
        private unsafe void ResetVolumes()
        {
            lock (this.sync)
            {
                if (this.volumeMixer == null)
                    return;
                foreach (KeyValuePair<int, float> volume in new List<KeyValuePair<int, float>>(this.volumes))
                {
                    if (!this.associations.ContainsKey(volume.Key))
                        continue;
                    try
                    {
                        this.SetVolume((StudyAudioDevice)volume.Key, volume.Value, false);
                    }
                    catch (MixerExceptionWithDevice ex)
                    {
                        Logger.LoggerClient.Log.LogError("MixerControl", new string[] { "Mixer::ResetVolumes " + ex.Message });
                    }
                }
            }
        }

        /// <summary>
        /// Makes the role's device the one that records (its kind's default device).
        /// </summary>
        public unsafe void SelectActiveCaptureDevice(StudyAudioDevice study)
        {
            lock (this.sync)
            {
                _AudioDevice* device = this.ToNativeAssociated(study);
                try
                {
                    if (!this.volumeMixer->SetDefaultDevice(device))
                        throw new MixerExceptionWithDevice("Select capture device failed for StudyAudioDevice", study);
                }
                finally
                {
                    FreeNative(device);
                }
                this.activeCaptureDevice = study;
            }
        }

        /// <summary>
        /// Writes the role last selected to record into the boxed value the caller passes.
        /// </summary>
        public void GetActiveCaptureDevice(Enum device)
        {
            device.GetType().GetField("value__").SetValue(device, (int)this.activeCaptureDevice);
        }

        /// <summary>
        /// The sidetone is the monitoring of the microphone's device in the playback device.
        /// </summary>
        public unsafe void SetSidetoneMute(bool mute)
        {
            lock (this.sync)
            {
                _AudioDevice* capture;
                _AudioDevice* playback;
                this.ToNativeSidetone(out capture, out playback);
                try
                {
                    if (!this.volumeMixer->SetMonitorMute(capture, playback, mute))
                        throw new InvalidOperationException("Setting the sidetone mute failed");
                }
                finally
                {
                    FreeNative(capture);
                    FreeNative(playback);
                }
            }
        }

        public unsafe void SetSidetoneVolume(float volume)
        {
            lock (this.sync)
            {
                _AudioDevice* capture;
                _AudioDevice* playback;
                this.ToNativeSidetone(out capture, out playback);
                try
                {
                    if (!this.volumeMixer->SetMonitorVolume(capture, playback, volume))
                        throw new InvalidOperationException("Setting the sidetone volume failed");
                }
                finally
                {
                    FreeNative(capture);
                    FreeNative(playback);
                }
            }
        }

        public unsafe void GetSidetoneMute(ref bool isMuted)
        {
            lock (this.sync)
            {
                _AudioDevice* capture;
                _AudioDevice* playback;
                this.ToNativeSidetone(out capture, out playback);
                try
                {
                    bool mute = false;
                    if (!this.volumeMixer->GetMonitorMute(capture, playback, &mute))
                        throw new InvalidOperationException("Reading the sidetone mute failed");
                    isMuted = mute;
                }
                finally
                {
                    FreeNative(capture);
                    FreeNative(playback);
                }
            }
        }

        /// <summary>
        /// Reads the sidetone state into sidetone; false (leaving it as it was) where there is none.
        /// </summary>
        private unsafe bool ReadSidetone(SidetoneDevice sidetone)
        {
            if (!this.isSidetoneSupported)
                return false;
            try
            {
                _AudioDevice* capture;
                _AudioDevice* playback;
                this.ToNativeSidetone(out capture, out playback);
                try
                {
                    bool mute = false;
                    float volume = 0f;
                    if (!this.volumeMixer->GetMonitorMute(capture, playback, &mute) || !this.volumeMixer->GetMonitorVolume(capture, playback, &volume))
                        return false;
                    sidetone.IsMuted = mute;
                    sidetone.Volume = volume;
                    return true;
                }
                finally
                {
                    FreeNative(capture);
                    FreeNative(playback);
                }
            }
            catch (MixerExceptionWithDevice)
            {
                return false;
            }
        }

        private unsafe _AudioDevice* ToNativeAssociated(StudyAudioDevice study)
        {
            AudioDevice device = this.GetAssociatedDevice(study);
            if (device == null)
                throw new NoDeviceAssociatedException(study);
            return Module1.ToNative(device);
        }

        private unsafe void ToNativeSidetone(out _AudioDevice* capture, out _AudioDevice* playback)
        {
            if (!this.isSidetoneSupported)
                throw new InvalidOperationException("The audio devices have no sidetone");
            capture = this.ToNativeAssociated(StudyAudioDevice.Microphone);
            try
            {
                playback = this.ToNativeAssociated(StudyAudioDevice.Playback);
            }
            catch
            {
                FreeNative(capture);
                throw;
            }
        }

        private static unsafe void FreeNative(_AudioDevice* device)
        {
            Module1.DestroyAudioDevice(device);
            Module1.delete(device, (uint)sizeof(_AudioDevice));
        }

        /// <summary>
        /// Raises VolumeChanged for each associated role whose volume differs from the one last
        /// reported, and SidetoneChanged when the sidetone state does.
        /// </summary>
        private unsafe void CheckVolumes(object state)
        {
            List<VolumeChangedEventArgs> changes = new List<VolumeChangedEventArgs>();
            SidetoneChangedEventArgs sidetoneChange = null;
            lock (this.sync)
            {
                if (this.volumeMixer == null)
                    return;
                foreach (int study in new List<int>(this.associations.Keys))
                {
                    float volume;
                    try
                    {
                        volume = this.GetVolume((StudyAudioDevice)study);
                    }
                    catch (MixerExceptionWithDevice)
                    {
                        continue;
                    }
                    float old;
                    if (!this.oldVolumes.TryGetValue(study, out old) || old != volume)
                    {
                        this.oldVolumes[study] = volume;
                        changes.Add(new VolumeChangedEventArgs((StudyAudioDevice)study, volume));
                    }
                }
                SidetoneDevice sidetone = new SidetoneDevice();
                bool supported = this.ReadSidetone(sidetone);
                if (sidetone.IsMuted != this.oldIsMuted || sidetone.Volume != this.oldVolume)
                {
                    this.oldIsMuted = sidetone.IsMuted;
                    this.oldVolume = sidetone.Volume;
                    sidetoneChange = new SidetoneChangedEventArgs(supported, sidetone.Volume, sidetone.IsMuted);
                }
            }
            foreach (VolumeChangedEventArgs change in changes)
                this.raise_volumeChanged(this, change);
            if (sidetoneChange != null)
                this.raise_SidetoneChanged(this, sidetoneChange);
        }

        /// <summary>
        /// Loads associations, volumes, sidetone and stored values from a settings file and applies
        /// the volumes and the sidetone. Where the file cannot be read, the default devices are
        /// associated.
        /// </summary>
        public void LoadConfiguration(string filename)
        {
            string path = Path.Combine(this.defaultFolder, filename);
            SidetoneDevice sidetone = new SidetoneDevice();
            lock (this.sync)
            {
                this.deviceAssociationFilename = path;
                this.associations.Clear();
                this.volumes.Clear();
                this.oldVolumes.Clear();
                this.storagevalues = new Dictionary<string, float>();
                try
                {
                    Storage.LoadSettings(path, this.associations, this.volumes, sidetone, this.storagevalues);
                }
                catch (Exception ex)
                {
                    Logger.LoggerClient.Log.LogWarning("MixerControl", new string[] { "Mixer::LoadConfiguration " + ex.Message + ", using the default devices" });
                    this.storagevalues.Clear();
                    this.SetDefaultAssociations();
                    sidetone = null;
                }
                this.ResetVolumes();
            }
            this.ResetSidetone(sidetone);
            this.OnDeviceAssociationsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Saves associations, remembered volumes, sidetone and stored values to a settings file.
        /// </summary>
        public void SaveConfiguration(string filename)
        {
            string path = Path.Combine(this.defaultFolder, filename);
            lock (this.sync)
            {
                SidetoneDevice sidetone = new SidetoneDevice();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                Storage.SaveSettings(path, this.associations, this.volumes, this.ReadSidetone(sidetone) ? sidetone : null, this.storagevalues);
                this.deviceAssociationFilename = path;
            }
        }

        /// <summary>
        /// Native audio device events are collected and handed on by DeviceEventTimerHandler.
        /// </summary>
        public override unsafe void OnAudioDeviceEvent(char* pwstrDeviceId, _AudioEventType eventType)
        {
            lock (this.SyncAudioEvent)
            {
                this.bAudioEventsReceived = true;
                if (eventType == _AudioEventType.DeviceAdded)
                    this.bAudioEventsNewDevice = true;
            }
        }

        /// <summary>
        /// Has the driver installer beside the program update the headset driver for a device
        /// that was plugged in. A failure is logged.
        /// </summary>
        private void UpdateUSBDHeadsetDriver()
        {
            try
            {
                using (Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DriverInstaller.exe"), "UPDATE"))
                {
                }
            }
            catch (Exception ex)
            {
                Logger.LoggerClient.Log.LogError("MixerControl", new string[] { "Mixer::UpdateUSBDHeadsetDriver " + ex.Message });
            }
        }

        /// <summary>
        /// Stops device events and the timers and destroys the native mixer.
        /// </summary>
        private unsafe void DisposeResources()
        {
            this.ReleaseEventHandling();
            lock (this.sync)
            {
                this.SetVolumeResetInterval(0);
                if (this.volumeCheckTimer != null)
                {
                    this.volumeCheckTimer.Dispose();
                    this.volumeCheckTimer = null;
                }
                if (this.audioEventTimer != null)
                {
                    this.audioEventTimer.Dispose();
                    this.audioEventTimer = null;
                }
                if (this.volumeMixer != null)
                {
                    this.volumeMixer->Delete();
                    this.volumeMixer = null;
                }
            }
        }
    }
}
