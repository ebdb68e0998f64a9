/* Stand-in for Windows' user32 (FindWindow, PostMessage, SetForegroundWindow): Mono has no
   user32. The windows open on the stand-in desktop are the class names listed in
   STUB_WINDOW_CLASSES, separated by ';'. A window's handle is 0x1000 plus its place in that
   list; with none listed there is no window. PostMessage writes what it posts to standard
   output, the receiving window's receipt. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* The handle of the window of that class, or with a null class the number of windows. */
static long windows(const char *className)
{
    const char *list = getenv("STUB_WINDOW_CLASSES");
    size_t len = className ? strlen(className) : 0;
    long n = 0;
    if (!list || !*list) return 0;
    for (const char *p = list; p; p = strchr(p, ';') ? strchr(p, ';') + 1 : NULL) {
        size_t l = strchr(p, ';') ? (size_t)(strchr(p, ';') - p) : strlen(p);
        n++;
        if (className && l == len && strncmp(p, className, len) == 0) return 0x1000 + n;
    }
    return className ? 0 : n;
}

static int known(void *hWnd)
{
    long h = (long)hWnd;
    return h > 0x1000 && h <= 0x1000 + windows(NULL);
}

void *FindWindow(const char *className, const char *windowName)
{
    return className && *className ? (void *)windows(className) : 0;
}

int PostMessage(void *hWnd, unsigned int msg, int wParam, int lParam)
{
    printf("PostMessage 0x%lx 0x%x %d %d\n", (long)hWnd, msg, wParam, lParam);
    fflush(stdout);
    return known(hWnd);
}

int SetForegroundWindow(void *hWnd)
{
    return known(hWnd);
}
