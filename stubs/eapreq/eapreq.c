/*
 * Stand-in for the EAP/IHV requester: the component that, during 802.1X authentication, asks
 * the EAP helper (EAP_UserCredentialsPrompt.exe) for credentials. It posts one request through
 * the named kernel objects that the helper's monitor thread waits on (kernel32 stand-in,
 * stubs/win32), waits for the answer, prints it and whether the helper's credentials event was
 * set while its dialog was up. It reports its steps through OutputDebugString, as the Windows
 * component does (the Logging program collects them).
 *
 * Usage:
 *   eapreq user                                  user name and password
 *   eapreq expiry USER OLDPASSWORD               new password for an expired one
 *   eapreq cert NAME|FRIENDLY|ISSUER|EXPIRY ...  choose among 1 to 8 certificates
 *   eapreq verify server SERVERNAME              server name mismatch
 *   eapreq verify ca SERVERNAME CANAME           root CA mismatch
 *   eapreq verify both SERVERNAME CANAME         both
 * Exit status: 0 answered, 1 usage, 2 helper not running, 3 no answer in time.
 *
 * The shared block (mapping EAP_CRED_BUFFER) has the layout of EAP_CRED_REQ in the helper's
 * Module1.cs: strings UTF-16, zero terminated.
 */
#include "kernel32.h"
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_CERTS 8
#define CERT_STR_LEN 128
#define EAP_STR_LEN 256

enum { EAP_CMD_USER_PASSWORD = 1, EAP_CMD_PASSWORD_EXPIRY, EAP_CMD_SELECT_CERT, EAP_CMD_VERIFY_CERT };
enum { VERIFY_SERVER_NAME = 1, VERIFY_CA, VERIFY_CA_AND_SERVER_NAME };

typedef struct {
    int32_t numCerts;
    WCHAR certName[MAX_CERTS * CERT_STR_LEN];
    WCHAR friendlyName[MAX_CERTS * CERT_STR_LEN];
    WCHAR issuer[MAX_CERTS * CERT_STR_LEN];
    WCHAR expirationDate[MAX_CERTS * CERT_STR_LEN];
} SEL_CERT_CMD;

typedef struct {
    int32_t cmd;
    int32_t verifyType;
    int32_t result;
    WCHAR userName[EAP_STR_LEN];
    WCHAR password[EAP_STR_LEN];
    WCHAR newPassword[EAP_STR_LEN];
    WCHAR serverName[EAP_STR_LEN];
    WCHAR caName[EAP_STR_LEN];
    SEL_CERT_CMD selCert;
} EAP_CRED_REQ;

#define ANSWER_WAIT_MS (5 * 60 * 1000)

static void put(WCHAR *dst, const char *s, int len)
{
    const unsigned char *p = (const unsigned char *)s;
    int o = 0;
    while (*p && o < len - 1) {
        uint32_t c = *p++;
        if (c >= 0xE0 && p[0] && p[1]) { c = ((c & 0x0F) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = ((c & 0x1F) << 6) | (p[0] & 0x3F); p++; }
        dst[o++] = (WCHAR)c;
    }
    dst[o] = 0;
}

static void get(char *out, size_t n, const WCHAR *s)
{
    size_t o = 0;
    for (; *s && o + 4 < n; s++) {
        uint32_t c = *s;
        if (c < 0x80) out[o++] = c;
        else if (c < 0x800) { out[o++] = 0xC0 | (c >> 6); out[o++] = 0x80 | (c & 0x3F); }
        else { out[o++] = 0xE0 | (c >> 12); out[o++] = 0x80 | ((c >> 6) & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = 0;
}

static void trace(const char *fmt, const char *arg)
{
    char line[512];
    snprintf(line, sizeof line, fmt, arg);
    OutputDebugStringA(line);
}

static int usage(void)
{
    fprintf(stderr,
            "usage: eapreq user\n"
            "       eapreq expiry USER OLDPASSWORD\n"
            "       eapreq cert NAME|FRIENDLY|ISSUER|EXPIRY ...   (1 to %d certificates)\n"
            "       eapreq verify server|ca|both SERVERNAME [CANAME]\n", MAX_CERTS);
    return 1;
}

int main(int argc, char **argv)
{
    EAP_CRED_REQ *req;
    HANDLE hBuf, hReq, hAns, hCred;
    int credSet = 0, i;
    char a[EAP_STR_LEN * 3], b[EAP_STR_LEN * 3];
    static EAP_CRED_REQ in;

    if (argc < 2)
        return usage();
    memset(&in, 0, sizeof in);
    if (strcmp(argv[1], "user") == 0 && argc == 2) {
        in.cmd = EAP_CMD_USER_PASSWORD;
    } else if (strcmp(argv[1], "expiry") == 0 && argc == 4) {
        in.cmd = EAP_CMD_PASSWORD_EXPIRY;
        put(in.userName, argv[2], EAP_STR_LEN);
        put(in.password, argv[3], EAP_STR_LEN);
    } else if (strcmp(argv[1], "cert") == 0 && argc >= 3 && argc - 2 <= MAX_CERTS) {
        in.cmd = EAP_CMD_SELECT_CERT;
        for (i = 0; i < argc - 2; i++) {
            char *f[4] = { "", "", "", "" }, *s = strdup(argv[i + 2]);
            int n = 0;
            for (char *t = strtok(s, "|"); t && n < 4; t = strtok(NULL, "|"))
                f[n++] = t;
            put(in.selCert.certName + i * CERT_STR_LEN, f[0], CERT_STR_LEN);
            put(in.selCert.friendlyName + i * CERT_STR_LEN, f[1], CERT_STR_LEN);
            put(in.selCert.issuer + i * CERT_STR_LEN, f[2], CERT_STR_LEN);
            put(in.selCert.expirationDate + i * CERT_STR_LEN, f[3], CERT_STR_LEN);
            free(s);
        }
        in.selCert.numCerts = argc - 2;
    } else if (strcmp(argv[1], "verify") == 0 && argc >= 4) {
        in.cmd = EAP_CMD_VERIFY_CERT;
        if (strcmp(argv[2], "server") == 0 && argc == 4) in.verifyType = VERIFY_SERVER_NAME;
        else if (strcmp(argv[2], "ca") == 0 && argc == 5) in.verifyType = VERIFY_CA;
        else if (strcmp(argv[2], "both") == 0 && argc == 5) in.verifyType = VERIFY_CA_AND_SERVER_NAME;
        else return usage();
        put(in.serverName, argv[3], EAP_STR_LEN);
        if (argc == 5)
            put(in.caName, argv[4], EAP_STR_LEN);
    } else {
        return usage();
    }

    trace("eapreq: %s request\n", argv[1]);
    hBuf = OpenFileMappingA(FILE_MAP_ALL_ACCESS, 0, "EAP_CRED_BUFFER");
    hReq = OpenEventA(EVENT_ALL_ACCESS, 0, "EAP_CRED_REQUEST_READY");
    hAns = OpenEventA(EVENT_ALL_ACCESS, 0, "EAP_CRED_ANSWER_READY");
    hCred = OpenEventA(SYNCHRONIZE, 0, "EAP_CREDENTIALS_EVENT");
    req = hBuf ? MapViewOfFile(hBuf, FILE_MAP_ALL_ACCESS, 0, 0, sizeof(EAP_CRED_REQ)) : NULL;
    if (!req || !hReq || !hAns || !hCred) {
        fprintf(stderr, "eapreq: the EAP helper is not running (no EAP_CRED_* objects, error %u)\n", GetLastError());
        trace("eapreq: %s request failed, EAP helper not running\n", argv[1]);
        return 2;
    }

    memcpy(req, &in, sizeof in);
    SetEvent(hReq);
    trace("eapreq: %s request posted, waiting for the answer\n", argv[1]);

    /* The credentials event is set while the helper's dialog is on screen. */
    DWORD waited = 0;
    for (;;) {
        if (WaitForSingleObject(hAns, 100) == WAIT_OBJECT_0)
            break;
        if (WaitForSingleObject(hCred, 0) == WAIT_OBJECT_0)
            credSet = 1;
        waited += 100;
        if (waited >= ANSWER_WAIT_MS) {
            fprintf(stderr, "eapreq: no answer\n");
            trace("eapreq: %s request, no answer\n", argv[1]);
            return 3;
        }
    }

    switch (in.cmd) {
    case EAP_CMD_USER_PASSWORD:
        get(a, sizeof a, req->userName);
        get(b, sizeof b, req->password);
        printf("user=%s\npassword=%s\n", a, b);
        break;
    case EAP_CMD_PASSWORD_EXPIRY:
        get(a, sizeof a, req->newPassword);
        printf("newpassword=%s\n", a);
        break;
    case EAP_CMD_SELECT_CERT:
        printf("certificate=%d\n", req->result);
        break;
    case EAP_CMD_VERIFY_CERT:
        printf("accept=%d\n", req->result);
        break;
    }
    printf("credentials_event=%s\n", credSet ? "set" : "not set");
    trace("eapreq: %s answered\n", argv[1]);

    UnmapViewOfFile(req);
    CloseHandle(hCred);
    CloseHandle(hAns);
    CloseHandle(hReq);
    CloseHandle(hBuf);
    return 0;
}
