/*
 * Stand-in for the Windows shell32.dll, for running under Mono on Linux.
 * The icon calls answer a blank 32x32 icon: under Mono an HICON is a libgdiplus bitmap, so a
 * bitmap made here is what Icon.FromHandle takes. The Browse For Folder dialog answers as if the
 * user chose the path in the environment variable ENHANCED_COPY_BROWSE, or cancelled when it is
 * unset; its item ID list is a copy of that path, which the caller frees.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define PixelFormat32bppARGB 0x26200A
#define SHGFI_ICON 0x100
#define MAX_PATH 260

typedef struct {
    unsigned int GdiplusVersion;
    void *DebugEventCallback;
    int SuppressBackgroundThread;
    int SuppressExternalCodecs;
} GdiplusStartupInput;

typedef struct {
    void *hIcon;
    int iIcon;
    unsigned int dwAttributes;
    char szDisplayName[MAX_PATH];
    char szTypeName[80];
} SHFILEINFO;

typedef struct {
    void *hwndOwner;
    void *pidlRoot;
    char *pszDisplayName;
    const char *lpszTitle;
    unsigned int ulFlags;
    void *lpfn;
    void *lParam;
    int iImage;
} BROWSEINFO;

extern int GdiplusStartup(unsigned long *token, const GdiplusStartupInput *input, void *output);
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, unsigned char *scan0, void **bitmap);

static void *blankIcon(void)
{
    static unsigned long token;
    GdiplusStartupInput input = { 1, NULL, 0, 0 };
    void *bitmap = NULL;
    if (token == 0) {
        GdiplusStartup(&token, &input, NULL);
    }
    GdipCreateBitmapFromScan0(32, 32, 0, PixelFormat32bppARGB, NULL, &bitmap);
    return bitmap;
}

unsigned int ExtractIconEx(const char *file, int index, void **large, void **small, unsigned int count)
{
    if (large != NULL) {
        *large = blankIcon();
    }
    if (small != NULL) {
        *small = blankIcon();
    }
    return 1;
}

size_t SHGetFileInfo(const char *path, unsigned int attributes, SHFILEINFO *info, unsigned int size, unsigned int flags)
{
    if (flags & SHGFI_ICON) {
        info->hIcon = blankIcon();
    }
    return 1;
}

void *SHBrowseForFolder(BROWSEINFO *browseInfo)
{
    const char *chosen = getenv("ENHANCED_COPY_BROWSE");
    if (chosen == NULL || *chosen == '\0') {
        return NULL;
    }
    const char *name = strrchr(chosen, '/');
    snprintf(browseInfo->pszDisplayName, MAX_PATH, "%s", name != NULL ? name + 1 : chosen);
    return strdup(chosen);
}

int SHGetPathFromIDList(const char *idList, char *path)
{
    snprintf(path, MAX_PATH, "%s", idList);
    return 1;
}

void *GetFileNameFromBrowse(void *owner, char **path, unsigned int size, const char *workingDir,
    const char *defExt, const char *filters, const char *title)
{
    *path = NULL;
    return NULL;
}
