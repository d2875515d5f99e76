/*
 * Moves audio-device records between managed and native memory for a volume mixer and picks a Core
 * Audio or XP mixer by OS version. AudioDevice values are converted to the native _AudioDevice
 * layout in blocks from Marshal.AllocHGlobal, and converted back again. Core Audio notifications
 * come in through the notification client callbacks, which map each one to an event type and
 * forward it. The Win7 mixer passes events to a managed target held by a GCHandle. Both mixers
 * keep device maps in a tree with a sentinel head, which is cleared, freed and rebuilt on each
 * refresh. The XP path also opens a winmm mixer and reads its capabilities.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.InteropServices;

internal unsafe partial class Module1 {
    /// <summary>
    /// The requested size is cast to int before AllocHGlobal, and blocks from here are released by
    /// delete or DeleteArray, which both call FreeHGlobal.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void* @new(uint size) => (void*)Marshal.AllocHGlobal((int)size);

    /// <summary>
    /// The size argument is not used. It is accepted so callers can pass the sizeof of the freed
    /// type, as CreateVolumeMixer and DeleteDeviceMap do.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void delete(void* pointer, uint size) => Marshal.FreeHGlobal((IntPtr)pointer);

    [SuppressUnmanagedCodeSecurity]
    internal static unsafe void DeleteArray(void* pointer) => Marshal.FreeHGlobal((IntPtr)pointer);

    /// <summary>
    /// A zero return means success, which OpenMixerXP tests. The opened handle is written through
    /// phmx.
    /// </summary>
    [DllImport("winmm.dll", EntryPoint = "mixerOpen", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerOpen(HMIXER__** phmx, uint uMxId, uint dwCallback, uint dwInstance, uint fdwOpen);

    /// <summary>
    /// Fills pmxcaps with at most cbmxcaps bytes and returns zero on success.
    /// </summary>
    [DllImport("winmm.dll", EntryPoint = "mixerGetDevCapsW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerGetDevCapsW(uint uMxId, tagMIXERCAPSW* pmxcaps, uint cbmxcaps);

    internal static unsafe void DestroyAudioDevice(MixerControl._AudioDevice* a)
    {
        // The native record holds full name, device name, line name, type, default flag and
        // hardware id (see _AudioDevice). Each string slot is freed only when non-null, so a
        // record from InitAudioDevice with no strings set can be destroyed without harm.
        char* fullName = a->FullName;
        if (fullName != null) {
            DeleteArray(fullName);
        }
        char* deviceName = a->DeviceName;
        if (deviceName != null) {
            DeleteArray(deviceName);
        }
        char* lineName = a->LineName;
        if (lineName != null) {
            DeleteArray(lineName);
        }
        char* hardwareId = a->HardwareId;
        if (hardwareId != null) {
            DeleteArray(hardwareId);
            a->HardwareId = null;
        }
    }

    /// <summary>
    /// Only the four string pointers are set to null, so DestroyAudioDevice can test them. Type and
    /// IsDefault keep whatever the block held until the caller sets them.
    /// </summary>
    internal static unsafe MixerControl._AudioDevice* InitAudioDevice(MixerControl._AudioDevice* a)
    {
        a->FullName = null;
        a->DeviceName = null;
        a->LineName = null;
        a->HardwareId = null;
        return a;
    }

    /// <summary>
    /// Returns a new record that the caller owns and must release with DestroyAudioDevice.
    /// A null managed hardware id leaves the hardware id slot null, which ToManaged turns back
    /// into null.
    /// </summary>
    internal static unsafe MixerControl._AudioDevice* ToNative(MixerControl.AudioDevice device)
    {
        MixerControl._AudioDevice* a = (MixerControl._AudioDevice*)@new((uint)sizeof(MixerControl._AudioDevice));
        if (a != null) {
            InitAudioDevice(a);
        }
        // Each string pointer comes from ToWcharTPointer and is later released by
        // DestroyAudioDevice through DeleteArray.
        a->DeviceName = ToWcharTPointer(device.DeviceName);
        a->FullName = ToWcharTPointer(device.FullName);
        a->LineName = ToWcharTPointer(device.LineName);
        // Type is stored as its integer value and is cast back to the enum in ToManaged.
        a->Type = (int)device.Type;
        a->IsDefault = device.IsDefault;
        a->HardwareId = null;
        if (device.HardwareId != null)
        {
            a->HardwareId = ToWcharTPointer(device.HardwareId);
        }
        return a;
    }

    /// <summary>
    /// Only reads the native record, so the caller still owns it and must free it separately.
    /// </summary>
    internal static unsafe MixerControl.AudioDevice ToManaged(MixerControl._AudioDevice* device)
    {
        MixerControl.AudioDevice result = new MixerControl.AudioDevice();
        // The string(char*) constructor gives an empty string for a null pointer. Only HardwareId
        // keeps a distinct null, through the check below.
        result.DeviceName = new string(device->DeviceName);
        result.LineName = new string(device->LineName);
        result.Type = (MixerControl.DeviceType)device->Type;
        result.FullName = new string(device->FullName);
        // IsDefault is read as a single byte, and any non-zero byte counts as true, so a stored 2
        // also gives true.
        result.IsDefault = *(byte*)&device->IsDefault != 0;
        result.HardwareId = null;
        char* hardwareId = device->HardwareId;
        if (hardwareId != null) {
            result.HardwareId = new string(hardwareId);
        }
        return result;
    }

    /// <summary>
    /// Version 6 and above gets the Core Audio mixer, which keeps the event wrapper. Older
    /// versions get the XP mixer. If allocation returns null, null is returned.
    /// </summary>
    internal static unsafe MixerControl.IVolumeMixer* CreateVolumeMixer(int osVersion, MixerControl.IAudioDeviceEventInterface pWrapper)
    {
        // For example, osVersion 6 or 10 takes this branch, while 5 falls through to the XP mixer.
        if (osVersion >= 6) {
            MixerControl.VolumeMixerWin7* memory = (MixerControl.VolumeMixerWin7*)@new((uint)sizeof(MixerControl.VolumeMixerWin7));
            MixerControl.VolumeMixerWin7* mixer = null;
            // constructed becomes true only after construction returns. If
            // ConstructVolumeMixerWin7 throws, the finally block frees the raw block before the
            // exception leaves. On success the mixer keeps the block.
            bool constructed = false;
            try {
                if (memory != null) {
                    mixer = ConstructVolumeMixerWin7(memory, pWrapper);
                }
                constructed = true;
            } finally {
                if (!constructed) {
                    delete(memory, (uint)sizeof(MixerControl.VolumeMixerWin7));
                }
            }
            // mixer is still null here when allocation returned null.
            return (MixerControl.IVolumeMixer*)mixer;
        }
        MixerControl.VolumeMixerXP* xpMemory = (MixerControl.VolumeMixerXP*)@new((uint)sizeof(MixerControl.VolumeMixerXP));
        MixerControl.VolumeMixerXP* xpMixer = null;
        bool xpConstructed = false;
        try {
            if (xpMemory != null) {
                xpMixer = ConstructVolumeMixerXP(xpMemory);
            }
            xpConstructed = true;
        } finally {
            if (!xpConstructed) {
                delete(xpMemory, (uint)sizeof(MixerControl.VolumeMixerXP));
            }
        }
        return (MixerControl.IVolumeMixer*)xpMixer;
    }

    /// <summary>
    /// Returns false for every mixer and device type and leaves *devices unchanged. U1 marshals the
    /// result as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetDevices(MixerControl.IVolumeMixer* a, std.AudioDeviceList** devices, MixerControl._DeviceType type)
    {
        return false;
    }

    /// <summary>
    /// Reports false without touching the device or the volume.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetVolume(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* device, float volume)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetVolume(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* device, float* volume)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetDefaultDevice(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* device)
    {
        return false;
    }

    /// <summary>
    /// Returns true for any device, null included.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDeviceAvailable(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* device)
    {
        return true;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsMonitoringSupported(MixerControl.IVolumeMixer* a, bool* support)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetMonitorVolume(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* captureDevice, MixerControl._AudioDevice* playbackDevice, float volume)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetMonitorVolume(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* captureDevice, MixerControl._AudioDevice* playbackDevice, float* volume)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SetMonitorMute(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* captureDevice, MixerControl._AudioDevice* playbackDevice, [MarshalAs(UnmanagedType.U1)] bool mute)
    {
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetMonitorMute(MixerControl.IVolumeMixer* a, MixerControl._AudioDevice* captureDevice, MixerControl._AudioDevice* playbackDevice, bool* mute)
    {
        return false;
    }

    /// <summary>
    /// Returns false and never reads filename.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool DumpToFile(MixerControl.IVolumeMixer* a, char* filename)
    {
        return false;
    }

    /// <summary>
    /// Writes a single byte of 1 into *support. The true return only means the query itself
    /// succeeded.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VolumeMixerWin7IsMonitoringSupported(MixerControl.VolumeMixerWin7* a, bool* support)
    {
        *(sbyte*)support = 1;
        return true;
    }

    /// <summary>
    /// The old playback map is emptied, freed and its field nulled before a new map is read in.
    /// Exceptions are logged at information level and not rethrown, so a failed read leaves map
    /// null.
    /// </summary>
    internal static unsafe void VolumeMixerWin7RefreshWMIData(MixerControl.VolumeMixerWin7* a)
    {
        Logger.LoggerClient.Log.LogInformation("MixerControl", new string[] { "VolumeMixerWin7::RefreshWMIData Phase Start" });
        try {
            std.DeviceInfoMap* map = a->map;
            if (map != null) {
                ClearDeviceMap((std.DeviceInfoTree*)map);
                DeleteDeviceMap(map, 1u);
                a->map = null;
            }
            Logger.LoggerClient.Log.LogInformation("MixerControl", new string[] { "VolumeMixerWin7::RefreshWMIData Phase 1" });
            a->map = ReadPlaybackDeviceMap();
        } catch (Exception ex) {
            Logger.LoggerClient.Log.LogInformation("MixerControl", new string[] { string.Concat("Exception: ", ex.ToString()) });
        }
        Logger.LoggerClient.Log.LogInformation("MixerControl", new string[] { "VolumeMixerWin7::RefreshWMIData Phase Return" });
    }

    /// <summary>
    /// Each dB value becomes a linear amplitude with 10^(dB/20), and the volume is placed linearly
    /// between min and max. With min -60, max 0 and volumedB -20, the linear values are 0.001, 1
    /// and 0.1, which gives (0.1 - 0.001) / 0.999 ≈ 0.0991. Results below zero are clamped to 0,
    /// and there is no upper clamp.
    /// </summary>
    internal static unsafe float VolumeMixerWin7DecibelsToScalar(MixerControl.VolumeMixerWin7* a, float min, float max, float volumedB)
    {
        float minLinear = (float)Math.Pow(10d, min / 20d);
        float maxLinear = (float)Math.Pow(10d, max / 20d);
        float volumeLinear = (float)Math.Pow(10d, volumedB / 20d);
        float scalar = (float)((volumeLinear - (double)minLinear) / (maxLinear - (double)minLinear));
        if (scalar < 0f) {
            scalar = 0f;
        }
        return scalar;
    }

    /// <summary>
    /// Reverses DecibelsToScalar by mapping the scalar back onto the linear range and applying
    /// 20·log10. With min -60 and max 0, a scalar of 0.0991 gives 0.999 × 0.0991 + 0.001 ≈ 0.1,
    /// which is -20 dB. A scalar of 0 returns min and a scalar of 1 returns max.
    /// </summary>
    internal static unsafe float VolumeMixerWin7ScalarToDecibels(MixerControl.VolumeMixerWin7* a, float min, float max, float volumeScalar)
    {
        float minLinear = (float)Math.Pow(10d, min / 20d);
        float maxLinear = (float)Math.Pow(10d, max / 20d);
        return (float)(Math.Log10((maxLinear - (double)minLinear) * volumeScalar + minLinear) * 20d);
    }

    /// <summary>
    /// The managed target is looked up from the handle on every event rather than cached.
    /// </summary>
    internal static unsafe void VolumeMixerWin7OnAudioDeviceEvent(MixerControl.VolumeMixerWin7* a, char* pwstrDeviceId, MixerControl._AudioEventType eventType)
    {
        // The event target sits in the mixer as a GCHandle set by SetEventTarget.
        GetEventTarget(&a->eventTarget).OnAudioDeviceEvent(pwstrDeviceId, eventType);
    }

    /// <summary>
    /// Every default-device change is forwarded as DefaultDeviceChanged, whatever its flow and
    /// role, and 0 is returned.
    /// </summary>
    internal static unsafe int OnDefaultDeviceChanged(MixerControl.CMMNotificationClient* a, __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0001 flow, __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002 role, char* pwstrDeviceId)
    {
        ForwardAudioDeviceEvent(a, pwstrDeviceId, MixerControl._AudioEventType.DefaultDeviceChanged);
        return 0;
    }

    internal static unsafe int OnDeviceAdded(MixerControl.CMMNotificationClient* a, char* pwstrDeviceId)
    {
        ForwardAudioDeviceEvent(a, pwstrDeviceId, MixerControl._AudioEventType.DeviceAdded);
        return 0;
    }

    internal static unsafe int OnDeviceRemoved(MixerControl.CMMNotificationClient* a, char* pwstrDeviceId)
    {
        ForwardAudioDeviceEvent(a, pwstrDeviceId, MixerControl._AudioEventType.DeviceRemoved);
        return 0;
    }

    /// <summary>
    /// State 1 is forwarded as DeviceAdded, and states 2, 4 and 8 are forwarded as DeviceRemoved.
    /// Any other value, including a combination such as 3, forwards nothing. The return is 0 in
    /// every case.
    /// </summary>
    internal static unsafe int OnDeviceStateChanged(MixerControl.CMMNotificationClient* a, char* pwstrDeviceId, uint dwNewState)
    {
        switch (dwNewState) {
        case 1u:
            ForwardAudioDeviceEvent(a, pwstrDeviceId, MixerControl._AudioEventType.DeviceAdded);
            break;
        case 2u:
        case 4u:
        case 8u:
            ForwardAudioDeviceEvent(a, pwstrDeviceId, MixerControl._AudioEventType.DeviceRemoved);
            break;
        }
        return 0;
    }

    /// <summary>
    /// Property changes are answered with 0 and are not forwarded.
    /// </summary>
    internal static unsafe int OnPropertyValueChanged(MixerControl.CMMNotificationClient* a, char* pwstrDeviceId, _tagpropertykey key)
    {
        return 0;
    }

    internal static unsafe void NotificationClientOnAudioDeviceEvent(MixerControl.CMMNotificationClient* a, char* pwstrDeviceId, MixerControl._AudioEventType eventType)
    {
        ForwardAudioDeviceEvent(a, pwstrDeviceId, eventType);
    }

    internal static unsafe void ClearDeviceMap(std.DeviceInfoTree* a)
    {
        // The tree has a sentinel head node. The root is the head's parent, the child links are
        // left and right, and a non-zero isnil marks the sentinel or nil node.
        std.DeviceInfoNode* head = a->head;
        std.DeviceInfoNode* node = head->parent;
        // Follows the root's left links in this loop and erases each right subtree recursively.
        // The left link is read before the node is deleted.
        while (node->isnil == 0) {
            EraseDeviceMapSubtree((std.DeviceInfoTreeValue*)a, (std.DeviceInfoNodeAllocator*)a, node->right);
            std.DeviceInfoNode* erased = node;
            node = node->left;
            DeleteDeviceInfoNode((std.DeviceInfoNodeAllocator*)a, erased);
        }
        // Pointing the head's links back at itself restores the empty shape, in which the root and
        // both ends are the sentinel. The size becomes 0 to match.
        head->parent = head;
        head->left = head;
        head->right = head;
        a->size = 0;
    }

    /// <summary>
    /// Recursion depth grows only with right links, because left links are followed by the loop.
    /// </summary>
    internal static unsafe void EraseDeviceMapSubtree(std.DeviceInfoTreeValue* a, std.DeviceInfoNodeAllocator* allocator, std.DeviceInfoNode* rootNode)
    {
        while (rootNode->isnil == 0) {
            EraseDeviceMapSubtree(a, allocator, rootNode->right);
            std.DeviceInfoNode* erased = rootNode;
            rootNode = rootNode->left;
            DeleteDeviceInfoNode(allocator, erased);
        }
    }

    internal static unsafe void* DeleteDeviceMap(std.DeviceInfoMap* a, uint flags)
    {
        DestroyDeviceMap((std.DeviceInfoTree*)a);
        // Bit 1 of the flags also frees the map object itself. Without it, only the contents are
        // destroyed.
        if ((flags & 1u) != 0u) {
            delete(a, (uint)sizeof(std.DeviceInfoMap));
        }
        // The pointer is returned even after its block has been freed, so callers must not
        // dereference it when bit 1 was set.
        return a;
    }

    internal static unsafe void DestroyDeviceMap(std.DeviceInfoTree* a)
    {
        DeleteDeviceInfoTree((std.DeviceInfoTreeValue*)a, (std.DeviceInfoNodeAllocator*)a);
    }

    /// <summary>
    /// The root's first pointer-sized slot holds the IntPtr that SetEventTarget wrote from
    /// GCHandle.ToIntPtr. That slot must be set before this call.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe MixerControl.IAudioDeviceEventInterface GetEventTarget(AudioEventTargetRoot* a)
    {
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        return (MixerControl.IAudioDeviceEventInterface)handle.Target;
    }

    [System.Diagnostics.DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeEventTarget(AudioEventTargetRoot* a)
    {
        // Freeing the handle lets the target be collected. The slot is then nulled so the dead
        // handle value is not read again.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(void**)a));
        handle.Free();
        a->handle = null;
    }

    /// <summary>
    /// GCHandle.Alloc with the default type makes a normal handle, which keeps target alive while
    /// native memory holds only the IntPtr. It stays allocated until FreeEventTarget.
    /// </summary>
    internal static unsafe AudioEventTargetRoot* SetEventTarget(AudioEventTargetRoot* a, MixerControl.IAudioDeviceEventInterface target)
    {
        IntPtr handle = GCHandle.ToIntPtr(GCHandle.Alloc(target));
        *(void**)a = handle.ToPointer();
        return a;
    }

    /// <summary>
    /// Gives the line an empty control list and an empty child line list, each with first, last and
    /// end null, and no owning mixer yet.
    /// </summary>
    internal static unsafe MixerControl.MixerXP.Line* InitMixerLine(MixerControl.MixerXP.Line* a)
    {
        std.MixerControlList* controls = (std.MixerControlList*)@new((uint)sizeof(std.MixerControlList));
        if (controls != null) {
            controls->first = null;
            controls->last = null;
            controls->end = null;
        }
        a->controls = controls;
        std.MixerLineList* lines = (std.MixerLineList*)@new((uint)sizeof(std.MixerLineList));
        if (lines != null) {
            lines->first = null;
            lines->last = null;
            lines->end = null;
        }
        a->lines = lines;
        a->mixer = null;
        return a;
    }

    /// <summary>
    /// A null handle is what OpenMixerXP tests, so a fresh mixer is not closed before its first
    /// open.
    /// </summary>
    internal static unsafe MixerControl.MixerXP* InitMixerXP(MixerControl.MixerXP* a)
    {
        a->handle = null;
        a->lines = null;
        return a;
    }

    internal static unsafe void DestroyMixerXP(MixerControl.MixerXP* a)
    {
        CloseMixerXP(a);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool OpenMixerXP(MixerControl.MixerXP* a, uint id)
    {
        // A mixer that is already open is closed before its handle slot is reused.
        HMIXER__** handle = &a->handle;
        if (*handle != null) {
            CloseMixerXP(a);
        }
        // No callback is requested. On either failure false is returned and the caps buffer (80
        // bytes) may be partly filled.
        if (mixerOpen(handle, id, 0u, 0u, 0u) != 0u || mixerGetDevCapsW(id, &a->caps, 80u) != 0u) {
            return false;
        }
        // The empty line list is allocated only after both winmm calls succeed.
        std.MixerLineList* lines = (std.MixerLineList*)@new((uint)sizeof(std.MixerLineList));
        if (lines != null) {
            lines->first = null;
            lines->last = null;
            lines->end = null;
        }
        a->lines = lines;
        return true;
    }

    /// <summary>
    /// Always reports no monitoring support with a single byte of 0, yet returns true because the
    /// query succeeded.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VolumeMixerXPIsMonitoringSupported(MixerControl.VolumeMixerXP* a, bool* support)
    {
        *(sbyte*)support = 0;
        return true;
    }

    internal static unsafe void VolumeMixerXPRefreshWMIData(MixerControl.VolumeMixerXP* a)
    {
        try {
            // Each map, capture and then playback, is destroyed and zeroed before it is rebuilt,
            // so an exception partway through leaves each slot null or valid. Errors are logged
            // and not rethrown.
            std.DeviceInfoMap* captureMap = a->captureMap;
            if (captureMap != null) {
                ClearDeviceMap((std.DeviceInfoTree*)captureMap);
                DeleteDeviceMap(captureMap, 1u);
                a->captureMap = null;
            }
            a->captureMap = ReadCaptureDeviceMap();
            std.DeviceInfoMap* playbackMap = a->playbackMap;
            if (playbackMap != null) {
                ClearDeviceMap((std.DeviceInfoTree*)playbackMap);
                DeleteDeviceMap(playbackMap, 1u);
                a->playbackMap = null;
            }
            a->playbackMap = ReadPlaybackDeviceMap();
        } catch (Exception ex) {
            // Logged as an error here, while the Win7 refresh logs its exception at information
            // level.
            Logger.LoggerClient.Log.LogError("MixerControl", new string[] { string.Concat("Exception: ", ex.ToString()) });
        }
    }

    /// <summary>
    /// Returns null for any caps pointer, so callers get no name.
    /// </summary>
    internal static unsafe char* GetMixerCapsName(tagMIXERCAPSW* mc)
    {
        return null;
    }

    /// <summary>
    /// Reports every device as available, null included.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool VolumeMixerXPIsDeviceAvailable(MixerControl.VolumeMixerXP* a, MixerControl._AudioDevice* device)
    {
        return true;
    }
}
