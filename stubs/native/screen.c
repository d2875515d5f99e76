/*
 * Stand-in for the user32 and kernel32 calls of the screen transfer (009 ScreenTransfer): the
 * display list and mode (EnumDisplayDevices, EnumDisplaySettings), the cursor position
 * (GetCursorInfo), the screen saver state (SystemParametersInfo), input replay (SendInput) and
 * SetThreadExecutionState. They answer for this machine's X display ($DISPLAY): one display
 * device, the X screen, at its size. SendInput goes through the XTest extension (libXtst) when
 * that library is present; without it the inputs are dropped and counted as sent, as Windows
 * does for inputs that another desktop does not take. libX11 and libXtst are loaded at run time,
 * so building needs no X headers.
 */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>

typedef int BOOL;
typedef struct _XDisplay Display;
typedef unsigned long XID;

static pthread_mutex_t x_lock = PTHREAD_MUTEX_INITIALIZER;
static int x_tried;
static Display *x_display;
static Display *(*pXOpenDisplay)(const char *);
static int (*pXDefaultScreen)(Display *);
static int (*pXDisplayWidth)(Display *, int);
static int (*pXDisplayHeight)(Display *, int);
static int (*pXDefaultDepth)(Display *, int);
static XID (*pXDefaultRootWindow)(Display *);
static int (*pXQueryPointer)(Display *, XID, XID *, XID *, int *, int *, int *, int *, unsigned int *);
static unsigned char (*pXKeysymToKeycode)(Display *, XID);
static int (*pXFlush)(Display *);
static int (*pXTestFakeMotionEvent)(Display *, int, int, int, unsigned long);
static int (*pXTestFakeRelativeMotionEvent)(Display *, int, int, unsigned long);
static int (*pXTestFakeButtonEvent)(Display *, unsigned int, int, unsigned long);
static int (*pXTestFakeKeyEvent)(Display *, unsigned int, int, unsigned long);

/* The X display, opened once; NULL when there is none. Call with x_lock held. */
static Display *display(void)
{
    if (!x_tried) {
        void *x11 = dlopen("libX11.so.6", RTLD_NOW | RTLD_GLOBAL), *xtst;
        x_tried = 1;
        if (x11 == NULL)
            return NULL;
        *(void **)&pXOpenDisplay = dlsym(x11, "XOpenDisplay");
        *(void **)&pXDefaultScreen = dlsym(x11, "XDefaultScreen");
        *(void **)&pXDisplayWidth = dlsym(x11, "XDisplayWidth");
        *(void **)&pXDisplayHeight = dlsym(x11, "XDisplayHeight");
        *(void **)&pXDefaultDepth = dlsym(x11, "XDefaultDepth");
        *(void **)&pXDefaultRootWindow = dlsym(x11, "XDefaultRootWindow");
        *(void **)&pXQueryPointer = dlsym(x11, "XQueryPointer");
        *(void **)&pXKeysymToKeycode = dlsym(x11, "XKeysymToKeycode");
        *(void **)&pXFlush = dlsym(x11, "XFlush");
        if (pXOpenDisplay == NULL || pXFlush == NULL)
            return NULL;
        x_display = pXOpenDisplay(NULL);
        xtst = dlopen("libXtst.so.6", RTLD_NOW);
        if (xtst != NULL) {
            *(void **)&pXTestFakeMotionEvent = dlsym(xtst, "XTestFakeMotionEvent");
            *(void **)&pXTestFakeRelativeMotionEvent = dlsym(xtst, "XTestFakeRelativeMotionEvent");
            *(void **)&pXTestFakeButtonEvent = dlsym(xtst, "XTestFakeButtonEvent");
            *(void **)&pXTestFakeKeyEvent = dlsym(xtst, "XTestFakeKeyEvent");
        }
    }
    return x_display;
}

/* ---- user32.dll: displays ---- */

#define DISPLAY_DEVICE_ATTACHED_TO_DESKTOP 0x1
#define DISPLAY_DEVICE_PRIMARY_DEVICE 0x4
#define DM_BITSPERPEL 0x40000
#define DM_PELSWIDTH 0x80000
#define DM_PELSHEIGHT 0x100000
#define DM_POSITION 0x20
static const char display_name[] = "\\\\.\\DISPLAY1";

typedef struct {
    uint32_t cb;
    char DeviceName[32];
    char DeviceString[128];
    uint32_t StateFlags;
    char DeviceID[128];
    char DeviceKey[128];
} DISPLAY_DEVICEA;

typedef struct {
    char dmDeviceName[32];
    uint16_t dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
    uint32_t dmFields;
    int32_t dmPositionX, dmPositionY;
    uint32_t dmDisplayOrientation, dmDisplayFixedOutput;
    int16_t dmColor, dmDuplex, dmYResolution, dmTTOption, dmCollate;
    char dmFormName[32];
    uint16_t dmLogPixels;
    uint32_t dmBitsPerPel, dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
} DEVMODEA;

/* The X screen is the one display device, attached and primary. */
BOOL EnumDisplayDevices(const char *device, uint32_t index, DISPLAY_DEVICEA *dd, uint32_t flags)
{
    BOOL found;
    (void)flags;
    if (dd == NULL || device != NULL || index != 0)
        return 0;
    pthread_mutex_lock(&x_lock);
    found = display() != NULL;
    pthread_mutex_unlock(&x_lock);
    if (!found)
        return 0;
    strcpy(dd->DeviceName, display_name);
    strcpy(dd->DeviceString, "X screen");
    dd->StateFlags = DISPLAY_DEVICE_ATTACHED_TO_DESKTOP | DISPLAY_DEVICE_PRIMARY_DEVICE;
    dd->DeviceID[0] = dd->DeviceKey[0] = 0;
    return 1;
}

/* One mode, the current one (ENUM_CURRENT_SETTINGS -1, ENUM_REGISTRY_SETTINGS -2 or mode 0). */
BOOL EnumDisplaySettings(const char *device, int32_t mode, DEVMODEA *dm)
{
    Display *d;
    BOOL found = 0;
    if (dm == NULL || (device != NULL && strcmp(device, display_name) != 0) || mode < -2 || mode > 0)
        return 0;
    pthread_mutex_lock(&x_lock);
    d = display();
    if (d != NULL) {
        int screen = pXDefaultScreen(d);
        strcpy(dm->dmDeviceName, display_name + 4);
        dm->dmFields = DM_POSITION | DM_BITSPERPEL | DM_PELSWIDTH | DM_PELSHEIGHT;
        dm->dmPositionX = dm->dmPositionY = 0;
        dm->dmBitsPerPel = pXDefaultDepth(d, screen);
        dm->dmPelsWidth = pXDisplayWidth(d, screen);
        dm->dmPelsHeight = pXDisplayHeight(d, screen);
        found = 1;
    }
    pthread_mutex_unlock(&x_lock);
    return found;
}

/* ---- user32.dll: cursor ---- */

#define CURSOR_SHOWING 0x1

typedef struct {
    uint32_t cbSize;
    uint32_t flags;
    void *hCursor;
    int32_t x, y;
} CURSORINFO;

BOOL GetCursorInfo(CURSORINFO *ci)
{
    Display *d;
    XID root, child;
    int x, y, wx, wy;
    unsigned int mask;
    BOOL found = 0;
    if (ci == NULL)
        return 0;
    pthread_mutex_lock(&x_lock);
    d = display();
    if (d != NULL && pXQueryPointer(d, pXDefaultRootWindow(d), &root, &child, &x, &y, &wx, &wy, &mask)) {
        ci->flags = CURSOR_SHOWING;
        ci->hCursor = NULL;
        ci->x = x;
        ci->y = y;
        found = 1;
    }
    pthread_mutex_unlock(&x_lock);
    return found;
}

/* ---- user32.dll: screen saver ---- */

#define SPI_GETSCREENSAVERRUNNING 114

/* No screen saver runs over the X display: SPI_GETSCREENSAVERRUNNING answers FALSE. */
BOOL SystemParametersInfo(uint32_t action, uint32_t param, void *value, uint32_t winini)
{
    (void)param;
    (void)winini;
    if (action != SPI_GETSCREENSAVERRUNNING || value == NULL)
        return 0;
    *(BOOL *)value = 0;
    return 1;
}

/* ---- user32.dll: SendInput ---- */

#define INPUT_MOUSE 0
#define INPUT_KEYBOARD 1
#define MOUSEEVENTF_MOVE 0x0001
#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP 0x0010
#define MOUSEEVENTF_MIDDLEDOWN 0x0020
#define MOUSEEVENTF_MIDDLEUP 0x0040
#define MOUSEEVENTF_XDOWN 0x0080
#define MOUSEEVENTF_XUP 0x0100
#define MOUSEEVENTF_WHEEL 0x0800
#define MOUSEEVENTF_ABSOLUTE 0x8000
#define KEYEVENTF_KEYUP 0x0002

/* The layout ScreenTransfer's Input.INPUT gives it. */
typedef struct {
    int32_t type;
    union {
        struct { int32_t dx, dy, mouseData, dwFlags, time, dwExtraInfo; } mi;
        struct { uint16_t wVk, wScan; int32_t dwFlags, time, dwExtraInfo; } ki;
    } u;
} INPUT;

/* The X keysym of a Windows virtual key, 0 for none. */
static XID keysym(unsigned int vk)
{
    static const struct { unsigned char vk; uint16_t sym; } keys[] = {
        {0x08, 0xff08}, {0x09, 0xff09}, {0x0d, 0xff0d}, {0x10, 0xffe1}, {0x11, 0xffe3}, {0x12, 0xffe9},
        {0x13, 0xff13}, {0x14, 0xffe5}, {0x1b, 0xff1b}, {0x20, 0x0020}, {0x21, 0xff55}, {0x22, 0xff56},
        {0x23, 0xff57}, {0x24, 0xff50}, {0x25, 0xff51}, {0x26, 0xff52}, {0x27, 0xff53}, {0x28, 0xff54},
        {0x2d, 0xff63}, {0x2e, 0xffff}, {0x5b, 0xffeb}, {0x5c, 0xffec}, {0x6a, 0xffaa}, {0x6b, 0xffab},
        {0x6d, 0xffad}, {0x6e, 0xffae}, {0x6f, 0xffaf}, {0xba, ';'}, {0xbb, '='}, {0xbc, ','},
        {0xbd, '-'}, {0xbe, '.'}, {0xbf, '/'}, {0xc0, '`'}, {0xdb, '['}, {0xdc, '\\'}, {0xdd, ']'},
        {0xde, '\''},
    };
    if ((vk >= '0' && vk <= '9') || (vk >= 'A' && vk <= 'Z'))
        return vk >= 'A' ? vk + 0x20 : vk;
    if (vk >= 0x60 && vk <= 0x69)
        return 0xffb0 + vk - 0x60;
    if (vk >= 0x70 && vk <= 0x87)
        return 0xffbe + vk - 0x70;
    for (size_t i = 0; i < sizeof keys / sizeof keys[0]; i++)
        if (keys[i].vk == vk)
            return keys[i].sym;
    return 0;
}

static void button(Display *d, int32_t flags, int32_t down, int32_t up, unsigned int x_button)
{
    if (flags & down)
        pXTestFakeButtonEvent(d, x_button, 1, 0);
    if (flags & up)
        pXTestFakeButtonEvent(d, x_button, 0, 0);
}

/* Absolute positions are 0..65535 over the primary display, as in Windows. */
uint32_t SendInput(uint32_t count, const INPUT *inputs, int32_t size)
{
    Display *d;
    if (inputs == NULL || size != (int32_t)sizeof(INPUT))
        return 0;
    pthread_mutex_lock(&x_lock);
    d = display();
    if (d != NULL && pXTestFakeMotionEvent != NULL && pXTestFakeButtonEvent != NULL && pXTestFakeKeyEvent != NULL) {
        int screen = pXDefaultScreen(d);
        for (uint32_t i = 0; i < count; i++) {
            const INPUT *in = &inputs[i];
            if (in->type == INPUT_MOUSE) {
                int32_t f = in->u.mi.dwFlags;
                unsigned int x_button = in->u.mi.mouseData == 2 ? 9 : 8;
                if ((f & MOUSEEVENTF_MOVE) && (f & MOUSEEVENTF_ABSOLUTE))
                    pXTestFakeMotionEvent(d, screen, (int)((int64_t)in->u.mi.dx * pXDisplayWidth(d, screen) / 65536),
                                          (int)((int64_t)in->u.mi.dy * pXDisplayHeight(d, screen) / 65536), 0);
                else if ((f & MOUSEEVENTF_MOVE) && pXTestFakeRelativeMotionEvent != NULL)
                    pXTestFakeRelativeMotionEvent(d, in->u.mi.dx, in->u.mi.dy, 0);
                button(d, f, MOUSEEVENTF_LEFTDOWN, MOUSEEVENTF_LEFTUP, 1);
                button(d, f, MOUSEEVENTF_MIDDLEDOWN, MOUSEEVENTF_MIDDLEUP, 2);
                button(d, f, MOUSEEVENTF_RIGHTDOWN, MOUSEEVENTF_RIGHTUP, 3);
                button(d, f, MOUSEEVENTF_XDOWN, MOUSEEVENTF_XUP, x_button);
                /* A wheel notch (120) is a click of X button 4 (up) or 5 (down). */
                if (f & MOUSEEVENTF_WHEEL)
                    for (int n = in->u.mi.mouseData / 120; n != 0; n += n > 0 ? -1 : 1)
                        button(d, MOUSEEVENTF_LEFTDOWN | MOUSEEVENTF_LEFTUP, MOUSEEVENTF_LEFTDOWN, MOUSEEVENTF_LEFTUP, n > 0 ? 4 : 5);
            } else if (in->type == INPUT_KEYBOARD) {
                XID sym = keysym(in->u.ki.wVk);
                unsigned char code = sym != 0 ? pXKeysymToKeycode(d, sym) : 0;
                if (code != 0)
                    pXTestFakeKeyEvent(d, code, !(in->u.ki.dwFlags & KEYEVENTF_KEYUP), 0);
            }
        }
        pXFlush(d);
    }
    pthread_mutex_unlock(&x_lock);
    return count;
}

/* ---- kernel32.dll: power requests ---- */

#define ES_CONTINUOUS 0x80000000u

/* Nothing here sleeps the machine; the state is kept and the previous one returned. */
uint32_t SetThreadExecutionState(uint32_t flags)
{
    static uint32_t state = ES_CONTINUOUS;
    uint32_t previous = state;
    if (flags & ES_CONTINUOUS)
        state = flags;
    return previous;
}
