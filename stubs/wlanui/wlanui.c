/*
 * Stand-in for wlanui.dll, the Windows wireless profile editor (loaded by Mono as libwlanui.so
 * from LD_LIBRARY_PATH).
 *
 *   WlanUIEditProfile   opens no window: the user "closes the editor without changes". Returns
 *                       ERROR_SUCCESS (reason 0) when the profile exists in the WLAN stand-in's
 *                       profile list ($WINSTUB_DIR/profiles/order, see stubs/wlanapi/wlanapi.c),
 *                       else ERROR_NOT_FOUND (1168) with reason WLAN_REASON_CODE_PROFILE_MISSING
 *                       (0x80002); ERROR_INVALID_PARAMETER (87) for a NULL name or reason pointer
 *                       or a version other than 1 or 2.
 * Windows x64 signature; WCHAR is UTF-16.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

typedef uint32_t DWORD;
typedef uint16_t WCHAR;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;

static void w2u(const WCHAR *s, char *o, size_t max)
{
    size_t n = 0;
    for (; *s && n + 4 < max; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000) { c = 0x10000 + ((c - 0xD800) << 10) + (s[1] - 0xDC00); s++; }
        if (c < 0x80) o[n++] = (char)c;
        else if (c < 0x800) { o[n++] = 0xC0 | (c >> 6); o[n++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { o[n++] = 0xE0 | (c >> 12); o[n++] = 0x80 | ((c >> 6) & 0x3F); o[n++] = 0x80 | (c & 0x3F); }
        else { o[n++] = 0xF0 | (c >> 18); o[n++] = 0x80 | ((c >> 12) & 0x3F); o[n++] = 0x80 | ((c >> 6) & 0x3F); o[n++] = 0x80 | (c & 0x3F); }
    }
    o[n] = 0;
}

EXPORT DWORD WlanUIEditProfile(DWORD dwClientVersion, const WCHAR *wstrProfileName, GUID *pInterfaceGuid, void *hWnd,
                               DWORD wlStartPage, void *pReserved, DWORD *pWlanReasonCode)
{
    (void)pInterfaceGuid; (void)hWnd; (void)wlStartPage;
    if (!wstrProfileName || !pWlanReasonCode || pReserved || dwClientVersion < 1 || dwClientVersion > 2) return 87;
    char name[1024], path[4200], line[1024];
    w2u(wstrProfileName, name, sizeof name);
    const char *d = getenv("WINSTUB_DIR");
    snprintf(path, sizeof path, "%s/profiles/order", d && *d ? d : "/tmp/winstub");
    int found = 0;
    FILE *f = fopen(path, "r");
    if (f) {
        while (!found && fgets(line, sizeof line, f)) {
            line[strcspn(line, "\r\n")] = 0;
            found = !strcmp(line, name);
        }
        fclose(f);
    }
    *pWlanReasonCode = found ? 0 : 0x80002;
    return found ? 0 : 1168;
}
