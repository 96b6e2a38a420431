/*
 * Stand-in for kernel32.dll on Linux (libkernel32.so; Mono needs the program's App.config
 * dllmap "kernel32.dll" -> "libkernel32.so", because it maps kernel32.dll to its own internals).
 *
 * What the suite calls:
 *   named events and file mappings shared between processes: CreateEvent, OpenEvent, SetEvent,
 *   ResetEvent, WaitForSingleObject, CloseHandle, CreateFileMapping, OpenFileMapping,
 *   MapViewOfFile, UnmapViewOfFile;
 *   OutputDebugString(A) on the DBWIN objects, as on Windows: DBWIN_BUFFER (4096 bytes: the
 *   sender's process id, then the text), DBWIN_BUFFER_READY, DBWIN_DATA_READY;
 *   GetComputerName, GetTickCount, GetCurrentThreadId.
 *
 * A named object is a file in $WINSTUB_DIR/kobj (one folder shared by every process): a 4096-byte
 * header (kind, manual/auto reset, signal state, mapping size, the processes that hold handles or
 * views) followed by the mapping's bytes. Every process maps the file shared; waiters sleep on a
 * futex in the header. As on Windows, an object lives while some process holds a handle or a view:
 * the last CloseHandle/UnmapViewOfFile removes the file, and holders that died are dropped when
 * the object is next opened. Unnamed objects live in anonymous shared memory of the process.
 * Errors are reported through errno (what Mono returns from Marshal.GetLastWin32Error) with the
 * Windows codes: 2 not found, 6 invalid handle, 183 already exists.
 */
#define _GNU_SOURCE
#include "kernel32.h"
#include <errno.h>
#include <fcntl.h>
#include <limits.h>
#include <linux/futex.h>
#include <pthread.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#define HDR_SIZE 4096
#define MAGIC 0x4B4F424Au
#define MAX_HOLDERS 64
#define MAX_HANDLES 1024
#define MAX_VIEWS 256
#define DBWIN_SIZE 4096

enum { K_EVENT = 1, K_MAPPING = 2 };

typedef struct {
    uint32_t magic;
    uint32_t kind;
    uint32_t manual;
    volatile int32_t state;      /* event: 1 signalled, 0 not */
    uint64_t size;               /* mapping: bytes after the header */
    struct { int32_t pid; int32_t refs; } holders[MAX_HOLDERS];
} objhdr;

typedef struct {
    int used;
    int kind;
    char path[PATH_MAX];         /* empty for unnamed objects */
    char *base;                  /* header + data, mapped shared */
    size_t len;
} kobj;

typedef struct {
    char *addr;                  /* what MapViewOfFile returned */
    char *base;
    size_t len;
    char path[PATH_MAX];
} kview;

static kobj handles[MAX_HANDLES];
static kview views[MAX_VIEWS];
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;

static char state_dir_path[PATH_MAX];
static pthread_once_t state_dir_once = PTHREAD_ONCE_INIT;

static void state_dir_init(void)
{
    const char *w = getenv("WINSTUB_DIR");
    char tmp[PATH_MAX];
    snprintf(state_dir_path, sizeof state_dir_path, "%s/kobj", w && *w ? w : "/tmp/winstub");
    snprintf(tmp, sizeof tmp, "%s", state_dir_path);
    for (char *p = tmp + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(tmp, 0777); *p = '/'; }
    mkdir(tmp, 0777);
}

static const char *state_dir(void)
{
    pthread_once(&state_dir_once, state_dir_init);
    return state_dir_path;
}

/* Bookkeeping of every named object (create, open, close) happens under one lock file. */
static int global_lock(void)
{
    char p[PATH_MAX];
    snprintf(p, sizeof p, "%s/.lock", state_dir());
    int fd = open(p, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (fd >= 0)
        flock(fd, LOCK_EX);
    return fd;
}

static void global_unlock(int fd)
{
    if (fd >= 0) {
        flock(fd, LOCK_UN);
        close(fd);
    }
}

static void object_path(char *out, int kind, const char *name)
{
    char clean[NAME_MAX - 8];
    size_t i, o = 0;
    if (strncmp(name, "Global\\", 7) == 0) name += 7;
    else if (strncmp(name, "Local\\", 6) == 0) name += 6;
    for (i = 0; name[i] && o < sizeof clean - 1; i++)
        clean[o++] = (name[i] == '/' || name[i] == '\\') ? '_' : name[i];
    clean[o] = 0;
    snprintf(out, PATH_MAX, "%s/%s.%s", state_dir(), kind == K_EVENT ? "event" : "mapping", clean);
}

static int live_holders(objhdr *h)
{
    int n = 0;
    for (int i = 0; i < MAX_HOLDERS; i++) {
        if (h->holders[i].pid == 0)
            continue;
        if (kill(h->holders[i].pid, 0) == -1 && errno == ESRCH) {
            h->holders[i].pid = 0;
            h->holders[i].refs = 0;
            continue;
        }
        n += h->holders[i].refs;
    }
    return n;
}

static void add_holder(objhdr *h, int delta)
{
    int pid = getpid(), free_slot = -1;
    for (int i = 0; i < MAX_HOLDERS; i++) {
        if (h->holders[i].pid == pid) {
            h->holders[i].refs += delta;
            if (h->holders[i].refs <= 0)
                h->holders[i].pid = h->holders[i].refs = 0;
            return;
        }
        if (h->holders[i].pid == 0 && free_slot < 0)
            free_slot = i;
    }
    if (delta > 0 && free_slot >= 0) {
        h->holders[free_slot].pid = pid;
        h->holders[free_slot].refs = delta;
    }
}

static HANDLE new_handle(int kind, const char *path, char *base, size_t len)
{
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_HANDLES; i++) {
        if (!handles[i].used) {
            handles[i].used = 1;
            handles[i].kind = kind;
            snprintf(handles[i].path, PATH_MAX, "%s", path ? path : "");
            handles[i].base = base;
            handles[i].len = len;
            pthread_mutex_unlock(&table_lock);
            return (HANDLE)(intptr_t)((i + 1) * 4);
        }
    }
    pthread_mutex_unlock(&table_lock);
    return NULL;
}

static kobj *get_handle(HANDLE h, int kind)
{
    intptr_t v = (intptr_t)h;
    if (v <= 0 || v % 4 || v / 4 > MAX_HANDLES || !handles[v / 4 - 1].used)
        return NULL;
    if (kind && handles[v / 4 - 1].kind != kind)
        return NULL;
    return &handles[v / 4 - 1];
}

/* Creates (create != 0) or opens the named object; sets errno to 0, 183 or 2. */
static HANDLE named_object(int kind, const char *name, int create, int manual, int initial, uint64_t size)
{
    char path[PATH_MAX];
    struct stat st;
    int lk, fd, existed = 0;
    char *base;
    objhdr *h;

    if (name == NULL || !*name) {
        /* unnamed: private to this process (and its threads) */
        if (!create) { errno = ERROR_INVALID_HANDLE; return NULL; }
        size_t len = HDR_SIZE + (size_t)size;
        base = mmap(NULL, len, PROT_READ | PROT_WRITE, MAP_SHARED | MAP_ANONYMOUS, -1, 0);
        if (base == MAP_FAILED) { errno = 8; return NULL; }
        h = (objhdr *)base;
        h->magic = MAGIC; h->kind = kind; h->manual = manual; h->state = initial ? 1 : 0; h->size = size;
        HANDLE r = new_handle(kind, NULL, base, len);
        errno = 0;
        return r;
    }

    object_path(path, kind, name);
    lk = global_lock();
    fd = open(path, O_RDWR | O_CLOEXEC | (create ? O_CREAT : 0), 0666);
    if (fd < 0) {
        global_unlock(lk);
        errno = ERROR_FILE_NOT_FOUND;
        return NULL;
    }
    fstat(fd, &st);
    if (st.st_size >= HDR_SIZE) {
        h = mmap(NULL, HDR_SIZE, PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
        if (h != MAP_FAILED) {
            existed = h->magic == MAGIC && h->kind == (uint32_t)kind && live_holders(h) > 0;
            if (existed) size = h->size;
            munmap(h, HDR_SIZE);
        }
    }
    if (!existed && !create) {
        unlink(path);                   /* left by processes that died */
        close(fd);
        global_unlock(lk);
        errno = ERROR_FILE_NOT_FOUND;
        return NULL;
    }
    if (!existed) {
        if (ftruncate(fd, 0) != 0 || ftruncate(fd, HDR_SIZE + size) != 0) {
            close(fd);
            global_unlock(lk);
            errno = 8;
            return NULL;
        }
    }
    base = mmap(NULL, HDR_SIZE + size, PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
    close(fd);
    if (base == MAP_FAILED) {
        global_unlock(lk);
        errno = 8;
        return NULL;
    }
    h = (objhdr *)base;
    if (!existed) {
        h->magic = MAGIC; h->kind = kind; h->manual = manual; h->state = initial ? 1 : 0; h->size = size;
    }
    add_holder(h, 1);
    global_unlock(lk);
    HANDLE r = new_handle(kind, path, base, HDR_SIZE + size);
    errno = existed ? ERROR_ALREADY_EXISTS : 0;
    return r;
}

/* Drops one reference of this process; the last one of all processes removes the object. */
static void release(const char *path, char *base, size_t len)
{
    if (path[0]) {
        int lk = global_lock();
        objhdr *h = (objhdr *)base;
        add_holder(h, -1);
        if (live_holders(h) == 0) {
            h->magic = 0;
            unlink(path);
        }
        global_unlock(lk);
    }
    munmap(base, len);
}

/* ---- events ---- */

HANDLE CreateEventA(void *sa, BOOL manualReset, BOOL initialState, const char *name)
{
    (void)sa;
    return named_object(K_EVENT, name, 1, manualReset != 0, initialState != 0, 0);
}

HANDLE CreateEvent(void *sa, BOOL manualReset, BOOL initialState, const char *name)
{
    return CreateEventA(sa, manualReset, initialState, name);
}

HANDLE OpenEventA(DWORD access, BOOL inherit, const char *name)
{
    (void)access; (void)inherit;
    if (name == NULL || !*name) { errno = ERROR_FILE_NOT_FOUND; return NULL; }
    HANDLE h = named_object(K_EVENT, name, 0, 0, 0, 0);
    if (h) errno = 0;
    return h;
}

HANDLE OpenEvent(DWORD access, BOOL inherit, const char *name)
{
    return OpenEventA(access, inherit, name);
}

static long futex(volatile int32_t *addr, int op, int val, const struct timespec *ts)
{
    return syscall(SYS_futex, addr, op, val, ts, NULL, 0);
}

BOOL SetEvent(HANDLE h)
{
    kobj *k = get_handle(h, K_EVENT);
    if (!k) { errno = ERROR_INVALID_HANDLE; return 0; }
    objhdr *o = (objhdr *)k->base;
    __atomic_store_n(&o->state, 1, __ATOMIC_SEQ_CST);
    futex(&o->state, FUTEX_WAKE, INT_MAX, NULL);
    errno = 0;
    return 1;
}

BOOL ResetEvent(HANDLE h)
{
    kobj *k = get_handle(h, K_EVENT);
    if (!k) { errno = ERROR_INVALID_HANDLE; return 0; }
    __atomic_store_n(&((objhdr *)k->base)->state, 0, __ATOMIC_SEQ_CST);
    errno = 0;
    return 1;
}

static uint64_t now_ms(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

/* A manual-reset event stays signalled for every waiter; an auto-reset one releases one waiter
   and returns to non-signalled. */
DWORD WaitForSingleObject(HANDLE h, DWORD ms)
{
    kobj *k = get_handle(h, K_EVENT);
    if (!k) { errno = ERROR_INVALID_HANDLE; return WAIT_FAILED; }
    objhdr *o = (objhdr *)k->base;
    uint64_t deadline = now_ms() + ms;
    for (;;) {
        int32_t s = __atomic_load_n(&o->state, __ATOMIC_SEQ_CST);
        if (s) {
            if (o->manual)
                return WAIT_OBJECT_0;
            int32_t one = 1;
            if (__atomic_compare_exchange_n(&o->state, &one, 0, 0, __ATOMIC_SEQ_CST, __ATOMIC_SEQ_CST))
                return WAIT_OBJECT_0;
            continue;
        }
        struct timespec ts, *pts = NULL;
        if (ms != INFINITE) {
            uint64_t now = now_ms();
            if (now >= deadline)
                return WAIT_TIMEOUT;
            ts.tv_sec = (deadline - now) / 1000;
            ts.tv_nsec = ((deadline - now) % 1000) * 1000000;
            pts = &ts;
        }
        futex(&o->state, FUTEX_WAIT, 0, pts);
    }
}

/* ---- file mappings (backed by the paging file only: hFile = INVALID_HANDLE_VALUE) ---- */

HANDLE CreateFileMappingA(HANDLE file, void *sa, DWORD protect, DWORD sizeHigh, DWORD sizeLow, const char *name)
{
    (void)sa; (void)protect;
    if (file != INVALID_HANDLE_VALUE) { errno = ERROR_INVALID_HANDLE; return NULL; }
    return named_object(K_MAPPING, name, 1, 0, 0, ((uint64_t)sizeHigh << 32) | sizeLow);
}

HANDLE CreateFileMapping(HANDLE file, void *sa, DWORD protect, DWORD sizeHigh, DWORD sizeLow, const char *name)
{
    return CreateFileMappingA(file, sa, protect, sizeHigh, sizeLow, name);
}

HANDLE OpenFileMappingA(DWORD access, BOOL inherit, const char *name)
{
    (void)access; (void)inherit;
    if (name == NULL || !*name) { errno = ERROR_FILE_NOT_FOUND; return NULL; }
    HANDLE h = named_object(K_MAPPING, name, 0, 0, 0, 0);
    if (h) errno = 0;
    return h;
}

HANDLE OpenFileMapping(DWORD access, BOOL inherit, const char *name)
{
    return OpenFileMappingA(access, inherit, name);
}

void *MapViewOfFile(HANDLE mapping, DWORD access, DWORD offHigh, DWORD offLow, uintptr_t bytes)
{
    (void)access;
    kobj *k = get_handle(mapping, K_MAPPING);
    uint64_t off = ((uint64_t)offHigh << 32) | offLow;
    if (!k) { errno = ERROR_INVALID_HANDLE; return NULL; }
    objhdr *o = (objhdr *)k->base;
    if (off + bytes > o->size) { errno = 8; return NULL; }
    char *base = k->base;
    if (k->path[0]) {
        /* a view of its own, that outlives the handle, as on Windows */
        int lk = global_lock();
        int fd = open(k->path, O_RDWR | O_CLOEXEC);
        base = fd < 0 ? MAP_FAILED : mmap(NULL, k->len, PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
        if (fd >= 0) close(fd);
        if (base != MAP_FAILED)
            add_holder((objhdr *)base, 1);
        global_unlock(lk);
        if (base == MAP_FAILED) { errno = 8; return NULL; }
    }
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_VIEWS; i++) {
        if (!views[i].addr) {
            views[i].addr = base + HDR_SIZE + off;
            views[i].base = base;
            views[i].len = k->len;
            snprintf(views[i].path, PATH_MAX, "%s", k->path);
            pthread_mutex_unlock(&table_lock);
            errno = 0;
            return views[i].addr;
        }
    }
    pthread_mutex_unlock(&table_lock);
    errno = 8;
    return NULL;
}

BOOL UnmapViewOfFile(const void *view)
{
    kview v;
    int found = 0;
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_VIEWS; i++) {
        if (views[i].addr && views[i].addr == view) {
            v = views[i];
            memset(&views[i], 0, sizeof views[i]);
            found = 1;
            break;
        }
    }
    pthread_mutex_unlock(&table_lock);
    if (!found) { errno = 487; return 0; }   /* ERROR_INVALID_ADDRESS */
    if (v.path[0])
        release(v.path, v.base, v.len);
    errno = 0;
    return 1;
}

BOOL CloseHandle(HANDLE h)
{
    kobj *k = get_handle(h, 0), copy;
    if (!k) { errno = ERROR_INVALID_HANDLE; return 0; }
    pthread_mutex_lock(&table_lock);
    copy = *k;
    memset(k, 0, sizeof *k);
    pthread_mutex_unlock(&table_lock);
    if (copy.path[0])
        release(copy.path, copy.base, copy.len);
    else {
        /* an unnamed object goes with its last handle; views of it keep the memory */
        int viewed = 0;
        pthread_mutex_lock(&table_lock);
        for (int i = 0; i < MAX_VIEWS; i++)
            if (views[i].base == copy.base) viewed = 1;
        pthread_mutex_unlock(&table_lock);
        if (!viewed)
            munmap(copy.base, copy.len);
    }
    errno = 0;
    return 1;
}

/* ---- OutputDebugString: the DBWIN protocol of Windows ---- */

void OutputDebugStringA(const char *s)
{
    char p[PATH_MAX];
    int e = errno, lk;
    HANDLE buf, ready, data;
    if (s == NULL)
        return;
    /* senders take turns, as with the DBWinMutex of Windows */
    snprintf(p, sizeof p, "%s/DBWinMutex.lock", state_dir());
    lk = open(p, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (lk >= 0) flock(lk, LOCK_EX);
    buf = OpenFileMappingA(FILE_MAP_WRITE, 0, "DBWIN_BUFFER");
    ready = buf ? OpenEventA(SYNCHRONIZE, 0, "DBWIN_BUFFER_READY") : NULL;
    data = ready ? OpenEventA(EVENT_MODIFY_STATE, 0, "DBWIN_DATA_READY") : NULL;
    if (data) {
        char *view = MapViewOfFile(buf, FILE_MAP_WRITE, 0, 0, 0);
        /* no collector listening: Windows gives up after 10 s */
        if (view && WaitForSingleObject(ready, 10000) == WAIT_OBJECT_0) {
            DWORD pid = (DWORD)getpid();
            memcpy(view, &pid, sizeof pid);
            strncpy(view + sizeof pid, s, DBWIN_SIZE - sizeof pid - 1);
            view[DBWIN_SIZE - 1] = 0;
            SetEvent(data);
        }
        if (view) UnmapViewOfFile(view);
    }
    if (data) CloseHandle(data);
    if (ready) CloseHandle(ready);
    if (buf) CloseHandle(buf);
    if (lk >= 0) { flock(lk, LOCK_UN); close(lk); }
    errno = e;
}

void OutputDebugString(const char *s)
{
    OutputDebugStringA(s);
}

/* ---- the rest ---- */

/* The NetBIOS name: the host name, upper case, at most 15 characters. */
BOOL GetComputerNameA(char *buf, DWORD *size)
{
    char host[256];
    size_t n, i;
    if (gethostname(host, sizeof host) != 0)
        return 0;
    host[sizeof host - 1] = 0;
    n = strcspn(host, ".");
    if (n > 15) n = 15;
    if (*size < n + 1) {
        *size = n + 1;
        errno = 111;                       /* ERROR_BUFFER_OVERFLOW */
        return 0;
    }
    for (i = 0; i < n; i++)
        buf[i] = (host[i] >= 'a' && host[i] <= 'z') ? host[i] - 32 : host[i];
    buf[n] = 0;
    *size = n;
    errno = 0;
    return 1;
}

BOOL GetComputerName(char *buf, DWORD *size)
{
    return GetComputerNameA(buf, size);
}

DWORD GetTickCount(void)
{
    return (DWORD)now_ms();
}

DWORD GetCurrentThreadId(void)
{
    return (DWORD)syscall(SYS_gettid);
}

DWORD GetLastError(void)
{
    return errno;
}
