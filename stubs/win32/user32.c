/*
 * Stand-in for user32.dll on Linux (loaded by Mono as libuser32.so from LD_LIBRARY_PATH).
 *
 * Only the window functions the suite calls, on the X server of $DISPLAY (Xvfb on these
 * machines): a window handle is the X window id (what Mono's Windows Forms hands out as
 * Control.Handle).
 *   FindWindow               top-level window by title (WM_NAME / _NET_WM_NAME), class by WM_CLASS
 *   ShowWindow               SW_HIDE unmaps, SW_MINIMIZE iconifies, every other command maps
 *   BringWindowToTop         raises the window
 *   GetForegroundWindow      the window that has the input focus (the active window when a
 *                            window manager publishes _NET_ACTIVE_WINDOW)
 *   GetWindowThreadProcessId the owning process from _NET_WM_PID; X keeps no thread, so the
 *                            process's main thread (its id equals the process id on Linux)
 *   AttachThreadInput        X has no per-thread input queues: succeeds, does nothing
 * Each call opens its own connection to the X server and closes it again.
 */
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/Xutil.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <pthread.h>

typedef int BOOL;
typedef uint32_t DWORD;
typedef void *HWND;


/* X errors on windows that vanish while we look at them are expected: ignore those of our own
   connection, pass the others to whoever handled them before. */
static Display *cur_dpy;
static XErrorHandler prev_handler;
static int on_error(Display *d, XErrorEvent *e)
{
    if (d == cur_dpy || prev_handler == NULL)
        return 0;
    return prev_handler(d, e);
}

/* One call at a time: each opens its connection, ignores the X errors of that connection while
   it works, then closes it. */
static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;

static Display *x_begin(void)
{
    pthread_mutex_lock(&x_lock);
    cur_dpy = XOpenDisplay(NULL);
    if (cur_dpy == NULL) {
        pthread_mutex_unlock(&x_lock);
        return NULL;
    }
    prev_handler = XSetErrorHandler(on_error);
    return cur_dpy;
}

static void x_end(Display *d)
{
    XSync(d, False);
    XSetErrorHandler(prev_handler);
    XCloseDisplay(d);
    cur_dpy = NULL;
    pthread_mutex_unlock(&x_lock);
}

static int window_title(Display *d, Window w, char *buf, size_t len)
{
    Atom net_wm_name = XInternAtom(d, "_NET_WM_NAME", False);
    Atom utf8 = XInternAtom(d, "UTF8_STRING", False);
    Atom type;
    int format;
    unsigned long n, after;
    unsigned char *data = NULL;
    buf[0] = 0;
    if (XGetWindowProperty(d, w, net_wm_name, 0, 1024, False, utf8, &type, &format, &n, &after, &data) == Success
        && data != NULL && n > 0) {
        snprintf(buf, len, "%s", (char *)data);
        XFree(data);
        return 1;
    }
    if (data) XFree(data);
    char *name = NULL;
    if (XFetchName(d, w, &name) && name) {
        snprintf(buf, len, "%s", name);
        XFree(name);
        return 1;
    }
    return 0;
}

static int class_matches(Display *d, Window w, const char *cls)
{
    XClassHint hint;
    int ok = 0;
    if (cls == NULL)
        return 1;
    if (XGetClassHint(d, w, &hint)) {
        ok = (hint.res_class && strcmp(hint.res_class, cls) == 0) || (hint.res_name && strcmp(hint.res_name, cls) == 0);
        if (hint.res_class) XFree(hint.res_class);
        if (hint.res_name) XFree(hint.res_name);
    }
    return ok;
}

/* Top-level windows are the root's children; under a window manager they sit one level lower,
   inside its frames. */
static Window find_in(Display *d, Window parent, const char *cls, const char *title, int depth)
{
    Window root, par, *kids = NULL, found = 0;
    unsigned int n = 0, i;
    char buf[1024];
    if (!XQueryTree(d, parent, &root, &par, &kids, &n))
        return 0;
    for (i = n; i-- > 0 && !found;) {   /* topmost first */
        if (window_title(d, kids[i], buf, sizeof buf) && (title == NULL || strcmp(buf, title) == 0)
            && class_matches(d, kids[i], cls))
            found = kids[i];
        else if (title == NULL && cls != NULL && class_matches(d, kids[i], cls))
            found = kids[i];
    }
    for (i = n; i-- > 0 && !found && depth > 0;)
        found = find_in(d, kids[i], cls, title, depth - 1);
    if (kids) XFree(kids);
    return found;
}

static HWND find_window(const char *cls, const char *title)
{
    Display *d = x_begin();
    Window w;
    if (d == NULL)
        return NULL;
    w = find_in(d, DefaultRootWindow(d), cls, title, 1);
    x_end(d);
    return (HWND)(uintptr_t)w;
}

HWND FindWindow(const char *cls, const char *title) { return find_window(cls, title); }

#define SW_HIDE 0
#define SW_MINIMIZE 6
#define SW_SHOWMINIMIZED 2
#define SW_SHOWMINNOACTIVE 7
#define SW_FORCEMINIMIZE 11

/* Returns whether the window was visible before, as Windows does. */
BOOL ShowWindow(HWND hwnd, int cmd)
{
    XWindowAttributes a;
    BOOL was = 0;
    Window w = (Window)(uintptr_t)hwnd;
    Display *d = w ? x_begin() : NULL;
    if (d == NULL)
        return 0;
    if (XGetWindowAttributes(d, w, &a))
        was = a.map_state == IsViewable;
    if (cmd == SW_HIDE)
        XUnmapWindow(d, w);
    else if (cmd == SW_MINIMIZE || cmd == SW_SHOWMINIMIZED || cmd == SW_SHOWMINNOACTIVE || cmd == SW_FORCEMINIMIZE)
        XIconifyWindow(d, w, DefaultScreen(d));
    else
        XMapWindow(d, w);
    x_end(d);
    return was;
}

BOOL BringWindowToTop(HWND hwnd)
{
    Window w = (Window)(uintptr_t)hwnd;
    Display *d = w ? x_begin() : NULL;
    if (d == NULL)
        return 0;
    XRaiseWindow(d, w);
    x_end(d);
    return 1;
}

HWND GetForegroundWindow(void)
{
    Display *d = x_begin();
    Window w = 0;
    int revert;
    Atom type;
    int format;
    unsigned long n, after;
    unsigned char *data = NULL;
    if (d == NULL)
        return NULL;
    if (XGetWindowProperty(d, DefaultRootWindow(d), XInternAtom(d, "_NET_ACTIVE_WINDOW", False), 0, 1, False,
                           XA_WINDOW, &type, &format, &n, &after, &data) == Success && data && n == 1)
        w = *(Window *)data;
    if (data) XFree(data);
    if (w == 0) {
        XGetInputFocus(d, &w, &revert);
        if (w == PointerRoot || w == None)
            w = 0;
    }
    x_end(d);
    return (HWND)(uintptr_t)w;
}

DWORD GetWindowThreadProcessId(HWND hwnd, DWORD *pid)
{
    Display *d;
    Window w = (Window)(uintptr_t)hwnd, root, parent, *kids;
    unsigned int nk;
    DWORD p = 0;
    Atom type;
    int format, depth = 0;
    unsigned long n, after;
    unsigned char *data;
    if (w == 0 || (d = x_begin()) == NULL) {
        if (pid) *pid = 0;
        return 0;
    }
    /* _NET_WM_PID sits on the top-level window; a focus window may be one of its children. */
    while (w && depth++ < 8) {
        data = NULL;
        if (XGetWindowProperty(d, w, XInternAtom(d, "_NET_WM_PID", False), 0, 1, False, XA_CARDINAL,
                               &type, &format, &n, &after, &data) == Success && data && n == 1) {
            p = (DWORD)*(unsigned long *)data;
            XFree(data);
            break;
        }
        if (data) XFree(data);
        kids = NULL;
        if (!XQueryTree(d, w, &root, &parent, &kids, &nk))
            break;
        if (kids) XFree(kids);
        w = parent == root ? 0 : parent;
    }
    x_end(d);
    if (pid) *pid = p;
    return p;
}

BOOL AttachThreadInput(DWORD idAttach, DWORD idAttachTo, BOOL fAttach)
{
    (void)idAttach; (void)idAttachTo; (void)fAttach;
    return 1;
}
