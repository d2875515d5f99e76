/*
 * Stand-in for the Windows calls of the student program (019 Student) on this machine:
 * wtsapi32 session notifications, kernel32 restart/recovery registration, the user32 calls on
 * top-level windows and messages, advapi32 OpenProcessToken and shell32 SHChangeNotify.
 * There is no Windows session manager, no Windows window list and no shell here: registrations
 * succeed and no notification ever comes; the window list is empty, so no window is found,
 * enumerated, named or messaged; the program's own windows are X windows of Mono's WinForms.
 * Under Mono a process token is a user id (WindowsIdentity takes it so), and every process this
 * one can open runs as its own user.
 */
#include <stdint.h>
#include <string.h>
#include <unistd.h>

typedef int BOOL;
typedef void *HWND;

/* wtsapi32: WTSRegisterSessionNotification / WTSUnRegisterSessionNotification */
BOOL WTSRegisterSessionNotification(HWND hwnd, uint32_t flags) { (void)hwnd; (void)flags; return 1; }
BOOL WTSUnRegisterSessionNotification(HWND hwnd) { (void)hwnd; return 1; }

/* kernel32: the program was never registered for restart or recovery (S_OK). */
int32_t UnregisterApplicationRestart(void) { return 0; }
int32_t UnregisterApplicationRecoveryCallback(void) { return 0; }

/* user32: the top-level window list is empty. */
typedef BOOL (*EnumWindowsProc)(int32_t hwnd, int32_t lparam);
BOOL EnumWindows(EnumWindowsProc proc, int32_t lparam) { (void)proc; (void)lparam; return 1; }

uint32_t GetWindowThreadProcessId(HWND hwnd, uint32_t *pid)
{
	(void)hwnd;
	if (pid)
		*pid = 0;
	return 0;
}

static int32_t no_text(void *buffer, int32_t max)
{
	if (buffer && max > 0)
		memset(buffer, 0, 2); /* an empty string, as UTF-8 or UTF-16 */
	return 0;
}
int32_t GetWindowText(int32_t hwnd, void *buffer, int32_t max) { (void)hwnd; return no_text(buffer, max); }
int32_t GetWindowTextA(int32_t hwnd, void *buffer, int32_t max) { (void)hwnd; return no_text(buffer, max); }
int32_t GetWindowTextW(int32_t hwnd, void *buffer, int32_t max) { (void)hwnd; return no_text(buffer, max); }

BOOL SetWindowText(int32_t hwnd, const void *text) { (void)hwnd; (void)text; return 0; }
BOOL SetWindowTextA(int32_t hwnd, const void *text) { (void)hwnd; (void)text; return 0; }
BOOL SetWindowTextW(int32_t hwnd, const void *text) { (void)hwnd; (void)text; return 0; }

HWND FindWindow(const void *cls, const void *name) { (void)cls; (void)name; return 0; }
HWND FindWindowA(const void *cls, const void *name) { (void)cls; (void)name; return 0; }
HWND FindWindowW(const void *cls, const void *name) { (void)cls; (void)name; return 0; }

intptr_t SendMessage(HWND hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }
intptr_t SendMessageA(HWND hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }
intptr_t SendMessageW(HWND hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam) { (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }

BOOL SetWindowPos(HWND hwnd, HWND after, int32_t x, int32_t y, int32_t cx, int32_t cy, uint32_t flags)
{
	(void)hwnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
	return 0;
}

BOOL FlashWindowEx(void *info) { (void)info; return 0; }

/* advapi32 */
BOOL OpenProcessToken(void *process, uint32_t access, intptr_t *token)
{
	(void)process; (void)access;
	if (token)
		*token = (intptr_t)getuid();
	return 1;
}

/* shell32: no shell caches the file associations. */
void SHChangeNotify(int32_t eventId, uint32_t flags, const void *item1, const void *item2)
{
	(void)eventId; (void)flags; (void)item1; (void)item2;
}
