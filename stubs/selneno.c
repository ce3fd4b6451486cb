/* Stand-in for the native capture device server of SelneNo, which is not on Linux: two
   devices with two input lines each, the state and settings that ISelneNo sets and reads, and its
   events. It has no input signal, so the file that StopCapture writes is a RIFF/WAVE header for
   16-bit PCM at the set sample rate and channel count with no samples, whatever format and bitrate
   were set. Not the real device. */
#include <stdio.h>
#include <errno.h>
#include "com.h"

static const GUID IID_ISelneNo = {0xC1AB1E47, 0xFCF0, 0x4097, {0xB1, 0xD7, 0x09, 0xB3, 0x27, 0x74, 0x44, 0x05}};
static const GUID IID_ISelneNoEventsSink = {0xC1AB1E47, 0xFCF0, 0x4097, {0xB1, 0xD7, 0x09, 0xB3, 0x27, 0x74, 0x44, 0x03}};
static const char *const devices[] = {"Stand-in device 1", "Stand-in device 2"};
static const char *const lines[] = {"Line In", "Microphone"};
enum { NULL_STATE, PREVIEW, CAPTURE, STOP };

typedef struct {
    Object com;
    int device, line, level, format, bitrate, rate, channels, state;
    char *file;
    FILE *out;
} Capture;

static HRESULT count(void *This, int *n)
{
    *n = 2;
    return S_OK;
}

static HRESULT name(int i, const char *const *names, BSTR *out)
{
    if (i < 0 || i > 1)
        return E_INVALIDARG;
    *out = bstr_new(names[i]);
    return S_OK;
}

static HRESULT device_info(void *This, int i, BSTR *out)
{
    return name(i, devices, out);
}

static HRESULT line_info(void *This, int i, BSTR *out)
{
    return name(i, lines, out);
}

static HRESULT select_device(void *This, int i)
{
    if (i < 0 || i > 1)
        return E_INVALIDARG;
    SELF(Capture, This)->device = i;
    SELF(Capture, This)->line = 0;
    return S_OK;
}

static HRESULT select_line(void *This, int i)
{
    if (i < 0 || i > 1)
        return E_INVALIDARG;
    SELF(Capture, This)->line = i;
    return S_OK;
}

static HRESULT start_preview(void *This)
{
    SELF(Capture, This)->state = PREVIEW;
    return S_OK;
}

static HRESULT stop_preview(void *This)
{
    SELF(Capture, This)->state = STOP;
    return S_OK;
}

static HRESULT get_level(void *This, int *level)
{
    *level = SELF(Capture, This)->level;
    return S_OK;
}

SETTER(Capture, set_level, int, level)
SETTER(Capture, set_format, int, format)
SETTER(Capture, set_bitrate, int, bitrate)
SETTER(Capture, set_rate, int, rate)
SETTER(Capture, set_channels, int, channels)

static HRESULT set_file(void *This, const WCHAR *file)
{
    Capture *c = SELF(Capture, This);
    free(c->file);
    c->file = bstr_utf8(file);
    return S_OK;
}

static HRESULT start_capture(void *This)
{
    Capture *c = SELF(Capture, This);
    char text[4200];
    HRESULT hr = E_INVALIDARG;
    if (!*c->file)
        snprintf(text, sizeof text, "No output file name is set");
    else if (!(c->out = fopen(c->file, "wb"))) {
        hr = E_PATHNOTFOUND;
        snprintf(text, sizeof text, "Cannot create the output file %s: %s", c->file, strerror(errno));
    } else {
        c->state = CAPTURE;
        FIRE(c->com.cp, 0, void (*)(void *));
        return S_OK;
    }
    BSTR b = bstr_new(text);
    FIRE(c->com.cp, 2, void (*)(void *, HRESULT, BSTR), hr, b);
    bstr_free(b);
    return hr;
}

static void put(FILE *f, uint32_t v, int bytes)
{
    for (int i = 0; i < bytes; i++)
        fputc(v >> (8 * i) & 0xFF, f);
}

static HRESULT stop_capture(void *This)
{
    Capture *c = SELF(Capture, This);
    if (c->out) {
        fwrite("RIFF", 1, 4, c->out);
        put(c->out, 36, 4);
        fwrite("WAVEfmt ", 1, 8, c->out);
        put(c->out, 16, 4);
        put(c->out, 1, 2);
        put(c->out, c->channels, 2);
        put(c->out, c->rate, 4);
        put(c->out, c->rate * c->channels * 2, 4);
        put(c->out, c->channels * 2, 2);
        put(c->out, 16, 2);
        fwrite("data", 1, 4, c->out);
        put(c->out, 0, 4);
        fclose(c->out);
        c->out = NULL;
    }
    c->state = STOP;
    FIRE(c->com.cp, 1, void (*)(void *));
    return S_OK;
}

static HRESULT get_state(void *This, int *state)
{
    *state = SELF(Capture, This)->state;
    return S_OK;
}

static const void *const capture_vtbl[] = {
    com_query, com_addref, com_release, count, device_info, select_device, count, line_info, select_line,
    start_preview, stop_preview, get_level, set_level, set_file, set_format, set_bitrate, set_rate,
    set_channels, start_capture, stop_capture, get_state};

static void capture_free(Object *o)
{
    Capture *c = (Capture *)o;
    if (c->out)
        fclose(c->out);
    free(c->file);
    com_release(&o->cp->com.ifaces[0]);
}

Object *capture_new(void)
{
    Capture *c = calloc(1, sizeof(Capture));
    com_iface(&c->com, 0, &IID_ISelneNo, capture_vtbl);
    com_iface(&c->com, 1, &IID_IConnectionPointContainer, container_vtbl);
    c->com.cp = point_new(&IID_ISelneNoEventsSink);
    c->com.destroy = capture_free;
    c->file = calloc(1, 1);
    c->rate = 44100;
    c->channels = 2;
    return &c->com;
}
