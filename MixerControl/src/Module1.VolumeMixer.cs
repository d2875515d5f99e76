using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using System.Security;
using Microsoft.Win32;

/// <summary>
/// The native classes behind Module1's functions: the XP volume mixer over the winmm mixer API,
/// the WMI device information maps, the Windows 7 mixer's constructor and event hand-on, and the
/// string and vector helpers.
/// </summary>
internal unsafe partial class Module1 {
    private const uint MIXER_OBJECTF_HMIXER = 0x80000000u;
    private const uint MIXER_GETLINEINFOF_DESTINATION = 0u;
    private const uint MIXER_GETLINECONTROLSF_ONEBYTYPE = 2u;
    private const uint MIXER_GETCONTROLDETAILSF_VALUE = 0u;
    private const uint MIXER_SETCONTROLDETAILSF_VALUE = 0u;
    private const uint MIXERCONTROL_CONTROLTYPE_VOLUME = 0x50030001u;
    private const uint MIXERLINE_TARGETTYPE_WAVEOUT = 1u;
    private const uint MIXERLINE_TARGETTYPE_WAVEIN = 2u;

    // Where Windows XP keeps the preferred playback ("Playback") and recording ("Record") device.
    private const string SoundMapperKey = "Software\\Microsoft\\Multimedia\\Sound Mapper";

    [DllImport("winmm.dll", EntryPoint = "mixerGetNumDevs", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerGetNumDevs();

    [DllImport("winmm.dll", EntryPoint = "mixerGetLineInfoW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerGetLineInfoW(HMIXER__* hmxobj, tagMIXERLINEW* pmxl, uint fdwInfo);

    [DllImport("winmm.dll", EntryPoint = "mixerGetLineControlsW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerGetLineControlsW(HMIXER__* hmxobj, tagMIXERLINECONTROLSW* pmxlc, uint fdwControls);

    [DllImport("winmm.dll", EntryPoint = "mixerGetControlDetailsW", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerGetControlDetailsW(HMIXER__* hmxobj, tMIXERCONTROLDETAILS* pmxcd, uint fdwDetails);

    [DllImport("winmm.dll", EntryPoint = "mixerSetControlDetails", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerSetControlDetails(HMIXER__* hmxobj, tMIXERCONTROLDETAILS* pmxcd, uint fdwDetails);

    [DllImport("winmm.dll", EntryPoint = "mixerClose", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint mixerClose(HMIXER__* hmx);

    /// <summary>
    /// Copies a string into a new zero-terminated wide string that DeleteArray frees. Null stays null.
    /// </summary>
    internal static unsafe char* ToWcharTPointer(string text)
    {
        if (text == null) {
            return null;
        }
        char* result = (char*)@new((uint)((text.Length + 1) * sizeof(char)));
        for (int i = 0; i < text.Length; i++) {
            result[i] = text[i];
        }
        result[text.Length] = '\0';
        return result;
    }

    // ---- Vectors of pointers (std.AudioDeviceList, MixerLineList, MixerControlList) ----

    private static unsafe void** NewVector()
    {
        void** vector = (void**)@new((uint)(3 * sizeof(void*)));
        vector[0] = vector[1] = vector[2] = null;
        return vector;
    }

    /// <summary>
    /// Appends an item, doubling the storage when it is full.
    /// </summary>
    private static unsafe void VectorPush(void** vector, void* item)
    {
        void** first = (void**)vector[0];
        void** last = (void**)vector[1];
        if (last == (void**)vector[2]) {
            long count = last - first;
            long capacity = count == 0 ? 4 : count * 2;
            void** grown = (void**)@new((uint)(capacity * sizeof(void*)));
            for (long i = 0; i < count; i++) {
                grown[i] = first[i];
            }
            if (first != null) {
                DeleteArray(first);
            }
            vector[0] = grown;
            vector[2] = grown + capacity;
            last = grown + count;
        }
        *last = item;
        vector[1] = last + 1;
    }

    /// <summary>
    /// Frees the vector and its storage; the items are the caller's.
    /// </summary>
    private static unsafe void DeleteVector(void** vector)
    {
        if (vector == null) {
            return;
        }
        if (vector[0] != null) {
            DeleteArray(vector[0]);
        }
        delete(vector, (uint)(3 * sizeof(void*)));
    }

    /// <summary>
    /// Frees a device list from GetDevices with the records in it.
    /// </summary>
    internal static unsafe void DeleteAudioDeviceList(std.AudioDeviceList* list)
    {
        if (list == null) {
            return;
        }
        for (MixerControl._AudioDevice** device = list->first; device < list->last; device++) {
            DestroyAudioDevice(*device);
            delete(*device, (uint)sizeof(MixerControl._AudioDevice));
        }
        DeleteVector((void**)list);
    }

    // ---- The XP mixer ----

    private static void** xpVtbl;

    /// <summary>
    /// Constructs the XP mixer: opens every winmm mixer device and reads its destination lines with
    /// their volume controls. The WMI maps stay empty until RefreshWMIData.
    /// </summary>
    internal static unsafe MixerControl.VolumeMixerXP* ConstructVolumeMixerXP(MixerControl.VolumeMixerXP* a)
    {
        if (xpVtbl == null) {
            void** vtbl = MixerControl.IVolumeMixer.NewVtbl();
            vtbl[MixerControl.IVolumeMixer.SlotDelete] = (delegate*<MixerControl.VolumeMixerXP*, void>)&VolumeMixerXPDelete;
            vtbl[MixerControl.IVolumeMixer.SlotGetDevices] = (delegate*<MixerControl.VolumeMixerXP*, std.AudioDeviceList**, MixerControl._DeviceType, bool>)&VolumeMixerXPGetDevices;
            vtbl[MixerControl.IVolumeMixer.SlotSetVolume] = (delegate*<MixerControl.VolumeMixerXP*, MixerControl._AudioDevice*, float, bool>)&VolumeMixerXPSetVolume;
            vtbl[MixerControl.IVolumeMixer.SlotGetVolume] = (delegate*<MixerControl.VolumeMixerXP*, MixerControl._AudioDevice*, float*, bool>)&VolumeMixerXPGetVolume;
            vtbl[MixerControl.IVolumeMixer.SlotSetDefaultDevice] = (delegate*<MixerControl.VolumeMixerXP*, MixerControl._AudioDevice*, bool>)&VolumeMixerXPSetDefaultDevice;
            vtbl[MixerControl.IVolumeMixer.SlotIsDeviceAvailable] = (delegate*<MixerControl.VolumeMixerXP*, MixerControl._AudioDevice*, bool>)&VolumeMixerXPIsDeviceAvailable;
            vtbl[MixerControl.IVolumeMixer.SlotIsMonitoringSupported] = (delegate*<MixerControl.VolumeMixerXP*, bool*, bool>)&VolumeMixerXPIsMonitoringSupported;
            vtbl[MixerControl.IVolumeMixer.SlotRefreshWMIData] = (delegate*<MixerControl.VolumeMixerXP*, void>)&VolumeMixerXPRefreshWMIData;
            xpVtbl = vtbl;
        }
        a->@base.vtbl = xpVtbl;
        a->playbackMap = null;
        a->captureMap = null;
        uint count = mixerGetNumDevs();
        a->mixers = (MixerControl.MixerXP**)@new((uint)((count + 1) * sizeof(void*)));
        a->mixerCount = 0;
        for (uint id = 0; id < count; id++) {
            MixerControl.MixerXP* mixer = InitMixerXP((MixerControl.MixerXP*)@new((uint)sizeof(MixerControl.MixerXP)));
            if (OpenMixerXP(mixer, id)) {
                ReadMixerLines(mixer);
                a->mixers[a->mixerCount++] = mixer;
            } else {
                DestroyMixerXP(mixer);
                delete(mixer, (uint)sizeof(MixerControl.MixerXP));
            }
        }
        return a;
    }

    /// <summary>
    /// Reads each destination line of an opened mixer with its volume control, if it has one.
    /// </summary>
    private static unsafe void ReadMixerLines(MixerControl.MixerXP* mixer)
    {
        for (uint destination = 0; destination < mixer->caps.cDestinations; destination++) {
            MixerControl.MixerXP.Line* line = InitMixerLine((MixerControl.MixerXP.Line*)@new((uint)sizeof(MixerControl.MixerXP.Line)));
            line->mixer = mixer->handle;
            line->line.cbStruct = (uint)sizeof(tagMIXERLINEW);
            line->line.dwDestination = destination;
            if (mixerGetLineInfoW(mixer->handle, &line->line, MIXER_OBJECTF_HMIXER | MIXER_GETLINEINFOF_DESTINATION) != 0u) {
                DeleteMixerLine(line);
                continue;
            }
            tagMIXERCONTROLW* control = (tagMIXERCONTROLW*)@new((uint)sizeof(tagMIXERCONTROLW));
            tagMIXERLINECONTROLSW query = default(tagMIXERLINECONTROLSW);
            query.cbStruct = (uint)sizeof(tagMIXERLINECONTROLSW);
            query.dwLineID = line->line.dwLineID;
            query.dwControlType = MIXERCONTROL_CONTROLTYPE_VOLUME;
            query.cControls = 1u;
            query.cbmxctrl = (uint)sizeof(tagMIXERCONTROLW);
            query.pamxctrl = control;
            if (mixerGetLineControlsW(mixer->handle, &query, MIXER_OBJECTF_HMIXER | MIXER_GETLINECONTROLSF_ONEBYTYPE) == 0u) {
                VectorPush((void**)line->controls, control);
            } else {
                delete(control, (uint)sizeof(tagMIXERCONTROLW));
            }
            VectorPush((void**)mixer->lines, line);
        }
    }

    private static unsafe void DeleteMixerLine(MixerControl.MixerXP.Line* line)
    {
        std.MixerControlList* controls = line->controls;
        if (controls != null) {
            for (tagMIXERCONTROLW** control = controls->first; control < controls->last; control++) {
                delete(*control, (uint)sizeof(tagMIXERCONTROLW));
            }
            DeleteVector((void**)controls);
        }
        std.MixerLineList* sources = line->lines;
        if (sources != null) {
            for (MixerControl.MixerXP.Line** source = sources->first; source < sources->last; source++) {
                DeleteMixerLine(*source);
            }
            DeleteVector((void**)sources);
        }
        delete(line, (uint)sizeof(MixerControl.MixerXP.Line));
    }

    /// <summary>
    /// Closes the mixer device and frees its lines.
    /// </summary>
    internal static unsafe void CloseMixerXP(MixerControl.MixerXP* a)
    {
        std.MixerLineList* lines = a->lines;
        if (lines != null) {
            for (MixerControl.MixerXP.Line** line = lines->first; line < lines->last; line++) {
                DeleteMixerLine(*line);
            }
            DeleteVector((void**)lines);
            a->lines = null;
        }
        if (a->handle != null) {
            mixerClose(a->handle);
            a->handle = null;
        }
    }

    internal static unsafe void VolumeMixerXPDelete(MixerControl.VolumeMixerXP* a)
    {
        for (uint i = 0; i < a->mixerCount; i++) {
            DestroyMixerXP(a->mixers[i]);
            delete(a->mixers[i], (uint)sizeof(MixerControl.MixerXP));
        }
        DeleteArray(a->mixers);
        if (a->captureMap != null) {
            ClearDeviceMap((std.DeviceInfoTree*)a->captureMap);
            DeleteDeviceMap(a->captureMap, 1u);
        }
        if (a->playbackMap != null) {
            ClearDeviceMap((std.DeviceInfoTree*)a->playbackMap);
            DeleteDeviceMap(a->playbackMap, 1u);
        }
        delete(a, (uint)sizeof(MixerControl.VolumeMixerXP));
    }

    /// <summary>
    /// A line whose target is a wave output device plays back; one whose target is a wave input
    /// device records.
    /// </summary>
    private static unsafe MixerControl._DeviceType LineType(MixerControl.MixerXP.Line* line)
    {
        switch (line->line.Target.dwType) {
        case MIXERLINE_TARGETTYPE_WAVEOUT:
            return MixerControl._DeviceType.Playback;
        case MIXERLINE_TARGETTYPE_WAVEIN:
            return MixerControl._DeviceType.Capture;
        }
        return MixerControl._DeviceType.Unknown;
    }

    /// <summary>
    /// The line of a device: its wave device name is the device name and its own name the line name.
    /// </summary>
    private static unsafe MixerControl.MixerXP.Line* FindLine(MixerControl.VolumeMixerXP* a, MixerControl._AudioDevice* device)
    {
        string deviceName = new string(device->DeviceName);
        string lineName = new string(device->LineName);
        for (uint i = 0; i < a->mixerCount; i++) {
            std.MixerLineList* lines = a->mixers[i]->lines;
            for (MixerControl.MixerXP.Line** line = lines->first; line < lines->last; line++) {
                if (new string((*line)->line.Target.szPname) == deviceName && new string((*line)->line.szName) == lineName) {
                    return *line;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Lists the lines of the given kind. The default one is the preferred device that Windows
    /// keeps under the Sound Mapper key, or wave device 0 while none is set.
    /// </summary>
    internal static unsafe bool VolumeMixerXPGetDevices(MixerControl.VolumeMixerXP* a, std.AudioDeviceList** devices, MixerControl._DeviceType type)
    {
        string preferred = null;
        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SoundMapperKey)) {
            if (key != null) {
                preferred = key.GetValue(type == MixerControl._DeviceType.Capture ? "Record" : "Playback") as string;
            }
        }
        std.AudioDeviceList* list = (std.AudioDeviceList*)NewVector();
        for (uint i = 0; i < a->mixerCount; i++) {
            std.MixerLineList* lines = a->mixers[i]->lines;
            for (MixerControl.MixerXP.Line** line = lines->first; line < lines->last; line++) {
                if (LineType(*line) != type) {
                    continue;
                }
                MixerControl.AudioDevice device = new MixerControl.AudioDevice();
                device.DeviceName = new string((*line)->line.Target.szPname);
                device.LineName = new string((*line)->line.szName);
                device.FullName = device.LineName + " (" + device.DeviceName + ")";
                device.Type = (MixerControl.DeviceType)type;
                device.IsDefault = preferred != null ? preferred == device.DeviceName : (*line)->line.Target.dwDeviceID == 0u;
                device.HardwareId = FindDeviceInfo(type == MixerControl._DeviceType.Capture ? a->captureMap : a->playbackMap, device.DeviceName);
                VectorPush((void**)list, ToNative(device));
            }
        }
        *devices = list;
        return true;
    }

    /// <summary>
    /// The volume control of a device's line, or null when the line or its control is missing.
    /// </summary>
    private static unsafe tagMIXERCONTROLW* FindVolumeControl(MixerControl.VolumeMixerXP* a, MixerControl._AudioDevice* device, HMIXER__** mixer)
    {
        MixerControl.MixerXP.Line* line = FindLine(a, device);
        if (line == null || line->controls->first == line->controls->last) {
            return null;
        }
        *mixer = line->mixer;
        return *line->controls->first;
    }

    /// <summary>
    /// The volume is the control's value as a fraction of its range: 0 is its minimum, 1 its maximum.
    /// </summary>
    internal static unsafe bool VolumeMixerXPGetVolume(MixerControl.VolumeMixerXP* a, MixerControl._AudioDevice* device, float* volume)
    {
        HMIXER__* mixer = null;
        tagMIXERCONTROLW* control = FindVolumeControl(a, device, &mixer);
        if (control == null) {
            return false;
        }
        uint value = 0u;
        tMIXERCONTROLDETAILS details = VolumeDetails(control, &value);
        if (mixerGetControlDetailsW(mixer, &details, MIXER_OBJECTF_HMIXER | MIXER_GETCONTROLDETAILSF_VALUE) != 0u) {
            return false;
        }
        *volume = (float)((value - (double)control->dwMinimum) / (control->dwMaximum - (double)control->dwMinimum));
        return true;
    }

    /// <summary>
    /// Sets all channels alike; a volume outside 0..1 is taken as the nearest end.
    /// </summary>
    internal static unsafe bool VolumeMixerXPSetVolume(MixerControl.VolumeMixerXP* a, MixerControl._AudioDevice* device, float volume)
    {
        HMIXER__* mixer = null;
        tagMIXERCONTROLW* control = FindVolumeControl(a, device, &mixer);
        if (control == null) {
            return false;
        }
        double fraction = Math.Max(0d, Math.Min(1d, volume));
        uint value = control->dwMinimum + (uint)Math.Round(fraction * (control->dwMaximum - (double)control->dwMinimum));
        tMIXERCONTROLDETAILS details = VolumeDetails(control, &value);
        return mixerSetControlDetails(mixer, &details, MIXER_OBJECTF_HMIXER | MIXER_SETCONTROLDETAILSF_VALUE) == 0u;
    }

    /// <summary>
    /// One unsigned value for all channels of the control.
    /// </summary>
    private static unsafe tMIXERCONTROLDETAILS VolumeDetails(tagMIXERCONTROLW* control, uint* value)
    {
        tMIXERCONTROLDETAILS details = default(tMIXERCONTROLDETAILS);
        details.cbStruct = (uint)sizeof(tMIXERCONTROLDETAILS);
        details.dwControlID = control->dwControlID;
        details.cChannels = 1u;
        details.cMultipleItems = 0;
        details.cbDetails = (uint)sizeof(uint);
        details.paDetails = value;
        return details;
    }

    /// <summary>
    /// Makes the device's wave device the preferred one of its kind, as the XP control panel does.
    /// </summary>
    internal static unsafe bool VolumeMixerXPSetDefaultDevice(MixerControl.VolumeMixerXP* a, MixerControl._AudioDevice* device)
    {
        MixerControl.MixerXP.Line* line = FindLine(a, device);
        if (line == null || LineType(line) == MixerControl._DeviceType.Unknown) {
            return false;
        }
        using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SoundMapperKey)) {
            key.SetValue(LineType(line) == MixerControl._DeviceType.Capture ? "Record" : "Playback", new string(line->line.Target.szPname));
        }
        return true;
    }

    // ---- WMI device information ----

    /// <summary>
    /// The hardware ids of the sound devices that WMI lists (Win32_SoundDevice), by device name.
    /// </summary>
    internal static unsafe std.DeviceInfoMap* ReadPlaybackDeviceMap()
    {
        return ReadSoundDevices();
    }

    /// <summary>
    /// As ReadPlaybackDeviceMap: WMI lists a sound device once, whatever it plays or records.
    /// </summary>
    internal static unsafe std.DeviceInfoMap* ReadCaptureDeviceMap()
    {
        return ReadSoundDevices();
    }

    private static unsafe std.DeviceInfoMap* ReadSoundDevices()
    {
        List<KeyValuePair<string, string>> found = new List<KeyValuePair<string, string>>();
        using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Name, PNPDeviceID FROM Win32_SoundDevice")) {
            foreach (ManagementBaseObject device in searcher.Get()) {
                string name = Convert.ToString(device["Name"]);
                // A winmm device name holds at most 31 characters, so the key is cut alike.
                found.Add(new KeyValuePair<string, string>(name.Length > 31 ? name.Substring(0, 31) : name, Convert.ToString(device["PNPDeviceID"])));
            }
        }
        std.DeviceInfoMap* map = (std.DeviceInfoMap*)@new((uint)sizeof(std.DeviceInfoMap));
        std.DeviceInfoNode* head = NewDeviceInfoNode(null, null);
        head->left = head->parent = head->right = head;
        head->isnil = 1;
        map->head = head;
        map->size = 0;
        foreach (KeyValuePair<string, string> device in found) {
            InsertDeviceInfo(map, device.Key, device.Value);
        }
        return map;
    }

    private static unsafe std.DeviceInfoNode* NewDeviceInfoNode(string key, string value)
    {
        std.DeviceInfoNode* node = (std.DeviceInfoNode*)@new((uint)sizeof(std.DeviceInfoNode));
        node->color = 1;
        node->isnil = 0;
        node->key = ToWcharTPointer(key);
        node->value = ToWcharTPointer(value);
        return node;
    }

    /// <summary>
    /// Adds a name unless the map holds it already, keeping the tree ordered by name.
    /// </summary>
    private static unsafe void InsertDeviceInfo(std.DeviceInfoMap* map, string key, string value)
    {
        std.DeviceInfoNode* head = map->head;
        std.DeviceInfoNode* parent = head;
        std.DeviceInfoNode* node = head->parent;
        int order = 0;
        while (node->isnil == 0) {
            order = string.CompareOrdinal(key, new string(node->key));
            if (order == 0) {
                return;
            }
            parent = node;
            node = order < 0 ? node->left : node->right;
        }
        std.DeviceInfoNode* added = NewDeviceInfoNode(key, value);
        added->left = added->right = head;
        added->parent = parent;
        if (parent == head) {
            head->parent = head->left = head->right = added;
        } else if (order < 0) {
            parent->left = added;
            if (parent == head->left) {
                head->left = added;
            }
        } else {
            parent->right = added;
            if (parent == head->right) {
                head->right = added;
            }
        }
        map->size++;
    }

    /// <summary>
    /// The hardware id of a device name, or null when there is no map or no such name.
    /// </summary>
    private static unsafe string FindDeviceInfo(std.DeviceInfoMap* map, string key)
    {
        if (map == null) {
            return null;
        }
        std.DeviceInfoNode* node = map->head->parent;
        while (node->isnil == 0) {
            int order = string.CompareOrdinal(key, new string(node->key));
            if (order == 0) {
                return new string(node->value);
            }
            node = order < 0 ? node->left : node->right;
        }
        return null;
    }

    /// <summary>
    /// Frees one tree node with its name and hardware id.
    /// </summary>
    internal static unsafe void DeleteDeviceInfoNode(std.DeviceInfoNodeAllocator* a, std.DeviceInfoNode* node)
    {
        if (node->key != null) {
            DeleteArray(node->key);
        }
        if (node->value != null) {
            DeleteArray(node->value);
        }
        delete(node, (uint)sizeof(std.DeviceInfoNode));
    }

    /// <summary>
    /// Frees all nodes and the head node.
    /// </summary>
    internal static unsafe void DeleteDeviceInfoTree(std.DeviceInfoTreeValue* a, std.DeviceInfoNodeAllocator* allocator)
    {
        ClearDeviceMap((std.DeviceInfoTree*)a);
        DeleteDeviceInfoNode(allocator, a->head);
        a->head = null;
    }

    // ---- The Windows 7 mixer ----

    /// <summary>
    /// Constructs the Windows 7 mixer, which works through Core Audio, the MMDevice API that
    /// Windows serves as a COM class. Mono has no COM runtime (activating a COM class aborts the
    /// process), so the mixer cannot be made here: this throws, CreateVolumeMixer frees the memory,
    /// and the Mixer takes the XP mixer.
    /// </summary>
    internal static unsafe MixerControl.VolumeMixerWin7* ConstructVolumeMixerWin7(MixerControl.VolumeMixerWin7* a, MixerControl.IAudioDeviceEventInterface pWrapper)
    {
        throw new PlatformNotSupportedException("Core Audio (MMDevice API) is not available");
    }

    /// <summary>
    /// Hands a Core Audio notification on to the mixer that registered the client.
    /// </summary>
    internal static unsafe void ForwardAudioDeviceEvent(MixerControl.CMMNotificationClient* a, char* pwstrDeviceId, MixerControl._AudioEventType eventType)
    {
        VolumeMixerWin7OnAudioDeviceEvent(a->mixer, pwstrDeviceId, eventType);
    }
}
