/* Stand-in for Windows winmm.dll: the timer period, one MIDI-in device read from VSYNTH_MIDI_IN and one MIDI-out device written to VSYNTH_MIDI_OUT. */
#include <errno.h>
#include <fcntl.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

typedef uint32_t MMRESULT;
typedef uint32_t UINT;
typedef uintptr_t DWORD_PTR;
typedef void (*MIDICALLBACK)(void *handle, UINT msg, DWORD_PTR instance, DWORD_PTR param1, DWORD_PTR param2);

#define MMSYSERR_NOERROR 0
#define MMSYSERR_ERROR 1
#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_ALLOCATED 4
#define MMSYSERR_INVALHANDLE 5
#define MMSYSERR_NOMEM 7
#define MMSYSERR_BADERRNUM 9
#define MMSYSERR_INVALFLAG 10
#define MMSYSERR_INVALPARAM 11
#define TIMERR_NOCANDO 97

#define MIDI_MAPPER 0xFFFFFFFFu
#define CALLBACK_TYPEMASK 0x00070000u
#define CALLBACK_NULL 0x00000000u
#define CALLBACK_FUNCTION 0x00030000u
#define MIM_OPEN 0x3C1
#define MIM_CLOSE 0x3C2
#define MIM_DATA 0x3C3
#define MOM_OPEN 0x3C7
#define MOM_CLOSE 0x3C8

/* ---------------------------------------------------------------- timer */

static pthread_mutex_t timer_lock = PTHREAD_MUTEX_INITIALIZER;
static unsigned timer_periods[17]; /* open requests per period 1..16 ms; longer ones in [0] */

static unsigned *timer_slot(UINT period)
{
    return period <= 16 ? &timer_periods[period] : &timer_periods[0];
}

/* The kernel's timers are fine-grained already: the requests are only counted. */
MMRESULT timeBeginPeriod(UINT period)
{
    if (period < 1 || period > 1000000)
        return TIMERR_NOCANDO;
    pthread_mutex_lock(&timer_lock);
    (*timer_slot(period))++;
    pthread_mutex_unlock(&timer_lock);
    return MMSYSERR_NOERROR;
}

MMRESULT timeEndPeriod(UINT period)
{
    MMRESULT result = TIMERR_NOCANDO;
    if (period < 1 || period > 1000000)
        return result;
    pthread_mutex_lock(&timer_lock);
    if (*timer_slot(period) > 0)
    {
        (*timer_slot(period))--;
        result = MMSYSERR_NOERROR;
    }
    pthread_mutex_unlock(&timer_lock);
    return result;
}

/* ---------------------------------------------------------------- shared */

/* Fills a MIDIINCAPS or MIDIOUTCAPS of size bytes: the ANSI layout, or the wide one when size
   is large enough for it. */
static MMRESULT fill_caps(void *caps, UINT size, const char *name, int out)
{
    unsigned char buffer[84];
    size_t name_bytes, length, i, at;
    if (caps == NULL)
        return MMSYSERR_INVALPARAM;
    name_bytes = size >= (UINT)(out ? 84 : 76) ? 64 : 32;
    memset(buffer, 0, sizeof buffer);
    *(uint16_t *)(buffer + 0) = 0xFFFF;  /* manufacturer: MM_UNMAPPED */
    *(uint16_t *)(buffer + 2) = 0xFFFF;  /* product: MM_PID_UNMAPPED */
    *(uint32_t *)(buffer + 4) = 0x0100;  /* driver version 1.0 */
    length = strlen(name);
    for (i = 0; i < length && i < 31; i++)
    {
        if (name_bytes == 64)
            *(uint16_t *)(buffer + 8 + 2 * i) = (unsigned char)name[i];
        else
            buffer[8 + i] = name[i];
    }
    at = 8 + name_bytes;
    if (out)
    {
        *(uint16_t *)(buffer + at) = 1;          /* MOD_MIDIPORT */
        *(uint16_t *)(buffer + at + 6) = 0xFFFF; /* all 16 channels */
        at += 12;
    }
    else
        at += 4;
    memcpy(caps, buffer, size < at ? size : at);
    return MMSYSERR_NOERROR;
}

static MMRESULT error_text(MMRESULT error, char *text, UINT size)
{
    const char *message;
    switch (error)
    {
    case 0: message = "The command completed successfully."; break;
    case 1: message = "An unspecified error occurred."; break;
    case 2: message = "The device identifier is out of range."; break;
    case 3: message = "The driver is not enabled."; break;
    case 4: message = "The device is already in use."; break;
    case 5: message = "The device handle is not valid."; break;
    case 6: message = "There is no driver installed."; break;
    case 7: message = "There is not enough memory."; break;
    case 8: message = "The function is not supported."; break;
    case 9: message = "The error number is unknown."; break;
    case 10: message = "A flag passed is not valid."; break;
    case 11: message = "A parameter passed is not valid."; break;
    case 64: message = "The header is not prepared."; break;
    case 65: message = "The device is still playing."; break;
    case 67: message = "The device is busy."; break;
    case 68: message = "The MIDI device is not present."; break;
    default: message = NULL; break;
    }
    if (text == NULL || size == 0)
        return MMSYSERR_INVALPARAM;
    if (message == NULL)
    {
        text[0] = 0;
        return MMSYSERR_BADERRNUM;
    }
    snprintf(text, size, "%s", message);
    return MMSYSERR_NOERROR;
}

static MMRESULT check_callback(DWORD_PTR callback, UINT flags)
{
    UINT type = flags & CALLBACK_TYPEMASK;
    if (type == CALLBACK_NULL)
        return MMSYSERR_NOERROR;
    if (type == CALLBACK_FUNCTION && callback != 0)
        return MMSYSERR_NOERROR;
    return MMSYSERR_INVALFLAG;
}

/* ---------------------------------------------------------------- MIDI in */

/* The one MIDI-in device. Its thread reads the file or FIFO named by VSYNTH_MIDI_IN while the
   device is started: one message a line, hex bytes such as "90 3C 64", each handed to the
   callback as MIM_DATA with the time in ms since midiInStart. At the end of a regular file it
   waits for more lines; at the end of a FIFO it waits for the next writer. */
struct midi_in
{
    pthread_t thread;
    pthread_mutex_t lock;
    pthread_cond_t changed;
    int started;
    int closing;
    struct timespec start_time;
    MIDICALLBACK callback;
    void *handle;
    DWORD_PTR instance;
    char *path;
    int fd;
    char line[256];
    size_t line_length;
};

static pthread_mutex_t midi_in_open_lock = PTHREAD_MUTEX_INITIALIZER;
static struct midi_in *midi_in_device;

static void midi_in_notify(struct midi_in *device, UINT msg, DWORD_PTR param1, DWORD_PTR param2)
{
    if (device->callback != NULL)
        device->callback(device, msg, device->instance, param1, param2);
}

struct midi_in_data
{
    struct midi_in *device;
    DWORD_PTR message, stamp;
};

static void *midi_in_call(void *argument)
{
    struct midi_in_data *data = argument;
    midi_in_notify(data->device, MIM_DATA, data->message, data->stamp);
    return NULL;
}

static void midi_in_deliver(struct midi_in *device)
{
    struct midi_in_data data;
    pthread_t caller;
    char *at = device->line, *end;
    DWORD_PTR message = 0, stamp;
    int count = 0;
    struct timespec now;
    device->line[device->line_length] = 0;
    device->line_length = 0;
    while (count < 3)
    {
        unsigned long value = strtoul(at, &end, 16);
        if (end == at || value > 0xFF)
            break;
        message |= (DWORD_PTR)value << (8 * count++);
        at = end;
    }
    if (count == 0)
        return;
    pthread_mutex_lock(&device->lock);
    if (!device->started)
    {
        pthread_mutex_unlock(&device->lock);
        return;
    }
    clock_gettime(CLOCK_MONOTONIC, &now);
    stamp = (DWORD_PTR)((now.tv_sec - device->start_time.tv_sec) * 1000 + (now.tv_nsec - device->start_time.tv_nsec) / 1000000);
    pthread_mutex_unlock(&device->lock);
    /* As a driver's callback thread, the thread that calls the program ends after each message:
       a thread that has called into Mono keeps the process running until the thread ends. */
    data.device = device;
    data.message = message;
    data.stamp = stamp;
    if (pthread_create(&caller, NULL, midi_in_call, &data) == 0)
        pthread_join(caller, NULL);
}

static void sleep_ms(long ms)
{
    struct timespec pause = { 0, ms * 1000000L };
    nanosleep(&pause, NULL);
}

static void *midi_in_read(void *argument)
{
    struct midi_in *device = argument;
    struct stat info;
    pthread_mutex_lock(&device->lock);
    for (;;)
    {
        struct pollfd ready;
        ssize_t n;
        while (!device->started && !device->closing)
            pthread_cond_wait(&device->changed, &device->lock);
        if (device->closing)
            break;
        pthread_mutex_unlock(&device->lock);
        if (device->fd < 0 && device->path != NULL)
            device->fd = open(device->path, O_RDONLY | O_NONBLOCK);
        if (device->fd < 0)
        {
            /* no file named, or not there yet */
            sleep_ms(20);
            pthread_mutex_lock(&device->lock);
            continue;
        }
        ready.fd = device->fd;
        ready.events = POLLIN;
        if (poll(&ready, 1, 20) > 0)
        {
            n = read(device->fd, device->line + device->line_length, sizeof device->line - 1 - device->line_length);
            if (n > 0)
            {
                size_t i, begin = device->line_length;
                device->line_length += (size_t)n;
                for (i = begin; i < device->line_length; i++)
                {
                    if (device->line[i] == '\n')
                    {
                        size_t rest = device->line_length - i - 1;
                        device->line_length = i;
                        midi_in_deliver(device);
                        memmove(device->line, device->line + i + 1, rest);
                        device->line_length = rest;
                        i = (size_t)-1;
                    }
                }
                if (device->line_length == sizeof device->line - 1)
                    device->line_length = 0; /* a line too long for a message */
            }
            else if (n == 0 || (n < 0 && errno != EAGAIN && errno != EINTR))
            {
                /* end of the data so far: a last line without its newline counts */
                if (device->line_length > 0)
                    midi_in_deliver(device);
                if (fstat(device->fd, &info) == 0 && S_ISFIFO(info.st_mode))
                {
                    close(device->fd);
                    device->fd = -1;
                }
                else
                    sleep_ms(20);
            }
        }
        pthread_mutex_lock(&device->lock);
    }
    pthread_mutex_unlock(&device->lock);
    return NULL;
}

UINT midiInGetNumDevs(void)
{
    return 1;
}

MMRESULT midiInGetDevCaps(UINT id, void *caps, UINT size)
{
    if (id != 0)
        return MMSYSERR_BADDEVICEID;
    return fill_caps(caps, size, "VSynth MIDI In", 0);
}

MMRESULT midiInOpen(void **handle, UINT id, DWORD_PTR callback, DWORD_PTR instance, UINT flags)
{
    struct midi_in *device;
    const char *path = getenv("VSYNTH_MIDI_IN");
    MMRESULT result;
    if (handle == NULL)
        return MMSYSERR_INVALPARAM;
    if (id != 0)
        return MMSYSERR_BADDEVICEID;
    if ((result = check_callback(callback, flags)) != MMSYSERR_NOERROR)
        return result;
    pthread_mutex_lock(&midi_in_open_lock);
    if (midi_in_device != NULL)
    {
        pthread_mutex_unlock(&midi_in_open_lock);
        return MMSYSERR_ALLOCATED;
    }
    device = calloc(1, sizeof *device);
    if (device == NULL)
    {
        pthread_mutex_unlock(&midi_in_open_lock);
        return MMSYSERR_NOMEM;
    }
    pthread_mutex_init(&device->lock, NULL);
    pthread_cond_init(&device->changed, NULL);
    device->callback = (flags & CALLBACK_TYPEMASK) == CALLBACK_FUNCTION ? (MIDICALLBACK)callback : NULL;
    device->instance = instance;
    device->path = path != NULL && path[0] != 0 ? strdup(path) : NULL;
    device->fd = -1;
    if (pthread_create(&device->thread, NULL, midi_in_read, device) != 0)
    {
        free(device->path);
        free(device);
        pthread_mutex_unlock(&midi_in_open_lock);
        return MMSYSERR_NOMEM;
    }
    midi_in_device = device;
    pthread_mutex_unlock(&midi_in_open_lock);
    *handle = device;
    midi_in_notify(device, MIM_OPEN, 0, 0);
    return MMSYSERR_NOERROR;
}

static struct midi_in *midi_in_find(void *handle)
{
    struct midi_in *device;
    pthread_mutex_lock(&midi_in_open_lock);
    device = handle != NULL && handle == midi_in_device ? midi_in_device : NULL;
    pthread_mutex_unlock(&midi_in_open_lock);
    return device;
}

static MMRESULT midi_in_set_started(void *handle, int started)
{
    struct midi_in *device = midi_in_find(handle);
    if (device == NULL)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&device->lock);
    if (started && !device->started)
        clock_gettime(CLOCK_MONOTONIC, &device->start_time);
    device->started = started;
    pthread_cond_signal(&device->changed);
    pthread_mutex_unlock(&device->lock);
    return MMSYSERR_NOERROR;
}

MMRESULT midiInStart(void *handle)
{
    return midi_in_set_started(handle, 1);
}

MMRESULT midiInStop(void *handle)
{
    return midi_in_set_started(handle, 0);
}

/* No input buffers are ever added, so there are none to return. */
MMRESULT midiInReset(void *handle)
{
    return midi_in_set_started(handle, 0);
}

MMRESULT midiInClose(void *handle)
{
    struct midi_in *device;
    pthread_mutex_lock(&midi_in_open_lock);
    device = handle != NULL && handle == midi_in_device ? midi_in_device : NULL;
    midi_in_device = NULL;
    pthread_mutex_unlock(&midi_in_open_lock);
    if (device == NULL)
        return MMSYSERR_INVALHANDLE;
    pthread_mutex_lock(&device->lock);
    device->closing = 1;
    device->started = 0;
    pthread_cond_signal(&device->changed);
    pthread_mutex_unlock(&device->lock);
    pthread_join(device->thread, NULL);
    midi_in_notify(device, MIM_CLOSE, 0, 0);
    if (device->fd >= 0)
        close(device->fd);
    free(device->path);
    free(device);
    return MMSYSERR_NOERROR;
}

MMRESULT midiInGetErrorText(MMRESULT error, char *text, UINT size)
{
    return error_text(error, text, size);
}

/* ---------------------------------------------------------------- MIDI out */

/* The one MIDI-out device (also as MIDI_MAPPER); each open handle appends the short messages
   sent to it, as hex bytes on a line, to the file named by VSYNTH_MIDI_OUT. */
#define MIDI_OUT_MAGIC 0x4D4F5554u

struct midi_out
{
    uint32_t magic;
    MIDICALLBACK callback;
    DWORD_PTR instance;
    int fd;
};

UINT midiOutGetNumDevs(void)
{
    return 1;
}

MMRESULT midiOutGetDevCaps(UINT id, void *caps, UINT size)
{
    if (id != 0 && id != MIDI_MAPPER)
        return MMSYSERR_BADDEVICEID;
    return fill_caps(caps, size, "VSynth MIDI Out", 1);
}

MMRESULT midiOutOpen(void **handle, UINT id, DWORD_PTR callback, DWORD_PTR instance, UINT flags)
{
    struct midi_out *device;
    const char *path = getenv("VSYNTH_MIDI_OUT");
    MMRESULT result;
    if (handle == NULL)
        return MMSYSERR_INVALPARAM;
    if (id != 0 && id != MIDI_MAPPER)
        return MMSYSERR_BADDEVICEID;
    if ((result = check_callback(callback, flags)) != MMSYSERR_NOERROR)
        return result;
    device = calloc(1, sizeof *device);
    if (device == NULL)
        return MMSYSERR_NOMEM;
    device->fd = -1;
    if (path != NULL && path[0] != 0)
    {
        device->fd = open(path, O_WRONLY | O_APPEND | O_CREAT, 0644);
        if (device->fd < 0)
        {
            free(device);
            return MMSYSERR_ERROR;
        }
    }
    device->magic = MIDI_OUT_MAGIC;
    device->callback = (flags & CALLBACK_TYPEMASK) == CALLBACK_FUNCTION ? (MIDICALLBACK)callback : NULL;
    device->instance = instance;
    *handle = device;
    if (device->callback != NULL)
        device->callback(device, MOM_OPEN, device->instance, 0, 0);
    return MMSYSERR_NOERROR;
}

static struct midi_out *midi_out_find(void *handle)
{
    struct midi_out *device = handle;
    return device != NULL && device->magic == MIDI_OUT_MAGIC ? device : NULL;
}

/* Data bytes that follow a status byte. */
static int midi_data_bytes(unsigned status)
{
    if (status < 0xC0 || (status >= 0xE0 && status < 0xF0) || status == 0xF2)
        return 2;
    if (status < 0xE0 || status == 0xF1 || status == 0xF3)
        return 1;
    return 0;
}

MMRESULT midiOutShortMsg(void *handle, UINT message)
{
    struct midi_out *device = midi_out_find(handle);
    char line[16];
    int length;
    unsigned status = message & 0xFF;
    if (device == NULL)
        return MMSYSERR_INVALHANDLE;
    if (status < 0x80)
        return MMSYSERR_INVALPARAM;
    switch (midi_data_bytes(status))
    {
    case 2: length = snprintf(line, sizeof line, "%02X %02X %02X\n", status, (message >> 8) & 0xFF, (message >> 16) & 0xFF); break;
    case 1: length = snprintf(line, sizeof line, "%02X %02X\n", status, (message >> 8) & 0xFF); break;
    default: length = snprintf(line, sizeof line, "%02X\n", status); break;
    }
    if (device->fd >= 0 && write(device->fd, line, (size_t)length) != length)
        return MMSYSERR_ERROR;
    return MMSYSERR_NOERROR;
}

MMRESULT midiOutClose(void *handle)
{
    struct midi_out *device = midi_out_find(handle);
    if (device == NULL)
        return MMSYSERR_INVALHANDLE;
    device->magic = 0;
    if (device->callback != NULL)
        device->callback(device, MOM_CLOSE, device->instance, 0, 0);
    if (device->fd >= 0)
        close(device->fd);
    free(device);
    return MMSYSERR_NOERROR;
}

MMRESULT midiOutGetErrorText(MMRESULT error, char *text, UINT size)
{
    return error_text(error, text, size);
}
