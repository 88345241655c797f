/* Stand-in for user32's DestroyIcon as Zendedex.Utilities.FileHelper calls it, built into
 * libuser32.so. Under Mono an HICON from the shell32 stand-in is a libgdiplus image, so it is
 * released with GdipDisposeImage. */
#include <dlfcn.h>
#include <stddef.h>

typedef int (*DisposeImage)(void *);

int DestroyIcon(void *icon)
{
    void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
    if (gdiplus == NULL || icon == NULL)
        return 0;
    return ((DisposeImage)dlsym(gdiplus, "GdipDisposeImage"))(icon) == 0;
}
