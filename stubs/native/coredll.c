/*
 * Stand-in for coredll.dll, the Windows CE system library, built for Mono on Linux.
 * It serves the coredll entries the programs reach:
 *  - FindWindow / SetForegroundWindow (Program.ConfirmOnlyProcess of both programs), on the X display
 *    that Mono's Windows Forms uses (DISPLAY). FindWindow looks through the top-level windows (a root
 *    window's child, or the client window inside a window manager's frame, the one with WM_STATE) for
 *    one whose title (WM_NAME) is lpWindowName, a shown one before a hidden one, and returns its window
 *    id; NULL when none has it or there is no display. lpClassName is not looked at (both callers pass
 *    NULL). SetForegroundWindow raises that window and asks the window manager to activate it
 *    (_NET_ACTIVE_WINDOW); it returns 0 when the window is gone or there is no display.
 *  - CreateEvent, OpenEvent, EventModify, WaitForSingleObject and CloseHandle, the calls that
 *    BelmeLor.Coms.NativeMethods declares for BelmeLor.Coms.EventWaitHandle: real events, named
 *    and unnamed, manual and auto reset, on a pthread mutex and one condition variable per event.
 * Strings arrive as UTF-8 char* (Mono's default marshalling). Marshal.GetLastWin32Error reads
 * errno under Mono, so the last error is set through errno.
 *
 * Mono wraps a handle given to WaitHandle.Handle in a SafeWaitHandle, whose finalizer hands it to
 * Mono's own handle close: that reads the handle as a pointer to a Mono handle whose first int is
 * its type, and leaves it alone when that int is 0. So a handle here points at an event whose
 * first int is always 0, and an event's memory is never given back (a closed event is kept for
 * reuse), so that close still reads 0 after CloseHandle.
 */
#include <errno.h>
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>

#define ERROR_FILE_NOT_FOUND    2
#define ERROR_INVALID_HANDLE    6
#define ERROR_INVALID_PARAMETER 87
#define ERROR_ALREADY_EXISTS    183

#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT  0x102
#define WAIT_FAILED   0xFFFFFFFF
#define INFINITE      -1

#define EVENT_PULSE 1
#define EVENT_RESET 2
#define EVENT_SET   3

typedef struct event
{
    int zero;                   /* always 0: read by Mono's handle close, see above */
    int refs;                   /* open handles plus running waits; 0 = closed, free for reuse */
    int manual;
    int signalled;
    int waiters;
    unsigned pulses;            /* counts pulses of a manual-reset event */
    char *name;                 /* NULL for an unnamed event */
    pthread_cond_t cond;
} event_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static event_t **events;        /* every event ever made, open or closed */
static int nevents;

/* Returns the open event behind a handle, or NULL. Called with lock held. */
static event_t *find_event(void *h)
{
    int i;

    for (i = 0; i < nevents; i++)
        if (events[i] == h && events[i]->refs > 0)
            return events[i];
    return NULL;
}

/* Returns the open event of that name, or NULL. Called with lock held. */
static event_t *find_named(const char *name)
{
    int i;

    for (i = 0; i < nevents; i++)
        if (events[i]->refs > 0 && events[i]->name != NULL && strcmp(events[i]->name, name) == 0)
            return events[i];
    return NULL;
}

/* Drops one reference; the last one closes the event. Called with lock held. */
static void release_event(event_t *e)
{
    if (--e->refs == 0)
    {
        free(e->name);
        e->name = NULL;
    }
}

/* Ignores the errors of a window that goes away while it is looked at. */
static int ignore_x_error(Display *display, XErrorEvent *error)
{
    return 0;
}

/* Returns the client window in w, found by its WM_STATE as a window manager sets it, or None. */
static Window client_window(Display *display, Window w, Atom wm_state)
{
    Window root, parent, *children = NULL, found = None;
    unsigned n, i;
    Atom type = None;
    int format;
    unsigned long items, after;
    unsigned char *data = NULL;

    if (XGetWindowProperty(display, w, wm_state, 0, 0, False, AnyPropertyType, &type, &format, &items, &after, &data) == Success && data != NULL)
        XFree(data);
    if (type != None)
        return w;
    if (XQueryTree(display, w, &root, &parent, &children, &n))
    {
        for (i = 0; i < n && found == None; i++)
            found = client_window(display, children[i], wm_state);
        if (children != NULL)
            XFree(children);
    }
    return found;
}

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    Display *display = XOpenDisplay(NULL);
    Window root, parent, *children = NULL, w, shown = None, hidden = None;
    XErrorHandler previous;
    XWindowAttributes attributes;
    unsigned n;
    char *name;
    Atom wm_state;

    if (display == NULL)
        return NULL;
    previous = XSetErrorHandler(ignore_x_error);
    wm_state = XInternAtom(display, "WM_STATE", False);
    if (XQueryTree(display, DefaultRootWindow(display), &root, &parent, &children, &n))
    {
        /* The children come bottom first, so the window on top is looked at first. */
        while (n-- > 0 && shown == None)
        {
            if ((w = client_window(display, children[n], wm_state)) == None)
                w = children[n];
            name = NULL;
            if (XFetchName(display, w, &name) && name != NULL && lpWindowName != NULL && strcmp(name, lpWindowName) == 0
                && XGetWindowAttributes(display, w, &attributes))
            {
                if (attributes.map_state == IsViewable)
                    shown = w;
                else if (hidden == None)
                    hidden = w;
            }
            if (name != NULL)
                XFree(name);
        }
        if (children != NULL)
            XFree(children);
    }
    XSync(display, False);
    XSetErrorHandler(previous);
    XCloseDisplay(display);
    return (void *)(shown != None ? shown : hidden);
}

int SetForegroundWindow(void *hWnd)
{
    Display *display = XOpenDisplay(NULL);
    XErrorHandler previous;
    XWindowAttributes attributes;
    XEvent event;
    int found;

    if (display == NULL)
        return 0;
    previous = XSetErrorHandler(ignore_x_error);
    found = XGetWindowAttributes(display, (Window)hWnd, &attributes);
    if (found)
    {
        XRaiseWindow(display, (Window)hWnd);
        memset(&event, 0, sizeof event);
        event.xclient.type = ClientMessage;
        event.xclient.window = (Window)hWnd;
        event.xclient.message_type = XInternAtom(display, "_NET_ACTIVE_WINDOW", False);
        event.xclient.format = 32;
        event.xclient.data.l[0] = 1;    /* asked by an application */
        event.xclient.data.l[1] = CurrentTime;
        XSendEvent(display, DefaultRootWindow(display), False, SubstructureRedirectMask | SubstructureNotifyMask, &event);
    }
    XSync(display, False);
    XSetErrorHandler(previous);
    XCloseDisplay(display);
    return found;
}

void *CreateEvent(void *lpEventAttributes, int bManualReset, int bInitialState, const char *lpName)
{
    event_t *e = NULL;
    pthread_condattr_t attr;
    int i;

    pthread_mutex_lock(&lock);
    if (lpName != NULL && (e = find_named(lpName)) != NULL)
    {
        e->refs++;
        pthread_mutex_unlock(&lock);
        errno = ERROR_ALREADY_EXISTS;
        return e;
    }

    for (i = 0; i < nevents; i++)
        if (events[i]->refs == 0 && events[i]->waiters == 0)
        {
            e = events[i];
            break;
        }
    if (e == NULL)
    {
        event_t **grown = realloc(events, (nevents + 1) * sizeof(event_t *));

        if (grown == NULL || (e = calloc(1, sizeof(event_t))) == NULL)
        {
            if (grown != NULL)
                events = grown;
            pthread_mutex_unlock(&lock);
            errno = ENOMEM;
            return NULL;
        }
        events = grown;
        pthread_condattr_init(&attr);
        pthread_condattr_setclock(&attr, CLOCK_MONOTONIC);
        pthread_cond_init(&e->cond, &attr);
        pthread_condattr_destroy(&attr);
        events[nevents++] = e;
    }

    e->refs = 1;
    e->manual = bManualReset != 0;
    e->signalled = bInitialState != 0;
    e->pulses = 0;
    e->name = lpName != NULL ? strdup(lpName) : NULL;
    pthread_mutex_unlock(&lock);
    errno = 0;
    return e;
}

void *OpenEvent(int dwDesiredAccess, int bInheritHandle, const char *lpName)
{
    event_t *e;

    if (lpName == NULL)
    {
        errno = ERROR_INVALID_PARAMETER;
        return NULL;
    }

    pthread_mutex_lock(&lock);
    e = find_named(lpName);
    if (e != NULL)
        e->refs++;
    pthread_mutex_unlock(&lock);

    if (e == NULL)
        errno = ERROR_FILE_NOT_FOUND;
    return e;
}

int EventModify(void *hEvent, int func)
{
    event_t *e;

    pthread_mutex_lock(&lock);
    e = find_event(hEvent);
    if (e == NULL || func < EVENT_PULSE || func > EVENT_SET)
    {
        pthread_mutex_unlock(&lock);
        errno = e == NULL ? ERROR_INVALID_HANDLE : ERROR_INVALID_PARAMETER;
        return 0;
    }

    switch (func)
    {
    case EVENT_SET:
        e->signalled = 1;
        if (e->manual)
            pthread_cond_broadcast(&e->cond);
        else
            pthread_cond_signal(&e->cond);
        break;
    case EVENT_RESET:
        e->signalled = 0;
        break;
    case EVENT_PULSE:
        /* Releases the threads waiting now (one of them for an auto-reset event) and leaves the
           event reset. */
        if (e->manual)
        {
            e->pulses++;
            e->signalled = 0;
            pthread_cond_broadcast(&e->cond);
        }
        else
        {
            e->signalled = e->waiters > 0;
            pthread_cond_signal(&e->cond);
        }
        break;
    }
    pthread_mutex_unlock(&lock);
    return 1;
}

unsigned WaitForSingleObject(void *hHandle, int dwMilliseconds)
{
    event_t *e;
    struct timespec until;
    unsigned pulses;
    unsigned result = WAIT_OBJECT_0;

    pthread_mutex_lock(&lock);
    e = find_event(hHandle);
    if (e == NULL)
    {
        pthread_mutex_unlock(&lock);
        errno = ERROR_INVALID_HANDLE;
        return WAIT_FAILED;
    }

    if (dwMilliseconds != INFINITE)
    {
        clock_gettime(CLOCK_MONOTONIC, &until);
        until.tv_sec += (unsigned)dwMilliseconds / 1000;
        until.tv_nsec += (long)((unsigned)dwMilliseconds % 1000) * 1000000L;
        if (until.tv_nsec >= 1000000000L)
        {
            until.tv_sec++;
            until.tv_nsec -= 1000000000L;
        }
    }

    /* The wait holds a reference, so a CloseHandle meanwhile does not close the event under it. */
    e->refs++;
    e->waiters++;
    pulses = e->pulses;
    while (!e->signalled && e->pulses == pulses)
    {
        if (dwMilliseconds == INFINITE)
            pthread_cond_wait(&e->cond, &lock);
        else if (pthread_cond_timedwait(&e->cond, &lock, &until) == ETIMEDOUT)
        {
            if (!e->signalled && e->pulses == pulses)
                result = WAIT_TIMEOUT;
            break;
        }
    }
    if (result == WAIT_OBJECT_0 && !e->manual)
        e->signalled = 0;
    e->waiters--;
    release_event(e);
    pthread_mutex_unlock(&lock);
    return result;
}

int CloseHandle(void *hObject)
{
    event_t *e;

    pthread_mutex_lock(&lock);
    e = find_event(hObject);
    if (e != NULL)
        release_event(e);
    pthread_mutex_unlock(&lock);

    if (e == NULL)
    {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    return 1;
}
