/* Stand-in for Windows' COM runtime: CoCreateInstance, which Mono calls from ole32.dll (found as
   libole32.so on LD_LIBRARY_PATH) to create a ComImport class, IUnknown for the stand-in objects,
   the connection point of both stand-in servers, and Mono's BSTRs on Linux. Not the real ole32. */
#include "com.h"

static const GUID IID_IUnknown = {0x00000000, 0x0000, 0x0000, {0xC0, 0, 0, 0, 0, 0, 0, 0x46}};
const GUID IID_IConnectionPointContainer = {0xB196B284, 0xBAB4, 0x101A, {0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};
static const GUID IID_IConnectionPoint = {0xB196B286, 0xBAB4, 0x101A, {0xB6, 0x9C, 0x00, 0xAA, 0x00, 0x34, 0x1D, 0x07}};

Object *capture_new(void);
Object *converter_new(void);
Object *job_new(void);
Object *profile_new(void);

static const struct { GUID clsid; Object *(*create)(void); } classes[] = {
    {{0xC1AB1E47, 0xFCF0, 0x4097, {0xB1, 0xD7, 0x09, 0xB3, 0x27, 0x74, 0x44, 0x06}}, capture_new},
    {{0x032513A3, 0x83EE, 0x4420, {0xAE, 0xBC, 0xD4, 0x75, 0x80, 0x90, 0x2F, 0xDE}}, converter_new},
    {{0x0C0AC99E, 0xCD7E, 0x45F6, {0x81, 0xC1, 0x7B, 0xEE, 0xFE, 0x9B, 0xF8, 0xC0}}, job_new},
    {{0x090D0AA2, 0x3608, 0x4406, {0x84, 0x2C, 0xD3, 0xF2, 0xB0, 0xE6, 0x70, 0xC4}}, profile_new},
};

HRESULT CoCreateInstance(const GUID *clsid, void *outer, uint32_t context, const GUID *iid, void **object)
{
    for (size_t i = 0; i < sizeof classes / sizeof classes[0]; i++)
        if (!memcmp(clsid, &classes[i].clsid, sizeof(GUID))) {
            Object *o = classes[i].create();
            HRESULT hr = com_query(&o->ifaces[0], iid, object);
            com_release(&o->ifaces[0]);
            return hr;
        }
    *object = NULL;
    return REGDB_E_CLASSNOTREG;
}

HRESULT com_query(void *This, const GUID *iid, void **out)
{
    Object *o = SELF(Object, This);
    for (int i = 0; i < 3; i++)
        if (o->iids[i] && (!memcmp(iid, o->iids[i], sizeof(GUID)) || (i == 0 && !memcmp(iid, &IID_IUnknown, sizeof(GUID))))) {
            *out = &o->ifaces[i];
            o->refs++;
            return S_OK;
        }
    *out = NULL;
    return E_NOINTERFACE;
}

uint32_t com_addref(void *This)
{
    return ++SELF(Object, This)->refs;
}

uint32_t com_release(void *This)
{
    Object *o = SELF(Object, This);
    if (--o->refs)
        return o->refs;
    if (o->destroy)
        o->destroy(o);
    free(o);
    return 0;
}

void com_iface(Object *o, int i, const GUID *iid, const void *const *vtbl)
{
    o->ifaces[i].vtbl = vtbl;
    o->ifaces[i].self = o;
    o->iids[i] = iid;
    if (!o->refs)
        o->refs = 1;
}

static HRESULT not_implemented(void *This)
{
    return E_NOTIMPL;
}

static HRESULT find_point(void *This, const GUID *iid, void **out)
{
    Point *cp = SELF(Object, This)->cp;
    if (memcmp(iid, cp->sink, sizeof(GUID))) {
        *out = NULL;
        return CONNECT_E_NOCONNECTION;
    }
    return com_query(&cp->com.ifaces[0], &IID_IConnectionPoint, out);
}

const void *const container_vtbl[] = {com_query, com_addref, com_release, not_implemented, find_point};

static HRESULT advise(void *This, void *sink, uint32_t *cookie)
{
    Point *cp = SELF(Point, This);
    for (int i = 0; i < MAX_SINKS; i++)
        if (!cp->sinks[i]) {
            CALL(sink, 1, uint32_t (*)(void *));
            cp->sinks[i] = sink;
            *cookie = i + 1;
            return S_OK;
        }
    return CONNECT_E_ADVISELIMIT;
}

static HRESULT unadvise(void *This, uint32_t cookie)
{
    Point *cp = SELF(Point, This);
    if (cookie < 1 || cookie > MAX_SINKS || !cp->sinks[cookie - 1])
        return CONNECT_E_NOCONNECTION;
    CALL(cp->sinks[cookie - 1], 2, uint32_t (*)(void *));
    cp->sinks[cookie - 1] = NULL;
    return S_OK;
}

static const void *const point_vtbl[] = {com_query, com_addref, com_release, not_implemented, not_implemented, advise, unadvise, not_implemented};

Point *point_new(const GUID *sink)
{
    Point *cp = calloc(1, sizeof(Point));
    com_iface(&cp->com, 0, &IID_IConnectionPoint, point_vtbl);
    cp->sink = sink;
    return cp;
}

/* Mono's BSTR on Linux: UTF-16 after a 4-byte length in bytes, handed over as the characters. */
BSTR bstr_new(const char *s)
{
    size_t n = 0;
    uint32_t *w = malloc(4 + 4 * strlen(s) + 2);
    WCHAR *b = (WCHAR *)(w + 1);
    for (const unsigned char *p = (const unsigned char *)s; *p;) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more ? 0x3F >> more : 0x7F;
        for (; more && (*p & 0xC0) == 0x80; more--)
            c = c << 6 | (*p++ & 0x3F);
        if (c >= 0x10000) {
            b[n++] = 0xD800 | (c - 0x10000) >> 10;
            c = 0xDC00 | (c & 0x3FF);
        }
        b[n++] = c;
    }
    b[n] = 0;
    *w = n * 2;
    return b;
}

void bstr_free(BSTR b)
{
    free((char *)b - 4);
}

char *bstr_utf8(const WCHAR *b)
{
    size_t n = 0, len = 0;
    while (b && b[len])
        len++;
    char *s = malloc(4 * len + 1);
    for (size_t i = 0; i < len; i++) {
        uint32_t c = b[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < len)
            c = 0x10000 + ((c - 0xD800) << 10 | (b[++i] - 0xDC00));
        if (c < 0x80)
            s[n++] = c;
        else {
            int more = c < 0x800 ? 1 : c < 0x10000 ? 2 : 3;
            s[n++] = 0xFF << (7 - more) | c >> (6 * more);
            while (more--)
                s[n++] = 0x80 | (c >> (6 * more) & 0x3F);
        }
    }
    s[n] = 0;
    return s;
}
