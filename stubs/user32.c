/* Stand-in for the Windows user32 window-message API (message-only windows, SendMessage, WM_COPYDATA) on Linux; not user32 itself.
 *
 * Only the calls CopyDataMessenger makes, with UTF-16 strings. Windows are message-only and live in
 * the process that created them: a HWND is (pid << 20 | index), and each window is listed by title in
 * a per-user directory, so FindWindowExW finds it from any process. A message to a window of another
 * process goes over that process's Unix socket (in the same directory); its own threads (a listener
 * started with its first window, one thread per connection) call the window procedure and send the
 * result back, so a process blocked in SendMessageW still serves incoming messages.
 * RegisterWindowMessageW keeps names in a shared atom file under flock, so every process gets the
 * same id for a name.
 *
 * Build: gcc -shared -fPIC -O2 -pthread -o stubs/bin/libuser32.so stubs/user32.c
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/un.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef intptr_t (*WNDPROC)(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam);

typedef struct {
    uint32_t style;
    WNDPROC lpfnWndProc;
    int32_t cbClsExtra, cbWndExtra;
    void *hInstance, *hIcon, *hCursor, *hbrBackground;
    const uint16_t *lpszMenuName, *lpszClassName;
} WNDCLASSW;

typedef struct {
    uintptr_t dwData;
    uint32_t cbData;
    void *lpData;
} COPYDATASTRUCT;

#define WM_COPYDATA 0x004A
#define MAX_SLOTS 1024
#define MAX_NAME 256
#define MAX_COPYDATA (64u << 20)
#define PATH_SIZE 400

/* Windows error codes, left in errno (Mono's SetLastError reads errno). */
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INVALID_WINDOW_HANDLE 1400
#define ERROR_CANNOT_FIND_WND_CLASS 1407
#define ERROR_CLASS_ALREADY_EXISTS 1410
#define ERROR_CLASS_HAS_WINDOWS 1412

/* Wire format of one message; the WM_COPYDATA bytes follow the request. */
struct request { uint64_t hwnd, wparam, lparam, data; uint32_t msg, notify, size, has_data; };
struct reply { int64_t result; int32_t found, pad; };

static struct { int used; uint16_t name[MAX_NAME + 1]; WNDPROC proc; } classes[MAX_SLOTS];
static struct { uintptr_t hwnd; WNDPROC proc; int cls; } windows[MAX_SLOTS];
static pthread_mutex_t table_lock = PTHREAD_MUTEX_INITIALIZER;
static uint32_t next_index;
static int listening;
static char base_dir[64], windows_dir[80], atoms_path[80];
static int dirs_ok;

static size_t wlen(const uint16_t *s) { size_t n = 0; while (s[n]) n++; return n; }
static uint16_t fold(uint16_t c) { return c >= 'A' && c <= 'Z' ? c + 32 : c; }

/* Names compare case-insensitively (ASCII), as window, class and message names do on Windows. */
static int wsame(const uint16_t *a, size_t an, const uint16_t *b, size_t bn)
{
    if (an != bn) return 0;
    for (size_t i = 0; i < an; i++) if (fold(a[i]) != fold(b[i])) return 0;
    return 1;
}

static void init_dirs(void)
{
    struct stat st;
    snprintf(base_dir, sizeof base_dir, "/tmp/user32-stand-in.%u", (unsigned)getuid());
    snprintf(windows_dir, sizeof windows_dir, "%s/windows", base_dir);
    snprintf(atoms_path, sizeof atoms_path, "%s/atoms", base_dir);
    mkdir(base_dir, 0700);
    mkdir(windows_dir, 0700);
    dirs_ok = lstat(base_dir, &st) == 0 && S_ISDIR(st.st_mode) && st.st_uid == getuid() && access(windows_dir, W_OK) == 0;
    if (!dirs_ok) fprintf(stderr, "user32 stand-in: %s is not a directory of this user\n", base_dir);
}

static int ready(void)
{
    static pthread_once_t once = PTHREAD_ONCE_INIT;
    pthread_once(&once, init_dirs);
    return dirs_ok;
}

static void sock_path(pid_t pid, struct sockaddr_un *addr)
{
    memset(addr, 0, sizeof *addr);
    addr->sun_family = AF_UNIX;
    snprintf(addr->sun_path, sizeof addr->sun_path, "%s/%d.sock", windows_dir, (int)pid);
}

static void window_path(uintptr_t hwnd, char *path, size_t size, int temp)
{
    snprintf(path, size, "%s/%s%d.%u", windows_dir, temp ? "." : "", (int)(hwnd >> 20), (unsigned)(hwnd & 0xFFFFF));
}

/* Sends or receives exactly n bytes; retries when a signal (e.g. Mono's GC) interrupts. */
static int io_all(int fd, void *buf, size_t n, int writing)
{
    char *p = buf;
    while (n) {
        ssize_t r = writing ? send(fd, p, n, MSG_NOSIGNAL) : recv(fd, p, n, 0);
        if (r < 0 && errno == EINTR) continue;
        if (r <= 0) return -1;
        p += r;
        n -= (size_t)r;
    }
    return 0;
}

static WNDPROC find_proc(uintptr_t hwnd)
{
    WNDPROC proc = NULL;
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_SLOTS && !proc; i++) if (windows[i].hwnd == hwnd) proc = windows[i].proc;
    pthread_mutex_unlock(&table_lock);
    return proc;
}

static int find_class(const uint16_t *name, size_t n)
{
    for (int i = 0; i < MAX_SLOTS; i++)
        if (classes[i].used && wsame(classes[i].name, wlen(classes[i].name), name, n)) return i;
    return -1;
}

/* Serves one connection: reads a message, calls the window procedure, writes the result back.
   A notify message is acknowledged (window found or not) before the procedure runs. */
static void *serve(void *arg)
{
    int fd = (int)(intptr_t)arg;
    struct request rq;
    struct reply rp = { 0, 0, 0 };
    COPYDATASTRUCT cds;
    void *buf = NULL;
    if (io_all(fd, &rq, sizeof rq, 0) == 0 && rq.size <= MAX_COPYDATA
        && (rq.size == 0 || ((buf = malloc(rq.size)) && io_all(fd, buf, rq.size, 0) == 0))) {
        intptr_t lparam = (intptr_t)rq.lparam;
        if (rq.has_data) {
            cds.dwData = (uintptr_t)rq.data;
            cds.cbData = rq.size;
            cds.lpData = buf;
            lparam = (intptr_t)&cds;
        }
        WNDPROC proc = find_proc((uintptr_t)rq.hwnd);
        rp.found = proc != NULL;
        if (rq.notify) {
            io_all(fd, &rp, sizeof rp, 1);
            close(fd);
            fd = -1;
        }
        if (proc) rp.result = proc((void *)(uintptr_t)rq.hwnd, rq.msg, (uintptr_t)rq.wparam, lparam);
        if (fd >= 0) io_all(fd, &rp, sizeof rp, 1);
    }
    if (fd >= 0) close(fd);
    free(buf);
    return NULL;
}

static void *listen_loop(void *arg)
{
    int lfd = (int)(intptr_t)arg;
    pthread_attr_t attr;
    pthread_attr_init(&attr);
    pthread_attr_setdetachstate(&attr, PTHREAD_CREATE_DETACHED);
    for (;;) {
        pthread_t thread;
        int fd = accept4(lfd, NULL, NULL, SOCK_CLOEXEC);
        if (fd < 0) {
            if (errno != EINTR) usleep(10000);
            continue;
        }
        if (pthread_create(&thread, &attr, serve, (void *)(intptr_t)fd) != 0) close(fd);
    }
    return NULL;
}

/* Removes this process's socket and window entries when it exits normally. */
static void cleanup(void)
{
    struct sockaddr_un addr;
    char path[PATH_SIZE];
    sock_path(getpid(), &addr);
    unlink(addr.sun_path);
    for (int i = 0; i < MAX_SLOTS; i++) {
        if (!windows[i].hwnd) continue;
        window_path(windows[i].hwnd, path, sizeof path, 0);
        unlink(path);
    }
}

/* Called with table_lock held, when the first window is created. */
static int start_listener(void)
{
    struct sockaddr_un addr;
    pthread_t thread;
    char prefix[32], path[PATH_SIZE];
    if (listening) return 1;
    /* The socket and window entries left by an earlier process with this pid are stale. */
    DIR *dir = opendir(windows_dir);
    struct dirent *e;
    int n = snprintf(prefix, sizeof prefix, "%d.", (int)getpid());
    while (dir && (e = readdir(dir))) {
        if (strncmp(e->d_name, prefix, (size_t)n) != 0) continue;
        snprintf(path, sizeof path, "%s/%s", windows_dir, e->d_name);
        unlink(path);
    }
    if (dir) closedir(dir);
    int fd = socket(AF_UNIX, SOCK_STREAM | SOCK_CLOEXEC, 0);
    sock_path(getpid(), &addr);
    if (fd < 0 || bind(fd, (struct sockaddr *)&addr, sizeof addr) < 0 || listen(fd, 64) < 0
        || pthread_create(&thread, NULL, listen_loop, (void *)(intptr_t)fd) != 0) {
        if (fd >= 0) close(fd);
        return 0;
    }
    pthread_detach(thread);
    atexit(cleanup);
    return listening = 1;
}

/* Connects to the listener of the process; -1 if it has none (exited, or a reused pid). */
static int connect_to(pid_t pid)
{
    struct sockaddr_un addr;
    int fd = socket(AF_UNIX, SOCK_STREAM | SOCK_CLOEXEC, 0), r;
    sock_path(pid, &addr);
    while (fd >= 0 && (r = connect(fd, (struct sockaddr *)&addr, sizeof addr)) < 0 && errno == EINTR) {}
    if (fd >= 0 && r < 0 && errno != EISCONN) {
        close(fd);
        fd = -1;
    }
    return fd;
}

/* Delivers a message to a window of this process directly, or to the owning process by socket. */
static int deliver(uintptr_t hwnd, uint32_t msg, uintptr_t wparam, intptr_t lparam, int notify, intptr_t *result)
{
    pid_t pid = (pid_t)(hwnd >> 20);
    *result = 0;
    if (pid == getpid()) {
        WNDPROC proc = find_proc(hwnd);
        if (!proc) goto invalid;
        *result = proc((void *)hwnd, msg, wparam, lparam);
        return 1;
    }
    int fd = pid > 0 && ready() ? connect_to(pid) : -1;
    if (fd < 0) goto invalid;
    const COPYDATASTRUCT *cds = msg == WM_COPYDATA ? (const COPYDATASTRUCT *)lparam : NULL;
    struct request rq = { hwnd, wparam, (uint64_t)lparam, 0, msg, (uint32_t)notify, 0, 0 };
    struct reply rp = { 0, 0, 0 };
    if (cds) {
        rq.data = cds->dwData;
        rq.size = cds->cbData;
        rq.has_data = 1;
    }
    int ok = io_all(fd, &rq, sizeof rq, 1) == 0
        && (rq.size == 0 || io_all(fd, cds->lpData, rq.size, 1) == 0)
        && io_all(fd, &rp, sizeof rp, 0) == 0 && rp.found;
    close(fd);
    if (!ok) goto invalid;
    *result = (intptr_t)rp.result;
    return 1;
invalid:
    errno = ERROR_INVALID_WINDOW_HANDLE;
    return 0;
}

EXPORT uint16_t RegisterClassW(const WNDCLASSW *wc)
{
    size_t n = wc && wc->lpfnWndProc && (uintptr_t)wc->lpszClassName > 0xFFFF ? wlen(wc->lpszClassName) : 0;
    int slot = -1, error = ERROR_NOT_ENOUGH_MEMORY;
    if (n == 0 || n > MAX_NAME) { errno = ERROR_INVALID_PARAMETER; return 0; }
    pthread_mutex_lock(&table_lock);
    if (find_class(wc->lpszClassName, n) >= 0) error = ERROR_CLASS_ALREADY_EXISTS;
    else for (int i = 0; i < MAX_SLOTS && slot < 0; i++) if (!classes[i].used) slot = i;
    if (slot >= 0) {
        memcpy(classes[slot].name, wc->lpszClassName, n * sizeof(uint16_t));
        classes[slot].name[n] = 0;
        classes[slot].proc = wc->lpfnWndProc;
        classes[slot].used = 1;
    }
    pthread_mutex_unlock(&table_lock);
    if (slot < 0) errno = error;
    return slot < 0 ? 0 : (uint16_t)(0xC000 + slot);
}

EXPORT int UnregisterClassW(const uint16_t *name, void *instance)
{
    (void)instance;
    int cls = -1, ok = 0;
    if ((uintptr_t)name <= 0xFFFF) { errno = ERROR_INVALID_PARAMETER; return 0; }
    pthread_mutex_lock(&table_lock);
    cls = find_class(name, wlen(name));
    for (int i = 0; i < MAX_SLOTS && cls >= 0; i++) if (windows[i].hwnd && windows[i].cls == cls) cls = -2;
    if (cls >= 0) classes[cls].used = 0, ok = 1;
    pthread_mutex_unlock(&table_lock);
    if (!ok) errno = cls == -2 ? ERROR_CLASS_HAS_WINDOWS : ERROR_CANNOT_FIND_WND_CLASS;
    return ok;
}

/* Every window is a message-only window; position, size, styles, parent and menu are ignored.
   The entry file holds the UTF-16 title, a 0 unit, then the UTF-16 class name. */
EXPORT void *CreateWindowExW(uint32_t exStyle, const uint16_t *className, const uint16_t *title, uint32_t style,
    int x, int y, int width, int height, void *parent, void *menu, void *instance, void *param)
{
    (void)exStyle; (void)style; (void)x; (void)y; (void)width; (void)height; (void)parent; (void)menu; (void)instance; (void)param;
    uintptr_t hwnd = 0;
    int error = ERROR_CANNOT_FIND_WND_CLASS, cls, slot = -1;
    char path[PATH_SIZE], temp[PATH_SIZE];
    if ((uintptr_t)className <= 0xFFFF || !ready()) { errno = ERROR_INVALID_PARAMETER; return NULL; }
    size_t cn = wlen(className), tn = title ? wlen(title) : 0;
    pthread_mutex_lock(&table_lock);
    if ((cls = find_class(className, cn)) >= 0) {
        error = ERROR_NOT_ENOUGH_MEMORY;
        for (int i = 0; i < MAX_SLOTS && slot < 0; i++) if (!windows[i].hwnd) slot = i;
    }
    if (slot >= 0 && start_listener()) {
        next_index = next_index % 0xFFFFF + 1;
        hwnd = (uintptr_t)getpid() << 20 | next_index;
        window_path(hwnd, path, sizeof path, 0);
        window_path(hwnd, temp, sizeof temp, 1);
        uint16_t zero = 0;
        FILE *f = fopen(temp, "wb");
        int written = f && fwrite(title ? title : &zero, sizeof(uint16_t), tn, f) == tn && fwrite(&zero, sizeof zero, 1, f) == 1
            && fwrite(className, sizeof(uint16_t), cn, f) == cn;
        if (f && fclose(f) != 0) written = 0;
        if (written && rename(temp, path) == 0) {
            windows[slot].hwnd = hwnd;
            windows[slot].proc = classes[cls].proc;
            windows[slot].cls = cls;
        } else {
            unlink(temp);
            hwnd = 0;
        }
    }
    pthread_mutex_unlock(&table_lock);
    if (!hwnd) errno = error;
    return (void *)hwnd;
}

EXPORT int DestroyWindow(void *hwnd)
{
    char path[PATH_SIZE];
    int ok = 0;
    pthread_mutex_lock(&table_lock);
    for (int i = 0; i < MAX_SLOTS && !ok; i++) {
        if (!hwnd || windows[i].hwnd != (uintptr_t)hwnd) continue;
        window_path(windows[i].hwnd, path, sizeof path, 0);
        unlink(path);
        windows[i].hwnd = 0;
        ok = 1;
    }
    pthread_mutex_unlock(&table_lock);
    if (!ok) errno = ERROR_INVALID_WINDOW_HANDLE;
    return ok;
}

/* No message sent here needs default processing. */
EXPORT intptr_t DefWindowProcW(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    (void)hwnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}

/* Finds a window of any live process by title and/or class; parent and child-after are ignored,
   as every window is message-only. Entries and sockets of dead processes are removed on the way,
   and so is a matching entry whose process no longer listens. */
EXPORT void *FindWindowExW(void *parent, void *childAfter, const uint16_t *className, const uint16_t *title)
{
    (void)parent; (void)childAfter;
    uintptr_t found = 0;
    struct dirent *e;
    DIR *dir = ready() ? opendir(windows_dir) : NULL;
    while (dir && !found && (e = readdir(dir))) {
        int pid;
        unsigned index;
        char path[PATH_SIZE];
        uint16_t buf[1024];
        if (e->d_name[0] == '.' || sscanf(e->d_name, "%d.", &pid) != 1) continue;
        snprintf(path, sizeof path, "%s/%s", windows_dir, e->d_name);
        if (kill(pid, 0) < 0 && errno == ESRCH) { unlink(path); continue; }
        if (sscanf(e->d_name, "%d.%u", &pid, &index) != 2) continue; /* a socket */
        FILE *f = fopen(path, "rb");
        size_t n = f ? fread(buf, sizeof(uint16_t), 1024, f) : 0, tn = 0;
        if (f) fclose(f);
        while (tn < n && buf[tn]) tn++;
        if (tn == n) continue;
        if ((title && !wsame(buf, tn, title, wlen(title))) || (className && !wsame(buf + tn + 1, n - tn - 1, className, wlen(className))))
            continue;
        found = (uintptr_t)pid << 20 | index;
        /* A live pid may be a reused one: the window counts only if its process still serves it. */
        int fd = pid == getpid() ? -1 : connect_to(pid);
        if (fd >= 0) close(fd);
        else if (pid != getpid() || !find_proc(found)) {
            unlink(path);
            found = 0;
        }
    }
    if (dir) closedir(dir);
    return (void *)found;
}

/* Ids 0xC000..0xFFFF: 0xC000 + the line of the name in the shared atom file. */
EXPORT uint32_t RegisterWindowMessageW(const uint16_t *name)
{
    size_t n = name ? wlen(name) : 0;
    char key[MAX_NAME * 4 + 2], *line = NULL;
    size_t cap = 0;
    uint32_t index = 0, id = 0;
    if (n == 0 || n > 255 || !ready()) { errno = ERROR_INVALID_PARAMETER; return 0; }
    for (size_t i = 0; i < n; i++) snprintf(key + 4 * i, 5, "%04x", fold(name[i]));
    strcpy(key + 4 * n, "\n");
    int fd = open(atoms_path, O_RDWR | O_CREAT | O_CLOEXEC, 0600);
    FILE *f = fd >= 0 ? fdopen(fd, "r+") : NULL;
    if (!f) { if (fd >= 0) close(fd); return 0; }
    while (flock(fd, LOCK_EX) < 0 && errno == EINTR) {}
    while (!id && getline(&line, &cap, f) > 0) {
        if (strcmp(line, key) == 0) id = 0xC000 + index;
        index++;
    }
    if (!id && index < 0x4000 && fseek(f, 0, SEEK_END) == 0 && fputs(key, f) >= 0 && fflush(f) == 0) id = 0xC000 + index;
    free(line);
    fclose(f); /* also releases the lock */
    if (!id) errno = ERROR_NOT_ENOUGH_MEMORY;
    return id;
}

/* Returns the window procedure's result; 0 with ERROR_INVALID_WINDOW_HANDLE if the window is gone. */
EXPORT intptr_t SendMessageW(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    intptr_t result;
    deliver((uintptr_t)hwnd, msg, wParam, lParam, 0, &result);
    return result;
}

/* Returns once the owning process has taken the message, without waiting for its result; a window
   of this process is called directly, as Windows does for the calling thread's own windows. */
EXPORT int SendNotifyMessageW(void *hwnd, uint32_t msg, uintptr_t wParam, intptr_t lParam)
{
    intptr_t result;
    return deliver((uintptr_t)hwnd, msg, wParam, lParam, 1, &result);
}
