/*
 * Stand-in for the waveform audio functions of winmm.dll (waveOut* and waveIn*).
 * This machine has no sound card, so the library offers one device each way: a silent output that
 * consumes audio in real time, and an input that records silence in real time. Each open device has
 * a thread that completes its queued buffers once their play/record time (from the WAVEFORMATEX's
 * nAvgBytesPerSec) has passed, and notifies the client as winmm does (CALLBACK_NULL,
 * CALLBACK_FUNCTION, CALLBACK_EVENT). Signatures, structures and constants follow the Windows SDK
 * (mmsystem.h / mmreg.h); handles are pointers and DWORD_PTR is pointer-sized, as on Windows x64.
 *
 * CALLBACK_EVENT needs an event that C code can set, so the library also stands in for the few
 * kernel32.dll event functions (CreateEventW, SetEvent, WaitForSingleObject, CloseHandle): a
 * CALLBACK_EVENT client creates its event with this CreateEventW.
 */
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uint32_t DWORD;
typedef uint32_t UINT;
typedef uint16_t WORD;
typedef int32_t BOOL;
typedef uintptr_t DWORD_PTR;
typedef UINT MMRESULT;
typedef void *HANDLE;
typedef struct wave_device *HWAVEOUT, *HWAVEIN;

#define MMSYSERR_NOERROR      0
#define MMSYSERR_BADDEVICEID  2
#define MMSYSERR_INVALHANDLE  5
#define MMSYSERR_NOMEM        7
#define MMSYSERR_NOTSUPPORTED 8
#define MMSYSERR_INVALFLAG    10
#define MMSYSERR_INVALPARAM   11
#define WAVERR_BADFORMAT      32
#define WAVERR_STILLPLAYING   33
#define WAVERR_UNPREPARED     34

#define WAVE_MAPPER       ((UINT)-1)
#define WAVE_FORMAT_QUERY 0x0001

#define CALLBACK_TYPEMASK 0x00070000u
#define CALLBACK_NULL     0x00000000u
#define CALLBACK_FUNCTION 0x00030000u
#define CALLBACK_EVENT    0x00050000u

#define WOM_OPEN  0x3BB
#define WOM_CLOSE 0x3BC
#define WOM_DONE  0x3BD
#define WIM_OPEN  0x3BE
#define WIM_CLOSE 0x3BF
#define WIM_DATA  0x3C0

#define WHDR_DONE     0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE  0x10

#define TIME_MS      0x01
#define TIME_SAMPLES 0x02
#define TIME_BYTES   0x04

#define WAVE_FORMAT_PCM        1
#define WAVE_FORMAT_IEEE_FLOAT 3
#define WAVE_FORMAT_EXTENSIBLE 0xFFFE

#pragma pack(push, 1)
typedef struct {
    WORD wFormatTag;
    WORD nChannels;
    DWORD nSamplesPerSec;
    DWORD nAvgBytesPerSec;
    WORD nBlockAlign;
    WORD wBitsPerSample;
    WORD cbSize;
} WAVEFORMATEX;                 /* 18 bytes */

typedef struct wavehdr_tag {
    char *lpData;
    DWORD dwBufferLength;
    DWORD dwBytesRecorded;
    DWORD_PTR dwUser;
    DWORD dwFlags;
    DWORD dwLoops;
    struct wavehdr_tag *lpNext; /* reserved for the driver: links the device queue */
    DWORD_PTR reserved;         /* reserved for the driver: the buffer's end position in bytes */
} WAVEHDR;                      /* 48 bytes on x64 */

typedef struct {
    UINT wType;
    union {
        DWORD ms;
        DWORD sample;
        DWORD cb;
        DWORD ticks;
        struct { uint8_t hour, min, sec, frame, fps, dummy, pad[2]; } smpte;
        struct { DWORD songptrpos; } midi;
    } u;
} MMTIME;                       /* 12 bytes */
#pragma pack(pop)

typedef void (*WAVECALLBACK)(HANDLE hwave, UINT uMsg, DWORD_PTR dwInstance, DWORD_PTR dwParam1, DWORD_PTR dwParam2);

/* ---- kernel32.dll events, for CALLBACK_EVENT ---- */

#define WAIT_OBJECT_0 0x00000000u
#define WAIT_TIMEOUT  0x00000102u
#define WAIT_FAILED   0xFFFFFFFFu
#define INFINITE      0xFFFFFFFFu

struct wave_event {
    int manual_reset;
    int signalled;
    pthread_mutex_t lock;
    pthread_cond_t cond;
    struct wave_event *next;
};

/* Events are kept in a list, so a handle that is not one of them is refused rather than read. */
static pthread_mutex_t event_list_lock = PTHREAD_MUTEX_INITIALIZER;
static struct wave_event *events;

static void init_monotonic_cond(pthread_cond_t *cond)
{
    pthread_condattr_t attr;
    pthread_condattr_init(&attr);
    pthread_condattr_setclock(&attr, CLOCK_MONOTONIC);
    pthread_cond_init(cond, &attr);
    pthread_condattr_destroy(&attr);
}

static struct wave_event *as_event(HANDLE h)
{
    struct wave_event *e;
    pthread_mutex_lock(&event_list_lock);
    for (e = events; e != NULL && e != h; e = e->next)
        ;
    pthread_mutex_unlock(&event_list_lock);
    return e;
}

HANDLE CreateEventW(void *lpEventAttributes, BOOL bManualReset, BOOL bInitialState, const uint16_t *lpName)
{
    struct wave_event *e = calloc(1, sizeof *e);
    (void)lpEventAttributes;
    (void)lpName;
    if (e == NULL)
        return NULL;
    e->manual_reset = bManualReset != 0;
    e->signalled = bInitialState != 0;
    pthread_mutex_init(&e->lock, NULL);
    init_monotonic_cond(&e->cond);
    pthread_mutex_lock(&event_list_lock);
    e->next = events;
    events = e;
    pthread_mutex_unlock(&event_list_lock);
    return e;
}

BOOL SetEvent(HANDLE hEvent)
{
    struct wave_event *e = as_event(hEvent);
    if (e == NULL)
        return 0;
    pthread_mutex_lock(&e->lock);
    e->signalled = 1;
    pthread_cond_broadcast(&e->cond);
    pthread_mutex_unlock(&e->lock);
    return 1;
}

DWORD WaitForSingleObject(HANDLE hHandle, DWORD dwMilliseconds)
{
    struct wave_event *e = as_event(hHandle);
    struct timespec deadline;
    DWORD result = WAIT_OBJECT_0;
    if (e == NULL)
        return WAIT_FAILED;
    clock_gettime(CLOCK_MONOTONIC, &deadline);
    deadline.tv_sec += dwMilliseconds / 1000;
    deadline.tv_nsec += (long)(dwMilliseconds % 1000) * 1000000L;
    if (deadline.tv_nsec >= 1000000000L) {
        deadline.tv_sec++;
        deadline.tv_nsec -= 1000000000L;
    }
    pthread_mutex_lock(&e->lock);
    while (!e->signalled) {
        if (dwMilliseconds == INFINITE) {
            pthread_cond_wait(&e->cond, &e->lock);
        } else if (pthread_cond_timedwait(&e->cond, &e->lock, &deadline) == ETIMEDOUT && !e->signalled) {
            result = WAIT_TIMEOUT;
            break;
        }
    }
    if (result == WAIT_OBJECT_0 && !e->manual_reset)
        e->signalled = 0;
    pthread_mutex_unlock(&e->lock);
    return result;
}

BOOL CloseHandle(HANDLE hObject)
{
    struct wave_event **p;
    struct wave_event *e = NULL;
    pthread_mutex_lock(&event_list_lock);
    for (p = &events; *p != NULL; p = &(*p)->next) {
        if (*p == hObject) {
            e = *p;
            *p = e->next;
            break;
        }
    }
    pthread_mutex_unlock(&event_list_lock);
    if (e == NULL)
        return 0;
    pthread_cond_destroy(&e->cond);
    pthread_mutex_destroy(&e->lock);
    free(e);
    return 1;
}

/* ---- the devices ---- */

struct wave_device {
    int input;                  /* 0: waveOut, 1: waveIn */
    WAVEFORMATEX format;
    DWORD callback_type;
    DWORD_PTR callback;
    DWORD_PTR instance;

    pthread_mutex_t lock;
    pthread_cond_t wake;
    pthread_t thread;
    int closing;

    WAVEHDR *head, *tail;       /* queued buffers, linked through lpNext */
    int running;                /* output: not paused; input: started */
    uint64_t base;              /* position in bytes at time t0 */
    uint64_t t0;                /* monotonic ns at which base was taken */
    uint64_t queued_end;        /* output: position at which all queued audio has been played */
    struct wave_device *next_open;
};

static pthread_mutex_t open_lock = PTHREAD_MUTEX_INITIALIZER;
static struct wave_device *open_devices;
static DWORD output_volume = 0xFFFFFFFFu;

static uint64_t now_ns(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint64_t)ts.tv_sec * 1000000000u + (uint64_t)ts.tv_nsec;
}

static struct wave_device *find_device(HANDLE h, int input)
{
    struct wave_device *d;
    pthread_mutex_lock(&open_lock);
    for (d = open_devices; d != NULL && d != h; d = d->next_open)
        ;
    pthread_mutex_unlock(&open_lock);
    return (d != NULL && d->input == input) ? d : NULL;
}

/* Current position in bytes; the output never runs past the audio it has been given. Lock held. */
static uint64_t position(struct wave_device *d, uint64_t now)
{
    uint64_t pos = d->base;
    if (d->running)
        pos += (now - d->t0) / 1000 * d->format.nAvgBytesPerSec / 1000000;
    if (!d->input && pos > d->queued_end)
        pos = d->queued_end;
    return pos;
}

/* Takes the position at this moment as the new base of the clock. Lock held. */
static void rebase(struct wave_device *d)
{
    uint64_t now = now_ns();
    d->base = position(d, now);
    d->t0 = now;
}

static void notify(struct wave_device *d, UINT msg, DWORD_PTR param1)
{
    switch (d->callback_type) {
    case CALLBACK_FUNCTION:
        ((WAVECALLBACK)d->callback)(d, msg, d->instance, param1, 0);
        break;
    case CALLBACK_EVENT:
        SetEvent((HANDLE)d->callback);
        break;
    }
}

static void fill_silence(struct wave_device *d, WAVEHDR *h, DWORD bytes)
{
    int unsigned8 = d->format.wFormatTag == WAVE_FORMAT_PCM && d->format.wBitsPerSample == 8;
    memset(h->lpData, unsigned8 ? 0x80 : 0, bytes);
    h->dwBytesRecorded = bytes;
}

/* Unlinks the first queued buffer and marks it done; an input buffer gets `recorded` bytes of
 * silence. Lock held. */
static WAVEHDR *complete_head(struct wave_device *d, DWORD recorded)
{
    WAVEHDR *h = d->head;
    d->head = h->lpNext;
    if (d->head == NULL)
        d->tail = NULL;
    h->lpNext = NULL;
    if (d->input)
        fill_silence(d, h, recorded);
    h->dwFlags = (h->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
    return h;
}

/* Unlinks every queued buffer and marks it done; the first one keeps the silence recorded into it
 * up to position pos. Lock held; the caller hands the list to deliver() once it has unlocked. */
static WAVEHDR *detach_all(struct wave_device *d, uint64_t pos)
{
    WAVEHDR *done = NULL, **last = &done;
    int first = 1;
    while (d->head != NULL) {
        uint64_t start = d->head->reserved - d->head->dwBufferLength;
        DWORD recorded = 0;
        if (d->input && first && pos > start)
            recorded = (DWORD)(pos - start < d->head->dwBufferLength ? pos - start : d->head->dwBufferLength);
        first = 0;
        *last = complete_head(d, recorded - recorded % d->format.nBlockAlign);
        last = &(*last)->lpNext;
    }
    return done;
}

static void deliver(struct wave_device *d, WAVEHDR *done)
{
    while (done != NULL) {
        WAVEHDR *h = done;
        done = h->lpNext;
        h->lpNext = NULL;
        notify(d, d->input ? WIM_DATA : WOM_DONE, (DWORD_PTR)h);
    }
}

static void *device_thread(void *arg)
{
    struct wave_device *d = arg;
    pthread_mutex_lock(&d->lock);
    while (!d->closing) {
        uint64_t now = now_ns(), pos, wait_ns;
        struct timespec deadline;
        if (!d->running || d->head == NULL) {
            pthread_cond_wait(&d->wake, &d->lock);
            continue;
        }
        pos = position(d, now);
        if (pos >= d->head->reserved) {
            WAVEHDR *h = complete_head(d, d->head->dwBufferLength);
            if (!d->input && d->head == NULL)
                rebase(d);      /* the output has run dry: its clock waits for the next write */
            pthread_mutex_unlock(&d->lock);
            notify(d, d->input ? WIM_DATA : WOM_DONE, (DWORD_PTR)h);
            pthread_mutex_lock(&d->lock);
            continue;
        }
        /* the moment the clock reaches the end of the first buffer */
        wait_ns = d->t0 + ((d->head->reserved - d->base) * 1000000 + d->format.nAvgBytesPerSec - 1) /
                          d->format.nAvgBytesPerSec * 1000;
        deadline.tv_sec = (time_t)(wait_ns / 1000000000u);
        deadline.tv_nsec = (long)(wait_ns % 1000000000u);
        pthread_cond_timedwait(&d->wake, &d->lock, &deadline);
    }
    pthread_mutex_unlock(&d->lock);
    return NULL;
}

static int format_supported(const WAVEFORMATEX *f)
{
    if (f == NULL)
        return 0;
    if (f->wFormatTag != WAVE_FORMAT_PCM && f->wFormatTag != WAVE_FORMAT_IEEE_FLOAT &&
        f->wFormatTag != WAVE_FORMAT_EXTENSIBLE)
        return 0;
    return f->nChannels > 0 && f->nSamplesPerSec > 0 && f->wBitsPerSample > 0 &&
           f->nBlockAlign == f->nChannels * ((f->wBitsPerSample + 7) / 8) &&
           f->nAvgBytesPerSec == f->nSamplesPerSec * f->nBlockAlign;
}

static MMRESULT open_device(struct wave_device **phw, UINT uDeviceID, const WAVEFORMATEX *pwfx,
                            DWORD_PTR dwCallback, DWORD_PTR dwInstance, DWORD fdwOpen, int input)
{
    struct wave_device *d;
    DWORD type = fdwOpen & CALLBACK_TYPEMASK;
    if (uDeviceID != 0 && uDeviceID != WAVE_MAPPER)
        return MMSYSERR_BADDEVICEID;
    if (type != CALLBACK_NULL && type != CALLBACK_FUNCTION && type != CALLBACK_EVENT)
        return MMSYSERR_NOTSUPPORTED;   /* no windows or threads to post messages to here */
    if (type == CALLBACK_EVENT && as_event((HANDLE)dwCallback) == NULL)
        return MMSYSERR_INVALPARAM;
    if (type == CALLBACK_FUNCTION && dwCallback == 0)
        return MMSYSERR_INVALPARAM;
    if (!format_supported(pwfx))
        return WAVERR_BADFORMAT;
    if (fdwOpen & WAVE_FORMAT_QUERY)
        return MMSYSERR_NOERROR;
    if (phw == NULL)
        return MMSYSERR_INVALPARAM;

    d = calloc(1, sizeof *d);
    if (d == NULL)
        return MMSYSERR_NOMEM;
    d->input = input;
    d->format = *pwfx;
    d->callback_type = type;
    d->callback = dwCallback;
    d->instance = dwInstance;
    d->running = !input;        /* an output plays as soon as it has audio; an input waits for waveInStart */
    d->t0 = now_ns();
    pthread_mutex_init(&d->lock, NULL);
    init_monotonic_cond(&d->wake);
    if (pthread_create(&d->thread, NULL, device_thread, d) != 0) {
        pthread_cond_destroy(&d->wake);
        pthread_mutex_destroy(&d->lock);
        free(d);
        return MMSYSERR_NOMEM;
    }
    pthread_mutex_lock(&open_lock);
    d->next_open = open_devices;
    open_devices = d;
    pthread_mutex_unlock(&open_lock);
    *phw = d;
    notify(d, input ? WIM_OPEN : WOM_OPEN, 0);
    return MMSYSERR_NOERROR;
}

static MMRESULT close_device(struct wave_device *d)
{
    struct wave_device **p;
    pthread_mutex_lock(&d->lock);
    if (d->head != NULL) {
        pthread_mutex_unlock(&d->lock);
        return WAVERR_STILLPLAYING;
    }
    d->closing = 1;
    pthread_cond_signal(&d->wake);
    pthread_mutex_unlock(&d->lock);
    pthread_join(d->thread, NULL);

    pthread_mutex_lock(&open_lock);
    for (p = &open_devices; *p != NULL && *p != d; p = &(*p)->next_open)
        ;
    if (*p == d)
        *p = d->next_open;
    pthread_mutex_unlock(&open_lock);

    notify(d, d->input ? WIM_CLOSE : WOM_CLOSE, 0);
    pthread_cond_destroy(&d->wake);
    pthread_mutex_destroy(&d->lock);
    free(d);
    return MMSYSERR_NOERROR;
}

static MMRESULT prepare(struct wave_device *d, WAVEHDR *pwh, UINT cbwh)
{
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    if (pwh == NULL || cbwh < sizeof(WAVEHDR) || pwh->lpData == NULL)
        return MMSYSERR_INVALPARAM;
    pwh->dwFlags |= WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

static MMRESULT unprepare(struct wave_device *d, WAVEHDR *pwh, UINT cbwh)
{
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    if (pwh == NULL || cbwh < sizeof(WAVEHDR))
        return MMSYSERR_INVALPARAM;
    if (pwh->dwFlags & WHDR_INQUEUE)
        return WAVERR_STILLPLAYING;
    pwh->dwFlags &= ~WHDR_PREPARED;
    return MMSYSERR_NOERROR;
}

/* Appends a buffer to the queue; its end position follows the buffer queued before it. */
static MMRESULT enqueue(struct wave_device *d, WAVEHDR *pwh, UINT cbwh)
{
    uint64_t start;
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    if (pwh == NULL || cbwh < sizeof(WAVEHDR))
        return MMSYSERR_INVALPARAM;
    if (!(pwh->dwFlags & WHDR_PREPARED))
        return WAVERR_UNPREPARED;
    if (pwh->dwFlags & WHDR_INQUEUE)
        return WAVERR_STILLPLAYING;
    pthread_mutex_lock(&d->lock);
    if (d->tail != NULL) {
        start = d->tail->reserved;
    } else {
        rebase(d);
        start = d->base;
    }
    pwh->dwFlags = (pwh->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
    pwh->lpNext = NULL;
    pwh->reserved = start + pwh->dwBufferLength;
    if (d->input)
        pwh->dwBytesRecorded = 0;
    else
        d->queued_end = pwh->reserved;
    if (d->tail != NULL)
        d->tail->lpNext = pwh;
    else
        d->head = pwh;
    d->tail = pwh;
    pthread_cond_signal(&d->wake);
    pthread_mutex_unlock(&d->lock);
    return MMSYSERR_NOERROR;
}

/* Starts or stops the clock (waveOutRestart/waveOutPause, waveInStart/waveInStop). */
static void set_running(struct wave_device *d, int running)
{
    pthread_mutex_lock(&d->lock);
    if (d->running != running) {
        rebase(d);
        d->running = running;
    }
    pthread_cond_signal(&d->wake);
    pthread_mutex_unlock(&d->lock);
}

static MMRESULT get_position(struct wave_device *d, MMTIME *pmmt, UINT cbmmt)
{
    uint64_t pos;
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    if (pmmt == NULL || cbmmt < sizeof(MMTIME))
        return MMSYSERR_INVALPARAM;
    pthread_mutex_lock(&d->lock);
    pos = position(d, now_ns());
    pthread_mutex_unlock(&d->lock);
    pos -= pos % d->format.nBlockAlign;
    switch (pmmt->wType) {
    case TIME_MS:
        pmmt->u.ms = (DWORD)(pos * 1000 / d->format.nAvgBytesPerSec);
        break;
    case TIME_SAMPLES:
        pmmt->u.sample = (DWORD)(pos / d->format.nBlockAlign);
        break;
    default:            /* a format the device does not keep: answer in bytes, as winmm does */
        pmmt->wType = TIME_BYTES;
        pmmt->u.cb = (DWORD)pos;
        break;
    }
    return MMSYSERR_NOERROR;
}

/* ---- winmm.dll: waveOut ---- */

UINT waveOutGetNumDevs(void) { return 1; }

MMRESULT waveOutOpen(HWAVEOUT *phwo, UINT uDeviceID, const WAVEFORMATEX *pwfx, DWORD_PTR dwCallback,
                     DWORD_PTR dwInstance, DWORD fdwOpen)
{
    return open_device(phwo, uDeviceID, pwfx, dwCallback, dwInstance, fdwOpen, 0);
}

MMRESULT waveOutPrepareHeader(HWAVEOUT hwo, WAVEHDR *pwh, UINT cbwh)
{
    return prepare(find_device(hwo, 0), pwh, cbwh);
}

MMRESULT waveOutUnprepareHeader(HWAVEOUT hwo, WAVEHDR *pwh, UINT cbwh)
{
    return unprepare(find_device(hwo, 0), pwh, cbwh);
}

MMRESULT waveOutWrite(HWAVEOUT hwo, WAVEHDR *pwh, UINT cbwh)
{
    return enqueue(find_device(hwo, 0), pwh, cbwh);
}

MMRESULT waveOutPause(HWAVEOUT hwo)
{
    struct wave_device *d = find_device(hwo, 0);
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    set_running(d, 0);
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutRestart(HWAVEOUT hwo)
{
    struct wave_device *d = find_device(hwo, 0);
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    set_running(d, 1);
    return MMSYSERR_NOERROR;
}

/* Returns all pending buffers and sets the position to zero; a paused device stays paused. */
MMRESULT waveOutReset(HWAVEOUT hwo)
{
    struct wave_device *d = find_device(hwo, 0);
    WAVEHDR *done;
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&d->lock);
    done = detach_all(d, 0);
    d->base = d->queued_end = 0;
    d->t0 = now_ns();
    pthread_mutex_unlock(&d->lock);
    deliver(d, done);
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutClose(HWAVEOUT hwo)
{
    struct wave_device *d = find_device(hwo, 0);
    return d == NULL ? MMSYSERR_INVALHANDLE : close_device(d);
}

MMRESULT waveOutGetPosition(HWAVEOUT hwo, MMTIME *pmmt, UINT cbmmt)
{
    return get_position(find_device(hwo, 0), pmmt, cbmmt);
}

/* The volume of the one output (low word left, high word right); hwo is an open handle or device 0. */
MMRESULT waveOutSetVolume(HWAVEOUT hwo, DWORD dwVolume)
{
    if (hwo != NULL && find_device(hwo, 0) == NULL)
        return MMSYSERR_INVALHANDLE;
    output_volume = dwVolume;
    return MMSYSERR_NOERROR;
}

MMRESULT waveOutGetVolume(HWAVEOUT hwo, DWORD *pdwVolume)
{
    if (hwo != NULL && find_device(hwo, 0) == NULL)
        return MMSYSERR_INVALHANDLE;
    if (pdwVolume == NULL)
        return MMSYSERR_INVALPARAM;
    *pdwVolume = output_volume;
    return MMSYSERR_NOERROR;
}

/* ---- winmm.dll: waveIn ---- */

UINT waveInGetNumDevs(void) { return 1; }

MMRESULT waveInOpen(HWAVEIN *phwi, UINT uDeviceID, const WAVEFORMATEX *pwfx, DWORD_PTR dwCallback,
                    DWORD_PTR dwInstance, DWORD fdwOpen)
{
    return open_device(phwi, uDeviceID, pwfx, dwCallback, dwInstance, fdwOpen, 1);
}

MMRESULT waveInPrepareHeader(HWAVEIN hwi, WAVEHDR *pwh, UINT cbwh)
{
    return prepare(find_device(hwi, 1), pwh, cbwh);
}

MMRESULT waveInUnprepareHeader(HWAVEIN hwi, WAVEHDR *pwh, UINT cbwh)
{
    return unprepare(find_device(hwi, 1), pwh, cbwh);
}

MMRESULT waveInAddBuffer(HWAVEIN hwi, WAVEHDR *pwh, UINT cbwh)
{
    return enqueue(find_device(hwi, 1), pwh, cbwh);
}

MMRESULT waveInStart(HWAVEIN hwi)
{
    struct wave_device *d = find_device(hwi, 1);
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    set_running(d, 1);
    return MMSYSERR_NOERROR;
}

/* Stops recording; the buffer being filled is returned with what it holds, the rest stay queued
 * and are filled from the position where recording goes on. */
MMRESULT waveInStop(HWAVEIN hwi)
{
    struct wave_device *d = find_device(hwi, 1);
    WAVEHDR *h = NULL;
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&d->lock);
    if (d->running) {
        rebase(d);
        d->running = 0;
        if (d->head != NULL && d->base > d->head->reserved - d->head->dwBufferLength) {
            DWORD recorded = (DWORD)(d->base - (d->head->reserved - d->head->dwBufferLength));
            uint64_t end = d->base;
            WAVEHDR *q;
            h = complete_head(d, recorded - recorded % d->format.nBlockAlign);
            for (q = d->head; q != NULL; q = q->lpNext)
                q->reserved = end += q->dwBufferLength;
        }
    }
    pthread_mutex_unlock(&d->lock);
    if (h != NULL)
        notify(d, WIM_DATA, (DWORD_PTR)h);
    return MMSYSERR_NOERROR;
}

/* Stops recording, returns all pending buffers and sets the position to zero. */
MMRESULT waveInReset(HWAVEIN hwi)
{
    struct wave_device *d = find_device(hwi, 1);
    WAVEHDR *done;
    if (d == NULL)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&d->lock);
    done = detach_all(d, position(d, now_ns()));
    d->running = 0;
    d->base = 0;
    d->t0 = now_ns();
    pthread_mutex_unlock(&d->lock);
    deliver(d, done);
    return MMSYSERR_NOERROR;
}

MMRESULT waveInClose(HWAVEIN hwi)
{
    struct wave_device *d = find_device(hwi, 1);
    return d == NULL ? MMSYSERR_INVALHANDLE : close_device(d);
}

MMRESULT waveInGetPosition(HWAVEIN hwi, MMTIME *pmmt, UINT cbmmt)
{
    return get_position(find_device(hwi, 1), pmmt, cbmmt);
}
