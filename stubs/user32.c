/*
 * Stand-in for the Windows user32.dll, for running under Mono on Linux: DestroyIcon frees an
 * icon made by the shell32 stand-in, which is a libgdiplus bitmap.
 */
extern int GdipDisposeImage(void *image);

int DestroyIcon(void *icon)
{
    return GdipDisposeImage(icon) == 0;
}
