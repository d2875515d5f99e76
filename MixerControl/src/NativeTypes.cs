using System;
using System.Runtime.InteropServices;

// The native types of the mixer module (C++ classes and Windows SDK structures in the original
// C++/CLI assembly) that Module1's functions work on. Records that hold pointers are laid out
// with one pointer-size slot per pointer, so they are the same on 32-bit and on 64-bit.

namespace MixerControl
{
    /// <summary>
    /// The native device record that ToNative fills and ToManaged reads back (see AudioDevice).
    /// </summary>
    internal unsafe struct _AudioDevice
    {
        public char* FullName;
        public char* DeviceName;
        public char* LineName;
        public int Type;
        public bool IsDefault;
        public char* HardwareId;
    }

    /// <summary>
    /// The device kinds a native mixer lists; the values are those of DeviceType.
    /// </summary>
    internal enum _DeviceType
    {
        Playback,
        Capture,
        Wasapi,
        Unknown,
    }

    /// <summary>
    /// The interface of the native volume mixers: a table of virtual functions that the XP mixer
    /// and the Windows 7 mixer fill. The members below call through it, as C++ calls a virtual
    /// function; the defaults are Module1's IVolumeMixer functions (GetDevices, SetVolume ...).
    /// </summary>
    internal unsafe struct IVolumeMixer
    {
        // The slots of the table. Function pointers are kept as void* because Mono cannot load a
        // struct with function pointer fields.
        internal const int SlotDelete = 0, SlotGetDevices = 1, SlotSetVolume = 2, SlotGetVolume = 3,
            SlotSetDefaultDevice = 4, SlotIsDeviceAvailable = 5, SlotIsMonitoringSupported = 6,
            SlotSetMonitorVolume = 7, SlotGetMonitorVolume = 8, SlotSetMonitorMute = 9,
            SlotGetMonitorMute = 10, SlotDumpToFile = 11, SlotRefreshWMIData = 12, SlotCount = 13;

        public void** vtbl;

        /// <summary>
        /// A new table holding the IVolumeMixer defaults; a mixer overrides the slots it implements.
        /// It lives as long as the process, like a C++ vtable.
        /// </summary>
        internal static void** NewVtbl()
        {
            void** vtbl = (void**)Marshal.AllocHGlobal(SlotCount * sizeof(void*));
            vtbl[SlotDelete] = null;
            vtbl[SlotGetDevices] = (delegate*<IVolumeMixer*, std.AudioDeviceList**, _DeviceType, bool>)&Module1.GetDevices;
            vtbl[SlotSetVolume] = (delegate*<IVolumeMixer*, _AudioDevice*, float, bool>)&Module1.SetVolume;
            vtbl[SlotGetVolume] = (delegate*<IVolumeMixer*, _AudioDevice*, float*, bool>)&Module1.GetVolume;
            vtbl[SlotSetDefaultDevice] = (delegate*<IVolumeMixer*, _AudioDevice*, bool>)&Module1.SetDefaultDevice;
            vtbl[SlotIsDeviceAvailable] = (delegate*<IVolumeMixer*, _AudioDevice*, bool>)&Module1.IsDeviceAvailable;
            vtbl[SlotIsMonitoringSupported] = (delegate*<IVolumeMixer*, bool*, bool>)&Module1.IsMonitoringSupported;
            vtbl[SlotSetMonitorVolume] = (delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, float, bool>)&Module1.SetMonitorVolume;
            vtbl[SlotGetMonitorVolume] = (delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, float*, bool>)&Module1.GetMonitorVolume;
            vtbl[SlotSetMonitorMute] = (delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, bool, bool>)&Module1.SetMonitorMute;
            vtbl[SlotGetMonitorMute] = (delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, bool*, bool>)&Module1.GetMonitorMute;
            vtbl[SlotDumpToFile] = (delegate*<IVolumeMixer*, char*, bool>)&Module1.DumpToFile;
            vtbl[SlotRefreshWMIData] = null;
            return vtbl;
        }

        /// <summary>
        /// Destroys the mixer and frees its memory (the C++ deleting destructor).
        /// </summary>
        public void Delete()
        {
            fixed (IVolumeMixer* self = &this)
                ((delegate*<IVolumeMixer*, void>)vtbl[SlotDelete])(self);
        }

        public bool GetDevices(std.AudioDeviceList** devices, _DeviceType type)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, std.AudioDeviceList**, _DeviceType, bool>)vtbl[SlotGetDevices])(self, devices, type);
        }

        public bool SetVolume(_AudioDevice* device, float volume)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, _AudioDevice*, float, bool>)vtbl[SlotSetVolume])(self, device, volume);
        }

        public bool GetVolume(_AudioDevice* device, float* volume)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, _AudioDevice*, float*, bool>)vtbl[SlotGetVolume])(self, device, volume);
        }

        public bool SetDefaultDevice(_AudioDevice* device)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, _AudioDevice*, bool>)vtbl[SlotSetDefaultDevice])(self, device);
        }

        public bool IsMonitoringSupported(bool* support)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, bool*, bool>)vtbl[SlotIsMonitoringSupported])(self, support);
        }

        public bool SetMonitorVolume(_AudioDevice* captureDevice, _AudioDevice* playbackDevice, float volume)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, float, bool>)vtbl[SlotSetMonitorVolume])(self, captureDevice, playbackDevice, volume);
        }

        public bool GetMonitorVolume(_AudioDevice* captureDevice, _AudioDevice* playbackDevice, float* volume)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, float*, bool>)vtbl[SlotGetMonitorVolume])(self, captureDevice, playbackDevice, volume);
        }

        public bool SetMonitorMute(_AudioDevice* captureDevice, _AudioDevice* playbackDevice, bool mute)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, bool, bool>)vtbl[SlotSetMonitorMute])(self, captureDevice, playbackDevice, mute);
        }

        public bool GetMonitorMute(_AudioDevice* captureDevice, _AudioDevice* playbackDevice, bool* mute)
        {
            fixed (IVolumeMixer* self = &this)
                return ((delegate*<IVolumeMixer*, _AudioDevice*, _AudioDevice*, bool*, bool>)vtbl[SlotGetMonitorMute])(self, captureDevice, playbackDevice, mute);
        }

        public void RefreshWMIData()
        {
            fixed (IVolumeMixer* self = &this)
                ((delegate*<IVolumeMixer*, void>)vtbl[SlotRefreshWMIData])(self);
        }
    }

    /// <summary>
    /// The Windows XP mixer: the winmm mixer devices that were opened, and the WMI device
    /// information of the playback and the capture devices.
    /// </summary>
    internal unsafe struct VolumeMixerXP
    {
        public IVolumeMixer @base;
        public MixerXP** mixers;
        public uint mixerCount;
        public std.DeviceInfoMap* playbackMap;
        public std.DeviceInfoMap* captureMap;
    }

    /// <summary>
    /// The Windows 7 mixer over Core Audio (MMDevice API).
    /// </summary>
    internal unsafe struct VolumeMixerWin7
    {
        public IVolumeMixer @base;
        public void* enumerator;
        public CMMNotificationClient* client;
        public std.DeviceInfoMap* map;
        public AudioEventTargetRoot eventTarget;
    }

    /// <summary>
    /// The IMMNotificationClient that Core Audio calls; it hands each event to its mixer.
    /// </summary>
    internal unsafe struct CMMNotificationClient
    {
        public void* vtbl;
        public int refCount;
        public VolumeMixerWin7* mixer;
    }

    /// <summary>
    /// One opened winmm mixer device: its destination lines, its capabilities and its handle.
    /// </summary>
    internal unsafe struct MixerXP
    {
        public std.MixerLineList* lines;
        public tagMIXERCAPSW caps;
        public HMIXER__* handle;

        /// <summary>
        /// One line of a mixer device with its controls and its source lines.
        /// </summary>
        internal struct Line
        {
            public HMIXER__* mixer;
            public tagMIXERLINEW line;
            public std.MixerControlList* controls;
            public std.MixerLineList* lines;
        }
    }
}

namespace std
{
    // Vectors of pointers, laid out as first element, end of the elements, end of the storage.

    internal unsafe struct AudioDeviceList
    {
        public MixerControl._AudioDevice** first, last, end;
    }

    internal unsafe struct MixerLineList
    {
        public MixerControl.MixerXP.Line** first, last, end;
    }

    internal unsafe struct MixerControlList
    {
        public tagMIXERCONTROLW** first, last, end;
    }

    // A map of device name to hardware id: a binary tree under a head node, whose parent is the
    // root and whose left and right are the first and the last node (the head itself when empty).
    // DeviceInfoTree, DeviceInfoTreeValue and DeviceInfoNodeAllocator are the same object seen
    // as the map's bases.

    internal unsafe struct DeviceInfoMap
    {
        public DeviceInfoNode* head;
        public nint size;
    }

    internal unsafe struct DeviceInfoTree
    {
        public DeviceInfoNode* head;
        public nint size;
    }

    internal unsafe struct DeviceInfoTreeValue
    {
        public DeviceInfoNode* head;
        public nint size;
    }

    internal struct DeviceInfoNodeAllocator
    {
    }

    internal unsafe struct DeviceInfoNode
    {
        public DeviceInfoNode* left;
        public DeviceInfoNode* parent;
        public DeviceInfoNode* right;
        public byte color;
        public byte isnil;
        public char* key;
        public char* value;
    }
}

/// <summary>
/// The managed event target a native mixer holds (gcroot): a GCHandle in a pointer slot.
/// </summary>
internal unsafe struct AudioEventTargetRoot
{
    public void* handle;
}

/// <summary>
/// HMIXER: a mixer handle.
/// </summary>
internal struct HMIXER__
{
    public int unused;
}

/// <summary>
/// PROPERTYKEY.
/// </summary>
internal struct _tagpropertykey
{
    public Guid fmtid;
    public uint pid;
}

/// <summary>
/// EDataFlow.
/// </summary>
internal enum __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0001
{
    eRender,
    eCapture,
    eAll,
}

/// <summary>
/// ERole.
/// </summary>
internal enum __MIDL___MIDL_itf_mmdeviceapi_0000_0000_0002
{
    eConsole,
    eMultimedia,
    eCommunications,
}

// The winmm mixer structures (mmsystem.h), which Windows packs to 1 byte.

/// <summary>
/// MIXERCAPSW.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct tagMIXERCAPSW
{
    public ushort wMid;
    public ushort wPid;
    public uint vDriverVersion;
    public fixed char szPname[32];
    public uint fdwSupport;
    public uint cDestinations;
}

/// <summary>
/// MIXERLINEW.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct tagMIXERLINEW
{
    public uint cbStruct;
    public uint dwDestination;
    public uint dwSource;
    public uint dwLineID;
    public uint fdwLine;
    public nuint dwUser;
    public uint dwComponentType;
    public uint cChannels;
    public uint cConnections;
    public uint cControls;
    public fixed char szShortName[16];
    public fixed char szName[64];
    public TargetInfo Target;

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TargetInfo
    {
        public uint dwType;
        public uint dwDeviceID;
        public ushort wMid;
        public ushort wPid;
        public uint vDriverVersion;
        public fixed char szPname[32];
    }
}

/// <summary>
/// MIXERCONTROLW (Bounds and Metrics as the volume control uses them).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct tagMIXERCONTROLW
{
    public uint cbStruct;
    public uint dwControlID;
    public uint dwControlType;
    public uint fdwControl;
    public uint cMultipleItems;
    public fixed char szShortName[16];
    public fixed char szName[64];
    public uint dwMinimum;
    public uint dwMaximum;
    public fixed uint dwBoundsReserved[4];
    public uint cSteps;
    public fixed uint dwMetricsReserved[5];
}

/// <summary>
/// MIXERLINECONTROLSW (dwControlType shares its place with dwControlID).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct tagMIXERLINECONTROLSW
{
    public uint cbStruct;
    public uint dwLineID;
    public uint dwControlType;
    public uint cControls;
    public uint cbmxctrl;
    public tagMIXERCONTROLW* pamxctrl;
}

/// <summary>
/// MIXERCONTROLDETAILS (cMultipleItems shares its place with the window handle hwndOwner).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal unsafe struct tMIXERCONTROLDETAILS
{
    public uint cbStruct;
    public uint dwControlID;
    public uint cChannels;
    public nint cMultipleItems;
    public uint cbDetails;
    public void* paDetails;
}
