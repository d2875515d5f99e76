/*
 * Mixer links the program's audio roles (StudyAudioDevice values) to concrete AudioDevice objects,
 * keeps per-role volumes and a name-to-float store, and reports changes through events. The roles
 * table and the volume subscriber list are guarded by the sync lock, and the audio-event flags by
 * SyncAudioEvent. The other events lock on the instance itself through their synchronized
 * accessors. Device changes arrive on a WMI thread after StartReceivingSoundDeviceEvents, and each
 * one triggers AssociateNearestDevices. DeviceEventTimerHandler, run by a System.Timers timer,
 * turns the flags gathered between ticks into one AudioDeviceEventOccured. Dispose(true) hands
 * cleanup to DisposeResources, while the non-disposing path only stops the WMI watcher.
 */
using MixerControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Threading;

namespace MixerControl
{
    public partial class Mixer : IAudioDeviceEventInterface, IDisposable
    {
        /// <summary>
        /// Keeps a list beside the delegate so the same handler is never subscribed twice. Both are
        /// changed under sync.
        /// </summary>
        public event VolumeChangedHandler VolumeChanged
        {
            add
            {
                // Monitor.Enter throws ArgumentNullException if sync has not been assigned, so
                // subscribing needs a constructed Mixer with sync set.
                Monitor.Enter(this.sync);
                try
                {
                    // List.Contains uses delegate equality (same target and method), so adding the
                    // same handler twice leaves one entry, and it is called once per raise, not
                    // twice.
                    if (!this.volumeChangedHandlers.Contains(value))
                    {
                        // The private volumeChanged accessors are synchronized, so this line takes
                        // the instance lock while sync is held; the lock order is always sync,
                        // then this.
                        this.volumeChanged += value;
                        this.volumeChangedHandlers.Add(value);
                    }
                }
                finally
                {
                    Monitor.Exit(this.sync);
                }
                // GC.KeepAlive(this) keeps the object reachable until this point, so a finalizer
                // cannot run while the method body still uses its fields; the same call recurs
                // throughout the class.
                GC.KeepAlive(this);
            }

            remove
            {
                Monitor.Enter(this.sync);
                try
                {
                    // The return inside try still passes through finally, so sync is released on
                    // this early exit.
                    if (this.volumeChangedHandlers.Count == 0)
                    {
                        GC.KeepAlive(this);
                        return;
                    }
                    // Removing a handler that was never added changes nothing, and the timer check
                    // below still runs.
                    if (this.volumeChangedHandlers.Contains(value))
                    {
                        this.volumeChanged -= value;
                        this.volumeChangedHandlers.Remove(value);
                    }
                    // When the last subscriber leaves, the volume polling timer is disposed, since
                    // nobody needs its updates anymore.
                    if (this.volumeChangedHandlers.Count == 0)
                    {
                        // The timer is read into a local, disposed, and then the field is nulled,
                        // all under sync, so a concurrent subscriber never sees a disposed timer
                        // in the field.
                        Timer timer = this.volumeCheckTimer;
                        if (timer != null)
                        {
                            timer.Dispose();
                            this.volumeCheckTimer = null;
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this.sync);
                }
                GC.KeepAlive(this);
            }
        }

        public event SidetoneChangedHandler SidetoneChanged
        {
            // MethodImplOptions.Synchronized makes the accessor lock on the instance for its whole
            // body, so concurrent adds and removes cannot lose an update to the delegate field.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine with a null field returns value itself. Unlike VolumeChanged,
                // adding the same handler twice here makes it run twice.
                this.sidetoneChangedHandler = (SidetoneChangedHandler)Delegate.Combine(this.sidetoneChangedHandler, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove drops the last matching entry, and removing the only one leaves
                // the field null, which the raise method treats as no subscribers.
                this.sidetoneChangedHandler = (SidetoneChangedHandler)Delegate.Remove(this.sidetoneChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_SidetoneChanged(object sender, SidetoneChangedEventArgs arg)
        {
            // Copying the delegate first keeps an unsubscribe on another thread from nulling it
            // between the check and the call.
            SidetoneChangedHandler handler = this.sidetoneChangedHandler;
            if (handler == null)
            {
                return;
            }
            // Subscribers run synchronously on the raising thread. An exception from one
            // propagates to the caller and skips the handlers after it in the chain.
            handler(sender, arg);
        }

        /// <summary>
        /// Chains to the constructor that takes a string, passing null.
        /// </summary>
        public Mixer() : this(null) { }


        /// <summary>
        /// SetStorageValue invokes this event's handler directly, passing this as the sender.
        /// </summary>
        public event ValueChangedHandler StorageValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.storageValueChangedHandler = (ValueChangedHandler)Delegate.Combine(this.storageValueChangedHandler, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.storageValueChangedHandler = (ValueChangedHandler)Delegate.Remove(this.storageValueChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_StorageValueChanged(object sender, ValueChangedEventArgs arg)
        {
            ValueChangedHandler handler = this.storageValueChangedHandler;
            if (handler == null)
            {
                return;
            }
            handler(sender, arg);
        }

        /// <summary>
        /// OnDeviceAssociationsChanged raises this event with this as the sender, while
        /// raise_DeviceAssociationsChanged takes the sender as an argument.
        /// </summary>
        public event EventHandler DeviceAssociationsChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.deviceAssociationsChangedHandler = (EventHandler)Delegate.Combine(this.deviceAssociationsChangedHandler, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.deviceAssociationsChangedHandler = (EventHandler)Delegate.Remove(this.deviceAssociationsChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_DeviceAssociationsChanged(object sender, EventArgs e)
        {
            EventHandler handler = this.deviceAssociationsChangedHandler;
            if (handler == null)
            {
                return;
            }
            handler(sender, e);
        }

        /// <summary>
        /// DeviceEventTimerHandler raises this event at most once per timer tick, no matter how
        /// many device events arrived since the last tick.
        /// </summary>
        public event EventHandler AudioDeviceEventOccured
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.audioDeviceEventOccuredHandler = (EventHandler)Delegate.Combine(this.audioDeviceEventOccuredHandler, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.audioDeviceEventOccuredHandler = (EventHandler)Delegate.Remove(this.audioDeviceEventOccuredHandler, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        protected void raise_AudioDeviceEventOccured(object sender, EventArgs e)
        {
            EventHandler handler = this.audioDeviceEventOccuredHandler;
            if (handler == null)
            {
                return;
            }
            handler(sender, e);
        }

        /// <summary>
        /// Device event handling is the only resource released here.
        /// </summary>
        private void ReleaseEventHandling()
        {
            this.StopReceivingSoundDeviceEvents();
        }

        /// <summary>
        /// Returns the device that is associated with the audio device type.
        /// If the device type is not associated, returns null.
        /// </summary>
        /// <returns>Device associated with the StudyAudioDevice. Null if none.</returns>
        public AudioDevice GetAssociatedDevice(StudyAudioDevice study)
        {
            // The lookup and read happen under the same lock that SetDefaultAssociations holds
            // while clearing and refilling, so a reader never sees a half-rebuilt table.
            Monitor.Enter(this.sync);
            try
            {
                // The key is the enum's integer value, so aliases share an entry: Microphone,
                // kVoice, Record and handsetReceive all read key 1.
                if (this.associations.ContainsKey((int)study))
                {
                    // The stored AudioDevice object itself is returned, so a caller that changes
                    // its fields changes the association.
                    AudioDevice result = this.associations[(int)study];
                    GC.KeepAlive(this);
                    return result;
                }
            }
            finally
            {
                Monitor.Exit(this.sync);
            }
            // Reached only when the role has no entry; the finally block has already released
            // sync.
            GC.KeepAlive(this);
            return null;
        }


        public void SetVolume(StudyAudioDevice study, float volume)
        {
            // This overload always passes true as the third argument of the three-argument
            // SetVolume.
            this.SetVolume(study, volume, true);
        }

        /// <summary>
        /// 0 stops the periodic reset. Any other value runs ResetVolumes at once and then every ms
        /// milliseconds, reusing the existing timer if there is one.
        /// </summary>
        public void SetVolumeResetInterval(int ms)
        {
            // A value of -1 (Timeout.Infinite) as period runs ResetVolumes once with no repeat,
            // and any other negative value makes Timer throw ArgumentOutOfRangeException.
            if (ms == 0)
            {
                Timer timer = this.resetTimer;
                if (timer != null)
                {
                    timer.Dispose();
                }
                this.resetTimer = null;
            }
            else
            {
                Timer timer = this.resetTimer;
                // A due time of 0 queues the first callback at once on a thread-pool thread, so
                // ResetVolumes may run before this method returns.
                if (timer == null)
                    this.resetTimer = new Timer(new TimerCallback(this.ResetVolumes), null, 0, ms);
                else
                    timer.Change(0, ms);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Reverts changed volumes back to normal
        /// </summary>
        private void ResetVolumes(object state)
        {
            // This overload matches the TimerCallback signature and ignores state. If one run
            // takes longer than the interval, thread-pool callbacks can overlap.
            this.ResetVolumes();
        }

        /// <summary>
        /// Restores mute and then volume from the saved state. Any failure is swallowed, so this
        /// never throws.
        /// </summary>
        public void ResetSidetone(SidetoneDevice sidetoneDevice)
        {
            // A null argument makes the call a no-op.
            if (sidetoneDevice != null)
            {
                try
                {
                    // Mute is restored before volume, and one catch covers both calls, so if
                    // SetSidetoneMute throws, the volume is not restored either.
                    this.SetSidetoneMute(sidetoneDevice.IsMuted);
                    this.SetSidetoneVolume(sidetoneDevice.Volume);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Raises StorageValueChanged only when the value is new or different. Setting the same
        /// value again is silent. Nothing happens before storage values exist.
        /// </summary>
        public void SetStorageValue(string name, float value)
        {
            // The field is read once into a local for the null check, while the later reads and
            // writes go through the field.
            Dictionary<string, float> values = this.storagevalues;
            if (values != null)
            {
                // Widening float to double is exact, so this compares the float values. NaN never
                // equals itself, so storing NaN again raises the event every time.
                if (values.ContainsKey(name) && (double)this.storagevalues[name] == (double)value)
                {
                    GC.KeepAlive(this);
                }
                else
                {
                    // The indexer adds a new key or overwrites an existing one.
                    this.storagevalues[name] = value;
                    ValueChangedEventArgs arg = new ValueChangedEventArgs(name, value);
                    // The value is stored before the handler runs, so a subscriber calling
                    // GetStorageValue already sees the new value.
                    ValueChangedHandler handler = this.storageValueChangedHandler;
                    if (handler != null)
                        handler(this, arg);
                }
            }
        }

        /// <summary>
        /// On false, value is left unchanged, so a caller that preset it to 0.5 keeps 0.5 as a
        /// fallback.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetStorageValue(string name, ref float value)
        {
            Dictionary<string, float> values = this.storagevalues;
            if (values != null && values.ContainsKey(name))
            {
                value = this.storagevalues[name];
                GC.KeepAlive(this);
                return true;
            }
            else
                return false;
        }

        public void LoadConfiguration()
        {
            // defaultFile is passed as-is to the string overload, whatever it holds at the time of
            // the call.
            this.LoadConfiguration(this.defaultFile);
        }

        public void SaveConfiguration()
        {
            this.SaveConfiguration(this.defaultFile);
        }

        /// <summary>
        /// Returns the raw association file text, or null if reading fails. The error is logged,
        /// not thrown.
        /// </summary>
        public string ExportDeviceAssociations()
        {
            // The result stays null on any failure, including a missing file or a denied read.
            string text = null;
            try
            {
                text = File.ReadAllText(this.deviceAssociationFilename);
            }
            catch (Exception ex)
            {
                Logger.LoggerClient.Log.LogError("MixerControl", new string[1]
                {
          "Mixer::ExportDeviceAssociations Exception occured: " + ex.ToString()
                });
            }
            GC.KeepAlive(this);
            return text;
        }

        /// <summary>
        /// Overwrites the association file with the given text. Write errors are only logged.
        /// </summary>
        public void ImportDeviceAssociations(string text)
        {
            try
            {
                // File.WriteAllText creates the file or replaces its whole contents. It does not
                // merge with existing associations.
                File.WriteAllText(this.deviceAssociationFilename, text);
            }
            catch (Exception ex)
            {
                Logger.LoggerClient.Log.LogError("MixerControl", new string[1]
                {
          "Mixer::ImportDeviceAssociations Exception occured: " + ex.ToString()
                });
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Drops all stored associations and volumes. It then maps the default capture device to
        /// Microphone and the default playback device to both Playback and Loopback. LineIn stays
        /// unassigned.
        /// </summary>
        public void SetDefaultAssociations()
        {
            // The lock is held across GetAudioDevices and AssociateDevice. Monitor locks are
            // reentrant, so these calls may take sync again on this thread without deadlock.
            Monitor.Enter(this.sync);
            try
            {
                Dictionary<int, AudioDevice> dictionary1 = this.associations;
                // Both tables are cleared before the loops, so a role whose default device is not
                // found ends up unassigned, and any earlier volume for it is lost.
                if (dictionary1 != null)
                    dictionary1.Clear();
                Dictionary<int, float> dictionary2 = this.volumes;
                if (dictionary2 != null)
                    dictionary2.Clear();
                // If several devices report IsDefault, the last one enumerated wins.
                foreach (AudioDevice audioDevice in this.GetAudioDevices(DeviceType.Capture))
                {
                    if (audioDevice.IsDefault)
                        this.AssociateDevice(StudyAudioDevice.Microphone, audioDevice);
                }
                // A default playback device fills keys 0 and 3 with the same AudioDevice object.
                foreach (AudioDevice audioDevice in this.GetAudioDevices(DeviceType.Playback))
                {
                    if (audioDevice.IsDefault)
                    {
                        this.AssociateDevice(StudyAudioDevice.Playback, audioDevice);
                        this.AssociateDevice(StudyAudioDevice.Loopback, audioDevice);
                    }
                }
            }
            finally
            {
                Monitor.Exit(this.sync);
            }
            GC.KeepAlive(this);
        }

        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Read-only here. The value is whatever the class set in isSidetoneSupported.
        /// </summary>
        public bool IsSidetoneSupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return this.isSidetoneSupported; }
        }

        /// <summary>
        /// MixerControl supports to register sound device events. This is used to detect headset plugging/unplugging.
        /// </summary>
        public void StartReceivingSoundDeviceEvents()
        {
            WqlEventQuery wqlEventQuery = null;
            // A second call while a watcher exists does nothing.
            if (this.managementEventWatcher != null)
            {
                Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                {
          "Object is already receiving sound device events. Returning..."
                });
                GC.KeepAlive(this);
            }
            else
            {
                try
                {
                    // Win32_SoundDevice lives in the root\CIMV2 WMI namespace. EnablePrivileges
                    // asks WMI to enable the caller's privileges for this connection.
                    ManagementScope managementScope = new ManagementScope("root\\CIMV2");
                    managementScope.Options.EnablePrivileges = true;
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "Setting up ManagementEventWatcher for sound devices..."
                    });
                    wqlEventQuery = new WqlEventQuery();
                    // Because the parent event class is used, DeviceEvent receives no hint of
                    // which kind of change happened and treats all of them alike.
                    wqlEventQuery.EventClassName = "__InstanceOperationEvent";
                    // WMI polls for Win32_SoundDevice creation, deletion and modification at most
                    // every 2 seconds, so device changes arrive with up to that delay.
                    TimeSpan timeSpan = new TimeSpan(0, 0, 2);
                    wqlEventQuery.WithinInterval = timeSpan;
                    wqlEventQuery.Condition = "TargetInstance ISA 'Win32_SoundDevice' ";
                    // The watcher is only built here. Events do not flow until Start in the next
                    // block.
                    this.managementEventWatcher = new ManagementEventWatcher(managementScope, wqlEventQuery);
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "ManagementEventWatcher set."
                    });
                }
                catch (Exception ex)
                {
                    Logger.LoggerClient.Log.LogError("MixerControl", new string[1]
                    {
            ex.ToString()
                    });
                }
                // If the first block failed, managementEventWatcher is null here. The resulting
                // exception is logged in the catch below.
                try
                {
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "Setting up handler and starting to listen USB events..."
                    });
                    // The delegate is kept in deviceEventHandler as well as subscribed, which
                    // keeps a reference to it in the Mixer.
                    EventArrivedEventHandler eventArrivedEventHandler = new EventArrivedEventHandler(this.DeviceEvent);
                    this.deviceEventHandler = eventArrivedEventHandler;
                    this.managementEventWatcher.EventArrived += eventArrivedEventHandler;
                    // After Start, EventArrived fires on a WMI thread, not on the thread that
                    // called this method.
                    this.managementEventWatcher.Start();
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "USB event handling started."
                    });
                }
                catch (Exception ex)
                {
                    Logger.LoggerClient.Log.LogError("MixerControl", new string[1]
                    {
            ex.ToString()
                    });
                    // A watcher that could not be started is stopped but kept. Later Start calls
                    // therefore return early until Stop is called.
                    ManagementEventWatcher eventWatcher = this.managementEventWatcher;
                    if (eventWatcher != null)
                    {
                        eventWatcher.Stop();
                    }
                }
                GC.KeepAlive(this);
            }
        }

        public void StopReceivingSoundDeviceEvents()
        {
            ManagementEventWatcher eventWatcher = null;
            ManagementEventWatcher managementEventWatcher;
            try
            {
                Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                {
          "Disabling device event handling..."
                });
                // The field is read once into a local, so the null check and the Stop call act on
                // the same watcher.
                managementEventWatcher = this.managementEventWatcher;
                if (managementEventWatcher != null)
                {
                    eventWatcher = managementEventWatcher;
                    // The field is cleared before Stop so that concurrent callers see no watcher
                    // while it shuts down.
                    this.managementEventWatcher = null;
                    if (eventWatcher != null)
                    {
                        eventWatcher.Stop();
                    }
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "Device event handling disabled."
                    });
                    this.managementEventWatcher = null;
                }
                else
                {
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "managementEventWatcher = null"
                    });
                }
            }
            catch (Exception ex)
            {
                // An exception from Stop is only logged. The field is already null by then, so a
                // later Start builds a fresh watcher.
                Logger.LoggerClient.Log.LogError("MixerControl", new string[1]
                {
          ex.ToString()
                });
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Runs on a WMI thread. Any sound device change triggers a fresh association pass.
        /// </summary>
        private void DeviceEvent(object sender, EventArrivedEventArgs e)
        {
            Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
            {
        "Event received from Win32_SoundDevice..."
            });
            // AssociateNearestDevices runs once per delivered event, on the WMI thread, so a burst
            // of events means as many passes.
            this.AssociateNearestDevices();
        }

        private void OnDeviceAssociationsChanged(EventArgs e)
        {
            // Same null-safe copy-then-call pattern as the raise methods, but the sender is always
            // this.
            EventHandler handler = this.deviceAssociationsChangedHandler;
            if (handler == null)
                return;
            handler(this, e);
        }

        /// <summary>
        /// Collapses a burst of audio events into one notification per timer tick. The USB headset
        /// driver update happens only if a new device was seen.
        /// </summary>
        private void DeviceEventTimerHandler(object sender, System.Timers.ElapsedEventArgs e)
        {
            // SyncAudioEvent is held through the subscriber calls made by
            // raise_AudioDeviceEventOccured below, so a slow subscriber delays any other thread
            // waiting on this lock.
            Monitor.Enter(this.SyncAudioEvent);
            try
            {
                if (this.bAudioEventsReceived)
                {
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "DeviceEventTimerHandler: Some events were received!"
                    });
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "DeviceEventTimerHandler: Update USB headset driver."
                    });
                    // The driver update runs before subscribers are notified, and only in a tick
                    // that saw a new device.
                    if (this.bAudioEventsNewDevice)
                        this.UpdateUSBDHeadsetDriver();
                    // Cleared whether or not a new device was seen, so one new device triggers at
                    // most one driver update.
                    this.bAudioEventsNewDevice = false;
                    Logger.LoggerClient.Log.LogInformation("MixerControl", new string[1]
                    {
            "DeviceEventTimerHandler: Dispatch audio event to Study"
                    });
                    this.raise_AudioDeviceEventOccured(this, new EventArgs());
                }
                // Always cleared so that the next tick reports only events that arrived after this
                // one.
                this.bAudioEventsReceived = false;
            }
            finally
            {
                Monitor.Exit(this.SyncAudioEvent);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Volume polling period in milliseconds.
        /// </summary>
        public const int VolumeUpdateTime = 1000;

        /// <summary>
        /// VolumeChanged forwards to this private event, and raise_volumeChanged invokes its
        /// backing delegate, volumeChangedHandler.
        /// </summary>
        private event VolumeChangedHandler volumeChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.volumeChangedHandler = (VolumeChangedHandler)Delegate.Combine(this.volumeChangedHandler, value);
                GC.KeepAlive(this);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.volumeChangedHandler = (VolumeChangedHandler)Delegate.Remove(this.volumeChangedHandler, value);
                GC.KeepAlive(this);
            }
        }

        [SpecialName]
        private void raise_volumeChanged(object sender, VolumeChangedEventArgs arg)
        {
            VolumeChangedHandler handler = this.volumeChangedHandler;
            if (handler == null)
            {
                return;
            }
            handler(sender, arg);
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // An explicit Dispose releases everything. The finalizer path only stops the WMI
            // watcher.
            if (disposing)
            {
                this.DisposeResources();
                return;
            }
            this.StopReceivingSoundDeviceEvents();
        }

        public void Dispose()
        {
            // Dispose(true) takes the DisposeResources path. SuppressFinalize then keeps the
            // runtime from calling a finalizer for this object afterwards.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        public delegate void SidetoneChangedHandler(object sender, SidetoneChangedEventArgs arg);

        public delegate void ValueChangedHandler(object sender, ValueChangedEventArgs arg);

        public delegate void VolumeChangedHandler(object sender, VolumeChangedEventArgs arg);

        /// <summary>
        /// Backing delegates for the public events. Each raise method copies one into a local
        /// before invoking it.
        /// </summary>
        private SidetoneChangedHandler sidetoneChangedHandler;
        private ValueChangedHandler storageValueChangedHandler;
        private EventHandler deviceAssociationsChangedHandler;
        private EventHandler audioDeviceEventOccuredHandler;
        private VolumeChangedHandler volumeChangedHandler;

        /// <summary>
        /// Mirrors the entries in volumeChangedHandler so VolumeChanged can refuse duplicates and
        /// detect the last remove. Both change only under sync.
        /// </summary>
        private List<VolumeChangedHandler> volumeChangedHandlers;
        private Dictionary<string, float> storagevalues;
        /// <summary>
        /// Set and replaced only by SetVolumeResetInterval; null means no periodic reset.
        /// </summary>
        private Timer resetTimer;
        private Timer volumeCheckTimer;
        /// <summary>
        /// Keyed by the integer value of StudyAudioDevice (0 to 3). One AudioDevice object may
        /// appear under several keys.
        /// </summary>
        private Dictionary<int, AudioDevice> associations;
        /// <summary>
        /// Uses the same keys as associations and is cleared together with it in
        /// SetDefaultAssociations.
        /// </summary>
        private Dictionary<int, float> volumes;
        private Dictionary<int, float> oldVolumes;
        private bool oldIsMuted;
        private float oldVolume;
        private unsafe IVolumeMixer* volumeMixer;
        private StudyAudioDevice activeCaptureDevice;
        private string defaultFolder;
        private string defaultFile;
        /// <summary>
        /// Lock object for the volume subscriber list and for the association and volume tables.
        /// </summary>
        private object sync;
        private object tag;
        /// <summary>
        /// Lock object for the audio-event flags and the tick in DeviceEventTimerHandler.
        /// </summary>
        private object SyncAudioEvent;
        private System.Timers.Timer audioEventTimer;
        private bool isSidetoneSupported;
        /// <summary>
        /// Marked volatile, so a write on one thread is seen by a later read on another thread.
        /// </summary>
        private volatile bool bAudioEventsReceived;
        private bool bAudioEventsNewDevice;
        /// <summary>
        /// File read by ExportDeviceAssociations and overwritten by ImportDeviceAssociations.
        /// </summary>
        private string deviceAssociationFilename;
        /// <summary>
        /// Non-null makes StartReceivingSoundDeviceEvents return early.
        /// StopReceivingSoundDeviceEvents resets it to null.
        /// </summary>
        private ManagementEventWatcher managementEventWatcher;
        private EventArrivedEventHandler deviceEventHandler;
    }
}
