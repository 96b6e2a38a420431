/*
 * Stand-in for eappcfg.dll, the EAPHost peer configuration API (loaded by Mono as libeappcfg.so
 * from LD_LIBRARY_PATH). Windows SDK signatures and x64 layouts (EAP_TYPE 12 bytes,
 * EAP_METHOD_TYPE 16, EAP_METHOD_INFO 48, EAP_METHOD_INFO_ARRAY 16; WCHAR is UTF-16).
 *
 *   EapHostPeerGetMethods        the installed EAP methods, read on each call from
 *                                $WINSTUB_DIR/eapmethods.txt (default /tmp/winstub), one a line,
 *                                '#' starts a comment:
 *                                  type,authorId,friendly name
 *                                e.g.  25,0,PEAP
 *                                (only what the library reads). Without the file, the methods the
 *                                suite offers: 13/0 and 25/0 under Windows' names for them
 *                                (the program looks them up by those names), 21/0 EAP-TTLS,
 *                                18/0 EAP-SIM, 17/9 Cisco: LEAP, 25/9 Cisco: PEAP,
 *                                43/9 Cisco: EAP-FAST, 13/32 Igx: EAP-TLS, 21/32 Igx: EAP-TTLS,
 *                                25/32 Igx: PEAP-MSCHAPv2 (type/author id).
 *   EapHostPeerInvokeConfigUI    no window: hands back the input configuration unchanged when it
 *                                is one of the chosen method (its <Type> and <AuthorId>), else a
 *                                new EapHostConfig of the chosen method, as its dialog would.
 *   EapHostPeerFreeMemory        frees what the two calls above returned; the method array is
 *                                one block, so freeing its pEapMethods frees all, and freeing an
 *                                inner pointer of it (strings) is ignored.
 *   EapHostPeerFreeErrorMemory   frees an EAP_ERROR.
 * Errors: a call with a NULL out-pointer returns ERROR_INVALID_PARAMETER (87) with an EAP_ERROR.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

typedef uint32_t DWORD;
typedef uint16_t WCHAR;
typedef uint8_t BYTE;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;

typedef struct { BYTE type; DWORD dwVendorId; DWORD dwVendorType; } EAP_TYPE;
typedef struct { EAP_TYPE eapType; DWORD dwAuthorId; } EAP_METHOD_TYPE;
typedef struct EAP_METHOD_INFO {
    EAP_METHOD_TYPE eaptype; WCHAR *pwszAuthorName; WCHAR *pwszFriendlyName; DWORD eapProperties;
    struct EAP_METHOD_INFO *pInnerMethodInfo;
} EAP_METHOD_INFO;
typedef struct { DWORD dwNumberOfMethods; EAP_METHOD_INFO *pEapMethods; } EAP_METHOD_INFO_ARRAY;
typedef struct {
    DWORD dwWinError; EAP_METHOD_TYPE type; DWORD dwReasonCode; GUID rootCauseGuid; GUID repairGuid;
    GUID helpLinkGuid; WCHAR *pRootCauseString; WCHAR *pRepairString;
} EAP_ERROR;

_Static_assert(sizeof(EAP_TYPE) == 12, "EAP_TYPE");
_Static_assert(sizeof(EAP_METHOD_TYPE) == 16, "EAP_METHOD_TYPE");
_Static_assert(sizeof(EAP_METHOD_INFO) == 48, "EAP_METHOD_INFO");
_Static_assert(sizeof(EAP_METHOD_INFO_ARRAY) == 16, "EAP_METHOD_INFO_ARRAY");

#define ERROR_SUCCESS 0
#define ERROR_INVALID_PARAMETER 87

static const struct { int type, author; const char *name; } defaults[] = {
    { 13, 0, "Microsoft: Smart Card or other certificate" },
    { 25, 0, "Microsoft: Protected EAP (PEAP)" },
    { 21, 0, "EAP-TTLS" },
    { 18, 0, "EAP-SIM" },
    { 17, 9, "Cisco: LEAP" },
    { 25, 9, "Cisco: PEAP" },
    { 43, 9, "Cisco: EAP-FAST" },
    { 13, 32, "Igx: EAP-TLS" },
    { 21, 32, "Igx: EAP-TTLS" },
    { 25, 32, "Igx: PEAP-MSCHAPv2" },
};

/* blocks handed out; EapHostPeerFreeMemory frees only these */
static pthread_mutex_t g_mu = PTHREAD_MUTEX_INITIALIZER;
static void *g_blocks[256];

static void *track(void *p)
{
    pthread_mutex_lock(&g_mu);
    for (int i = 0; i < 256; i++) if (!g_blocks[i]) { g_blocks[i] = p; break; }
    pthread_mutex_unlock(&g_mu);
    return p;
}

static int untrack(void *p)
{
    int found = 0;
    pthread_mutex_lock(&g_mu);
    for (int i = 0; i < 256; i++) if (g_blocks[i] == p) { g_blocks[i] = NULL; found = 1; break; }
    pthread_mutex_unlock(&g_mu);
    return found;
}

static size_t u2w(const char *s, WCHAR *out, size_t max)
{
    size_t n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && n + 1 < max) {
        uint32_t c = *p++;
        if (c >= 0xE0 && p[0] && p[1]) { c = ((c & 15) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = ((c & 31) << 6) | (p[0] & 0x3F); p += 1; }
        out[n++] = (WCHAR)c;
    }
    out[n] = 0;
    return n;
}

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n && isspace((unsigned char)s[n - 1])) s[--n] = 0;
    size_t i = 0;
    while (s[i] && isspace((unsigned char)s[i])) i++;
    if (i) memmove(s, s + i, n - i + 1);
}

typedef struct { int type, author; char name[128]; } method_t;

static int load_methods(method_t *m, int max)
{
    char path[4200], line[512];
    const char *d = getenv("WINSTUB_DIR");
    snprintf(path, sizeof path, "%s/eapmethods.txt", d && *d ? d : "/tmp/winstub");
    int n = 0;
    FILE *f = fopen(path, "r");
    if (!f) {
        for (size_t i = 0; i < sizeof defaults / sizeof defaults[0] && n < max; i++, n++) {
            m[n].type = defaults[i].type;
            m[n].author = defaults[i].author;
            snprintf(m[n].name, sizeof m[n].name, "%s", defaults[i].name);
        }
    } else {
        while (fgets(line, sizeof line, f) && n < max) {
            line[strcspn(line, "\r\n")] = 0;
            char *t = line;
            while (isspace((unsigned char)*t)) t++;
            if (!*t || *t == '#') continue;
            /* the friendly name may hold commas: two fields from the left, the rest is the name */
            char *c1 = strchr(t, ','), *c2 = c1 ? strchr(c1 + 1, ',') : NULL;
            if (!c2) continue;
            *c1 = *c2 = 0;
            trim(c2 + 1);
            m[n].type = atoi(t);
            m[n].author = atoi(c1 + 1);
            snprintf(m[n].name, sizeof m[n].name, "%s", c2 + 1);
            if (m[n].type <= 0 || m[n].type > 255) continue;
            n++;
        }
        fclose(f);
    }
    return n;
}

static EAP_ERROR *make_error(DWORD code, const char *text)
{
    EAP_ERROR *e = calloc(1, sizeof *e);
    e->dwWinError = code;
    e->pRootCauseString = calloc(strlen(text) + 1, sizeof(WCHAR));
    u2w(text, e->pRootCauseString, strlen(text) + 1);
    e->pRepairString = calloc(1, sizeof(WCHAR));
    return e;
}

EXPORT DWORD EapHostPeerGetMethods(EAP_METHOD_INFO_ARRAY *pEapMethodInfoArray, EAP_ERROR **ppEapError)
{
    if (ppEapError) *ppEapError = NULL;
    if (!pEapMethodInfoArray) {
        if (ppEapError) *ppEapError = make_error(ERROR_INVALID_PARAMETER, "No method array was given.");
        return ERROR_INVALID_PARAMETER;
    }
    method_t m[64];
    int n = load_methods(m, 64);
    /* one block: the infos, then the names */
    size_t size = sizeof(EAP_METHOD_INFO) * (size_t)(n ? n : 1);
    for (int i = 0; i < n; i++) size += (strlen(m[i].name) + 1) * sizeof(WCHAR);
    EAP_METHOD_INFO *info = track(calloc(1, size));
    WCHAR *str = (WCHAR *)(info + (n ? n : 1));
    for (int i = 0; i < n; i++) {
        info[i].eaptype.eapType.type = (BYTE)m[i].type;
        info[i].eaptype.dwAuthorId = m[i].author;
        info[i].pwszFriendlyName = str;
        str += u2w(m[i].name, str, strlen(m[i].name) + 1) + 1;
    }
    pEapMethodInfoArray->dwNumberOfMethods = n;
    pEapMethodInfoArray->pEapMethods = info;
    return ERROR_SUCCESS;
}

#define EAPCOMMON "http://www.microsoft.com/provisioning/EapCommon"

/* The number in the first <name ...>N</name> (any namespace prefix) of xml, or -1. */
static long xml_number(const char *xml, const char *name)
{
    size_t len = strlen(name);
    for (const char *p = strchr(xml, '<'); p; p = strchr(p + 1, '<')) {
        const char *q = p + 1, *colon = strpbrk(q, ":> ");
        if (colon && *colon == ':') q = colon + 1;
        if (strncmp(q, name, len) == 0 && (q[len] == '>' || q[len] == ' ')) {
            const char *v = strchr(q, '>');
            return v && isdigit((unsigned char)v[1]) ? strtol(v + 1, NULL, 10) : -1;
        }
    }
    return -1;
}

EXPORT DWORD EapHostPeerInvokeConfigUI(void *hwndParent, DWORD dwFlags, EAP_METHOD_TYPE eapMethodType,
                                       DWORD dwSizeOfConfigIn, const BYTE *pConfigIn, DWORD *pdwSizeOfConfigOut,
                                       BYTE **ppConfigOut, EAP_ERROR **ppEapError)
{
    (void)hwndParent; (void)dwFlags; (void)eapMethodType;
    if (ppEapError) *ppEapError = NULL;
    if (!pdwSizeOfConfigOut || !ppConfigOut || (dwSizeOfConfigIn && !pConfigIn)) {
        if (ppEapError) *ppEapError = make_error(ERROR_INVALID_PARAMETER, "Invalid configuration buffers.");
        return ERROR_INVALID_PARAMETER;
    }
    char *in = strndup(dwSizeOfConfigIn ? (const char *)pConfigIn : "", dwSizeOfConfigIn);
    if (xml_number(in, "Type") == eapMethodType.eapType.type && xml_number(in, "AuthorId") == (long)eapMethodType.dwAuthorId) {
        BYTE *out = track(malloc(dwSizeOfConfigIn ? dwSizeOfConfigIn : 1));
        if (dwSizeOfConfigIn) memcpy(out, pConfigIn, dwSizeOfConfigIn);
        *pdwSizeOfConfigOut = dwSizeOfConfigIn;
        *ppConfigOut = out;
    } else {
        char *out = NULL;
        int n = asprintf(&out, "<EapHostConfig xmlns=\"http://www.microsoft.com/provisioning/EapHostConfig\"><EapMethod>"
            "<Type xmlns=\"" EAPCOMMON "\">%u</Type><VendorId xmlns=\"" EAPCOMMON "\">%u</VendorId>"
            "<VendorType xmlns=\"" EAPCOMMON "\">%u</VendorType><AuthorId xmlns=\"" EAPCOMMON "\">%u</AuthorId>"
            "</EapMethod></EapHostConfig>", eapMethodType.eapType.type, eapMethodType.eapType.dwVendorId,
            eapMethodType.eapType.dwVendorType, eapMethodType.dwAuthorId);
        *pdwSizeOfConfigOut = (DWORD)n;
        *ppConfigOut = track((BYTE *)out);
    }
    free(in);
    return ERROR_SUCCESS;
}

EXPORT void EapHostPeerFreeMemory(BYTE *pData)
{
    if (pData && untrack(pData)) free(pData);
}

EXPORT void EapHostPeerFreeErrorMemory(EAP_ERROR *pEapError)
{
    if (!pEapError) return;
    free(pEapError->pRootCauseString);
    free(pEapError->pRepairString);
    free(pEapError);
}
