/*
 * Stand-in for the mixer functions of winmm.dll (mixer*), which the XP mixer of 011 MixerControl
 * calls. This machine has no sound card, so the library offers one mixer device with two
 * destination lines: "Speakers", the playback endpoint (its target is wave output device 0), and
 * "Recording Control", the capture endpoint (wave input device 0). Each line is mono and has one
 * volume control (0..65535) whose value is kept for the life of the process. Signatures,
 * structures and constants follow the Windows SDK (mmsystem.h, whose structures are byte-packed);
 * handles are pointers.
 */
#include <stdint.h>
#include <string.h>

typedef uint32_t DWORD;
typedef uint32_t UINT;
typedef uint16_t WORD;
typedef uint16_t WCHAR;
typedef uintptr_t DWORD_PTR;
typedef uintptr_t UINT_PTR;
typedef UINT MMRESULT;
typedef struct mixer_device *HMIXER;
typedef void *HMIXEROBJ;

#define MMSYSERR_NOERROR     0
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_INVALFLAG   10
#define MMSYSERR_INVALPARAM  11
#define MIXERR_INVALLINE     1024
#define MIXERR_INVALCONTROL  1025

#define MIXER_OBJECTF_TYPEMASK 0xF0000000u
#define MIXER_OBJECTF_MIXER    0x00000000u
#define MIXER_OBJECTF_HMIXER   0x80000000u
#define MIXER_QUERYMASK        0x0000000Fu

#define MIXER_GETLINEINFOF_DESTINATION   0x0u
#define MIXER_GETLINECONTROLSF_ONEBYTYPE 0x2u
#define MIXER_GETCONTROLDETAILSF_VALUE   0x0u
#define MIXER_SETCONTROLDETAILSF_VALUE   0x0u

#define MIXERLINE_LINEF_ACTIVE               0x1u
#define MIXERLINE_COMPONENTTYPE_DST_SPEAKERS 4u
#define MIXERLINE_COMPONENTTYPE_DST_WAVEIN   7u
#define MIXERLINE_TARGETTYPE_WAVEOUT         1u
#define MIXERLINE_TARGETTYPE_WAVEIN          2u
#define MIXERCONTROL_CONTROLTYPE_VOLUME      0x50030001u

#define MM_UNMAPPED     0xFFFFu
#define MM_PID_UNMAPPED 0xFFFFu
#define MAXPNAMELEN     32
#define MIXER_SHORT_NAME_CHARS 16
#define MIXER_LONG_NAME_CHARS  64

/* Destination lines have the ids 0xFFFF0000 + destination, as Windows numbers them. */
#define DESTINATION_LINE_ID 0xFFFF0000u

#pragma pack(push, 1)
typedef struct {
    WORD wMid;
    WORD wPid;
    DWORD vDriverVersion;
    WCHAR szPname[MAXPNAMELEN];
    DWORD fdwSupport;
    DWORD cDestinations;
} MIXERCAPSW;

typedef struct {
    DWORD cbStruct;
    DWORD dwDestination;
    DWORD dwSource;
    DWORD dwLineID;
    DWORD fdwLine;
    DWORD_PTR dwUser;
    DWORD dwComponentType;
    DWORD cChannels;
    DWORD cConnections;
    DWORD cControls;
    WCHAR szShortName[MIXER_SHORT_NAME_CHARS];
    WCHAR szName[MIXER_LONG_NAME_CHARS];
    struct {
        DWORD dwType;
        DWORD dwDeviceID;
        WORD wMid;
        WORD wPid;
        DWORD vDriverVersion;
        WCHAR szPname[MAXPNAMELEN];
    } Target;
} MIXERLINEW;

typedef struct {
    DWORD cbStruct;
    DWORD dwControlID;
    DWORD dwControlType;
    DWORD fdwControl;
    DWORD cMultipleItems;
    WCHAR szShortName[MIXER_SHORT_NAME_CHARS];
    WCHAR szName[MIXER_LONG_NAME_CHARS];
    union {
        struct { int32_t lMinimum, lMaximum; };
        struct { DWORD dwMinimum, dwMaximum; };
        DWORD dwReserved[6];
    } Bounds;
    union {
        DWORD cSteps;
        DWORD cbCustomData;
        DWORD dwReserved[6];
    } Metrics;
} MIXERCONTROLW;

typedef struct {
    DWORD cbStruct;
    DWORD dwLineID;
    union {
        DWORD dwControlID;
        DWORD dwControlType;
    };
    DWORD cControls;
    DWORD cbmxctrl;
    MIXERCONTROLW *pamxctrl;
} MIXERLINECONTROLSW;

typedef struct {
    DWORD cbStruct;
    DWORD dwControlID;
    DWORD cChannels;
    union {
        void *hwndOwner;
        DWORD cMultipleItems;
    };
    DWORD cbDetails;
    void *paDetails;
} MIXERCONTROLDETAILS;
#pragma pack(pop)

#define VOLUME_MAXIMUM 65535u

struct mixer_line {
    const char *short_name;
    const char *name;
    DWORD component_type;
    DWORD target_type;
    DWORD volume;
};

struct mixer_device {
    struct mixer_line lines[2];
};

static const char device_name[] = "Stand-in Audio";

static struct mixer_device the_mixer = {
    {
        { "Speakers", "Speakers", MIXERLINE_COMPONENTTYPE_DST_SPEAKERS, MIXERLINE_TARGETTYPE_WAVEOUT, 49151 },
        { "Recording", "Recording Control", MIXERLINE_COMPONENTTYPE_DST_WAVEIN, MIXERLINE_TARGETTYPE_WAVEIN, 49151 },
    }
};

#define LINE_COUNT (sizeof(the_mixer.lines) / sizeof(the_mixer.lines[0]))

static void copy_name(WCHAR *to, size_t capacity, const char *from)
{
    size_t i = 0;
    for (; from[i] != '\0' && i + 1 < capacity; i++)
        to[i] = (WCHAR)(unsigned char)from[i];
    for (; i < capacity; i++)
        to[i] = 0;
}

/* The mixer an object names: the mixer handle, or mixer id 0. */
static MMRESULT find_mixer(HMIXEROBJ hmxobj, DWORD flags)
{
    switch (flags & MIXER_OBJECTF_TYPEMASK) {
    case MIXER_OBJECTF_HMIXER:
        return hmxobj == (HMIXEROBJ)&the_mixer ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
    case MIXER_OBJECTF_MIXER:
        return (UINT)(UINT_PTR)hmxobj == 0 ? MMSYSERR_NOERROR : MMSYSERR_BADDEVICEID;
    default:
        return MMSYSERR_INVALFLAG;
    }
}

/* The destination of a volume control: its control id is its destination. */
static struct mixer_line *find_control(DWORD control_id)
{
    return control_id < LINE_COUNT ? &the_mixer.lines[control_id] : 0;
}

UINT mixerGetNumDevs(void) { return 1; }

MMRESULT mixerOpen(HMIXER *phmx, UINT uMxId, DWORD_PTR dwCallback, DWORD_PTR dwInstance, DWORD fdwOpen)
{
    MMRESULT result;
    (void)dwCallback;
    (void)dwInstance;
    if (phmx == 0)
        return MMSYSERR_INVALPARAM;
    *phmx = 0;
    result = find_mixer((HMIXEROBJ)(UINT_PTR)uMxId, fdwOpen & MIXER_OBJECTF_TYPEMASK);
    if (result == MMSYSERR_NOERROR)
        *phmx = &the_mixer;
    return result;
}

MMRESULT mixerClose(HMIXER hmx)
{
    return hmx == &the_mixer ? MMSYSERR_NOERROR : MMSYSERR_INVALHANDLE;
}

MMRESULT mixerGetDevCapsW(UINT_PTR uMxId, MIXERCAPSW *pmxcaps, UINT cbmxcaps)
{
    MIXERCAPSW caps;
    /* The callers pass a 32-bit id, so only those bits count. */
    if ((UINT)uMxId != 0)
        return MMSYSERR_BADDEVICEID;
    if (pmxcaps == 0)
        return MMSYSERR_INVALPARAM;
    memset(&caps, 0, sizeof(caps));
    caps.wMid = MM_UNMAPPED;
    caps.wPid = MM_PID_UNMAPPED;
    caps.vDriverVersion = 0x0100;
    copy_name(caps.szPname, MAXPNAMELEN, device_name);
    caps.cDestinations = LINE_COUNT;
    memcpy(pmxcaps, &caps, cbmxcaps < sizeof(caps) ? cbmxcaps : sizeof(caps));
    return MMSYSERR_NOERROR;
}

MMRESULT mixerGetLineInfoW(HMIXEROBJ hmxobj, MIXERLINEW *pmxl, DWORD fdwInfo)
{
    MMRESULT result = find_mixer(hmxobj, fdwInfo);
    const struct mixer_line *line;
    DWORD destination;
    if (result != MMSYSERR_NOERROR)
        return result;
    if (pmxl == 0 || pmxl->cbStruct < sizeof(MIXERLINEW))
        return MMSYSERR_INVALPARAM;
    if ((fdwInfo & MIXER_QUERYMASK) != MIXER_GETLINEINFOF_DESTINATION)
        return MMSYSERR_INVALFLAG;
    destination = pmxl->dwDestination;
    if (destination >= LINE_COUNT)
        return MIXERR_INVALLINE;
    line = &the_mixer.lines[destination];
    memset(pmxl, 0, sizeof(MIXERLINEW));
    pmxl->cbStruct = sizeof(MIXERLINEW);
    pmxl->dwDestination = destination;
    pmxl->dwLineID = DESTINATION_LINE_ID + destination;
    pmxl->fdwLine = MIXERLINE_LINEF_ACTIVE;
    pmxl->dwComponentType = line->component_type;
    pmxl->cChannels = 1;
    pmxl->cConnections = 0;
    pmxl->cControls = 1;
    copy_name(pmxl->szShortName, MIXER_SHORT_NAME_CHARS, line->short_name);
    copy_name(pmxl->szName, MIXER_LONG_NAME_CHARS, line->name);
    pmxl->Target.dwType = line->target_type;
    pmxl->Target.dwDeviceID = 0;
    pmxl->Target.wMid = MM_UNMAPPED;
    pmxl->Target.wPid = MM_PID_UNMAPPED;
    pmxl->Target.vDriverVersion = 0x0100;
    copy_name(pmxl->Target.szPname, MAXPNAMELEN, device_name);
    return MMSYSERR_NOERROR;
}

MMRESULT mixerGetLineControlsW(HMIXEROBJ hmxobj, MIXERLINECONTROLSW *pmxlc, DWORD fdwControls)
{
    MMRESULT result = find_mixer(hmxobj, fdwControls);
    MIXERCONTROLW *control;
    DWORD destination;
    if (result != MMSYSERR_NOERROR)
        return result;
    if (pmxlc == 0 || pmxlc->cbStruct < sizeof(MIXERLINECONTROLSW))
        return MMSYSERR_INVALPARAM;
    if ((fdwControls & MIXER_QUERYMASK) != MIXER_GETLINECONTROLSF_ONEBYTYPE)
        return MMSYSERR_INVALFLAG;
    destination = pmxlc->dwLineID - DESTINATION_LINE_ID;
    if (destination >= LINE_COUNT)
        return MIXERR_INVALLINE;
    if (pmxlc->dwControlType != MIXERCONTROL_CONTROLTYPE_VOLUME)
        return MIXERR_INVALCONTROL;
    if (pmxlc->pamxctrl == 0 || pmxlc->cbmxctrl < sizeof(MIXERCONTROLW))
        return MMSYSERR_INVALPARAM;
    control = pmxlc->pamxctrl;
    memset(control, 0, sizeof(MIXERCONTROLW));
    control->cbStruct = sizeof(MIXERCONTROLW);
    control->dwControlID = destination;
    control->dwControlType = MIXERCONTROL_CONTROLTYPE_VOLUME;
    copy_name(control->szShortName, MIXER_SHORT_NAME_CHARS, "Volume");
    copy_name(control->szName, MIXER_LONG_NAME_CHARS, "Volume");
    control->Bounds.dwMinimum = 0;
    control->Bounds.dwMaximum = VOLUME_MAXIMUM;
    control->Metrics.cSteps = VOLUME_MAXIMUM;
    return MMSYSERR_NOERROR;
}

/* The details of a volume control on a mono line: one channel, one unsigned value. */
static MMRESULT check_details(HMIXEROBJ hmxobj, MIXERCONTROLDETAILS *pmxcd, DWORD flags, struct mixer_line **line)
{
    MMRESULT result = find_mixer(hmxobj, flags);
    if (result != MMSYSERR_NOERROR)
        return result;
    if (pmxcd == 0 || pmxcd->cbStruct < sizeof(MIXERCONTROLDETAILS))
        return MMSYSERR_INVALPARAM;
    if ((flags & MIXER_QUERYMASK) != MIXER_GETCONTROLDETAILSF_VALUE)
        return MMSYSERR_INVALFLAG;
    *line = find_control(pmxcd->dwControlID);
    if (*line == 0)
        return MIXERR_INVALCONTROL;
    if (pmxcd->cChannels != 1 || pmxcd->cMultipleItems != 0 || pmxcd->cbDetails < sizeof(DWORD) || pmxcd->paDetails == 0)
        return MMSYSERR_INVALPARAM;
    return MMSYSERR_NOERROR;
}

MMRESULT mixerGetControlDetailsW(HMIXEROBJ hmxobj, MIXERCONTROLDETAILS *pmxcd, DWORD fdwDetails)
{
    struct mixer_line *line;
    MMRESULT result = check_details(hmxobj, pmxcd, fdwDetails, &line);
    if (result != MMSYSERR_NOERROR)
        return result;
    *(DWORD *)pmxcd->paDetails = line->volume;
    return MMSYSERR_NOERROR;
}

MMRESULT mixerSetControlDetails(HMIXEROBJ hmxobj, MIXERCONTROLDETAILS *pmxcd, DWORD fdwDetails)
{
    struct mixer_line *line;
    MMRESULT result = check_details(hmxobj, pmxcd, fdwDetails, &line);
    DWORD value;
    if (result != MMSYSERR_NOERROR)
        return result;
    value = *(const DWORD *)pmxcd->paDetails;
    line->volume = value > VOLUME_MAXIMUM ? VOLUME_MAXIMUM : value;
    return MMSYSERR_NOERROR;
}
