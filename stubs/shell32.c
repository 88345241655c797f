/* Stand-in for shell32's SHGetFileInfo as Zendedex.Utilities.FileHelper calls it, built into
 * libshell32.so. It fills the SHFILEINFO that FileHelper declares from the path alone: the
 * file's name, a type name from its extension ("File folder" for a folder), an icon index shared
 * by files of one type and, when asked, a blank icon made by libgdiplus (an HICON under Mono). */
#include <ctype.h>
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>

#define SHGFI_ICON 0x100
#define SHGFI_DISPLAYNAME 0x200
#define SHGFI_TYPENAME 0x400
#define SHGFI_SMALLICON 0x1
#define GDIPLUS_NOT_INITIALIZED 18
#define PIXEL_FORMAT_32BPP_ARGB 0x26200A

typedef struct {
    void *hIcon;
    int iIcon;
    unsigned int dwAttributes;
    char szDisplayName[260];
    char szTypeName[80];
} SHFILEINFO;

typedef struct {
    unsigned int GdiplusVersion;
    void *DebugEventCallback;
    int SuppressBackgroundThread;
    int SuppressExternalCodecs;
} GdiplusStartupInput;

typedef int (*CreateBitmap)(int, int, int, int, void *, void **);
typedef int (*CreateIcon)(void *, void **);
typedef int (*Startup)(uintptr_t *, const GdiplusStartupInput *, void *);

static void *blank_icon(int size)
{
    void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
    void *bitmap = NULL, *icon = NULL;
    if (gdiplus == NULL)
        return NULL;
    CreateBitmap create_bitmap = (CreateBitmap)dlsym(gdiplus, "GdipCreateBitmapFromScan0");
    CreateIcon create_icon = (CreateIcon)dlsym(gdiplus, "GdipCreateHICONFromBitmap");
    if (create_bitmap(size, size, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap) == GDIPLUS_NOT_INITIALIZED) {
        uintptr_t token;
        GdiplusStartupInput input = { 1, NULL, 0, 0 };
        ((Startup)dlsym(gdiplus, "GdiplusStartup"))(&token, &input, NULL);
        create_bitmap(size, size, 0, PIXEL_FORMAT_32BPP_ARGB, NULL, &bitmap);
    }
    if (bitmap != NULL)
        create_icon(bitmap, &icon);
    return icon;
}

void *SHGetFileInfo(const char *path, unsigned int attributes, SHFILEINFO *info, unsigned int size, unsigned int flags)
{
    struct stat st;
    const char *name = strrchr(path, '/');
    const char *extension;
    int folder = stat(path, &st) == 0 && S_ISDIR(st.st_mode);
    unsigned int hash = 5381;
    int i;

    name = name != NULL ? name + 1 : path;
    extension = strrchr(name, '.');
    if (flags & SHGFI_DISPLAYNAME)
        snprintf(info->szDisplayName, sizeof info->szDisplayName, "%s", name);
    if (flags & SHGFI_TYPENAME) {
        if (folder)
            snprintf(info->szTypeName, sizeof info->szTypeName, "File folder");
        else if (extension != NULL && extension[1] != '\0') {
            snprintf(info->szTypeName, sizeof info->szTypeName, "%s File", extension + 1);
            for (i = 0; info->szTypeName[i] != ' '; i++)
                info->szTypeName[i] = toupper((unsigned char)info->szTypeName[i]);
        } else
            snprintf(info->szTypeName, sizeof info->szTypeName, "File");
    }
    if (folder)
        info->iIcon = 3;
    else {
        for (i = 0; extension != NULL && extension[i] != '\0'; i++)
            hash = hash * 33 + tolower((unsigned char)extension[i]);
        info->iIcon = 4 + (int)(hash % 100000);
    }
    if (flags & SHGFI_ICON)
        info->hIcon = blank_icon((flags & SHGFI_SMALLICON) ? 16 : 32);
    return (void *)1;
}
