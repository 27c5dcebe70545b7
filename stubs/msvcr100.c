/* Stand-in for MSVCR100.dll, the Microsoft C runtime, on Linux: only the functions that Module1's
   jobs call, forwarding to libc. _open takes the Windows _O_* flag values and maps them onto Linux's. */
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

void *new(unsigned int size)
{
    return malloc(size);
}

void delete(void *block)
{
    free(block);
}

int _open(const char *path, int flags, int mode)
{
    /* _O_RDONLY 0, _O_WRONLY 1 and _O_RDWR 2 are Linux's too; _O_TEXT and _O_BINARY make no
       difference here; the permission bits _S_IREAD and _S_IWRITE are S_IRUSR and S_IWUSR. */
    int linux_flags = flags & 3;
    if (flags & 0x8)
        linux_flags |= O_APPEND;
    if (flags & 0x100)
        linux_flags |= O_CREAT;
    if (flags & 0x200)
        linux_flags |= O_TRUNC;
    if (flags & 0x400)
        linux_flags |= O_EXCL;
    return open(path, linux_flags, mode);
}

int _read(int fd, void *buffer, unsigned int count)
{
    return (int)read(fd, buffer, count);
}

int _write(int fd, const void *buffer, unsigned int count)
{
    return (int)write(fd, buffer, count);
}

int _close(int fd)
{
    return close(fd);
}

void _cexit(void)
{
    fflush(NULL);
}
