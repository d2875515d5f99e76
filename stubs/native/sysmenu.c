/*
 * Stand-in for the window menu functions of user32.dll (GetSystemMenu, GetMenuItemCount,
 * RemoveMenu, DrawMenuBar). Under Mono the window manager draws the window frame, so no window
 * has a Windows system menu: each call answers as Windows does for a window without one.
 */
#include <stddef.h>

/* No window here has a system menu to hand out. */
void *GetSystemMenu(void *hwnd, int revert)
{
    (void)hwnd;
    (void)revert;
    return NULL;
}

/* No handle names a menu, and -1 is the answer for such a handle. */
int GetMenuItemCount(void *hmenu)
{
    (void)hmenu;
    return -1;
}

/* There is no menu item to remove. */
int RemoveMenu(void *hmenu, unsigned int position, unsigned int flags)
{
    (void)hmenu;
    (void)position;
    (void)flags;
    return 0;
}

/* A window without a menu bar has nothing to redraw. */
int DrawMenuBar(void *hwnd)
{
    (void)hwnd;
    return 1;
}
