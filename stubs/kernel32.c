/* Stand-in for KERNEL32.dll, the Windows kernel's library, on Linux: only EncodePointer and
   DecodePointer, which Module1's exit lists use. A pointer is encoded by XOR with a value chosen
   when this library loads, and decoding undoes it. */
#include <stdint.h>
#include <sys/random.h>

static uintptr_t cookie;

__attribute__((constructor)) static void choose_cookie(void)
{
    if (getrandom(&cookie, sizeof cookie, 0) != sizeof cookie)
        cookie = (uintptr_t)&cookie;
}

void *EncodePointer(void *ptr)
{
    return (void *)((uintptr_t)ptr ^ cookie);
}

void *DecodePointer(void *ptr)
{
    return (void *)((uintptr_t)ptr ^ cookie);
}
