/* Stand-in for the native COM servers and Windows' COM runtime, which are not on Linux: the parts
   of COM that Mono calls (CoCreateInstance from ole32.dll, IUnknown, BSTRs, connection points),
   shared by the stand-in capture device (selneno.c) and converter (hdx4.c). Not the real servers. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef WCHAR *BSTR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK 0
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_UNEXPECTED ((HRESULT)0x8000FFFF)
#define E_INVALIDARG ((HRESULT)0x80070057)
#define E_FILENOTFOUND ((HRESULT)0x80070002)
#define E_PATHNOTFOUND ((HRESULT)0x80070003)
#define CONNECT_E_NOCONNECTION ((HRESULT)0x80040200)
#define CONNECT_E_ADVISELIMIT ((HRESULT)0x80040201)
#define REGDB_E_CLASSNOTREG ((HRESULT)0x80040154)

/* A COM object: one interface pointer per entry of ifaces, each leading back to the object. */
typedef struct Object Object;
typedef struct { const void *const *vtbl; Object *self; } Iface;
typedef struct Point Point;
struct Object {
    Iface ifaces[3];
    const GUID *iids[3];
    int refs;
    Point *cp;
    void (*destroy)(Object *);
};
#define SELF(type, This) ((type *)((Iface *)(This))->self)
#define MAX_SINKS 64

/* The one connection point of a server: the sinks advised to it, the cookie being index + 1. */
struct Point {
    Object com;
    const GUID *sink;
    void *sinks[MAX_SINKS];
};

HRESULT com_query(void *This, const GUID *iid, void **out);
uint32_t com_addref(void *This);
uint32_t com_release(void *This);
void com_iface(Object *o, int i, const GUID *iid, const void *const *vtbl);
Point *point_new(const GUID *sink);
extern const void *const container_vtbl[];
extern const GUID IID_IConnectionPointContainer;

/* Calls a method of an interface pointer by its vtable slot. */
#define CALL(p, slot, type, ...) (((type)(*(void ***)(p))[slot])((p), ##__VA_ARGS__))

/* Calls the method at vtable slot 7 + index of every sink advised to cp, queried for its IID. */
#define FIRE(cp, index, type, ...) \
    for (int i_ = 0; i_ < MAX_SINKS; i_++) { \
        void *s_; \
        if ((cp)->sinks[i_] && CALL((cp)->sinks[i_], 0, HRESULT (*)(void *, const GUID *, void **), (cp)->sink, &s_) == S_OK) { \
            CALL(s_, 7 + (index), type, ##__VA_ARGS__); \
            CALL(s_, 2, uint32_t (*)(void *)); \
        } \
    }

/* A method that stores its one argument in a field of the object. */
#define SETTER(object, method, type, field) \
    static HRESULT method(void *This, type v) \
    { \
        SELF(object, This)->field = v; \
        return S_OK; \
    }

BSTR bstr_new(const char *utf8);
void bstr_free(BSTR b);
char *bstr_utf8(const WCHAR *b);
