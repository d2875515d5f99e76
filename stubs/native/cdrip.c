/*
 * Stand-in for CDRip.dll, the CD ripper that 007 ExtractionTool calls (its RIP_* functions, only
 * those the tool calls). This machine has no CD drive, so the library offers one drive, D:, that
 * holds one audio disc: its tracks are the WAV files (*.wav, in file name order) of the folder that
 * the setting CDRIP_DISC names (default: the folder AudioCD in the home folder). A track is an
 * audio track when its file holds CD audio (PCM, 44100 Hz, 16 bits, stereo); any other WAV is a
 * data track. With the folder missing or holding no track the drive has no disc (not ready); with
 * CDRIP_DISC set to "none" the machine has no CD drive.
 * Extracting reads the tracks' audio in CD sectors (2352 bytes, 1/75 s) into one WAV file, and
 * reports to the callbacks the caller set (track, percent of that track) and (track, percent of
 * the whole extraction) until the drive is closed; the whole extraction reaches 100 once the file
 * is complete. It runs on the calling thread, so RIP_IsDone is true again when the call returns;
 * RIP_StopExtractTrack (from another thread) ends it early. Under Mono, CharSet.Auto is ANSI:
 * strings are UTF-8 and a drive letter crosses as one byte.
 */
#include <dirent.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef int32_t BOOL;
typedef void (*PROGRESS_CALLBACK)(int track, int percent);

#define DRIVE_LETTER 'D'
#define MAX_TRACKS 99
#define SECTOR_BYTES 2352
#define CD_BYTES_PER_SECOND 176400

struct track {
    char *path;
    long data_offset;
    long data_bytes;
    int audio;
};

static struct track tracks[MAX_TRACKS];
static int track_count;
static int opened, locked;
static volatile int running, stop_requested;
static PROGRESS_CALLBACK progress_callback, track_progress_callback;

/* The disc's folder; NULL when there is no CD drive. */
static const char *disc_folder(void)
{
    static char folder[4096];
    const char *setting = getenv("CDRIP_DISC");
    if (setting == NULL) {
        const char *home = getenv("HOME");
        snprintf(folder, sizeof folder, "%s/AudioCD", home ? home : "");
        return folder;
    }
    return strcmp(setting, "none") ? setting : NULL;
}

static int is_drive(unsigned int drive)
{
    return disc_folder() != NULL && ((drive & 0xFF) == DRIVE_LETTER || (drive & 0xFF) == DRIVE_LETTER + 32);
}

static uint32_t le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint16_t le16(const unsigned char *p) { return p[0] | p[1] << 8; }

/* Finds the audio of a WAV file; false when the file is no WAV. */
static int read_wav(struct track *t)
{
    unsigned char head[12], chunk[8], fmt[16];
    int have_fmt = 0;
    FILE *f = fopen(t->path, "rb");
    if (f == NULL)
        return 0;
    if (fread(head, 1, 12, f) != 12 || memcmp(head, "RIFF", 4) || memcmp(head + 8, "WAVE", 4)) {
        fclose(f);
        return 0;
    }
    t->audio = 0;
    while (fread(chunk, 1, 8, f) == 8) {
        long size = le32(chunk + 4);
        if (!memcmp(chunk, "fmt ", 4) && size >= 16 && fread(fmt, 1, 16, f) == 16) {
            have_fmt = 1;
            t->audio = le16(fmt) == 1 && le16(fmt + 2) == 2 && le32(fmt + 4) == 44100 && le16(fmt + 14) == 16;
            size -= 16;
        } else if (!memcmp(chunk, "data", 4)) {
            long end;
            t->data_offset = ftell(f);
            fseek(f, 0, SEEK_END);
            end = ftell(f);
            t->data_bytes = size < end - t->data_offset ? size : end - t->data_offset;
            t->data_bytes -= t->data_bytes % 4;
            fclose(f);
            return have_fmt;
        }
        fseek(f, size + (size & 1), SEEK_CUR);
    }
    fclose(f);
    return 0;
}

static int by_name(const void *a, const void *b)
{
    return strcmp(((const struct track *)a)->path, ((const struct track *)b)->path);
}

static void forget_disc(void)
{
    for (int i = 0; i < track_count; i++)
        free(tracks[i].path);
    track_count = 0;
}

/* Reads the disc's table of contents: the tracks in the folder. */
static int read_disc(void)
{
    const char *folder = disc_folder();
    DIR *dir = folder ? opendir(folder) : NULL;
    struct dirent *entry;
    forget_disc();
    if (dir == NULL)
        return 0;
    while ((entry = readdir(dir)) != NULL && track_count < MAX_TRACKS) {
        size_t length = strlen(entry->d_name);
        struct track *t = &tracks[track_count];
        if (length < 5 || strcasecmp(entry->d_name + length - 4, ".wav"))
            continue;
        t->path = malloc(strlen(folder) + length + 2);
        sprintf(t->path, "%s/%s", folder, entry->d_name);
        if (read_wav(t))
            track_count++;
        else
            free(t->path);
    }
    closedir(dir);
    qsort(tracks, track_count, sizeof tracks[0], by_name);
    return track_count;
}

int RIP_GetCDDriveCount(void)
{
    return disc_folder() != NULL;
}

unsigned int RIP_GetCDDriveLetter(int drive)
{
    return drive == 0 && RIP_GetCDDriveCount() ? DRIVE_LETTER : 0;
}

BOOL RIP_IsCDReady(unsigned int drive)
{
    int ready;
    if (!is_drive(drive))
        return 0;
    if (opened)
        return track_count > 0;
    ready = read_disc() > 0;
    forget_disc();
    return ready;
}

BOOL RIP_Open(unsigned int drive)
{
    if (!is_drive(drive))
        return 0;
    opened = 1;
    read_disc();
    return 1;
}

/* Closing the drive ends its session: the callbacks set since go too. */
void RIP_Close(void)
{
    opened = locked = 0;
    progress_callback = track_progress_callback = NULL;
    forget_disc();
}

BOOL RIP_LockCD(void) { return opened ? (locked = 1) : 0; }
BOOL RIP_UnlockCD(void) { return opened ? !(locked = 0) : 0; }

int RIP_GetTrackCount(void)
{
    return opened ? track_count : 0;
}

BOOL RIP_IsAudioTrack(int track)
{
    return opened && track >= 0 && track < track_count && tracks[track].audio;
}

/* The track's length in whole seconds (rounded). */
int RIP_GetTrackTime(int track)
{
    if (!opened || track < 0 || track >= track_count)
        return 0;
    return (int)((tracks[track].data_bytes + CD_BYTES_PER_SECOND / 2) / CD_BYTES_PER_SECOND);
}

void RIP_SetProgressCallBack(PROGRESS_CALLBACK callback) { progress_callback = callback; }
void RIP_SetTrackProgressCallBack(PROGRESS_CALLBACK callback) { track_progress_callback = callback; }
void RIP_StopExtractTrack(void) { stop_requested = 1; }
BOOL RIP_IsDone(void) { return !running; }

static void put32(unsigned char *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

/* The canonical 44-byte header of CD audio holding data_bytes of samples. */
static void wav_header(unsigned char *h, uint32_t data_bytes)
{
    memcpy(h, "RIFF\0\0\0\0WAVEfmt \x10\0\0\0\x01\0\x02\0\0\0\0\0\0\0\0\0\x04\0\x10\0data", 40);
    put32(h + 4, data_bytes + 36);
    put32(h + 24, 44100);
    put32(h + 28, CD_BYTES_PER_SECOND);
    put32(h + 40, data_bytes);
}

/* Rips the tracks, in the order given, into one WAV file; 0 on success, -1 on failure. */
static int extract(const int *list, int n, const char *file)
{
    unsigned char header[44], sector[SECTOR_BYTES];
    long total = 0, done = 0;
    int result = 0, total_percent = -1;
    FILE *out;

    for (int i = 0; i < n; i++) {
        if (!RIP_IsAudioTrack(list[i]))
            return -1;
        total += tracks[list[i]].data_bytes;
    }
    if (n <= 0 || file == NULL || (out = fopen(file, "wb")) == NULL)
        return -1;
    running = 1;
    stop_requested = 0;
    wav_header(header, 0);
    fwrite(header, 1, sizeof header, out);
    for (int i = 0; i < n && result == 0; i++) {
        struct track *t = &tracks[list[i]];
        long left = t->data_bytes;
        int track_percent = -1;
        FILE *in = fopen(t->path, "rb");
        if (in == NULL || fseek(in, t->data_offset, SEEK_SET)) {
            result = -1;
            break;
        }
        while (left > 0) {
            size_t count = left < SECTOR_BYTES ? (size_t)left : SECTOR_BYTES;
            int percent;
            if (stop_requested || fread(sector, 1, count, in) != count || fwrite(sector, 1, count, out) != count) {
                result = -1;
                break;
            }
            left -= count;
            done += count;
            percent = (int)((t->data_bytes - left) * 100 / t->data_bytes);
            if (percent != track_percent && track_progress_callback)
                track_progress_callback(list[i], track_percent = percent);
            /* The whole extraction reports 100 only once the file is complete. */
            percent = (int)(done * 100 / total);
            if (percent > 99)
                percent = 99;
            if (percent != total_percent && progress_callback)
                progress_callback(list[i], total_percent = percent);
        }
        fclose(in);
    }
    wav_header(header, (uint32_t)done);
    fseek(out, 0, SEEK_SET);
    fwrite(header, 1, sizeof header, out);
    if (fclose(out))
        result = -1;
    running = 0;
    if (result == 0 && progress_callback)
        progress_callback(list[n - 1], 100);
    return result;
}

int RIP_ExtractTrack(int track, const char *file)
{
    return extract(&track, 1, file);
}

int RIP_ExtractTracks(const int *list, int n, const char *file)
{
    return extract(list, n, file);
}
