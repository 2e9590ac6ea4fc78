/* Stand-in for the Windows user32 library: the functions AlsaLia imports. There is no Windows window
   manager or compositor here, so window calls succeed and do nothing; window longs are kept in a
   table per window and index. SendMessage does the window manager's part of WM_NCLBUTTONDOWN:
   it moves or sizes the X window with the pointer until the left button is released. */
#include <stdint.h>
#include <stdlib.h>
#include <unistd.h>
#include <X11/Xlib.h>

typedef struct { void *hwnd; int index; int32_t value; } window_long;

static window_long *longs;
static size_t longs_count, longs_size;

static window_long *find_long(void *hwnd, int index, int create)
{
    for (size_t i = 0; i < longs_count; i++)
        if (longs[i].hwnd == hwnd && longs[i].index == index) return &longs[i];
    if (!create) return NULL;
    if (longs_count == longs_size) {
        longs_size = longs_size ? longs_size * 2 : 16;
        longs = realloc(longs, longs_size * sizeof *longs);
    }
    longs[longs_count] = (window_long){ hwnd, index, 0 };
    return &longs[longs_count++];
}

int32_t GetWindowLongW(void *hwnd, int index)
{
    window_long *l = find_long(hwnd, index, 0);
    return l ? l->value : 0;
}

int32_t SetWindowLongW(void *hwnd, int index, int32_t value)
{
    window_long *l = find_long(hwnd, index, 1);
    int32_t previous = l->value;
    l->value = value;
    return previous;
}

void *SetParent(void *child, void *parent) { (void)child; (void)parent; return NULL; }
void *GetDC(void *hwnd) { (void)hwnd; return (void *)1; }
int ReleaseDC(void *hwnd, void *hdc) { (void)hwnd; (void)hdc; return 1; }
int SetWindowPos(void *hwnd, void *after, int x, int y, int cx, int cy, int flags)
{
    (void)hwnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags;
    return 1;
}
int UpdateLayeredWindow(void *hwnd, void *dst, void *pt, void *size, void *src, void *srcpt, int key, void *blend, int flags)
{
    (void)hwnd; (void)dst; (void)pt; (void)size; (void)src; (void)srcpt; (void)key; (void)blend; (void)flags;
    return 1;
}
int ReleaseCapture(void) { return 1; }

enum { WM_NCLBUTTONDOWN = 0xA1, HTCAPTION = 2, HTTOPLEFT = 13, HTTOPRIGHT = 14, HTBOTTOMLEFT = 16, HTBOTTOMRIGHT = 17 };

int SendMessage(void *hwnd, int msg, int wparam, int lparam)
{
    (void)lparam;
    Display *display = msg == WM_NCLBUTTONDOWN ? XOpenDisplay(NULL) : NULL;
    if (!display) return 0;
    /* A Mono form's handle is an X window; the window moved is its top-level one. */
    Window window = (Window)(uintptr_t)hwnd, root, parent, child, *children;
    unsigned int count, border, depth, mask;
    while (XQueryTree(display, window, &root, &parent, &children, &count)) {
        if (children) XFree(children);
        if (parent == root) break;
        window = parent;
    }
    int x, y, px, py, ax, ay, wx, wy;
    unsigned int width, height;
    XGetGeometry(display, window, &root, &x, &y, &width, &height, &border, &depth);
    XQueryPointer(display, root, &root, &child, &ax, &ay, &wx, &wy, &mask);
    while (XQueryPointer(display, root, &root, &child, &px, &py, &wx, &wy, &mask) && (mask & Button1Mask)) {
        int dx = px - ax, dy = py - ay, left = x, top = y, w = (int)width, h = (int)height;
        if (wparam == HTCAPTION) { left += dx; top += dy; }
        if (wparam == HTTOPLEFT || wparam == HTBOTTOMLEFT) { left += dx; w -= dx; }
        if (wparam == HTTOPRIGHT || wparam == HTBOTTOMRIGHT) w += dx;
        if (wparam == HTTOPLEFT || wparam == HTTOPRIGHT) { top += dy; h -= dy; }
        if (wparam == HTBOTTOMLEFT || wparam == HTBOTTOMRIGHT) h += dy;
        XMoveResizeWindow(display, window, left, top, w > 1 ? w : 1, h > 1 ? h : 1);
        XFlush(display);
        usleep(10000);
    }
    XCloseDisplay(display);
    return 0;
}
