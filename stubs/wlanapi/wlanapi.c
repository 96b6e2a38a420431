/*
 * Stand-in for the Windows WLAN service and its adapter (wlanapi.dll, loaded by Mono as
 * libwlanapi.so from LD_LIBRARY_PATH), with the hosted network (soft AP) and the vendor (IHV)
 * control calls. Windows SDK signatures and x64 layouts: DWORD/ULONG/BOOL 32-bit, WCHAR UTF-16,
 * GUID 16 bytes, handles and pointers 64-bit, natural alignment; Windows error codes (0 success,
 * 6 ERROR_INVALID_HANDLE, 87 ERROR_INVALID_PARAMETER, 122 ERROR_INSUFFICIENT_BUFFER,
 * 183 ERROR_ALREADY_EXISTS, 1168 ERROR_NOT_FOUND, 1206 ERROR_BAD_PROFILE,
 * 1610 ERROR_BAD_CONFIGURATION, 5023 ERROR_INVALID_STATE, 50 ERROR_NOT_SUPPORTED).
 *
 * One simulated interface: GUID {5C0B5E5A-1D2F-4E6B-9A7C-3D1E2F3A4B5C}, description
 * "Simulated Wireless Adapter", native 802.11, PHYs b (hrdsss), g (erp), a (ofdm), n (ht),
 * hosted network capable.
 *
 * Every call reads $WINSTUB_DIR anew (default /tmp/winstub), so a test can point a process at its
 * own folder; all state lives there, shared by every process (WCU, the helpers, the tests):
 *
 *   networks.txt        INPUT, the networks in range, re-read on each scan (WlanScan copies it to
 *                       scan.txt, which the network and BSS lists show; before the first scan the
 *                       lists read networks.txt itself; WlanConnect always checks networks.txt).
 *                       One BSS a line, '#' starts a comment:
 *                         SSID,BSSID,channel,quality,auth,cipher,phy,type
 *                       e.g.  Office,00:11:22:33:44:01,6,80,WPA2PSK,AES,g,infrastructure
 *                       quality 0-100 (the link quality reported); auth in profile-XML
 *                       terms open/shared/WPA/WPAPSK/WPA2/WPA2PSK; cipher none/WEP/TKIP/AES;
 *                       phy a/b/g/n; type infrastructure|adhoc. The SSID may hold commas (the
 *                       other seven fields are taken from the right).
 *   softap_clients.txt  INPUT, the soft-AP clients (peers of the hosted network while it is
 *                       active), one a line:  MAC[,authenticated|invalid]
 *                       e.g.  00:24:D7:11:22:33   (the second field defaults to authenticated;
 *                       the MAC and that auth state are all the Windows peer structure carries).
 *   adapter_removed     flag: while this file exists the adapter is gone (no interface listed,
 *                       interface calls fail with ERROR_NOT_FOUND, registered clients get
 *                       wlan_notification_acm_interface_removal when it appears).
 *   wlan_state          key=value lines, the interface: radio_sw / radio_hw (on|off), state
 *                       (WLAN_INTERFACE_STATE number), profile, ssid (hex), bssid, bss_type,
 *                       channel, quality, phy, auth, cipher, onex, pmkcache, debug_level,
 *                       debug_type (the IHV opcode 2 record). radio_hw may be edited by hand (the
 *                       hardware switch).
 *   hostednetwork       key=value lines, the soft AP: ssid, max_peers, key (primary key,
 *                       generated), key2 / key2_pass / key2_persistent (secondary key), started,
 *                       channel (default 11).
 *   profiles/order      profile names in priority order, one a line (UTF-8);
 *   profiles/<name>.xml one file per profile: the XML exactly as set (UTF-8); the name is the
 *                       profile's <name> element; file names percent-encode unsafe characters.
 *   eapuserdata/<name>.xml  what WlanSetProfileEapXmlUserData stored for that profile.
 *   scan.txt            the last scan's result (networks.txt lines).
 *   events.log          the notifications raised by any process, one a line; every process's
 *                       notification thread reads it, so all registered clients see them
 *                       (emptied when it passes 4 MB).
 *
 * Notifications (Windows codes and payloads) go to the callback given to
 * WlanRegisterNotification, from stand-in threads as on Windows (one thread polls a few times a
 * second and hands each batch to a short-lived thread that calls the callback, so a runtime
 * that attaches the calling thread never waits for it at exit):
 *   scan:        ACM scan_complete (7); radio off: ACM scan_fail (8, reason SCAN_CALL_FAIL).
 *   connect:     ACM connection_start (9), connection_complete (10, reason 0). Connect (by
 *                profile name only) succeeds when the profile's SSID (and type) is in
 *                networks.txt and the radio is on; otherwise ACM connection_start,
 *                connection_attempt_fail (11) and connection_complete (10), both with reason
 *                NETWORK_NOT_AVAILABLE (0x2800B). The state is final when WlanConnect returns.
 *   disconnect:  ACM disconnected (21).
 *   radio:       MSM radio_state_change (7, WLAN_PHY_RADIO_STATE); radio off disconnects first.
 *   adapter:     ACM interface_removal (14) (file adapter_removed).
 *   soft AP:     HNWK state_change (0x1000, old/new state and reason), peer_state_change
 *                (0x1001, one per client line appearing/going while active), radio_state_change
 *                (0x1002). Radio off makes the hosted network unavailable; radio on brings a
 *                started one back (reason interface_available).
 *
 * WlanQueryInterface answers radio_state (4 PHYs, one software and one hardware state),
 * interface_state, current_connection and channel_number; current_connection and channel_number
 * return ERROR_INVALID_STATE while not connected, as on Windows. WlanSetInterface sets
 * radio_state (the software state of every PHY). WlanGetNetworkBssList lists every BSS of the
 * last scan (no filter) with SSID, BSSID, type, PHY type, link quality, center frequency and
 * rate set; no information elements. Profiles: a new profile goes last;
 * WlanSetProfile returns ERROR_ALREADY_EXISTS on a name clash without bOverwrite and
 * ERROR_BAD_PROFILE (reason INVALID_PROFILE_SCHEMA) for XML without WLANProfile/name/SSID or
 * with protected key material that is not the stand-in's protected form; WlanGetProfile hands
 * the shared key out in that form unless WLAN_PROFILE_GET_PLAINTEXT_KEY is given, and
 * WlanSetProfile stores it as the plain key;
 * deleting the connected profile disconnects.
 *
 * Hosted network: WlanHostedNetworkStartUsing needs the settings (SetProperty
 * connection_settings or InitSettings, else ERROR_BAD_CONFIGURATION) and the radio on (else
 * ERROR_INVALID_STATE); StopUsing on a network that is not started returns
 * ERROR_INVALID_STATE (reason stop_before_start); SetProperty sets the connection settings only;
 * changing them stops it (reason properties_change);
 * a non-persistent secondary key is dropped when it stops; QueryProperty answers the connection
 * settings, QuerySecondaryKey the stored key. Status: ulChannelFrequency holds the
 * channel number; security is always WPA2-PSK/AES as on Windows.
 *
 * IHV control (WlanIhvControl, Type 1 = driver): in-buffer DWORD opcode, DWORD arg1, DWORD arg2,
 * WCHAR text[256]; out-buffer DWORD value or WCHAR[256] text. Opcodes: 1 ad hoc peer count (when
 * connected to an ad hoc network: the in-range adhoc lines with its SSID, else 0); 2 set debug
 * level (arg1 level, arg2 type; recorded in wlan_state); 3 OKC EAP auth state (1 when connected
 * with a profile whose XML has PMKCacheMode enabled, else 0); 4 connect status (the
 * WLAN_INTERFACE_STATE value); 5 stored EAP user name (text = profile name: the first
 * <Username> element, any prefix, of the stored EAP user data; empty when none); 6 stored EAP
 * password (first <Password>). Unknown profile: ERROR_NOT_FOUND. Service type: ERROR_NOT_SUPPORTED.
 *
 * Limits: the state is final when a call returns (no timed association); WlanCloseHandle does
 * not stop a hosted network started with StartUsing. Steps are reported through
 * OutputDebugStringA of libkernel32.so when that stand-in is on the library path.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dirent.h>
#include <dlfcn.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef uint32_t DWORD;
typedef uint32_t ULONG;
typedef int32_t LONG;
typedef int32_t BOOL;
typedef uint16_t WCHAR;
typedef uint16_t USHORT;
typedef uint8_t UCHAR;
typedef uint8_t BOOLEAN;
typedef uint64_t ULONGLONG;
typedef void *HANDLE;
typedef void *PVOID;

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_NOT_SUPPORTED 50
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_ALREADY_EXISTS 183
#define ERROR_NOT_FOUND 1168
#define ERROR_BAD_PROFILE 1206
#define ERROR_BAD_CONFIGURATION 1610
#define ERROR_INVALID_STATE 5023

/* WLAN_INTERFACE_STATE */
enum { IS_NOT_READY, IS_CONNECTED, IS_ADHOC_FORMED, IS_DISCONNECTING, IS_DISCONNECTED,
       IS_ASSOCIATING, IS_DISCOVERING, IS_AUTHENTICATING };
/* DOT11_BSS_TYPE */
enum { BSS_INFRA = 1, BSS_INDEPENDENT = 2 };
/* DOT11_PHY_TYPE */
enum { PHY_UNKNOWN = 0, PHY_OFDM = 4, PHY_HRDSSS = 5, PHY_ERP = 6, PHY_HT = 7 };
/* DOT11_RADIO_STATE */
enum { RADIO_UNKNOWN, RADIO_ON, RADIO_OFF };
/* DOT11_AUTH_ALGORITHM / DOT11_CIPHER_ALGORITHM */
enum { AUTH_OPEN = 1, AUTH_SHARED = 2, AUTH_WPA = 3, AUTH_WPAPSK = 4, AUTH_RSNA = 6,
       AUTH_RSNAPSK = 7 };
enum { CIPHER_NONE = 0, CIPHER_TKIP = 2, CIPHER_CCMP = 4, CIPHER_WEP = 0x101 };

#define SRC_ACM 0x08
#define SRC_MSM 0x10
#define SRC_HNWK 0x80
enum { ACM_SCAN_COMPLETE = 7, ACM_SCAN_FAIL, ACM_CONNECTION_START, ACM_CONNECTION_COMPLETE,
       ACM_CONNECTION_ATTEMPT_FAIL, ACM_INTERFACE_REMOVAL = 14, ACM_DISCONNECTED = 21 };
enum { MSM_RADIO_STATE_CHANGE = 7 };
enum { HNWK_STATE_CHANGE = 0x1000, HNWK_PEER_STATE_CHANGE, HNWK_RADIO_STATE_CHANGE };

/* WLAN_HOSTED_NETWORK_STATE / _REASON */
enum { HN_UNAVAILABLE, HN_IDLE, HN_ACTIVE };
enum { HNR_SUCCESS = 0, HNR_BAD_PARAMETERS = 2, HNR_READ_ONLY = 6,
       HNR_STOP_BEFORE_START = 10, HNR_INTERFACE_AVAILABLE = 11, HNR_INTERFACE_UNAVAILABLE = 12,
       HNR_PEER_ARRIVED = 20, HNR_PEER_DEPARTED = 21,
       HNR_PROPERTIES_CHANGE = 26 };

#define RC_SUCCESS 0
#define RC_SCAN_CALL_FAIL 0x2800A
#define RC_NETWORK_NOT_AVAILABLE 0x2800B
#define RC_PROFILE_CHANGED_OR_DELETED 0x2800C
#define RC_INVALID_PROFILE_SCHEMA 0x80001
#define RC_INVALID_PROFILE_NAME 0x80003

#pragma pack(push, 8)
typedef struct { ULONG uSSIDLength; UCHAR ucSSID[32]; } DOT11_SSID;
typedef struct { GUID InterfaceGuid; WCHAR strInterfaceDescription[256]; DWORD isState; } WLAN_INTERFACE_INFO;
typedef struct { DWORD dwNumberOfItems; DWORD dwIndex; WLAN_INTERFACE_INFO InterfaceInfo[1]; } WLAN_INTERFACE_INFO_LIST;
typedef struct {
    DOT11_SSID dot11Ssid; DWORD dot11BssType; UCHAR dot11Bssid[6]; DWORD dot11PhyType;
    ULONG uDot11PhyIndex; ULONG wlanSignalQuality; ULONG ulRxRate; ULONG ulTxRate;
} WLAN_ASSOCIATION_ATTRIBUTES;
typedef struct { BOOL bSecurityEnabled; BOOL bOneXEnabled; DWORD dot11AuthAlgorithm; DWORD dot11CipherAlgorithm; } WLAN_SECURITY_ATTRIBUTES;
typedef struct {
    DWORD isState; DWORD wlanConnectionMode; WCHAR strProfileName[256];
    WLAN_ASSOCIATION_ATTRIBUTES wlanAssociationAttributes; WLAN_SECURITY_ATTRIBUTES wlanSecurityAttributes;
} WLAN_CONNECTION_ATTRIBUTES;
typedef struct { DWORD dwPhyIndex; DWORD dot11SoftwareRadioState; DWORD dot11HardwareRadioState; } WLAN_PHY_RADIO_STATE;
typedef struct { DWORD dwNumberOfPhys; WLAN_PHY_RADIO_STATE PhyRadioState[64]; } WLAN_RADIO_STATE;
typedef struct {
    DWORD interfaceType; BOOL bDot11DSupported; DWORD dwMaxDesiredSsidListSize;
    DWORD dwMaxDesiredBssidListSize; DWORD dwNumberOfSupportedPhys; DWORD dot11PhyTypes[64];
} WLAN_INTERFACE_CAPABILITY;
typedef struct {
    WCHAR strProfileName[256]; DOT11_SSID dot11Ssid; DWORD dot11BssType; ULONG uNumberOfBssids;
    BOOL bNetworkConnectable; DWORD wlanNotConnectableReason; ULONG uNumberOfPhyTypes;
    DWORD dot11PhyTypes[8]; BOOL bMorePhyTypes; ULONG wlanSignalQuality; BOOL bSecurityEnabled;
    DWORD dot11DefaultAuthAlgorithm; DWORD dot11DefaultCipherAlgorithm; DWORD dwFlags; DWORD dwReserved;
} WLAN_AVAILABLE_NETWORK;
typedef struct { DWORD dwNumberOfItems; DWORD dwIndex; WLAN_AVAILABLE_NETWORK Network[1]; } WLAN_AVAILABLE_NETWORK_LIST;
typedef struct { ULONG uRateSetLength; USHORT usRateSet[126]; } WLAN_RATE_SET;
typedef struct {
    DOT11_SSID dot11Ssid; ULONG uPhyId; UCHAR dot11Bssid[6]; DWORD dot11BssType;
    DWORD dot11BssPhyType; LONG lRssi; ULONG uLinkQuality; BOOLEAN bInRegDomain;
    USHORT usBeaconPeriod; ULONGLONG ullTimestamp; ULONGLONG ullHostTimestamp;
    USHORT usCapabilityInformation; ULONG ulChCenterFrequency; WLAN_RATE_SET wlanRateSet;
    ULONG ulIeOffset; ULONG ulIeSize;
} WLAN_BSS_ENTRY;
typedef struct { DWORD dwTotalSize; DWORD dwNumberOfItems; WLAN_BSS_ENTRY wlanBssEntries[1]; } WLAN_BSS_LIST;
typedef struct {
    DWORD wlanConnectionMode; const WCHAR *strProfile; DOT11_SSID *pDot11Ssid; void *pDesiredBssidList;
    DWORD dot11BssType; DWORD dwFlags;
} WLAN_CONNECTION_PARAMETERS;
typedef struct { WCHAR strProfileName[256]; DWORD dwFlags; } WLAN_PROFILE_INFO;
typedef struct { DWORD dwNumberOfItems; DWORD dwIndex; WLAN_PROFILE_INFO ProfileInfo[1]; } WLAN_PROFILE_INFO_LIST;
typedef struct { DWORD NotificationSource; DWORD NotificationCode; GUID InterfaceGuid; DWORD dwDataSize; PVOID pData; } WLAN_NOTIFICATION_DATA;
typedef struct {
    DWORD wlanConnectionMode; WCHAR strProfileName[256]; DOT11_SSID dot11Ssid; DWORD dot11BssType;
    BOOL bSecurityEnabled; DWORD wlanReasonCode; DWORD dwFlags; WCHAR strProfileXml[1];
} WLAN_CONNECTION_NOTIFICATION_DATA;
typedef struct { DOT11_SSID hostedNetworkSSID; DWORD dwMaxNumberOfPeers; } WLAN_HOSTED_NETWORK_CONNECTION_SETTINGS;
typedef struct { UCHAR PeerMacAddress[6]; DWORD PeerAuthState; } WLAN_HOSTED_NETWORK_PEER_STATE;
typedef struct {
    DWORD HostedNetworkState; GUID IPDeviceID; UCHAR wlanHostedNetworkBSSID[6]; DWORD dot11PhyType;
    ULONG ulChannelFrequency; DWORD dwNumberOfPeers; WLAN_HOSTED_NETWORK_PEER_STATE PeerList[1];
} WLAN_HOSTED_NETWORK_STATUS;
typedef struct { DWORD OldState; DWORD NewState; DWORD StateChangeReason; } WLAN_HOSTED_NETWORK_STATE_CHANGE;
typedef struct { WLAN_HOSTED_NETWORK_PEER_STATE OldState; WLAN_HOSTED_NETWORK_PEER_STATE NewState; DWORD PeerStateChangeReason; } WLAN_HOSTED_NETWORK_DATA_PEER_STATE_CHANGE;
typedef struct { DWORD dot11SoftwareRadioState; DWORD dot11HardwareRadioState; } WLAN_HOSTED_NETWORK_RADIO_STATE;
#pragma pack(pop)

_Static_assert(sizeof(WLAN_INTERFACE_INFO) == 532, "WLAN_INTERFACE_INFO");
_Static_assert(sizeof(WLAN_CONNECTION_ATTRIBUTES) == 604, "WLAN_CONNECTION_ATTRIBUTES");
_Static_assert(sizeof(WLAN_AVAILABLE_NETWORK) == 628, "WLAN_AVAILABLE_NETWORK");
_Static_assert(sizeof(WLAN_BSS_ENTRY) == 360, "WLAN_BSS_ENTRY");
_Static_assert(sizeof(WLAN_CONNECTION_PARAMETERS) == 40, "WLAN_CONNECTION_PARAMETERS");
_Static_assert(sizeof(WLAN_NOTIFICATION_DATA) == 40, "WLAN_NOTIFICATION_DATA");
_Static_assert(sizeof(WLAN_HOSTED_NETWORK_PEER_STATE) == 12, "PEER_STATE");
_Static_assert(sizeof(WLAN_HOSTED_NETWORK_STATUS) == 52, "WLAN_HOSTED_NETWORK_STATUS");
_Static_assert(sizeof(WLAN_RADIO_STATE) == 772, "WLAN_RADIO_STATE");
_Static_assert(sizeof(WLAN_INTERFACE_CAPABILITY) == 276, "WLAN_INTERFACE_CAPABILITY");

typedef void (*WLAN_NOTIFICATION_CALLBACK)(WLAN_NOTIFICATION_DATA *, PVOID);

static const GUID IF_GUID = { 0x5C0B5E5A, 0x1D2F, 0x4E6B, { 0x9A, 0x7C, 0x3D, 0x1E, 0x2F, 0x3A, 0x4B, 0x5C } };
static const GUID HN_DEVICE_GUID = { 0x5C0B5E5B, 0x1D2F, 0x4E6B, { 0x9A, 0x7C, 0x3D, 0x1E, 0x2F, 0x3A, 0x4B, 0x5D } };
static const char IF_DESC[] = "Simulated Wireless Adapter";
static const UCHAR HN_BSSID[6] = { 0x02, 0x1A, 0x2B, 0x3C, 0x4D, 0x5E };
static const DWORD IF_PHYS[] = { PHY_HRDSSS, PHY_ERP, PHY_OFDM, PHY_HT };
#define NPHYS 4

/* ---------------------------------------------------------------- debug output */

static void dbg(const char *fmt, ...)
{
    static void (*ods)(const char *);
    static int tried;
    if (!tried) {
        void *h = dlopen("libkernel32.so", RTLD_NOW);
        if (h) ods = (void (*)(const char *))dlsym(h, "OutputDebugStringA");
        tried = 1;
    }
    if (!ods) return;
    char buf[600];
    va_list ap;
    va_start(ap, fmt);
    int n = snprintf(buf, sizeof buf, "wlanapi: ");
    vsnprintf(buf + n, sizeof buf - n, fmt, ap);
    va_end(ap);
    ods(buf);
}

/* ---------------------------------------------------------------- strings */

static size_t wlen(const WCHAR *s) { size_t n = 0; if (s) while (s[n]) n++; return n; }

/* UTF-16 -> UTF-8, malloc'ed. */
static char *w2u(const WCHAR *s)
{
    size_t n = wlen(s);
    char *o = malloc(n * 3 + 1), *p = o;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[i + 1] - 0xDC00);
            i++;
        }
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return o;
}

/* UTF-8 -> UTF-16 into out (max units including the terminator); returns units written. */
static size_t u2w(const char *s, WCHAR *out, size_t max)
{
    size_t n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && n + 1 < max) {
        uint32_t c = *p++;
        if (c >= 0xF0 && p[0] && p[1] && p[2]) { c = ((c & 7) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else if (c >= 0xE0 && p[0] && p[1]) { c = ((c & 15) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = ((c & 31) << 6) | (p[0] & 0x3F); p += 1; }
        if (c >= 0x10000) {
            if (n + 2 >= max) break;
            c -= 0x10000;
            out[n++] = 0xD800 + (c >> 10);
            out[n++] = 0xDC00 + (c & 0x3FF);
        } else out[n++] = (WCHAR)c;
    }
    if (max) out[n] = 0;
    return n;
}

/* UTF-8 -> malloc'ed UTF-16 (WlanAllocateMemory-compatible). */
static WCHAR *u2w_alloc(const char *s)
{
    size_t max = strlen(s) + 1;
    WCHAR *w = malloc(max * sizeof(WCHAR));
    u2w(s, w, max);
    return w;
}

static int ieq(const char *a, const char *b) { return strcasecmp(a, b) == 0; }

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n && isspace((unsigned char)s[n - 1])) s[--n] = 0;
    size_t i = 0;
    while (s[i] && isspace((unsigned char)s[i])) i++;
    if (i) memmove(s, s + i, n - i + 1);
}

/* Percent-encodes bytes outside [A-Za-z0-9 ._()-]; used for file names and event fields. */
static void esc(const char *s, char *out, size_t max)
{
    size_t n = 0;
    if (!*s && max > 1) { out[n++] = '~'; }
    for (; *s && n + 4 < max; s++) {
        unsigned char c = *s;
        if (isalnum(c) || c == '.' || c == '_' || c == '-' || c == '(' || c == ')') out[n++] = c;
        else n += sprintf(out + n, "%%%02X", c);
    }
    out[n] = 0;
}

static void unesc(const char *s, char *out, size_t max)
{
    size_t n = 0;
    if (!strcmp(s, "~")) { out[0] = 0; return; }
    while (*s && n + 1 < max) {
        if (*s == '%' && isxdigit((unsigned char)s[1]) && isxdigit((unsigned char)s[2])) {
            char h[3] = { s[1], s[2], 0 };
            out[n++] = (char)strtol(h, NULL, 16);
            s += 3;
        } else out[n++] = *s++;
    }
    out[n] = 0;
}

static int parse_mac(const char *s, UCHAR mac[6])
{
    unsigned v[6];
    if (sscanf(s, "%x%*[:-]%x%*[:-]%x%*[:-]%x%*[:-]%x%*[:-]%x", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5]) != 6)
        return 0;
    for (int i = 0; i < 6; i++) mac[i] = (UCHAR)v[i];
    return 1;
}

static void hex_encode(const UCHAR *b, size_t n, char *out)
{
    for (size_t i = 0; i < n; i++) sprintf(out + 2 * i, "%02X", b[i]);
    out[2 * n] = 0;
}

static size_t hex_decode(const char *s, UCHAR *b, size_t max)
{
    size_t n = 0;
    while (isxdigit((unsigned char)s[0]) && isxdigit((unsigned char)s[1]) && n < max) {
        char h[3] = { s[0], s[1], 0 };
        b[n++] = (UCHAR)strtol(h, NULL, 16);
        s += 2;
    }
    return n;
}

/* ---------------------------------------------------------------- files */

static void stub_dir(char *out, size_t max)
{
    const char *d = getenv("WINSTUB_DIR");
    snprintf(out, max, "%s", d && *d ? d : "/tmp/winstub");
    mkdir(out, 0777);
}

static void path_of(const char *dir, const char *name, char *out, size_t max)
{
    snprintf(out, max, "%s/%s", dir, name);
}

static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *b = malloc(n + 1);
    size_t r = fread(b, 1, n, f);
    b[r] = 0;
    fclose(f);
    return b;
}

static int write_all(const char *path, const char *data)
{
    char tmp[4200];
    snprintf(tmp, sizeof tmp, "%s.tmp%d", path, (int)getpid());
    FILE *f = fopen(tmp, "wb");
    if (!f) return 0;
    fputs(data, f);
    fclose(f);
    return rename(tmp, path) == 0;
}

static int exists(const char *dir, const char *name)
{
    char p[4200];
    path_of(dir, name, p, sizeof p);
    return access(p, F_OK) == 0;
}

/* Cross-process lock on the stand-in folder (each call opens its own descriptor, so threads of
 * one process exclude each other too). */
static int lock_dir(const char *dir)
{
    char p[4200];
    path_of(dir, ".wlanapi.lock", p, sizeof p);
    int fd = open(p, O_RDWR | O_CREAT, 0666);
    if (fd >= 0) flock(fd, LOCK_EX);
    return fd;
}

static void unlock_dir(int fd) { if (fd >= 0) { flock(fd, LOCK_UN); close(fd); } }

/* key=value files */
#define KV_MAX 48
typedef struct { int n; char k[KV_MAX][32]; char v[KV_MAX][600]; } kv_t;

static void kv_load(const char *dir, const char *name, kv_t *kv)
{
    char p[4200], line[700];
    kv->n = 0;
    path_of(dir, name, p, sizeof p);
    FILE *f = fopen(p, "r");
    if (!f) return;
    while (fgets(line, sizeof line, f) && kv->n < KV_MAX) {
        char *eq = strchr(line, '=');
        if (!eq) continue;
        *eq = 0;
        trim(line);
        char *v = eq + 1;
        v[strcspn(v, "\r\n")] = 0;
        snprintf(kv->k[kv->n], 32, "%s", line);
        snprintf(kv->v[kv->n], 600, "%s", v);
        kv->n++;
    }
    fclose(f);
}

static const char *kv_get(const kv_t *kv, const char *k, const char *def)
{
    for (int i = 0; i < kv->n; i++) if (!strcmp(kv->k[i], k)) return kv->v[i];
    return def;
}

static long kv_int(const kv_t *kv, const char *k, long def)
{
    const char *v = kv_get(kv, k, NULL);
    return v && *v ? strtol(v, NULL, 0) : def;
}

static void kv_set(kv_t *kv, const char *k, const char *v)
{
    for (int i = 0; i < kv->n; i++) if (!strcmp(kv->k[i], k)) { snprintf(kv->v[i], 600, "%s", v); return; }
    if (kv->n < KV_MAX) { snprintf(kv->k[kv->n], 32, "%s", k); snprintf(kv->v[kv->n], 600, "%s", v); kv->n++; }
}

static void kv_seti(kv_t *kv, const char *k, long v) { char b[32]; snprintf(b, sizeof b, "%ld", v); kv_set(kv, k, b); }

static void kv_save(const char *dir, const char *name, const kv_t *kv)
{
    size_t cap = 64 + (size_t)kv->n * 640;
    char *b = malloc(cap), p[4200];
    size_t n = 0;
    b[0] = 0;
    for (int i = 0; i < kv->n; i++) n += snprintf(b + n, cap - n, "%s=%s\n", kv->k[i], kv->v[i]);
    path_of(dir, name, p, sizeof p);
    write_all(p, b);
    free(b);
}

/* ---------------------------------------------------------------- networks */

typedef struct {
    char ssid[33]; ULONG ssidlen; UCHAR bssid[6]; int channel; int quality;
    DWORD auth; DWORD cipher; DWORD phy; DWORD bsstype;
} net_t;
#define NET_MAX 128

static DWORD auth_of(const char *s)
{
    if (ieq(s, "open")) return AUTH_OPEN;
    if (ieq(s, "shared")) return AUTH_SHARED;
    if (ieq(s, "WPA")) return AUTH_WPA;
    if (ieq(s, "WPAPSK")) return AUTH_WPAPSK;
    if (ieq(s, "WPA2")) return AUTH_RSNA;
    if (ieq(s, "WPA2PSK")) return AUTH_RSNAPSK;
    return 0;
}

static DWORD cipher_of(const char *s)
{
    if (ieq(s, "none")) return CIPHER_NONE;
    if (ieq(s, "WEP")) return CIPHER_WEP;
    if (ieq(s, "TKIP")) return CIPHER_TKIP;
    if (ieq(s, "AES")) return CIPHER_CCMP;
    return (DWORD)-1;
}

static DWORD phy_of(const char *s)
{
    if (ieq(s, "a")) return PHY_OFDM;
    if (ieq(s, "b")) return PHY_HRDSSS;
    if (ieq(s, "g")) return PHY_ERP;
    if (ieq(s, "n")) return PHY_HT;
    return 0;
}

/* Parses a networks file; malformed lines are skipped. */
static int load_networks_file(const char *dir, const char *name, net_t *nets, int max)
{
    char p[4200], line[512];
    path_of(dir, name, p, sizeof p);
    FILE *f = fopen(p, "r");
    if (!f) return -1;
    int n = 0;
    while (fgets(line, sizeof line, f) && n < max) {
        line[strcspn(line, "\r\n")] = 0;
        char *t = line;
        while (isspace((unsigned char)*t)) t++;
        if (!*t || *t == '#') continue;
        char *fld[8];
        char *end = t + strlen(t);
        int k = 7, ok = 1;
        for (; k > 0; k--) {
            char *c = end;
            while (c > t && *c != ',') c--;
            if (*c != ',') { ok = 0; break; }
            *c = 0;
            fld[k] = c + 1;
            end = c;
        }
        if (!ok) continue;
        fld[0] = t;
        for (k = 0; k < 8; k++) trim(fld[k]);
        net_t *x = &nets[n];
        memset(x, 0, sizeof *x);
        size_t sl = strlen(fld[0]);
        if (sl == 0 || sl > 32) continue;
        memcpy(x->ssid, fld[0], sl);
        x->ssidlen = (ULONG)sl;
        if (!parse_mac(fld[1], x->bssid)) continue;
        x->channel = atoi(fld[2]);
        x->quality = atoi(fld[3]);
        if (x->quality < 0) x->quality = 0;
        if (x->quality > 100) x->quality = 100;
        x->auth = auth_of(fld[4]);
        x->cipher = cipher_of(fld[5]);
        x->phy = phy_of(fld[6]);
        if (!x->auth || x->cipher == (DWORD)-1 || !x->phy) continue;
        if (ieq(fld[7], "infrastructure")) x->bsstype = BSS_INFRA;
        else if (ieq(fld[7], "adhoc") || ieq(fld[7], "ad hoc")) x->bsstype = BSS_INDEPENDENT;
        else continue;
        n++;
    }
    fclose(f);
    return n;
}

/* Networks in range now. */
static int networks_in_range(const char *dir, net_t *nets)
{
    int n = load_networks_file(dir, "networks.txt", nets, NET_MAX);
    return n < 0 ? 0 : n;
}

/* Networks of the last scan (networks.txt until the first scan). */
static int networks_scanned(const char *dir, net_t *nets)
{
    int n = load_networks_file(dir, "scan.txt", nets, NET_MAX);
    if (n < 0) n = networks_in_range(dir, nets);
    return n;
}

static ULONG freq_khz(int ch)
{
    if (ch == 14) return 2484000;
    if (ch >= 1 && ch <= 13) return (2407 + 5 * ch) * 1000;
    return (5000 + 5 * ch) * 1000;
}

static BOOL secured(DWORD auth, DWORD cipher) { return auth != AUTH_OPEN || cipher != CIPHER_NONE; }

/* ---------------------------------------------------------------- XML (just enough) */

/* Finds the first element with the local name (any prefix) at or after from; returns a pointer
 * to its inner text and sets *len, or NULL. */
static const char *xml_find(const char *xml, const char *local, size_t *len)
{
    size_t ln = strlen(local);
    const char *p = xml;
    while ((p = strchr(p, '<')) != NULL) {
        p++;
        if (*p == '/' || *p == '?' || *p == '!') continue;
        const char *nm = p;
        while (*p && !isspace((unsigned char)*p) && *p != '>' && *p != '/') p++;
        const char *colon = memchr(nm, ':', p - nm);
        const char *loc = colon ? colon + 1 : nm;
        if ((size_t)(p - loc) != ln || strncmp(loc, local, ln)) continue;
        const char *gt = strchr(p, '>');
        if (!gt) return NULL;
        if (gt[-1] == '/') { *len = 0; return gt; }
        const char *start = gt + 1;
        /* closing tag with the same qualified name */
        char close[160];
        snprintf(close, sizeof close, "</%.*s", (int)(p - nm), nm);
        const char *e = strstr(start, close);
        if (!e) return NULL;
        *len = e - start;
        return start;
    }
    return NULL;
}

/* Copies the trimmed text of the first element named local into out ("" when absent). */
static int xml_text(const char *xml, const char *local, char *out, size_t max)
{
    size_t len;
    const char *t = xml ? xml_find(xml, local, &len) : NULL;
    out[0] = 0;
    if (!t) return 0;
    if (len >= max) len = max - 1;
    memcpy(out, t, len);
    out[len] = 0;
    trim(out);
    /* the few entities a profile may carry */
    char *s = out, *d = out;
    while (*s) {
        if (*s == '&') {
            if (!strncmp(s, "&amp;", 5)) { *d++ = '&'; s += 5; continue; }
            if (!strncmp(s, "&lt;", 4)) { *d++ = '<'; s += 4; continue; }
            if (!strncmp(s, "&gt;", 4)) { *d++ = '>'; s += 4; continue; }
            if (!strncmp(s, "&quot;", 6)) { *d++ = '"'; s += 6; continue; }
            if (!strncmp(s, "&apos;", 6)) { *d++ = '\''; s += 6; continue; }
        }
        *d++ = *s++;
    }
    *d = 0;
    return 1;
}

typedef struct {
    char name[800]; UCHAR ssid[32]; ULONG ssidlen; DWORD bsstype; DWORD auth; DWORD cipher;
    BOOL onex; BOOL pmkcache;
} profinfo_t;

/* Reads what the stand-in needs from a profile XML; 0 when it is not a WLAN profile. */
static int profile_parse(const char *xml, profinfo_t *pi)
{
    char buf[800];
    size_t len;
    memset(pi, 0, sizeof *pi);
    if (!xml_find(xml, "WLANProfile", &len)) return 0;
    if (!xml_text(xml, "name", pi->name, sizeof pi->name) || !pi->name[0]) return 0;
    const char *ssidcfg = xml_find(xml, "SSIDConfig", &len);
    if (!ssidcfg) return 0;
    char *cfg = strndup(ssidcfg, len);
    const char *ssid = xml_find(cfg, "SSID", &len);
    if (ssid) {
        char *s = strndup(ssid, len);
        if (xml_text(s, "hex", buf, sizeof buf) && buf[0]) pi->ssidlen = (ULONG)hex_decode(buf, pi->ssid, 32);
        else if (xml_text(s, "name", buf, sizeof buf)) {
            pi->ssidlen = (ULONG)(strlen(buf) > 32 ? 32 : strlen(buf));
            memcpy(pi->ssid, buf, pi->ssidlen);
        }
        free(s);
    }
    free(cfg);
    if (!pi->ssidlen) return 0;
    xml_text(xml, "connectionType", buf, sizeof buf);
    pi->bsstype = ieq(buf, "IBSS") ? BSS_INDEPENDENT : BSS_INFRA;
    xml_text(xml, "authentication", buf, sizeof buf);
    pi->auth = buf[0] ? auth_of(buf) : AUTH_OPEN;
    if (!pi->auth) pi->auth = AUTH_OPEN;
    xml_text(xml, "encryption", buf, sizeof buf);
    pi->cipher = buf[0] ? cipher_of(buf) : CIPHER_NONE;
    if (pi->cipher == (DWORD)-1) pi->cipher = CIPHER_NONE;
    xml_text(xml, "useOneX", buf, sizeof buf);
    pi->onex = ieq(buf, "true");
    xml_text(xml, "PMKCacheMode", buf, sizeof buf);
    pi->pmkcache = ieq(buf, "enabled");
    return 1;
}

/* Replaces the text of the first <name> element (the profile name). */
static char *profile_rename_xml(const char *xml, const char *newname)
{
    size_t len;
    const char *t = xml_find(xml, "name", &len);
    if (!t) return strdup(xml);
    char enc[2400];
    size_t n = 0;
    for (const char *s = newname; *s && n + 7 < sizeof enc; s++) {
        if (*s == '&') n += sprintf(enc + n, "&amp;");
        else if (*s == '<') n += sprintf(enc + n, "&lt;");
        else if (*s == '>') n += sprintf(enc + n, "&gt;");
        else enc[n++] = *s;
    }
    enc[n] = 0;
    size_t pre = t - xml;
    char *o = malloc(strlen(xml) + n + 1);
    memcpy(o, xml, pre);
    strcpy(o + pre, enc);
    strcat(o, t + len);
    return o;
}

/* ---------------------------------------------------------------- profiles */

#define PROF_MAX 256

static int load_order(const char *dir, char names[][800], int max)
{
    char p[4200], line[1024];
    snprintf(p, sizeof p, "%s/profiles/order", dir);
    FILE *f = fopen(p, "r");
    if (!f) return 0;
    int n = 0;
    while (fgets(line, sizeof line, f) && n < max) {
        line[strcspn(line, "\r\n")] = 0;
        if (!line[0]) continue;
        snprintf(names[n++], 800, "%s", line);
    }
    fclose(f);
    return n;
}

static void save_order(const char *dir, char names[][800], int n)
{
    char p[4200];
    snprintf(p, sizeof p, "%s/profiles", dir);
    mkdir(p, 0777);
    snprintf(p, sizeof p, "%s/profiles/order", dir);
    size_t cap = 16 + (size_t)n * 801;
    char *b = malloc(cap);
    size_t k = 0;
    b[0] = 0;
    for (int i = 0; i < n; i++) k += snprintf(b + k, cap - k, "%s\n", names[i]);
    write_all(p, b);
    free(b);
}

static void file_of(const char *dir, const char *sub, const char *name, char *out, size_t max)
{
    char e[2400];
    esc(name, e, sizeof e);
    snprintf(out, max, "%s/%s/%s.xml", dir, sub, e);
}

static int find_profile(char names[][800], int n, const char *name)
{
    for (int i = 0; i < n; i++) if (!strcmp(names[i], name)) return i;
    return -1;
}

static char *profile_xml(const char *dir, const char *name)
{
    char p[4200];
    file_of(dir, "profiles", name, p, sizeof p);
    return read_all(p);
}

/* ---------------------------------------------------------------- interface state */

typedef struct {
    DWORD radio_sw, radio_hw, state, bsstype, phy, auth, cipher;
    BOOL onex;
    int channel, quality;
    char profile[800];
    UCHAR ssid[32]; ULONG ssidlen;
    UCHAR bssid[6];
    kv_t kv;
} ifstate_t;

static void if_load(const char *dir, ifstate_t *s)
{
    kv_load(dir, "wlan_state", &s->kv);
    s->radio_sw = ieq(kv_get(&s->kv, "radio_sw", "on"), "off") ? RADIO_OFF : RADIO_ON;
    s->radio_hw = ieq(kv_get(&s->kv, "radio_hw", "on"), "off") ? RADIO_OFF : RADIO_ON;
    s->state = (DWORD)kv_int(&s->kv, "state", IS_DISCONNECTED);
    s->bsstype = (DWORD)kv_int(&s->kv, "bss_type", BSS_INFRA);
    s->phy = (DWORD)kv_int(&s->kv, "phy", 0);
    s->auth = (DWORD)kv_int(&s->kv, "auth", 0);
    s->cipher = (DWORD)kv_int(&s->kv, "cipher", 0);
    s->onex = (BOOL)kv_int(&s->kv, "onex", 0);
    s->channel = (int)kv_int(&s->kv, "channel", 0);
    s->quality = (int)kv_int(&s->kv, "quality", 0);
    snprintf(s->profile, sizeof s->profile, "%s", kv_get(&s->kv, "profile", ""));
    s->ssidlen = (ULONG)hex_decode(kv_get(&s->kv, "ssid", ""), s->ssid, 32);
    memset(s->bssid, 0, 6);
    parse_mac(kv_get(&s->kv, "bssid", ""), s->bssid);
}

static void if_save(const char *dir, ifstate_t *s)
{
    char b[80];
    kv_set(&s->kv, "radio_sw", s->radio_sw == RADIO_OFF ? "off" : "on");
    kv_set(&s->kv, "radio_hw", s->radio_hw == RADIO_OFF ? "off" : "on");
    kv_seti(&s->kv, "state", s->state);
    kv_seti(&s->kv, "bss_type", s->bsstype);
    kv_seti(&s->kv, "phy", s->phy);
    kv_seti(&s->kv, "auth", s->auth);
    kv_seti(&s->kv, "cipher", s->cipher);
    kv_seti(&s->kv, "onex", s->onex);
    kv_seti(&s->kv, "channel", s->channel);
    kv_seti(&s->kv, "quality", s->quality);
    kv_set(&s->kv, "profile", s->profile);
    hex_encode(s->ssid, s->ssidlen, b);
    kv_set(&s->kv, "ssid", b);
    snprintf(b, sizeof b, "%02X:%02X:%02X:%02X:%02X:%02X", s->bssid[0], s->bssid[1], s->bssid[2], s->bssid[3], s->bssid[4], s->bssid[5]);
    kv_set(&s->kv, "bssid", b);
    kv_save(dir, "wlan_state", &s->kv);
}

static int radio_on(const ifstate_t *s) { return s->radio_sw == RADIO_ON && s->radio_hw == RADIO_ON; }
static int is_connected(const ifstate_t *s) { return s->state == IS_CONNECTED || s->state == IS_ADHOC_FORMED; }

/* ---------------------------------------------------------------- events */

typedef struct {
    DWORD src, code, reason, bsstype, sec, a, b, c;
    UCHAR mac[6];
    char profile[800];
    UCHAR ssid[32]; ULONG ssidlen;
} event_t;

static void ev_init(event_t *e, DWORD src, DWORD code)
{
    memset(e, 0, sizeof *e);
    e->src = src;
    e->code = code;
}

/* An ACM connection notification (connection mode profile, 0). */
static void ev_conn(event_t *e, DWORD code, const char *profile, const UCHAR *ssid, ULONG ssidlen,
                    DWORD bsstype, BOOL sec, DWORD reason)
{
    ev_init(e, SRC_ACM, code);
    snprintf(e->profile, sizeof e->profile, "%s", profile ? profile : "");
    if (ssid) { memcpy(e->ssid, ssid, ssidlen); e->ssidlen = ssidlen; }
    e->bsstype = bsstype;
    e->sec = sec;
    e->reason = reason;
}

static void raise_event(const char *dir, const event_t *e)
{
    char p[4200], line[5200], prof[2400], ssid[80], mac[16];
    esc(e->profile, prof, sizeof prof);
    hex_encode(e->ssid, e->ssidlen, ssid);
    hex_encode(e->mac, 6, mac);
    snprintf(line, sizeof line, "E %u %u %u %u %u %u %u %u %s %s %s\n", e->src, e->code, e->reason,
             e->bsstype, e->sec, e->a, e->b, e->c, mac, prof, ssid[0] ? ssid : "~");
    path_of(dir, "events.log", p, sizeof p);
    int fd = open(p, O_WRONLY | O_CREAT | O_APPEND, 0666);
    if (fd < 0) return;
    flock(fd, LOCK_EX);
    struct stat st;
    if (fstat(fd, &st) == 0 && st.st_size > 4 * 1024 * 1024) {
        /* start over; readers notice the shorter file and read it from the beginning */
        int r = ftruncate(fd, 0);
        (void)r;
    }
    ssize_t w = write(fd, line, strlen(line));
    (void)w;
    flock(fd, LOCK_UN);
    close(fd);
    dbg("notification source 0x%X code %u reason 0x%X", e->src, e->code, e->reason);
}

static int parse_event(const char *line, event_t *e)
{
    char mac[64], prof[2400], ssid[200];
    memset(e, 0, sizeof *e);
    if (sscanf(line, "E %u %u %u %u %u %u %u %u %63s %2399s %199s", &e->src, &e->code, &e->reason,
               &e->bsstype, &e->sec, &e->a, &e->b, &e->c, mac, prof, ssid) != 11)
        return 0;
    hex_decode(mac, e->mac, 6);
    unesc(prof, e->profile, sizeof e->profile);
    e->ssidlen = strcmp(ssid, "~") ? (ULONG)hex_decode(ssid, e->ssid, 32) : 0;
    return 1;
}

/* ---------------------------------------------------------------- clients */

#define CLIENT_MAGIC 0x574C414Eu
typedef struct client {
    uint32_t magic;
    int closed;
    DWORD sources;
    WLAN_NOTIFICATION_CALLBACK cb;
    PVOID ctx;
    char dir[4096];
    off_t offset;
    int removed;                   /* last seen adapter_removed */
    int npeers;
    UCHAR peers[64][6];
    pthread_mutex_t delivering;    /* held while a batch goes to the callback */
    struct client *next;
} client_t;

static pthread_mutex_t g_mu = PTHREAD_MUTEX_INITIALIZER;
static client_t *g_clients;
static pthread_t g_thread;
static int g_thread_started;

static int valid_client(HANDLE h)
{
    int ok = 0;
    pthread_mutex_lock(&g_mu);
    for (client_t *c = g_clients; c; c = c->next)
        if ((HANDLE)c == h && c->magic == CLIENT_MAGIC && !c->closed) ok = 1;
    pthread_mutex_unlock(&g_mu);
    return ok;
}

static int is_our_guid(const GUID *g) { return g && !memcmp(g, &IF_GUID, sizeof(GUID)); }

/* Common checks for the interface calls. */
static DWORD check_intf(HANDLE h, const GUID *g, char *dir, size_t max)
{
    if (!valid_client(h)) return ERROR_INVALID_HANDLE;
    if (!g) return ERROR_INVALID_PARAMETER;
    stub_dir(dir, max);
    if (exists(dir, "adapter_removed") || !is_our_guid(g)) return ERROR_NOT_FOUND;
    return ERROR_SUCCESS;
}

/* ---------------------------------------------------------------- hosted network state */

static int hn_state(const char *dir, const kv_t *hn, const ifstate_t *s)
{
    if (exists(dir, "adapter_removed") || !radio_on(s)) return HN_UNAVAILABLE;
    return kv_int(hn, "started", 0) ? HN_ACTIVE : HN_IDLE;
}

static int load_peers(const char *dir, UCHAR peers[][6], DWORD *auth, int max)
{
    char p[4200], line[256];
    path_of(dir, "softap_clients.txt", p, sizeof p);
    FILE *f = fopen(p, "r");
    if (!f) return 0;
    int n = 0;
    while (fgets(line, sizeof line, f) && n < max) {
        line[strcspn(line, "\r\n#")] = 0;
        trim(line);
        if (!line[0]) continue;
        char *comma = strchr(line, ',');
        if (comma) *comma = 0;
        if (!parse_mac(line, peers[n])) continue;
        DWORD st = 1;
        if (comma) {
            char *v = comma + 1;
            trim(v);
            if (ieq(v, "invalid") || ieq(v, "0")) st = 0;
        }
        if (auth) auth[n] = st;
        n++;
    }
    fclose(f);
    return n;
}

static void hn_event(const char *dir, DWORD oldst, DWORD newst, DWORD reason)
{
    event_t e;
    ev_init(&e, SRC_HNWK, HNWK_STATE_CHANGE);
    e.a = oldst;
    e.b = newst;
    e.reason = reason;
    raise_event(dir, &e);
}

/* ---------------------------------------------------------------- notification thread */

static void deliver(client_t *c, const event_t *e)
{
    union {
        WLAN_CONNECTION_NOTIFICATION_DATA conn;
        WLAN_PHY_RADIO_STATE radio;
        WLAN_HOSTED_NETWORK_STATE_CHANGE hs;
        WLAN_HOSTED_NETWORK_DATA_PEER_STATE_CHANGE ps;
        WLAN_HOSTED_NETWORK_RADIO_STATE hr;
        DWORD reason;
    } d;
    WLAN_NOTIFICATION_DATA nd;
    memset(&d, 0, sizeof d);
    memset(&nd, 0, sizeof nd);
    nd.NotificationSource = e->src;
    nd.NotificationCode = e->code;
    nd.InterfaceGuid = IF_GUID;
    if (e->src == SRC_ACM) {
        switch (e->code) {
        case ACM_CONNECTION_START: case ACM_CONNECTION_COMPLETE: case ACM_CONNECTION_ATTEMPT_FAIL:
        case ACM_DISCONNECTED:
            u2w(e->profile, d.conn.strProfileName, 256);
            d.conn.dot11Ssid.uSSIDLength = e->ssidlen;
            memcpy(d.conn.dot11Ssid.ucSSID, e->ssid, e->ssidlen);
            d.conn.dot11BssType = e->bsstype;
            d.conn.bSecurityEnabled = e->sec;
            d.conn.wlanReasonCode = e->reason;
            nd.dwDataSize = sizeof d.conn;
            nd.pData = &d;
            break;
        case ACM_SCAN_FAIL:
            d.reason = e->reason;
            nd.dwDataSize = sizeof(DWORD);
            nd.pData = &d;
            break;
        }
    } else if (e->src == SRC_MSM) { /* radio_state_change */
        d.radio.dwPhyIndex = e->c;
        d.radio.dot11SoftwareRadioState = e->a;
        d.radio.dot11HardwareRadioState = e->b;
        nd.dwDataSize = sizeof d.radio;
        nd.pData = &d;
    } else if (e->src == SRC_HNWK) {
        if (e->code == HNWK_STATE_CHANGE) {
            d.hs.OldState = e->a;
            d.hs.NewState = e->b;
            d.hs.StateChangeReason = e->reason;
            nd.dwDataSize = sizeof d.hs;
        } else if (e->code == HNWK_PEER_STATE_CHANGE) {
            memcpy(d.ps.OldState.PeerMacAddress, e->mac, 6);
            memcpy(d.ps.NewState.PeerMacAddress, e->mac, 6);
            d.ps.OldState.PeerAuthState = e->a;
            d.ps.NewState.PeerAuthState = e->b;
            d.ps.PeerStateChangeReason = e->reason;
            nd.dwDataSize = sizeof d.ps;
        } else {
            d.hr.dot11SoftwareRadioState = e->a;
            d.hr.dot11HardwareRadioState = e->b;
            nd.dwDataSize = sizeof d.hr;
        }
        nd.pData = &d;
    }
    if (!(c->sources & e->src) || !c->cb) return;
    c->cb(&nd, c->ctx);
}

struct batch { client_t *c; const event_t *evs; int n; };

static void *deliver_batch(void *arg)
{
    struct batch *b = arg;
    for (int i = 0; i < b->n; i++) {
        if (b->c->closed || !b->c->sources) break;
        deliver(b->c, &b->evs[i]);
    }
    return NULL;
}

/* Work for one client in one round: adapter removal, new events from events.log, soft-AP
 * peers joining or leaving. Collected under no lock, delivered in order. */
static void poll_client(client_t *c)
{
    event_t evs[64];
    int nev = 0;
    char p[4200];

    int removed = exists(c->dir, "adapter_removed");
    if (removed && !c->removed) ev_init(&evs[nev++], SRC_ACM, ACM_INTERFACE_REMOVAL);
    c->removed = removed;

    path_of(c->dir, "events.log", p, sizeof p);
    FILE *f = fopen(p, "r");
    if (f) {
        fseek(f, 0, SEEK_END);
        off_t size = ftello(f);
        if (size < c->offset) c->offset = 0;
        fseeko(f, c->offset, SEEK_SET);
        char line[5400];
        while (nev < 56 && fgets(line, sizeof line, f)) {
            size_t n = strlen(line);
            if (!n || line[n - 1] != '\n') break;          /* partial line: next round */
            c->offset += n;
            if (parse_event(line, &evs[nev])) nev++;
        }
        fclose(f);
    }

    /* soft-AP peers while the hosted network is active */
    kv_t hn;
    ifstate_t s;
    kv_load(c->dir, "hostednetwork", &hn);
    if_load(c->dir, &s);
    int active = hn_state(c->dir, &hn, &s) == HN_ACTIVE;
    UCHAR now[64][6];
    DWORD auth[64];
    int nnow = active ? load_peers(c->dir, now, auth, 64) : 0;
    for (int i = 0; i < nnow && nev < 63; i++) {
        int seen = 0;
        for (int j = 0; j < c->npeers; j++) if (!memcmp(now[i], c->peers[j], 6)) seen = 1;
        if (!seen) {
            event_t *e = &evs[nev++];
            ev_init(e, SRC_HNWK, HNWK_PEER_STATE_CHANGE);
            memcpy(e->mac, now[i], 6);
            e->a = 0;
            e->b = auth[i];
            e->reason = HNR_PEER_ARRIVED;
        }
    }
    for (int j = 0; j < c->npeers && nev < 63; j++) {
        int still = 0;
        for (int i = 0; i < nnow; i++) if (!memcmp(now[i], c->peers[j], 6)) still = 1;
        if (!still) {
            event_t *e = &evs[nev++];
            ev_init(e, SRC_HNWK, HNWK_PEER_STATE_CHANGE);
            memcpy(e->mac, c->peers[j], 6);
            e->a = 1;
            e->b = 0;
            e->reason = HNR_PEER_DEPARTED;
        }
    }
    memcpy(c->peers, now, sizeof(UCHAR[6]) * nnow);
    c->npeers = nnow;

    if (nev) {
        /* The callbacks run on a short-lived thread: a runtime that attaches the thread on its
         * first callback (Mono) drops it again when it ends, so it never holds up the process's
         * exit. */
        struct batch b = { c, evs, nev };
        pthread_t t;
        pthread_mutex_lock(&c->delivering);
        if (pthread_create(&t, NULL, deliver_batch, &b) == 0) pthread_join(t, NULL);
        else deliver_batch(&b);
        pthread_mutex_unlock(&c->delivering);
    }
}

static void *notif_thread(void *arg)
{
    (void)arg;
    for (;;) {
        client_t *list[64];
        int n = 0;
        pthread_mutex_lock(&g_mu);
        for (client_t *c = g_clients; c && n < 64; c = c->next)
            if (!c->closed && c->sources && c->cb) list[n++] = c;
        pthread_mutex_unlock(&g_mu);
        for (int i = 0; i < n; i++) poll_client(list[i]);
        usleep(200 * 1000);
    }
    return NULL;
}

/* ---------------------------------------------------------------- memory */

/* What the stand-in hands out; the caller frees it with WlanFreeMemory. */
static PVOID WlanAllocateMemory(DWORD dwMemorySize)
{
    return calloc(1, dwMemorySize ? dwMemorySize : 1);
}

EXPORT void WlanFreeMemory(PVOID pMemory)
{
    free(pMemory);
}

/* ---------------------------------------------------------------- handles */

EXPORT DWORD WlanOpenHandle(DWORD dwClientVersion, PVOID pReserved, DWORD *pdwNegotiatedVersion, HANDLE *phClientHandle)
{
    if (pReserved || !pdwNegotiatedVersion || !phClientHandle || dwClientVersion < 1 || dwClientVersion > 2)
        return ERROR_INVALID_PARAMETER;
    client_t *c = calloc(1, sizeof *c);
    c->magic = CLIENT_MAGIC;
    pthread_mutex_init(&c->delivering, NULL);
    pthread_mutex_lock(&g_mu);
    c->next = g_clients;
    g_clients = c;
    pthread_mutex_unlock(&g_mu);
    *pdwNegotiatedVersion = dwClientVersion;
    *phClientHandle = c;
    dbg("WlanOpenHandle version %u", dwClientVersion);
    return ERROR_SUCCESS;
}

/* The client stays allocated (marked closed) so that a callback in progress never sees freed
 * memory. As on Windows, a callback in progress is waited for (so its code, e.g. a runtime domain
 * about to be unloaded, is never entered after the close); never call this from the callback. */
EXPORT DWORD WlanCloseHandle(HANDLE hClientHandle, PVOID pReserved)
{
    if (pReserved) return ERROR_INVALID_PARAMETER;
    if (!valid_client(hClientHandle)) return ERROR_INVALID_HANDLE;
    pthread_mutex_lock(&g_mu);
    ((client_t *)hClientHandle)->closed = 1;
    ((client_t *)hClientHandle)->sources = 0;
    pthread_mutex_unlock(&g_mu);
    pthread_mutex_lock(&((client_t *)hClientHandle)->delivering);
    pthread_mutex_unlock(&((client_t *)hClientHandle)->delivering);
    dbg("WlanCloseHandle");
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanRegisterNotification(HANDLE hClientHandle, DWORD dwNotifSource, BOOL bIgnoreDuplicate,
                                      WLAN_NOTIFICATION_CALLBACK funcCallback, PVOID pCallbackContext,
                                      PVOID pReserved, DWORD *pdwPrevNotifSource)
{
    (void)bIgnoreDuplicate;
    if (pReserved) return ERROR_INVALID_PARAMETER;
    if (!valid_client(hClientHandle)) return ERROR_INVALID_HANDLE;
    if (dwNotifSource && !funcCallback) return ERROR_INVALID_PARAMETER;
    client_t *c = hClientHandle;
    char dir[4096], p[4200];
    stub_dir(dir, sizeof dir);
    pthread_mutex_lock(&g_mu);
    if (pdwPrevNotifSource) *pdwPrevNotifSource = c->sources;
    if (dwNotifSource && (!c->sources || strcmp(c->dir, dir))) {
        /* new registration: events from now on */
        snprintf(c->dir, sizeof c->dir, "%s", dir);
        struct stat st;
        path_of(dir, "events.log", p, sizeof p);
        c->offset = stat(p, &st) == 0 ? st.st_size : 0;
        c->removed = exists(dir, "adapter_removed");
        kv_t hn;
        ifstate_t s;
        kv_load(dir, "hostednetwork", &hn);
        if_load(dir, &s);
        c->npeers = hn_state(dir, &hn, &s) == HN_ACTIVE ? load_peers(dir, c->peers, NULL, 64) : 0;
    }
    c->sources = dwNotifSource;
    c->cb = dwNotifSource ? funcCallback : NULL;
    c->ctx = pCallbackContext;
    if (dwNotifSource && !g_thread_started) {
        pthread_attr_t a;
        pthread_attr_init(&a);
        pthread_attr_setdetachstate(&a, PTHREAD_CREATE_DETACHED);
        if (pthread_create(&g_thread, &a, notif_thread, NULL) == 0) g_thread_started = 1;
        pthread_attr_destroy(&a);
    }
    pthread_mutex_unlock(&g_mu);
    dbg("WlanRegisterNotification sources 0x%X", dwNotifSource);
    return ERROR_SUCCESS;
}

/* ---------------------------------------------------------------- interfaces */

EXPORT DWORD WlanEnumInterfaces(HANDLE hClientHandle, PVOID pReserved, WLAN_INTERFACE_INFO_LIST **ppInterfaceList)
{
    if (pReserved || !ppInterfaceList) return ERROR_INVALID_PARAMETER;
    if (!valid_client(hClientHandle)) return ERROR_INVALID_HANDLE;
    char dir[4096];
    stub_dir(dir, sizeof dir);
    int present = !exists(dir, "adapter_removed");
    WLAN_INTERFACE_INFO_LIST *l = WlanAllocateMemory(sizeof *l);
    l->dwNumberOfItems = present ? 1 : 0;
    l->dwIndex = 0;
    if (present) {
        ifstate_t s;
        if_load(dir, &s);
        l->InterfaceInfo[0].InterfaceGuid = IF_GUID;
        u2w(IF_DESC, l->InterfaceInfo[0].strInterfaceDescription, 256);
        l->InterfaceInfo[0].isState = s.state;
    }
    *ppInterfaceList = l;
    dbg("WlanEnumInterfaces: %u interface(s)", l->dwNumberOfItems);
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanGetInterfaceCapability(HANDLE hClientHandle, const GUID *pInterfaceGuid, PVOID pReserved,
                                        WLAN_INTERFACE_CAPABILITY **ppCapability)
{
    char dir[4096];
    if (pReserved || !ppCapability) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    WLAN_INTERFACE_CAPABILITY *c = WlanAllocateMemory(sizeof *c);
    c->interfaceType = 1; /* native 802.11 */
    c->bDot11DSupported = 0;
    c->dwMaxDesiredSsidListSize = 4;
    c->dwMaxDesiredBssidListSize = 4;
    c->dwNumberOfSupportedPhys = NPHYS;
    for (int i = 0; i < NPHYS; i++) c->dot11PhyTypes[i] = IF_PHYS[i];
    *ppCapability = c;
    return ERROR_SUCCESS;
}

static DWORD ret_alloc(const void *data, DWORD size, DWORD *pdwDataSize, PVOID *ppData)
{
    void *m = WlanAllocateMemory(size);
    memcpy(m, data, size);
    *pdwDataSize = size;
    *ppData = m;
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanQueryInterface(HANDLE hClientHandle, const GUID *pInterfaceGuid, DWORD OpCode, PVOID pReserved,
                                DWORD *pdwDataSize, PVOID *ppData, DWORD *pWlanOpcodeValueType)
{
    char dir[4096];
    if (pReserved || !pdwDataSize || !ppData) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    ifstate_t s;
    if_load(dir, &s);
    if (pWlanOpcodeValueType) *pWlanOpcodeValueType = 0; /* query only */
    DWORD v;
    switch (OpCode) {
    case 4: { /* radio_state */
        WLAN_RADIO_STATE rs;
        memset(&rs, 0, sizeof rs);
        rs.dwNumberOfPhys = NPHYS;
        for (int i = 0; i < NPHYS; i++) {
            rs.PhyRadioState[i].dwPhyIndex = i;
            rs.PhyRadioState[i].dot11SoftwareRadioState = s.radio_sw;
            rs.PhyRadioState[i].dot11HardwareRadioState = s.radio_hw;
        }
        return ret_alloc(&rs, sizeof rs, pdwDataSize, ppData);
    }
    case 6: /* interface_state */
        v = s.state;
        return ret_alloc(&v, sizeof v, pdwDataSize, ppData);
    case 7: { /* current_connection */
        if (!is_connected(&s)) return ERROR_INVALID_STATE;
        WLAN_CONNECTION_ATTRIBUTES ca;
        memset(&ca, 0, sizeof ca);
        ca.isState = s.state;
        u2w(s.profile, ca.strProfileName, 256);
        ca.wlanAssociationAttributes.dot11Ssid.uSSIDLength = s.ssidlen;
        memcpy(ca.wlanAssociationAttributes.dot11Ssid.ucSSID, s.ssid, s.ssidlen);
        ca.wlanAssociationAttributes.dot11BssType = s.bsstype;
        memcpy(ca.wlanAssociationAttributes.dot11Bssid, s.bssid, 6);
        ca.wlanAssociationAttributes.dot11PhyType = s.phy;
        for (int i = 0; i < NPHYS; i++) if (IF_PHYS[i] == s.phy) ca.wlanAssociationAttributes.uDot11PhyIndex = i;
        ca.wlanAssociationAttributes.wlanSignalQuality = s.quality;
        ULONG rate = s.phy == PHY_HRDSSS ? 11000 : s.phy == PHY_HT ? 144000 : 54000;
        ca.wlanAssociationAttributes.ulRxRate = rate;
        ca.wlanAssociationAttributes.ulTxRate = rate;
        ca.wlanSecurityAttributes.bSecurityEnabled = secured(s.auth, s.cipher);
        ca.wlanSecurityAttributes.bOneXEnabled = s.onex;
        ca.wlanSecurityAttributes.dot11AuthAlgorithm = s.auth;
        ca.wlanSecurityAttributes.dot11CipherAlgorithm = s.cipher;
        return ret_alloc(&ca, sizeof ca, pdwDataSize, ppData);
    }
    case 8: /* channel_number */
        if (!is_connected(&s)) return ERROR_INVALID_STATE;
        v = (DWORD)s.channel;
        return ret_alloc(&v, sizeof v, pdwDataSize, ppData);
    }
    return ERROR_NOT_SUPPORTED;
}

/* Disconnects (state and notifications) with the folder locked. */
static void do_disconnect(const char *dir, ifstate_t *s, DWORD reason)
{
    event_t e;
    ev_conn(&e, ACM_DISCONNECTED, s->profile, s->ssid, s->ssidlen, s->bsstype, secured(s->auth, s->cipher), reason);
    raise_event(dir, &e);
    s->state = IS_DISCONNECTED;
    s->profile[0] = 0;
    s->ssidlen = 0;
    memset(s->bssid, 0, 6);
    s->channel = s->quality = 0;
    s->phy = s->auth = s->cipher = 0;
    s->onex = 0;
    if_save(dir, s);
    dbg("disconnected");
}

static void set_radio(const char *dir, ifstate_t *s, DWORD sw)
{
    if (s->radio_sw == sw) return;
    kv_t hn;
    kv_load(dir, "hostednetwork", &hn);
    int hn_before = hn_state(dir, &hn, s);
    if (sw == RADIO_OFF && is_connected(s)) do_disconnect(dir, s, RC_SUCCESS);
    s->radio_sw = sw;
    if_save(dir, s);
    event_t e;
    ev_init(&e, SRC_MSM, MSM_RADIO_STATE_CHANGE);
    e.a = s->radio_sw;
    e.b = s->radio_hw;
    e.c = 0;
    raise_event(dir, &e);
    ev_init(&e, SRC_HNWK, HNWK_RADIO_STATE_CHANGE);
    e.a = s->radio_sw;
    e.b = s->radio_hw;
    raise_event(dir, &e);
    int hn_after = hn_state(dir, &hn, s);
    if (hn_after != hn_before)
        hn_event(dir, hn_before, hn_after, hn_after == HN_UNAVAILABLE ? HNR_INTERFACE_UNAVAILABLE : HNR_INTERFACE_AVAILABLE);
    dbg("software radio %s", sw == RADIO_ON ? "on" : "off");
}

EXPORT DWORD WlanSetInterface(HANDLE hClientHandle, const GUID *pInterfaceGuid, DWORD OpCode, DWORD dwDataSize,
                              const PVOID pData, PVOID pReserved)
{
    char dir[4096];
    if (pReserved || !pData || !dwDataSize) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    ifstate_t s;
    if_load(dir, &s);
    r = ERROR_SUCCESS;
    switch (OpCode) {
    case 4: { /* radio_state: WLAN_PHY_RADIO_STATE; only the software state can be set, for all PHYs */
        if (dwDataSize < sizeof(WLAN_PHY_RADIO_STATE)) { r = ERROR_INVALID_PARAMETER; break; }
        WLAN_PHY_RADIO_STATE *ps = pData;
        if (ps->dwPhyIndex >= NPHYS || (ps->dot11SoftwareRadioState != RADIO_ON && ps->dot11SoftwareRadioState != RADIO_OFF)) {
            r = ERROR_INVALID_PARAMETER;
            break;
        }
        set_radio(dir, &s, ps->dot11SoftwareRadioState);
        break;
    }
    default:
        r = ERROR_NOT_SUPPORTED;
    }
    unlock_dir(fd);
    dbg("WlanSetInterface opcode %u -> %u", OpCode, r);
    return r;
}

/* ---------------------------------------------------------------- scan and lists */

EXPORT DWORD WlanScan(HANDLE hClientHandle, const GUID *pInterfaceGuid, const DOT11_SSID *pDot11Ssid,
                      const void *pIeData, PVOID pReserved)
{
    char dir[4096], src[4200], dst[4200];
    (void)pDot11Ssid; (void)pIeData;
    if (pReserved) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    ifstate_t s;
    if_load(dir, &s);
    event_t e;
    path_of(dir, "scan.txt", dst, sizeof dst);
    if (!radio_on(&s)) {
        write_all(dst, "");
        ev_init(&e, SRC_ACM, ACM_SCAN_FAIL);
        e.reason = RC_SCAN_CALL_FAIL;
    } else {
        path_of(dir, "networks.txt", src, sizeof src);
        char *b = read_all(src);
        write_all(dst, b ? b : "");
        free(b);
        ev_init(&e, SRC_ACM, ACM_SCAN_COMPLETE);
    }
    raise_event(dir, &e);
    unlock_dir(fd);
    dbg("WlanScan");
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanGetAvailableNetworkList(HANDLE hClientHandle, const GUID *pInterfaceGuid, DWORD dwFlags,
                                         PVOID pReserved, WLAN_AVAILABLE_NETWORK_LIST **ppAvailableNetworkList)
{
    char dir[4096];
    (void)dwFlags;
    if (pReserved || !ppAvailableNetworkList) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    ifstate_t s;
    if_load(dir, &s);
    static net_t nets[NET_MAX];
    static char names[PROF_MAX][800];
    static profinfo_t pis[PROF_MAX];
    int nn = radio_on(&s) ? networks_scanned(dir, nets) : 0;
    int np = load_order(dir, names, PROF_MAX);
    for (int i = 0; i < np; i++) {
        char *x = profile_xml(dir, names[i]);
        if (!x || !profile_parse(x, &pis[i])) memset(&pis[i], 0, sizeof pis[i]);
        free(x);
    }
    /* one entry per (SSID, type) without a profile, plus one per matching profile */
    WLAN_AVAILABLE_NETWORK_LIST *l = WlanAllocateMemory(8 + sizeof(WLAN_AVAILABLE_NETWORK) * (size_t)(nn * (np + 1) + 1));
    int used[NET_MAX] = { 0 };
    DWORD cnt = 0;
    for (int i = 0; i < nn; i++) {
        if (used[i]) continue;
        WLAN_AVAILABLE_NETWORK base;
        memset(&base, 0, sizeof base);
        base.dot11Ssid.uSSIDLength = nets[i].ssidlen;
        memcpy(base.dot11Ssid.ucSSID, nets[i].ssid, nets[i].ssidlen);
        base.dot11BssType = nets[i].bsstype;
        base.bNetworkConnectable = 1;
        int best = i;
        for (int j = i; j < nn; j++) {
            if (nets[j].bsstype != nets[i].bsstype || nets[j].ssidlen != nets[i].ssidlen || memcmp(nets[j].ssid, nets[i].ssid, nets[i].ssidlen))
                continue;
            used[j] = 1;
            base.uNumberOfBssids++;
            if (nets[j].quality > nets[best].quality) best = j;
            int have = 0;
            for (ULONG k = 0; k < base.uNumberOfPhyTypes; k++) if (base.dot11PhyTypes[k] == nets[j].phy) have = 1;
            if (!have && base.uNumberOfPhyTypes < 8) base.dot11PhyTypes[base.uNumberOfPhyTypes++] = nets[j].phy;
        }
        base.wlanSignalQuality = nets[best].quality;
        base.bSecurityEnabled = secured(nets[best].auth, nets[best].cipher);
        base.dot11DefaultAuthAlgorithm = nets[best].auth;
        base.dot11DefaultCipherAlgorithm = nets[best].cipher;
        int connected_here = is_connected(&s) && s.bsstype == base.dot11BssType && s.ssidlen == base.dot11Ssid.uSSIDLength &&
                             !memcmp(s.ssid, base.dot11Ssid.ucSSID, s.ssidlen);
        for (int p = 0; p < np; p++) {
            if (!pis[p].ssidlen || pis[p].bsstype != base.dot11BssType || pis[p].ssidlen != base.dot11Ssid.uSSIDLength ||
                memcmp(pis[p].ssid, base.dot11Ssid.ucSSID, pis[p].ssidlen))
                continue;
            WLAN_AVAILABLE_NETWORK *a = &l->Network[cnt++];
            *a = base;
            u2w(names[p], a->strProfileName, 256);
            a->dwFlags = 2; /* HAS_PROFILE */
            if (connected_here && !strcmp(s.profile, names[p])) a->dwFlags |= 1; /* CONNECTED */
        }
        WLAN_AVAILABLE_NETWORK *a = &l->Network[cnt++];
        *a = base;
        if (connected_here && !s.profile[0]) a->dwFlags |= 1;
    }
    l->dwNumberOfItems = cnt;
    l->dwIndex = 0;
    unlock_dir(fd);
    *ppAvailableNetworkList = l;
    dbg("WlanGetAvailableNetworkList: %u", cnt);
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanGetNetworkBssList(HANDLE hClientHandle, const GUID *pInterfaceGuid, const DOT11_SSID *pDot11Ssid,
                                   DWORD dot11BssType, BOOL bSecurityEnabled, PVOID pReserved, WLAN_BSS_LIST **ppWlanBssList)
{
    char dir[4096];
    (void)pDot11Ssid; (void)dot11BssType; (void)bSecurityEnabled;
    if (pReserved || !ppWlanBssList) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    ifstate_t s;
    if_load(dir, &s);
    static net_t nets[NET_MAX];
    int ns = radio_on(&s) ? networks_scanned(dir, nets) : 0;
    /* every BSS of the last scan, no information elements (ulIeOffset and ulIeSize stay 0) */
    size_t total = 8 + sizeof(WLAN_BSS_ENTRY) * (size_t)(ns ? ns : 1);
    WLAN_BSS_LIST *l = WlanAllocateMemory((DWORD)total);
    l->dwTotalSize = (DWORD)total;
    l->dwNumberOfItems = ns;
    for (int k = 0; k < ns; k++) {
        const net_t *n = &nets[k];
        WLAN_BSS_ENTRY *b = &l->wlanBssEntries[k];
        b->dot11Ssid.uSSIDLength = n->ssidlen;
        memcpy(b->dot11Ssid.ucSSID, n->ssid, n->ssidlen);
        memcpy(b->dot11Bssid, n->bssid, 6);
        b->dot11BssType = n->bsstype;
        b->dot11BssPhyType = n->phy;
        b->uLinkQuality = n->quality;
        b->ulChCenterFrequency = freq_khz(n->channel);
        if (n->phy == PHY_HRDSSS) {
            static const USHORT rb[] = { 0x8002, 0x8004, 0x800B, 0x8016 };
            b->wlanRateSet.uRateSetLength = sizeof rb;
            memcpy(b->wlanRateSet.usRateSet, rb, sizeof rb);
        } else {
            static const USHORT rg[] = { 0x800C, 0x0012, 0x8018, 0x0024, 0x8030, 0x0048, 0x0060, 0x006C };
            b->wlanRateSet.uRateSetLength = sizeof rg;
            memcpy(b->wlanRateSet.usRateSet, rg, sizeof rg);
        }
    }
    unlock_dir(fd);
    *ppWlanBssList = l;
    dbg("WlanGetNetworkBssList: %d", ns);
    return ERROR_SUCCESS;
}

/* ---------------------------------------------------------------- connect */

EXPORT DWORD WlanConnect(HANDLE hClientHandle, const GUID *pInterfaceGuid, const WLAN_CONNECTION_PARAMETERS *p,
                         PVOID pReserved)
{
    char dir[4096];
    /* by profile name only (wlan_connection_mode_profile) */
    if (pReserved || !p || p->wlanConnectionMode != 0) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    if (!p->strProfile) return ERROR_INVALID_PARAMETER;
    int fd = lock_dir(dir);
    ifstate_t s;
    if_load(dir, &s);
    profinfo_t pi;
    char profname[800];
    char *name = w2u(p->strProfile);
    char *xml = profile_xml(dir, name);
    snprintf(profname, sizeof profname, "%s", name);
    free(name);
    if (!xml) { unlock_dir(fd); return ERROR_NOT_FOUND; }
    int ok = profile_parse(xml, &pi);
    free(xml);
    if (!ok) { unlock_dir(fd); return ERROR_BAD_PROFILE; }
    if (is_connected(&s)) do_disconnect(dir, &s, RC_SUCCESS);

    static net_t nets[NET_MAX];
    int nn = radio_on(&s) ? networks_in_range(dir, nets) : 0, best = -1;
    for (int i = 0; i < nn; i++) {
        if (nets[i].bsstype != pi.bsstype || nets[i].ssidlen != pi.ssidlen || memcmp(nets[i].ssid, pi.ssid, pi.ssidlen)) continue;
        if (best < 0 || nets[i].quality > nets[best].quality) best = i;
    }
    BOOL sec = secured(pi.auth, pi.cipher);
    event_t e;
    ev_conn(&e, ACM_CONNECTION_START, profname, pi.ssid, pi.ssidlen, pi.bsstype, sec, 0);
    raise_event(dir, &e);
    if (best < 0) {
        ev_conn(&e, ACM_CONNECTION_ATTEMPT_FAIL, profname, pi.ssid, pi.ssidlen, pi.bsstype, sec, RC_NETWORK_NOT_AVAILABLE);
        raise_event(dir, &e);
        ev_conn(&e, ACM_CONNECTION_COMPLETE, profname, pi.ssid, pi.ssidlen, pi.bsstype, sec, RC_NETWORK_NOT_AVAILABLE);
        raise_event(dir, &e);
        s.state = IS_DISCONNECTED;
        if_save(dir, &s);
        unlock_dir(fd);
        dbg("WlanConnect '%s': network not available", profname);
        return ERROR_SUCCESS;
    }
    const net_t *n = &nets[best];
    ev_conn(&e, ACM_CONNECTION_COMPLETE, profname, pi.ssid, pi.ssidlen, pi.bsstype, sec, RC_SUCCESS);
    raise_event(dir, &e);
    s.state = IS_CONNECTED;
    snprintf(s.profile, sizeof s.profile, "%s", profname);
    memcpy(s.ssid, pi.ssid, pi.ssidlen);
    s.ssidlen = pi.ssidlen;
    s.bsstype = pi.bsstype;
    memcpy(s.bssid, n->bssid, 6);
    s.channel = n->channel;
    s.quality = n->quality;
    s.phy = n->phy;
    s.auth = pi.auth;
    s.cipher = pi.cipher;
    s.onex = pi.onex;
    kv_seti(&s.kv, "pmkcache", pi.pmkcache);
    if_save(dir, &s);
    unlock_dir(fd);
    dbg("WlanConnect '%s': connected", profname);
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanDisconnect(HANDLE hClientHandle, const GUID *pInterfaceGuid, PVOID pReserved)
{
    char dir[4096];
    if (pReserved) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    ifstate_t s;
    if_load(dir, &s);
    if (is_connected(&s)) do_disconnect(dir, &s, RC_SUCCESS);
    unlock_dir(fd);
    dbg("WlanDisconnect");
    return ERROR_SUCCESS;
}

/* ---------------------------------------------------------------- profiles */

/* The shared key as the service hands it out without WLAN_PROFILE_GET_PLAINTEXT_KEY: protect 1
 * turns plain key material into a protected form of the stand-in's own (hex of the key XOR a
 * fixed mask, <protected>true</protected>); protect 0 turns that form back into the plain key, as
 * WlanSetProfile takes it. Returns a new string, or NULL for protected material not of that form. */
static char *key_form(const char *xml, int protect)
{
    static const char mask[] = "winstub-protected-key";
    const char *p0 = strstr(xml, "<protected>"), *p1 = p0 ? strstr(p0, "</protected>") : NULL;
    const char *k0 = p1 ? strstr(p1, "<keyMaterial>") : NULL, *k1 = k0 ? strstr(k0, "</keyMaterial>") : NULL;
    if (!k1 || (strncmp(p0 + 11, "true", 4) == 0) == protect) return strdup(xml);
    k0 += 13;
    size_t n = (size_t)(k1 - k0);
    UCHAR *b = malloc(n + 1);
    char *key = malloc(2 * n + 1);
    if (protect) {
        for (size_t i = 0; i < n; i++) b[i] = (UCHAR)k0[i] ^ (UCHAR)mask[i % (sizeof mask - 1)];
        hex_encode(b, n, key);
    } else {
        size_t m = hex_decode(k0, b, n);
        if (m * 2 != n) { free(b); free(key); return NULL; }
        for (size_t i = 0; i < m; i++) key[i] = (char)(b[i] ^ (UCHAR)mask[i % (sizeof mask - 1)]);
        key[m] = 0;
    }
    char *o = malloc(strlen(xml) + strlen(key) + 32);
    sprintf(o, "%.*s<protected>%s%.*s%s%s", (int)(p0 - xml), xml, protect ? "true" : "false", (int)(k0 - p1), p1, key, k1);
    free(b);
    free(key);
    return o;
}

EXPORT DWORD WlanGetProfile(HANDLE hClientHandle, const GUID *pInterfaceGuid, const WCHAR *strProfileName, PVOID pReserved,
                            WCHAR **pstrProfileXml, DWORD *pdwFlags, DWORD *pdwGrantedAccess)
{
    char dir[4096];
    if (pReserved || !strProfileName || !pstrProfileXml) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    char *name = w2u(strProfileName);
    int fd = lock_dir(dir);
    static char names[PROF_MAX][800];
    int np = load_order(dir, names, PROF_MAX);
    char *xml = find_profile(names, np, name) >= 0 ? profile_xml(dir, name) : NULL;
    unlock_dir(fd);
    dbg("WlanGetProfile '%s': %s", name, xml ? "found" : "not found");
    free(name);
    if (!xml) return ERROR_NOT_FOUND;
    char *out = (pdwFlags && (*pdwFlags & 4)) ? xml : key_form(xml, 1); /* 4 WLAN_PROFILE_GET_PLAINTEXT_KEY */
    *pstrProfileXml = u2w_alloc(out);
    if (out != xml) free(out);
    free(xml);
    if (pdwFlags) *pdwFlags = 0;                     /* all-user profile */
    if (pdwGrantedAccess) *pdwGrantedAccess = 0x70023; /* WLAN_WRITE_ACCESS */
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanSetProfile(HANDLE hClientHandle, const GUID *pInterfaceGuid, DWORD dwFlags, const WCHAR *strProfileXml,
                            const WCHAR *strAllUserProfileSecurity, BOOL bOverwrite, PVOID pReserved, DWORD *pdwReasonCode)
{
    char dir[4096], p[4200];
    (void)dwFlags; (void)strAllUserProfileSecurity;
    if (pReserved || !strProfileXml || !pdwReasonCode) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    char *given = w2u(strProfileXml), *xml = key_form(given, 0);
    free(given);
    profinfo_t pi;
    if (!xml || !profile_parse(xml, &pi)) {
        free(xml);
        *pdwReasonCode = RC_INVALID_PROFILE_SCHEMA;
        dbg("WlanSetProfile: bad profile");
        return ERROR_BAD_PROFILE;
    }
    if (strlen(pi.name) > 255 * 3) { free(xml); *pdwReasonCode = RC_INVALID_PROFILE_NAME; return ERROR_BAD_PROFILE; }
    int fd = lock_dir(dir);
    static char names[PROF_MAX][800];
    int np = load_order(dir, names, PROF_MAX);
    int at = find_profile(names, np, pi.name);
    if (at >= 0 && !bOverwrite) {
        unlock_dir(fd);
        free(xml);
        *pdwReasonCode = RC_SUCCESS;
        dbg("WlanSetProfile '%s': already exists", pi.name);
        return ERROR_ALREADY_EXISTS;
    }
    if (at < 0) {
        if (np >= PROF_MAX) { unlock_dir(fd); free(xml); return ERROR_NOT_ENOUGH_MEMORY; }
        snprintf(names[np++], 800, "%s", pi.name);
    }
    snprintf(p, sizeof p, "%s/profiles", dir);
    mkdir(p, 0777);
    file_of(dir, "profiles", pi.name, p, sizeof p);
    write_all(p, xml);
    save_order(dir, names, np);
    unlock_dir(fd);
    free(xml);
    *pdwReasonCode = RC_SUCCESS;
    dbg("WlanSetProfile '%s': %s", pi.name, at >= 0 ? "replaced" : "added");
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanDeleteProfile(HANDLE hClientHandle, const GUID *pInterfaceGuid, const WCHAR *strProfileName, PVOID pReserved)
{
    char dir[4096], p[4200];
    if (pReserved || !strProfileName) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    char *name = w2u(strProfileName);
    int fd = lock_dir(dir);
    static char names[PROF_MAX][800];
    int np = load_order(dir, names, PROF_MAX);
    int at = find_profile(names, np, name);
    if (at < 0) r = ERROR_NOT_FOUND;
    else {
        memmove(names[at], names[at + 1], (size_t)(np - at - 1) * 800);
        save_order(dir, names, np - 1);
        file_of(dir, "profiles", name, p, sizeof p);
        unlink(p);
        file_of(dir, "eapuserdata", name, p, sizeof p);
        unlink(p);
        ifstate_t s;
        if_load(dir, &s);
        if (is_connected(&s) && !strcmp(s.profile, name)) do_disconnect(dir, &s, RC_PROFILE_CHANGED_OR_DELETED);
    }
    unlock_dir(fd);
    dbg("WlanDeleteProfile '%s' -> %u", name, r);
    free(name);
    return r;
}

EXPORT DWORD WlanRenameProfile(HANDLE hClientHandle, const GUID *pInterfaceGuid, const WCHAR *strOldProfileName,
                               const WCHAR *strNewProfileName, PVOID pReserved)
{
    char dir[4096], p[4200], q[4200];
    if (pReserved || !strOldProfileName || !strNewProfileName || !wlen(strNewProfileName) || wlen(strNewProfileName) > 255)
        return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    char *oldn = w2u(strOldProfileName), *newn = w2u(strNewProfileName);
    int fd = lock_dir(dir);
    static char names[PROF_MAX][800];
    int np = load_order(dir, names, PROF_MAX);
    int at = find_profile(names, np, oldn);
    if (at < 0) r = ERROR_NOT_FOUND;
    else if (strcmp(oldn, newn) && find_profile(names, np, newn) >= 0) r = ERROR_ALREADY_EXISTS;
    else {
        char *xml = profile_xml(dir, oldn);
        char *nx = profile_rename_xml(xml ? xml : "", newn);
        file_of(dir, "profiles", oldn, p, sizeof p);
        unlink(p);
        file_of(dir, "profiles", newn, p, sizeof p);
        write_all(p, nx);
        free(xml);
        free(nx);
        file_of(dir, "eapuserdata", oldn, p, sizeof p);
        file_of(dir, "eapuserdata", newn, q, sizeof q);
        rename(p, q);
        snprintf(names[at], 800, "%s", newn);
        save_order(dir, names, np);
        ifstate_t s;
        if_load(dir, &s);
        if (is_connected(&s) && !strcmp(s.profile, oldn)) { snprintf(s.profile, sizeof s.profile, "%s", newn); if_save(dir, &s); }
    }
    unlock_dir(fd);
    dbg("WlanRenameProfile '%s' -> '%s': %u", oldn, newn, r);
    free(oldn);
    free(newn);
    return r;
}

EXPORT DWORD WlanGetProfileList(HANDLE hClientHandle, const GUID *pInterfaceGuid, PVOID pReserved,
                                WLAN_PROFILE_INFO_LIST **ppProfileList)
{
    char dir[4096];
    if (pReserved || !ppProfileList) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    static char names[PROF_MAX][800];
    int np = load_order(dir, names, PROF_MAX);
    WLAN_PROFILE_INFO_LIST *l = WlanAllocateMemory(8 + sizeof(WLAN_PROFILE_INFO) * (size_t)(np ? np : 1));
    l->dwNumberOfItems = np;
    for (int i = 0; i < np; i++) u2w(names[i], l->ProfileInfo[i].strProfileName, 256);
    unlock_dir(fd);
    *ppProfileList = l;
    dbg("WlanGetProfileList: %d", np);
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanSetProfilePosition(HANDLE hClientHandle, const GUID *pInterfaceGuid, const WCHAR *strProfileName,
                                    DWORD dwPosition, PVOID pReserved)
{
    char dir[4096], tmp[800];
    if (pReserved || !strProfileName) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    char *name = w2u(strProfileName);
    int fd = lock_dir(dir);
    static char names[PROF_MAX][800];
    int np = load_order(dir, names, PROF_MAX);
    int at = find_profile(names, np, name);
    if (at < 0) r = ERROR_NOT_FOUND;
    else if (dwPosition >= (DWORD)np) r = ERROR_INVALID_PARAMETER;
    else {
        memcpy(tmp, names[at], 800);
        memmove(names[at], names[at + 1], (size_t)(np - at - 1) * 800);
        memmove(names[dwPosition + 1], names[dwPosition], (size_t)(np - 1 - dwPosition) * 800);
        memcpy(names[dwPosition], tmp, 800);
        save_order(dir, names, np);
    }
    unlock_dir(fd);
    dbg("WlanSetProfilePosition '%s' %u -> %u", name, dwPosition, r);
    free(name);
    return r;
}

EXPORT DWORD WlanSetProfileEapXmlUserData(HANDLE hClientHandle, const GUID *pInterfaceGuid, const WCHAR *strProfileName,
                                          DWORD dwFlags, const WCHAR *strEapXmlUserData, PVOID pReserved)
{
    char dir[4096], p[4200];
    (void)dwFlags;
    if (pReserved || !strProfileName || !strEapXmlUserData) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    char *name = w2u(strProfileName), *data = w2u(strEapXmlUserData);
    int fd = lock_dir(dir);
    static char names[PROF_MAX][800];
    int np = load_order(dir, names, PROF_MAX);
    if (find_profile(names, np, name) < 0) r = ERROR_NOT_FOUND;
    else {
        snprintf(p, sizeof p, "%s/eapuserdata", dir);
        mkdir(p, 0777);
        file_of(dir, "eapuserdata", name, p, sizeof p);
        write_all(p, data);
    }
    unlock_dir(fd);
    dbg("WlanSetProfileEapXmlUserData '%s' -> %u", name, r);
    free(name);
    free(data);
    return r;
}

/* ---------------------------------------------------------------- hosted network */

static DWORD hn_open(HANDLE h, DWORD *reason, char *dir, size_t max)
{
    if (reason) *reason = HNR_SUCCESS;
    if (!valid_client(h)) return ERROR_INVALID_HANDLE;
    stub_dir(dir, max);
    return ERROR_SUCCESS;
}

/* hn_open, then the hosted network's settings read under the folder lock. */
static DWORD hn_read(HANDLE h, DWORD *reason, char *dir, size_t max, kv_t *hn)
{
    DWORD r = hn_open(h, reason, dir, max);
    if (r) return r;
    int fd = lock_dir(dir);
    kv_load(dir, "hostednetwork", hn);
    unlock_dir(fd);
    return ERROR_SUCCESS;
}

static void random_key(char *out, size_t n)
{
    static const char al[] = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
    UCHAR b[64];
    FILE *f = fopen("/dev/urandom", "rb");
    size_t got = f ? fread(b, 1, n, f) : 0;
    if (f) fclose(f);
    for (size_t i = 0; i < n; i++) out[i] = al[(i < got ? b[i] : (UCHAR)rand()) % (sizeof al - 1)];
    out[n] = 0;
}

static void hn_init_settings(kv_t *hn)
{
    if (!kv_get(hn, "ssid", NULL)) {
        char ssid[40];
        snprintf(ssid, sizeof ssid, "SoftAP_%02X%02X", HN_BSSID[4], HN_BSSID[5]);
        kv_set(hn, "ssid", ssid);
        kv_seti(hn, "max_peers", 100);
    }
    if (!kv_get(hn, "key", NULL)) {
        char key[20];
        random_key(key, 16);
        kv_set(hn, "key", key);
    }
}

static DWORD hn_start(HANDLE h, DWORD *reason)
{
    char dir[4096];
    DWORD r = hn_open(h, reason, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    kv_t hn;
    ifstate_t s;
    kv_load(dir, "hostednetwork", &hn);
    if_load(dir, &s);
    int st = hn_state(dir, &hn, &s);
    if (!kv_get(&hn, "ssid", NULL)) { r = ERROR_BAD_CONFIGURATION; if (reason) *reason = HNR_BAD_PARAMETERS; }
    else if (st == HN_UNAVAILABLE) { r = ERROR_INVALID_STATE; if (reason) *reason = HNR_INTERFACE_UNAVAILABLE; }
    else {
        hn_init_settings(&hn);
        kv_seti(&hn, "started", 1);
        kv_save(dir, "hostednetwork", &hn);
        if (st != HN_ACTIVE) hn_event(dir, st, HN_ACTIVE, HNR_SUCCESS);
    }
    unlock_dir(fd);
    dbg("WlanHostedNetworkStart -> %u", r);
    return r;
}

/* Stops with the folder locked: the state change and the non-persistent secondary key. */
static void hn_stop_locked(const char *dir, kv_t *hn, const ifstate_t *s, DWORD why)
{
    int st = hn_state(dir, hn, s);
    kv_seti(hn, "started", 0);
    if (*kv_get(hn, "key2", "") && !kv_int(hn, "key2_persistent", 1)) kv_set(hn, "key2", "");
    kv_save(dir, "hostednetwork", hn);
    if (st == HN_ACTIVE) hn_event(dir, HN_ACTIVE, HN_IDLE, why);
}

static DWORD hn_stop(HANDLE h, DWORD *reason)
{
    char dir[4096];
    DWORD r = hn_open(h, reason, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    kv_t hn;
    ifstate_t s;
    kv_load(dir, "hostednetwork", &hn);
    if_load(dir, &s);
    if (!kv_int(&hn, "started", 0)) { r = ERROR_INVALID_STATE; if (reason) *reason = HNR_STOP_BEFORE_START; }
    else hn_stop_locked(dir, &hn, &s, HNR_SUCCESS);
    unlock_dir(fd);
    dbg("WlanHostedNetworkStop -> %u", r);
    return r;
}

EXPORT DWORD WlanHostedNetworkStartUsing(HANDLE hClientHandle, DWORD *pFailReason, PVOID pvReserved)
{
    if (pvReserved) return ERROR_INVALID_PARAMETER;
    return hn_start(hClientHandle, pFailReason);
}

EXPORT DWORD WlanHostedNetworkStopUsing(HANDLE hClientHandle, DWORD *pFailReason, PVOID pvReserved)
{
    if (pvReserved) return ERROR_INVALID_PARAMETER;
    return hn_stop(hClientHandle, pFailReason);
}

EXPORT DWORD WlanHostedNetworkInitSettings(HANDLE hClientHandle, DWORD *pFailReason, PVOID pvReserved)
{
    char dir[4096];
    if (pvReserved) return ERROR_INVALID_PARAMETER;
    DWORD r = hn_open(hClientHandle, pFailReason, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    kv_t hn;
    kv_load(dir, "hostednetwork", &hn);
    hn_init_settings(&hn);
    kv_save(dir, "hostednetwork", &hn);
    unlock_dir(fd);
    dbg("WlanHostedNetworkInitSettings");
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanHostedNetworkSetProperty(HANDLE hClientHandle, DWORD OpCode, DWORD dwDataSize, PVOID pvData,
                                          DWORD *pFailReason, PVOID pvReserved)
{
    char dir[4096];
    if (pvReserved || !pvData || !dwDataSize) { if (pFailReason) *pFailReason = HNR_BAD_PARAMETERS; return ERROR_INVALID_PARAMETER; }
    DWORD r = hn_open(hClientHandle, pFailReason, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    kv_t hn;
    ifstate_t s;
    kv_load(dir, "hostednetwork", &hn);
    if_load(dir, &s);
    if (OpCode == 0) { /* connection_settings */
        WLAN_HOSTED_NETWORK_CONNECTION_SETTINGS *cs = pvData;
        if (dwDataSize < sizeof *cs || cs->hostedNetworkSSID.uSSIDLength < 1 || cs->hostedNetworkSSID.uSSIDLength > 32 ||
            cs->dwMaxNumberOfPeers < 1) {
            r = ERROR_INVALID_PARAMETER;
            if (pFailReason) *pFailReason = HNR_BAD_PARAMETERS;
        } else {
            char ssid[33];
            memcpy(ssid, cs->hostedNetworkSSID.ucSSID, cs->hostedNetworkSSID.uSSIDLength);
            ssid[cs->hostedNetworkSSID.uSSIDLength] = 0;
            if (hn_state(dir, &hn, &s) == HN_ACTIVE) hn_stop_locked(dir, &hn, &s, HNR_PROPERTIES_CHANGE);
            kv_set(&hn, "ssid", ssid);
            kv_seti(&hn, "max_peers", cs->dwMaxNumberOfPeers);
            kv_save(dir, "hostednetwork", &hn);
        }
    } else {
        r = ERROR_INVALID_PARAMETER;
        if (pFailReason) *pFailReason = OpCode <= 2 ? HNR_READ_ONLY : HNR_BAD_PARAMETERS;
    }
    unlock_dir(fd);
    dbg("WlanHostedNetworkSetProperty opcode %u -> %u", OpCode, r);
    return r;
}

/* Only the connection settings (opcode 0) are asked for; ERROR_BAD_CONFIGURATION until set. */
EXPORT DWORD WlanHostedNetworkQueryProperty(HANDLE hClientHandle, DWORD OpCode, DWORD *pdwDataSize, PVOID *ppvData,
                                            DWORD *pWlanOpcodeValueType, PVOID pvReserved)
{
    char dir[4096];
    if (pvReserved || !pdwDataSize || !ppvData || !pWlanOpcodeValueType || OpCode != 0) return ERROR_INVALID_PARAMETER;
    kv_t hn;
    DWORD r = hn_read(hClientHandle, NULL, dir, sizeof dir, &hn);
    if (r) return r;
    const char *ssid = kv_get(&hn, "ssid", NULL);
    if (!ssid) return ERROR_BAD_CONFIGURATION;
    WLAN_HOSTED_NETWORK_CONNECTION_SETTINGS cs;
    memset(&cs, 0, sizeof cs);
    cs.hostedNetworkSSID.uSSIDLength = (ULONG)(strlen(ssid) > 32 ? 32 : strlen(ssid));
    memcpy(cs.hostedNetworkSSID.ucSSID, ssid, cs.hostedNetworkSSID.uSSIDLength);
    cs.dwMaxNumberOfPeers = (DWORD)kv_int(&hn, "max_peers", 100);
    *pWlanOpcodeValueType = 2; /* set by user */
    return ret_alloc(&cs, sizeof cs, pdwDataSize, ppvData);
}

EXPORT DWORD WlanHostedNetworkQueryStatus(HANDLE hClientHandle, WLAN_HOSTED_NETWORK_STATUS **ppWlanHostedNetworkStatus,
                                          PVOID pvReserved)
{
    char dir[4096];
    if (pvReserved || !ppWlanHostedNetworkStatus) return ERROR_INVALID_PARAMETER;
    DWORD r = hn_open(hClientHandle, NULL, dir, sizeof dir);
    if (r) return r;
    int fd = lock_dir(dir);
    kv_t hn;
    ifstate_t s;
    kv_load(dir, "hostednetwork", &hn);
    if_load(dir, &s);
    unlock_dir(fd);
    int st = hn_state(dir, &hn, &s);
    UCHAR peers[64][6];
    DWORD auth[64];
    int np = st == HN_ACTIVE ? load_peers(dir, peers, auth, 64) : 0;
    int maxp = (int)kv_int(&hn, "max_peers", 100);
    if (np > maxp) np = maxp;
    WLAN_HOSTED_NETWORK_STATUS *hs = WlanAllocateMemory(sizeof *hs + sizeof(WLAN_HOSTED_NETWORK_PEER_STATE) * (size_t)np);
    hs->HostedNetworkState = st;
    if (st == HN_ACTIVE) {
        hs->IPDeviceID = HN_DEVICE_GUID;
        memcpy(hs->wlanHostedNetworkBSSID, HN_BSSID, 6);
        hs->dot11PhyType = PHY_ERP;
        hs->ulChannelFrequency = (ULONG)kv_int(&hn, "channel", 11);
        hs->dwNumberOfPeers = np;
        for (int i = 0; i < np; i++) {
            memcpy(hs->PeerList[i].PeerMacAddress, peers[i], 6);
            hs->PeerList[i].PeerAuthState = auth[i];
        }
    }
    *ppWlanHostedNetworkStatus = hs;
    dbg("WlanHostedNetworkQueryStatus: state %d, %d peer(s)", st, np);
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanHostedNetworkSetSecondaryKey(HANDLE hClientHandle, DWORD dwKeyLength, UCHAR *pucKeyData, BOOL bIsPassPhrase,
                                              BOOL bPersistent, DWORD *pFailReason, PVOID pvReserved)
{
    char dir[4096], key[80];
    if (pvReserved) return ERROR_INVALID_PARAMETER;
    DWORD r = hn_open(hClientHandle, pFailReason, dir, sizeof dir);
    if (r) return r;
    if (dwKeyLength && pucKeyData) {
        if (bIsPassPhrase) {
            /* 8..63 ASCII characters plus the terminating NUL */
            if (dwKeyLength < 9 || dwKeyLength > 64 || pucKeyData[dwKeyLength - 1]) r = ERROR_INVALID_PARAMETER;
            else for (DWORD i = 0; i + 1 < dwKeyLength; i++) if (pucKeyData[i] < 32 || pucKeyData[i] > 126) r = ERROR_INVALID_PARAMETER;
            if (!r) memcpy(key, pucKeyData, dwKeyLength);
        } else {
            if (dwKeyLength != 32) r = ERROR_INVALID_PARAMETER;
            else hex_encode(pucKeyData, 32, key);
        }
        if (r) { if (pFailReason) *pFailReason = HNR_BAD_PARAMETERS; return r; }
    }
    int fd = lock_dir(dir);
    kv_t hn;
    kv_load(dir, "hostednetwork", &hn);
    if (dwKeyLength && pucKeyData) {
        kv_set(&hn, "key2", key);
        kv_seti(&hn, "key2_pass", bIsPassPhrase ? 1 : 0);
        kv_seti(&hn, "key2_persistent", bPersistent ? 1 : 0);
    } else {
        kv_set(&hn, "key2", "");
    }
    kv_save(dir, "hostednetwork", &hn);
    unlock_dir(fd);
    dbg("WlanHostedNetworkSetSecondaryKey");
    return ERROR_SUCCESS;
}

EXPORT DWORD WlanHostedNetworkQuerySecondaryKey(HANDLE hClientHandle, DWORD *pdwKeyLength, UCHAR **ppucKeyData,
                                                BOOL *pbIsPassPhrase, BOOL *pbPersistent, DWORD *pFailReason, PVOID pvReserved)
{
    char dir[4096];
    if (pvReserved || !pdwKeyLength || !ppucKeyData || !pbIsPassPhrase || !pbPersistent) return ERROR_INVALID_PARAMETER;
    kv_t hn;
    DWORD r = hn_read(hClientHandle, pFailReason, dir, sizeof dir, &hn);
    if (r) return r;
    const char *key = kv_get(&hn, "key2", "");
    *pdwKeyLength = 0;
    *ppucKeyData = NULL;
    *pbIsPassPhrase = (BOOL)kv_int(&hn, "key2_pass", 1);
    *pbPersistent = (BOOL)kv_int(&hn, "key2_persistent", 1);
    if (*key && *pbIsPassPhrase) {
        *pdwKeyLength = (DWORD)strlen(key) + 1;
        *ppucKeyData = WlanAllocateMemory(*pdwKeyLength);
        memcpy(*ppucKeyData, key, *pdwKeyLength);
    } else if (*key) {
        *ppucKeyData = WlanAllocateMemory(32);
        *pdwKeyLength = (DWORD)hex_decode(key, *ppucKeyData, 32);
    }
    return ERROR_SUCCESS;
}

/* ---------------------------------------------------------------- IHV control */

EXPORT DWORD WlanIhvControl(HANDLE hClientHandle, const GUID *pInterfaceGuid, DWORD Type, DWORD dwInBufferSize, PVOID pInBuffer,
                            DWORD dwOutBufferSize, PVOID pOutBuffer, DWORD *pdwBytesReturned)
{
    char dir[4096], text[800], p[4200];
    if (!pdwBytesReturned || (dwInBufferSize && !pInBuffer) || (dwOutBufferSize && !pOutBuffer)) return ERROR_INVALID_PARAMETER;
    DWORD r = check_intf(hClientHandle, pInterfaceGuid, dir, sizeof dir);
    if (r) return r;
    *pdwBytesReturned = 0;
    if (Type != 1) return ERROR_NOT_SUPPORTED;
    if (dwInBufferSize < 12) return ERROR_INVALID_PARAMETER;
    DWORD *in = pInBuffer;
    DWORD op = in[0], arg1 = in[1], arg2 = in[2];
    /* text: the WCHARs that follow, up to 256 or the buffer's end */
    WCHAR wt[257];
    size_t nt = (dwInBufferSize - 12) / 2;
    if (nt > 256) nt = 256;
    memcpy(wt, (UCHAR *)pInBuffer + 12, nt * 2);
    wt[nt] = 0;
    char *intext = w2u(wt);
    int fd = lock_dir(dir);
    ifstate_t s;
    if_load(dir, &s);
    DWORD value = 0;
    int is_text = 0;
    switch (op) {
    case 1: { /* ad hoc peer count */
        static net_t nets[NET_MAX];
        if (is_connected(&s) && s.bsstype == BSS_INDEPENDENT) {
            int nn = networks_in_range(dir, nets);
            for (int i = 0; i < nn; i++)
                if (nets[i].bsstype == BSS_INDEPENDENT && nets[i].ssidlen == s.ssidlen && !memcmp(nets[i].ssid, s.ssid, s.ssidlen)) value++;
        }
        break;
    }
    case 2: /* set debug level */
        kv_seti(&s.kv, "debug_level", arg1);
        kv_seti(&s.kv, "debug_type", arg2);
        if_save(dir, &s);
        break;
    case 3: /* OKC EAP auth state */
        value = is_connected(&s) && kv_int(&s.kv, "pmkcache", 0) ? 1 : 0;
        break;
    case 4: /* connect status */
        value = s.state;
        break;
    case 5: case 6: { /* stored EAP user name / password */
        static char names[PROF_MAX][800];
        int np = load_order(dir, names, PROF_MAX);
        if (find_profile(names, np, intext) < 0) { r = ERROR_NOT_FOUND; break; }
        file_of(dir, "eapuserdata", intext, p, sizeof p);
        char *data = read_all(p);
        xml_text(data, op == 5 ? "Username" : "Password", text, sizeof text);
        free(data);
        is_text = 1;
        break;
    }
    default:
        r = ERROR_NOT_SUPPORTED;
    }
    unlock_dir(fd);
    if (!r) {
        if (is_text) {
            WCHAR w[256];
            size_t n = u2w(text, w, 256);
            DWORD need = (DWORD)((n + 1) * sizeof(WCHAR));
            if (dwOutBufferSize < need) r = ERROR_INSUFFICIENT_BUFFER;
            else { memcpy(pOutBuffer, w, need); *pdwBytesReturned = need; }
        } else {
            if (dwOutBufferSize < 4) r = ERROR_INSUFFICIENT_BUFFER;
            else { memcpy(pOutBuffer, &value, 4); *pdwBytesReturned = 4; }
        }
    }
    dbg("WlanIhvControl opcode %u -> %u", op, r);
    free(intext);
    return r;
}
