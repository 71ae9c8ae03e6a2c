/* Stands in for the Windows system libraries the program calls through P/Invoke (kernel32 GlobalMemoryStatus,
 * wininet InternetGetConnectedState, user32 mouse_event, shell32 SHGetKnownFolderPath), doing their work on this
 * machine; Program.dll.config maps those library names here. WindowsApiTakeMouseEvent hands the queued
 * mouse_event input to the engine stand-in's Input, one event per frame. */
#define _GNU_SOURCE
#include <ifaddrs.h>
#include <net/if.h>
#include <pthread.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/resource.h>
#include <sys/stat.h>
#include <sys/sysinfo.h>
#include <unistd.h>

/* The MEMORY_INFO block of PCController (MEMORYSTATUS with 64-bit sizes). */
typedef struct
{
    uint32_t dwLength;
    uint32_t dwMemoryLoad;
    uint64_t dwTotalPhys;
    uint64_t dwAvailPhys;
    uint64_t dwTotalPageFile;
    uint64_t dwAvailPageFile;
    uint64_t dwTotalVirtual;
    uint64_t dwAvailVirtual;
} MEMORY_INFO;

/* Fills the block from sysinfo(2): physical memory, memory plus swap as the page file, the address space. */
void GlobalMemoryStatus(MEMORY_INFO *info)
{
    struct sysinfo si;
    struct rlimit limit;
    unsigned long size = 0;
    FILE *statm;
    memset(info, 0, sizeof(*info));
    info->dwLength = sizeof(*info);
    if (sysinfo(&si) != 0)
    {
        return;
    }
    info->dwTotalPhys = (uint64_t)si.totalram * si.mem_unit;
    info->dwAvailPhys = ((uint64_t)si.freeram + si.bufferram) * si.mem_unit;
    info->dwTotalPageFile = info->dwTotalPhys + (uint64_t)si.totalswap * si.mem_unit;
    info->dwAvailPageFile = info->dwAvailPhys + (uint64_t)si.freeswap * si.mem_unit;
    if (info->dwTotalPhys > 0)
    {
        info->dwMemoryLoad = (uint32_t)(100 - info->dwAvailPhys * 100 / info->dwTotalPhys);
    }
    /* The user address space: the process limit, else 128 TB as on 64-bit Windows; less what the process maps. */
    info->dwTotalVirtual = getrlimit(RLIMIT_AS, &limit) == 0 && limit.rlim_cur != RLIM_INFINITY
        ? (uint64_t)limit.rlim_cur : (uint64_t)1 << 47;
    statm = fopen("/proc/self/statm", "r");
    if (statm != NULL)
    {
        if (fscanf(statm, "%lu", &size) != 1)
        {
            size = 0;
        }
        fclose(statm);
    }
    size *= (unsigned long)sysconf(_SC_PAGESIZE);
    info->dwAvailVirtual = size < info->dwTotalVirtual ? info->dwTotalVirtual - size : 0;
}

#define INTERNET_CONNECTION_LAN 0x02

/* Connected when a non-loopback interface with an address is up and running. */
int InternetGetConnectedState(uint32_t *flags, uint32_t reserved)
{
    struct ifaddrs *list;
    struct ifaddrs *ifa;
    int connected = 0;
    (void)reserved;
    if (getifaddrs(&list) == 0)
    {
        for (ifa = list; ifa != NULL && !connected; ifa = ifa->ifa_next)
        {
            connected = ifa->ifa_addr != NULL && (ifa->ifa_flags & IFF_UP) && (ifa->ifa_flags & IFF_RUNNING)
                && !(ifa->ifa_flags & IFF_LOOPBACK);
        }
        freeifaddrs(list);
    }
    if (flags != NULL)
    {
        *flags = connected ? INTERNET_CONNECTION_LAN : 0;
    }
    return connected;
}

#define MOUSEEVENTF_BUTTONS 0x007E
#define MOUSE_QUEUE_SIZE 64

static uint32_t mouseQueue[MOUSE_QUEUE_SIZE];
static int mouseHead;
static int mouseCount;
static pthread_mutex_t mouseLock = PTHREAD_MUTEX_INITIALIZER;

/* Queues the button presses and releases of a synthesized mouse event; they act at the cursor. */
void mouse_event(uint32_t flags, int32_t dx, int32_t dy, uint32_t data, uintptr_t extraInfo)
{
    (void)dx;
    (void)dy;
    (void)data;
    (void)extraInfo;
    if ((flags & MOUSEEVENTF_BUTTONS) == 0)
    {
        return;
    }
    pthread_mutex_lock(&mouseLock);
    if (mouseCount < MOUSE_QUEUE_SIZE)
    {
        mouseQueue[(mouseHead + mouseCount) % MOUSE_QUEUE_SIZE] = flags & MOUSEEVENTF_BUTTONS;
        mouseCount++;
    }
    pthread_mutex_unlock(&mouseLock);
}

/* Takes the oldest queued mouse event's button flags; 0 when none is queued. */
uint32_t WindowsApiTakeMouseEvent(void)
{
    uint32_t flags = 0;
    pthread_mutex_lock(&mouseLock);
    if (mouseCount > 0)
    {
        flags = mouseQueue[mouseHead];
        mouseHead = (mouseHead + 1) % MOUSE_QUEUE_SIZE;
        mouseCount--;
    }
    pthread_mutex_unlock(&mouseLock);
    return flags;
}

#define S_OK 0
#define E_INVALIDARG ((int32_t)0x80070057)
#define E_OUTOFMEMORY ((int32_t)0x8007000E)
#define HRESULT_FILE_NOT_FOUND ((int32_t)0x80070002)
#define KF_FLAG_DONT_VERIFY 0x4000

/* FOLDERID_Downloads, {374DE290-123F-4565-9164-39C4925E467B}, in the GUID's memory layout. */
static const unsigned char FolderIdDownloads[16] =
{
    0x90, 0xE2, 0x4D, 0x37, 0x3F, 0x12, 0x65, 0x45, 0x91, 0x64, 0x39, 0xC4, 0x92, 0x5E, 0x46, 0x7B
};

/* Converts UTF-8 to a NUL-terminated UTF-16 string allocated with malloc (freed by Marshal.FreeCoTaskMem). */
static uint16_t *ToUtf16(const char *text)
{
    const unsigned char *s = (const unsigned char *)text;
    uint16_t *result = malloc((strlen(text) + 1) * sizeof(uint16_t));
    size_t n = 0;
    if (result == NULL)
    {
        return NULL;
    }
    while (*s != 0)
    {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 0 ? 0x7F : 0x3F >> more;
        for (; more > 0 && (*s & 0xC0) == 0x80; more--)
        {
            c = (c << 6) | (*s++ & 0x3F);
        }
        if (c >= 0x10000)
        {
            c -= 0x10000;
            result[n++] = (uint16_t)(0xD800 | (c >> 10));
            c = 0xDC00 | (c & 0x3FF);
        }
        result[n++] = (uint16_t)c;
    }
    result[n] = 0;
    return result;
}

/* Gives the Downloads folder of the user's home for FOLDERID_Downloads, which is there as on Windows (made when missing). */
int32_t SHGetKnownFolderPath(const unsigned char *folderId, uint32_t flags, void *token, uint16_t **path)
{
    const char *home = getenv("HOME");
    char *downloads;
    struct stat st;
    (void)token;
    *path = NULL;
    if (folderId == NULL || memcmp(folderId, FolderIdDownloads, sizeof(FolderIdDownloads)) != 0)
    {
        return E_INVALIDARG;
    }
    if (home == NULL || home[0] == 0)
    {
        struct passwd *user = getpwuid(getuid());
        home = user != NULL ? user->pw_dir : NULL;
    }
    if (home == NULL || asprintf(&downloads, "%s/Downloads", home) < 0)
    {
        return HRESULT_FILE_NOT_FOUND;
    }
    mkdir(downloads, 0755);
    if (!(flags & KF_FLAG_DONT_VERIFY) && (stat(downloads, &st) != 0 || !S_ISDIR(st.st_mode)))
    {
        free(downloads);
        return HRESULT_FILE_NOT_FOUND;
    }
    *path = ToUtf16(downloads);
    free(downloads);
    return *path != NULL ? S_OK : E_OUTOFMEMORY;
}
