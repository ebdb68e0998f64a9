/* Stand-in for Windows' user32 (FindWindow): Mono has no user32. The windows open on the
   stand-in desktop are the class names listed in STUB_WINDOW_CLASSES, separated by ';'.
   A window's handle is 0x1000 plus its place in that list; with none listed there is no window. */
#include <stdlib.h>
#include <string.h>

void *FindWindow(const char *className, const char *windowName)
{
    const char *list = getenv("STUB_WINDOW_CLASSES");
    size_t len = className ? strlen(className) : 0;
    long n = 1;
    if (!list || !len) return 0;
    for (const char *p = list; *p; n++) {
        const char *end = strchr(p, ';');
        size_t l = end ? (size_t)(end - p) : strlen(p);
        if (l == len && strncmp(p, className, len) == 0) return (void *)(0x1000 + n);
        if (!end) break;
        p = end + 1;
    }
    return 0;
}
