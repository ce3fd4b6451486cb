/* Stand-in for the native media converter server of HDX4MediaConverter, which is not on
   Linux: a plain stand-in that copies each job's source to its target instead of encoding it. It
   keeps jobs and profiles as the plain XML that Get and GetProfile return, and runs the queue on
   the caller's thread, firing the converter's events. Not the real engine. */
#include <stdio.h>
#include "com.h"

static const GUID IID_IHDX4MediaConverter = {0x032513A3, 0x83EE, 0x4420, {0xAE, 0xBC, 0xD4, 0x75, 0x80, 0x90, 0x2F, 0xDD}};
static const GUID IID_IHDX4MediaConverterState = {0x0DD6F308, 0x7187, 0x476B, {0xBC, 0x09, 0xAB, 0xF1, 0x1D, 0x7D, 0xFA, 0xA0}};
static const GUID IID_IHDX4MediaConverterEventSink = {0x0C128224, 0x9259, 0x4CA8, {0xAB, 0x13, 0x57, 0x5E, 0x67, 0x1A, 0xBD, 0xDD}};
static const GUID IID_IHDX4MediaConverterJob = {0x0C0AC99E, 0xCD7E, 0x45F6, {0x81, 0xC1, 0x7B, 0xEE, 0xFE, 0x9B, 0xF8, 0xC1}};
static const GUID IID_IHDX4MediaConverterJobInfo = {0x0C0AC99E, 0xCD7E, 0x45F6, {0x81, 0xC1, 0x7B, 0xEE, 0xFE, 0x9B, 0xF8, 0xC2}};
static const GUID IID_IHDX4MediaConverterSampleProfile = {0x090D0AA2, 0x3608, 0x4406, {0x84, 0x2C, 0xD3, 0xF2, 0xB0, 0xE6, 0x70, 0xC3}};
static const char *const kinds[] = {"", "file", "dvd", "cd"};
static const char *const streams[] = {"video", "audio", "subpicture"};
enum { NO_JOB, FILE_JOB, DVD_JOB, CD_JOB };
enum { UNKNOWN, ENCODING, STOPPED };
#define SEGMENTS 4

static void escape(FILE *f, const char *s)
{
    for (; *s; s++)
        fputs(*s == '&' ? "&amp;" : *s == '<' ? "&lt;" : *s == '>' ? "&gt;" : *s == '"' ? "&quot;" : (char[]){*s, 0}, f);
}

/* The value of attribute name in the tag that starts at tag, or NULL. */
static char *attribute(const char *tag, const char *name)
{
    const char *end = strchr(tag, '>'), *p = tag;
    size_t n = strlen(name);
    while ((p = strstr(p + 1, name)) && p < end)
        if (p[-1] == ' ' && !strncmp(p + n, "=\"", 2)) {
            char *v = malloc(strlen(p)), *o = v;
            for (p += n + 2; *p && *p != '"'; o++)
                if (*p != '&')
                    *o = *p++;
                else {
                    static const char *const names[] = {"&amp;", "&lt;", "&gt;", "&quot;"};
                    int i = 0;
                    while (i < 3 && strncmp(p, names[i], strlen(names[i])))
                        i++;
                    *o = "&<>\""[i];
                    p += strlen(names[i]);
                }
            *o = 0;
            return v;
        }
    return NULL;
}

static double number(const char *tag, const char *name)
{
    char *v = tag ? attribute(tag, name) : NULL;
    double d = v ? strtod(v, NULL) : 0;
    free(v);
    return d;
}

static BSTR take(char *s)
{
    BSTR b = bstr_new(s);
    free(s);
    return b;
}

/* The job: its kind and fields, streams, meta tags and profile. */
typedef struct { int id, direct; } Stream;
typedef struct {
    Object com;
    int kind, number;
    char *target, *source, *profile;
    double start, end;
    Stream *streams[3];
    uint32_t count[3];
    char **meta;
    int metas;
} Job;

static HRESULT create(void *This, int kind, const WCHAR *target, const WCHAR *source, int n, double start, double end)
{
    Job *j = SELF(Job, This);
    free(j->target);
    free(j->source);
    j->kind = kind;
    j->target = bstr_utf8(target);
    j->source = bstr_utf8(source);
    j->number = n;
    j->start = start;
    j->end = end;
    return S_OK;
}

static HRESULT create_file(void *This, const WCHAR *t, const WCHAR *s, double start, double end)
{
    return create(This, FILE_JOB, t, s, 0, start, end);
}

static HRESULT create_dvd(void *This, const WCHAR *t, const WCHAR *s, int title, double start, double end)
{
    return create(This, DVD_JOB, t, s, title, start, end);
}

static HRESULT create_cd(void *This, const WCHAR *t, const WCHAR *s, int track, double start, double end)
{
    return create(This, CD_JOB, t, s, track, start, end);
}

static HRESULT read_job(Job *j, int kind, BSTR *target, BSTR *source, int *n, double *start, double *end)
{
    if (j->kind != kind)
        return E_UNEXPECTED;
    *target = bstr_new(j->target);
    *source = bstr_new(j->source);
    if (n)
        *n = j->number;
    *start = j->start;
    *end = j->end;
    return S_OK;
}

static HRESULT get_file(void *This, BSTR *t, BSTR *s, double *start, double *end)
{
    return read_job(SELF(Job, This), FILE_JOB, t, s, NULL, start, end);
}

static HRESULT get_dvd(void *This, BSTR *t, BSTR *s, int *title, double *start, double *end)
{
    return read_job(SELF(Job, This), DVD_JOB, t, s, title, start, end);
}

static HRESULT get_cd(void *This, BSTR *t, BSTR *s, int *track, double *start, double *end)
{
    return read_job(SELF(Job, This), CD_JOB, t, s, track, start, end);
}

#define STREAM_METHODS(k, add, count_of, info) \
    static HRESULT add(void *This, int id, int direct) \
    { \
        Job *j = SELF(Job, This); \
        j->streams[k] = realloc(j->streams[k], ++j->count[k] * sizeof(Stream)); \
        j->streams[k][j->count[k] - 1] = (Stream){id, direct}; \
        return S_OK; \
    } \
    static HRESULT count_of(void *This, uint32_t *n) \
    { \
        *n = SELF(Job, This)->count[k]; \
        return S_OK; \
    } \
    static HRESULT info(void *This, uint32_t i, int *id, int *direct) \
    { \
        Job *j = SELF(Job, This); \
        if (i >= j->count[k]) \
            return E_INVALIDARG; \
        *id = j->streams[k][i].id; \
        *direct = j->streams[k][i].direct; \
        return S_OK; \
    }
STREAM_METHODS(0, add_video, video_count, video_info)
STREAM_METHODS(1, add_audio, audio_count, audio_info)
STREAM_METHODS(2, add_subpicture, subpicture_count, subpicture_info)

static HRESULT set_profile(void *This, const WCHAR *xml)
{
    Job *j = SELF(Job, This);
    free(j->profile);
    j->profile = bstr_utf8(xml);
    return S_OK;
}

static HRESULT add_meta(void *This, const WCHAR *name, const WCHAR *tag)
{
    Job *j = SELF(Job, This);
    j->meta = realloc(j->meta, (j->metas + 2) * sizeof(char *));
    j->meta[j->metas++] = bstr_utf8(name);
    j->meta[j->metas++] = bstr_utf8(tag);
    return S_OK;
}

static HRESULT clear_meta(void *This)
{
    Job *j = SELF(Job, This);
    while (j->metas)
        free(j->meta[--j->metas]);
    return S_OK;
}

static void job_free(Object *o)
{
    Job *j = (Job *)o;
    clear_meta(&o->ifaces[0]);
    free(j->meta);
    for (int k = 0; k < 3; k++)
        free(j->streams[k]);
    free(j->target);
    free(j->source);
    free(j->profile);
}

static HRESULT clear(void *This)
{
    Object *o = SELF(Object, This);
    job_free(o);
    memset((char *)o + sizeof(Object), 0, sizeof(Job) - sizeof(Object));
    return S_OK;
}

static HRESULT get(void *This, BSTR *out)
{
    Job *j = SELF(Job, This);
    char *xml;
    size_t size;
    FILE *f = open_memstream(&xml, &size);
    fprintf(f, "<job kind=\"%s\" target=\"", kinds[j->kind]);
    escape(f, j->target ? j->target : "");
    fputs("\" source=\"", f);
    escape(f, j->source ? j->source : "");
    fprintf(f, "\" number=\"%d\" start=\"%.15g\" end=\"%.15g\">", j->number, j->start, j->end);
    for (int k = 0; k < 3; k++)
        for (uint32_t i = 0; i < j->count[k]; i++)
            fprintf(f, "<%s id=\"%d\" direct=\"%d\"/>", streams[k], j->streams[k][i].id, j->streams[k][i].direct);
    for (int i = 0; i < j->metas; i += 2) {
        fputs("<meta name=\"", f);
        escape(f, j->meta[i]);
        fputs("\" tag=\"", f);
        escape(f, j->meta[i + 1]);
        fputs("\"/>", f);
    }
    fprintf(f, "%s</job>", j->profile ? j->profile : "");
    fclose(f);
    *out = take(xml);
    return S_OK;
}

static const void *const job_vtbl[] = {
    com_query, com_addref, com_release, create_file, create_dvd, create_cd, add_video, add_audio,
    add_subpicture, set_profile, clear, get, add_meta, clear_meta};
static const void *const job_info_vtbl[] = {
    com_query, com_addref, com_release, get_file, get_dvd, get_cd, video_count, audio_count,
    subpicture_count, video_info, audio_info, subpicture_info};

Object *job_new(void)
{
    Job *j = calloc(1, sizeof(Job));
    com_iface(&j->com, 0, &IID_IHDX4MediaConverterJob, job_vtbl);
    com_iface(&j->com, 1, &IID_IHDX4MediaConverterJobInfo, job_info_vtbl);
    j->com.destroy = job_free;
    return &j->com;
}

/* The sample profile: the options in use and those that ResetOptions returns to. */
typedef struct { int stream, bitrate, stereo, rate; } Audio;
typedef struct {
    int template, quality, width, height, pass, video;
    long long split;
    double rate;
    Audio *audio;
    int audios;
} Options;
typedef struct {
    Object com;
    Options now, base;
} Profile;

static void copy_options(Options *to, const Options *from)
{
    free(to->audio);
    *to = *from;
    to->audio = malloc(from->audios * sizeof(Audio) + 1);
    memcpy(to->audio, from->audio, from->audios * sizeof(Audio));
}

static HRESULT from_xml(void *This, const WCHAR *text)
{
    Profile *p = SELF(Profile, This);
    char *xml = bstr_utf8(text), *tag = strstr(xml, "<profile"), *a = tag;
    Options o = {number(tag, "template"), number(tag, "quality"), number(tag, "width"), number(tag, "height"),
                 number(tag, "pass"), number(tag, "videoBitrate"), number(tag, "splitSize"), number(tag, "frameRate")};
    while (a && (a = strstr(a + 1, "<audio "))) {
        o.audio = realloc(o.audio, ++o.audios * sizeof(Audio));
        o.audio[o.audios - 1] = (Audio){number(a, "stream"), number(a, "bitrate"), number(a, "stereo"), number(a, "sampleRate")};
    }
    free(xml);
    copy_options(&p->now, &o);
    copy_options(&p->base, &o);
    free(o.audio);
    return S_OK;
}

static HRESULT create_profile(void *This, int template)
{
    Options o = {template};
    copy_options(&SELF(Profile, This)->now, &o);
    copy_options(&SELF(Profile, This)->base, &o);
    return S_OK;
}

static HRESULT get_profile(void *This, BSTR *out)
{
    Options *o = &SELF(Profile, This)->now;
    char *xml;
    size_t size;
    FILE *f = open_memstream(&xml, &size);
    fprintf(f, "<profile template=\"%d\" quality=\"%d\" width=\"%d\" height=\"%d\" pass=\"%d\" videoBitrate=\"%d\" splitSize=\"%lld\" frameRate=\"%.15g\">",
            o->template, o->quality, o->width, o->height, o->pass, o->video, o->split, o->rate);
    for (int i = 0; i < o->audios; i++)
        fprintf(f, "<audio stream=\"%d\" bitrate=\"%d\" stereo=\"%d\" sampleRate=\"%d\"/>", o->audio[i].stream, o->audio[i].bitrate, o->audio[i].stereo, o->audio[i].rate);
    fputs("</profile>", f);
    fclose(f);
    *out = take(xml);
    return S_OK;
}

static HRESULT reset_options(void *This)
{
    copy_options(&SELF(Profile, This)->now, &SELF(Profile, This)->base);
    return S_OK;
}

static HRESULT clear_options(void *This)
{
    Options o = {SELF(Profile, This)->now.template};
    copy_options(&SELF(Profile, This)->now, &o);
    return S_OK;
}

SETTER(Profile, set_quality, int, now.quality)
SETTER(Profile, set_pass, int, now.pass)
SETTER(Profile, set_video_bitrate, int, now.video)
SETTER(Profile, set_split_size, long long, now.split)
SETTER(Profile, set_frame_rate, double, now.rate)

static HRESULT set_frame_size(void *This, int width, int height)
{
    SELF(Profile, This)->now.width = width;
    SELF(Profile, This)->now.height = height;
    return S_OK;
}

static Audio *audio(void *This, int stream)
{
    Options *o = &SELF(Profile, This)->now;
    for (int i = 0; i < o->audios; i++)
        if (o->audio[i].stream == stream)
            return &o->audio[i];
    o->audio = realloc(o->audio, ++o->audios * sizeof(Audio));
    o->audio[o->audios - 1] = (Audio){stream};
    return &o->audio[o->audios - 1];
}

static HRESULT set_audio_bitrate(void *This, int stream, int v)
{
    audio(This, stream)->bitrate = v;
    return S_OK;
}

static HRESULT set_stereo(void *This, int stream, int v)
{
    audio(This, stream)->stereo = v;
    return S_OK;
}

static HRESULT set_sample_rate(void *This, int stream, int v)
{
    audio(This, stream)->rate = v;
    return S_OK;
}

static const void *const profile_vtbl[] = {
    com_query, com_addref, com_release, from_xml, create_profile, get_profile, reset_options, clear_options,
    set_quality, set_frame_size, set_pass, set_audio_bitrate, set_stereo, set_sample_rate, set_video_bitrate,
    set_split_size, set_frame_rate};

static void profile_free(Object *o)
{
    free(((Profile *)o)->now.audio);
    free(((Profile *)o)->base.audio);
}

Object *profile_new(void)
{
    Profile *p = calloc(1, sizeof(Profile));
    com_iface(&p->com, 0, &IID_IHDX4MediaConverterSampleProfile, profile_vtbl);
    p->com.destroy = profile_free;
    return &p->com;
}

/* The converter: the queue of jobs, each as the XML that describes it, and the last progress. */
typedef struct {
    Object com;
    char **jobs, *temporary;
    int count, next, state, stop, pause;
    int all, job, pass, number, media, dvd, passes, pass_index;
    long long written, full;
    char *target, *source;
} Converter;

static HRESULT add_xml(Converter *c, char *xml)
{
    char *target = attribute(xml, "target"), *source = attribute(xml, "source");
    HRESULT hr = target && source && *target && *source ? S_OK : E_INVALIDARG;
    free(target);
    free(source);
    if (hr == S_OK) {
        c->jobs = realloc(c->jobs, ++c->count * sizeof(char *));
        c->jobs[c->count - 1] = xml;
    } else
        free(xml);
    return hr;
}

static HRESULT add_job(void *This, void *job)
{
    BSTR xml;
    HRESULT hr = CALL(job, 11, HRESULT (*)(void *, BSTR *), &xml);
    if (hr == S_OK) {
        hr = add_xml(SELF(Converter, This), bstr_utf8(xml));
        bstr_free(xml);
    }
    return hr;
}

static HRESULT add_job_xml(void *This, const WCHAR *xml)
{
    return add_xml(SELF(Converter, This), bstr_utf8(xml));
}

static HRESULT reset(void *This)
{
    Converter *c = SELF(Converter, This);
    while (c->count)
        free(c->jobs[--c->count]);
    c->next = 0;
    c->state = UNKNOWN;
    return S_OK;
}

static HRESULT job_count(void *This, uint32_t *n)
{
    *n = SELF(Converter, This)->count;
    return S_OK;
}

static HRESULT set_temporary(void *This, const WCHAR *dir)
{
    Converter *c = SELF(Converter, This);
    free(c->temporary);
    c->temporary = bstr_utf8(dir);
    return S_OK;
}

static HRESULT get_temporary(void *This, BSTR *dir)
{
    *dir = bstr_new(SELF(Converter, This)->temporary);
    return S_OK;
}

static HRESULT fail(Converter *c, HRESULT hr, const char *what, const char *file)
{
    char *text;
    size_t size;
    FILE *f = open_memstream(&text, &size);
    fprintf(f, "%s %s", what, file);
    fclose(f);
    BSTR b = take(text);
    FIRE(c->com.cp, 2, void (*)(void *, HRESULT, BSTR), hr, b);
    bstr_free(b);
    return hr;
}

static void progress(Converter *c)
{
    BSTR target = bstr_new(c->target), source = bstr_new(c->source);
    FIRE(c->com.cp, 3, void (*)(void *, int, int, int, int, int, long long, long long, BSTR, BSTR, int, int, int, int),
         c->all, c->job, c->pass, c->number, c->count, c->written, c->full, target, source, c->media, c->dvd, c->pass_index, c->passes);
    bstr_free(target);
    bstr_free(source);
}

/* Copies job index's source to its target once a pass, in SEGMENTS segments each. */
static HRESULT convert(Converter *c, int index)
{
    char *xml = c->jobs[index], *kind = attribute(xml, "kind"), *profile = strstr(xml, "<profile");
    int pass = number(profile, "pass");
    free(c->target);
    free(c->source);
    c->target = attribute(xml, "target");
    c->source = attribute(xml, "source");
    c->media = kind && !strcmp(kind, "file");
    c->dvd = kind && !strcmp(kind, "dvd");
    free(kind);
    c->number = index + 1;
    c->passes = pass == 2 ? 2 : pass == 3 ? 3 : 1;
    FILE *in = fopen(c->source, "rb"), *out;
    if (!in)
        return fail(c, E_FILENOTFOUND, "Cannot open the source file", c->source);
    fseek(in, 0, SEEK_END);
    c->full = ftell(in);
    for (c->pass_index = 1; c->pass_index <= c->passes && !c->stop; c->pass_index++) {
        if (!(out = fopen(c->target, "wb"))) {
            fclose(in);
            return fail(c, E_PATHNOTFOUND, "Cannot create the target file", c->target);
        }
        rewind(in);
        c->written = 0;
        for (int segment = 1; segment <= SEGMENTS && !c->stop; segment++) {
            char buffer[65536];
            size_t n;
            for (long long end = c->full * segment / SEGMENTS; c->written < end; c->written += n)
                fwrite(buffer, 1, n = fread(buffer, 1, end - c->written < 65536 ? end - c->written : 65536, in), out);
            fflush(out);
            c->pass = c->full ? c->written * 100 / c->full : 100;
            c->job = ((c->pass_index - 1) * 100 + c->pass) / c->passes;
            c->all = (index * 100 + c->job) / c->count;
            progress(c);
        }
        fclose(out);
    }
    c->pass_index--;
    fclose(in);
    return S_OK;
}

static HRESULT run(void *This)
{
    Converter *c = SELF(Converter, This);
    HRESULT hr = S_OK;
    c->stop = c->pause = 0;
    c->state = ENCODING;
    FIRE(c->com.cp, 0, void (*)(void *));
    while (hr == S_OK && !c->stop && !c->pause && c->next < c->count)
        if ((hr = convert(c, c->next)) == S_OK && !c->stop)
            c->next++;
    if (c->stop || !c->pause || hr != S_OK || c->next == c->count)
        c->next = 0;
    c->state = STOPPED;
    FIRE(c->com.cp, 1, void (*)(void *, HRESULT), hr);
    return S_OK;
}

static HRESULT stop(void *This)
{
    SELF(Converter, This)->stop = 1;
    return S_OK;
}

static HRESULT pause_run(void *This)
{
    SELF(Converter, This)->pause = 1;
    return S_OK;
}

static HRESULT get_state(void *This, int *state)
{
    *state = SELF(Converter, This)->state;
    return S_OK;
}

static HRESULT get_progress(void *This, int *all, int *job, int *pass, int *number, int *count, long long *written,
                            long long *full, BSTR *target, BSTR *source, int *media, int *dvd, int *pass_index, int *passes)
{
    Converter *c = SELF(Converter, This);
    *all = c->all;
    *job = c->job;
    *pass = c->pass;
    *number = c->number;
    *count = c->count;
    *written = c->written;
    *full = c->full;
    *target = bstr_new(c->target);
    *source = bstr_new(c->source);
    *media = c->media;
    *dvd = c->dvd;
    *pass_index = c->pass_index;
    *passes = c->passes;
    return S_OK;
}

static const void *const converter_vtbl[] = {
    com_query, com_addref, com_release, reset, add_job, add_job_xml, job_count, set_temporary, get_temporary,
    run, stop, pause_run};
static const void *const state_vtbl[] = {com_query, com_addref, com_release, get_state, get_progress};

static void converter_free(Object *o)
{
    Converter *c = (Converter *)o;
    reset(&o->ifaces[0]);
    free(c->jobs);
    free(c->temporary);
    free(c->target);
    free(c->source);
    com_release(&o->cp->com.ifaces[0]);
}

Object *converter_new(void)
{
    Converter *c = calloc(1, sizeof(Converter));
    com_iface(&c->com, 0, &IID_IHDX4MediaConverter, converter_vtbl);
    com_iface(&c->com, 1, &IID_IHDX4MediaConverterState, state_vtbl);
    com_iface(&c->com, 2, &IID_IConnectionPointContainer, container_vtbl);
    c->com.cp = point_new(&IID_IHDX4MediaConverterEventSink);
    c->com.destroy = converter_free;
    c->temporary = calloc(1, 1);
    c->target = calloc(1, 1);
    c->source = calloc(1, 1);
    return &c->com;
}
