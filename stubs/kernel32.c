/* Stand-in for the Windows kernel32 module-loading calls the library makes (GetModuleHandle,
 * LoadLibrary, GetProcAddress, GetModuleFileNameW, FreeLibrary), over dlopen/dlsym/dlinfo.
 * Loaded into the mono process with LD_PRELOAD: Mono looks "kernel32.dll" imports up in its own
 * process (the kernel32.dll dllmap in /etc/mono/config), but searches "kernel32" imports as
 * libkernel32.so, so this file's directory must also be on LD_LIBRARY_PATH.
 * A module handle is a dlopen handle; the main program's path (and NULL) is the global scope.
 * Failures return 0/NULL and set errno, which Mono's SetLastError reports. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <link.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

/* Nonzero when name is the main program: compared by real path with /proc/self/exe. */
static int is_main_program(const char *name)
{
    char a[PATH_MAX], b[PATH_MAX];
    int saved = errno, same = realpath(name, a) && realpath("/proc/self/exe", b) && !strcmp(a, b);
    errno = saved;
    return same;
}

/* Handle of an already loaded module; never loads and adds no reference. */
void *GetModuleHandle(const char *name)
{
    void *h;
    if (!name || is_main_program(name))
        return dlopen(NULL, RTLD_LAZY);
    h = dlopen(name, RTLD_LAZY | RTLD_NOLOAD);
    if (!h) {
        errno = ENOENT;
        return NULL;
    }
    dlclose(h); /* drop the reference RTLD_NOLOAD added; the module stays loaded */
    return h;
}

void *LoadLibrary(const char *name)
{
    void *h;
    if (!name) {
        errno = EINVAL;
        return NULL;
    }
    h = is_main_program(name) ? dlopen(NULL, RTLD_NOW) : dlopen(name, RTLD_NOW);
    if (!h)
        errno = ENOENT;
    return h;
}

void *GetProcAddress(void *module, const char *name)
{
    void *p;
    if (!module || !name) {
        errno = EINVAL;
        return NULL;
    }
    p = dlsym(module, name);
    if (!p)
        errno = ENOENT;
    return p;
}

/* Writes the module's path as UTF-16 into buf (nSize chars, always terminated) and returns its
 * length; when it does not fit it is cut short, nSize is returned and errno is ERANGE. */
uint32_t GetModuleFileNameW(void *module, uint16_t *buf, uint32_t nSize)
{
    char exe[PATH_MAX];
    const char *path = "";
    const unsigned char *s;
    struct link_map *map;
    uint32_t n = 0;
    int cut = 0;

    if (module) {
        if (dlinfo(module, RTLD_DI_LINKMAP, &map) != 0) {
            errno = EINVAL;
            return 0;
        }
        path = map->l_name ? map->l_name : "";
    }
    if (!path[0]) { /* the main program */
        ssize_t len = readlink("/proc/self/exe", exe, sizeof exe - 1);
        if (len <= 0)
            return 0; /* errno set by readlink */
        exe[len] = 0;
        path = exe;
    }
    if (!buf || nSize == 0) {
        errno = ERANGE;
        return 0;
    }
    for (s = (const unsigned char *)path; *s && !cut;) { /* UTF-8 to UTF-16 */
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more)
            c &= 0x3F >> more;
        for (; more && (*s & 0xC0) == 0x80; more--)
            c = (c << 6) | (*s++ & 0x3F);
        if (n + (c >= 0x10000) + 1 >= nSize)
            cut = 1;
        else if (c >= 0x10000) {
            buf[n++] = (uint16_t)(0xD800 + ((c - 0x10000) >> 10));
            buf[n++] = (uint16_t)(0xDC00 + (c & 0x3FF));
        } else
            buf[n++] = (uint16_t)c;
    }
    buf[n] = 0;
    if (cut) {
        errno = ERANGE;
        return nSize;
    }
    return n;
}

/* Returns nonzero on success. */
int FreeLibrary(void *module)
{
    if (!module || dlclose(module) != 0) {
        errno = EINVAL;
        return 0;
    }
    return 1;
}
