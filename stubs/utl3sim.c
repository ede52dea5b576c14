/* Simulated UTL-3 loggers: a stand-in for the USB loggers and the Windows USB API.
 * It exports the setupapi, kernel32, user32 and winusb entry points the device library
 * P/Invokes (zalvoLix.Utl3Lib.dll.config maps all four DLL names to this one file), and
 * answers the commands the device library sends (firmware 0x00-0x0F, bootloader 0x01 and
 * 0x20-0x23) from its own state.
 * Plugged-in loggers: the file in $UTL3SIM_LOGGERS (default stubs/loggers.txt), re-read at
 * every enumeration; its comment lines give the format. Built by stubs.targets with gcc. */
#include <math.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MAXLOG 64
#define MAXCON 64
#define TIMEBASE 2      /* seconds a time unit lasts */
#define MAXTEXT 32      /* maxTextLength (<= 99) */
#define MAXSAMPLES 32000

typedef struct {
    int id, present, fw, boot;          /* fw = 0xMMmm firmware version; boot = bootloader mode */
    short serial; float a, b, c; signed char oq, ot;
    unsigned start; short iv, delay;    /* start of sample 0 (s since 2000), interval in units */
    int sampling, frozen, virgin;       /* frozen = sample count while not sampling */
    char text[3][MAXTEXT + 1];
    unsigned char rep[100]; int replen; /* pending IN data, -1 none */
} Logger;

typedef struct { int used, log, boot; } Conn;
typedef struct { int n; char path[MAXLOG][96]; } Set;

static Logger logs[MAXLOG];
static int nlogs;
static Conn conns[MAXCON];
static pthread_mutex_t mtx = PTHREAD_MUTEX_INITIALIZER;

/* Local wall-clock seconds since 2000-01-01, as the host counts them. */
static long now2000(void)
{
    time_t t = time(NULL); struct tm tm;
    localtime_r(&t, &tm);
    return (long)(timegm(&tm) - 946684800L);
}

static void pathof(Logger *l, char *buf)
{
    sprintf(buf, "\\\\?\\usb#utl3sim#%s#%d#{31415926-5358-9793-2384-626433832795}",
            l->boot ? "bootloader" : "firmware", l->id);
}

static int count(Logger *l)
{
    long n, t = now2000();
    if (!l->sampling) return l->frozen;
    n = t < (long)l->start ? 0 : (t - (long)l->start) / (l->iv * TIMEBASE) + 1;
    return n > MAXSAMPLES ? MAXSAMPLES : (int)n;
}

/* A smooth daily curve around 20 C, turned into ADC counts (protocol 3.4 inverse). */
static short raw_at(Logger *l, long t)
{
    double a = l->a, b = l->b, c = l->c, y, x = 9, r;
    double k = 293.15 + 5 * sin(2 * M_PI * ((t % 86400) / 86400.0 - 0.25));
    int i;
    if (a < 1e-9) { a = 0.001399641; b = 0.000237893; c = 9.7e-08; }
    else k += l->ot / 100.0;
    y = 1 / k;
    for (i = 0; i < 40; i++) x -= (a + b * x + c * x * x * x - y) / (b + 3 * c * x * x);
    r = exp(x);
    return (short)lround(4096 * r / (r + 10000));
}

static Logger *find(int id)
{
    int i;
    for (i = 0; i < nlogs; i++) if (logs[i].id == id) return &logs[i];
    return NULL;
}

static void newlog(int id, int fw, int n, int sampling, int boot)
{
    Logger *l = &logs[nlogs++];
    memset(l, 0, sizeof *l);
    l->id = id; l->fw = fw; l->boot = boot; l->serial = (short)id; l->replen = -1;
    l->a = 0.001399641f; l->b = 0.000237893f; l->c = 9.7e-08f;
    l->iv = 60 / TIMEBASE; l->sampling = sampling; l->frozen = n; l->virgin = !n && !sampling;
    l->start = (unsigned)(now2000() - (n ? n - 1 : -1) * 60L);
    if (!l->virgin) { strcpy(l->text[0], "Demo"); sprintf(l->text[1], "Room %d", id); strcpy(l->text[2], "sim"); }
}

/* Reads the loggers file: every logger listed is present, all others are unplugged. */
static void scan(void)
{
    const char *fn = getenv("UTL3SIM_LOGGERS");
    char line[256], ver[16];
    FILE *f = fopen(fn && *fn ? fn : UTL3SIM_DEFAULT, "r");
    int i, id, n, maj, min;
    for (i = 0; i < nlogs; i++) logs[i].present = 0;
    while (f && fgets(line, sizeof line, f)) {
        Logger *l;
        n = 0;
        if (line[0] == '#' || sscanf(line, "%d %15s %d", &id, ver, &n) < 2) continue;
        if (!(l = find(id)) && nlogs < MAXLOG) {
            maj = min = 0;
            sscanf(ver, "%d.%d", &maj, &min);
            newlog(id, maj << 8 | min, n, strstr(line, "sampling") != NULL, strstr(line, "boot") != NULL);
            l = find(id);
        }
        if (l) l->present = 1;
    }
    if (f) fclose(f);
}

static void reply(Logger *l, const void *p, int n) { l->replen = n < 100 ? n : 100; memcpy(l->rep, p, l->replen); }

static void params(Logger *l, unsigned char *p)  /* the first 16 bytes of 0x02, the 0x04 reply */
{
    memcpy(p, &l->serial, 2); memcpy(p + 2, &l->a, 4); memcpy(p + 6, &l->b, 4); memcpy(p + 10, &l->c, 4);
    p[14] = (unsigned char)l->oq; p[15] = (unsigned char)l->ot;
}

static void firmware(Logger *l, const unsigned char *m, int len)
{
    unsigned char p[64] = {0};
    int i, n = count(l), tb = TIMEBASE, mx = MAXSAMPLES;
    short cur, bat[2] = {3010, 2990};
    switch (m[0]) {
    case 0x01: p[0] = l->fw & 0xFF; p[1] = l->fw >> 8; reply(l, p, 2); break;
    case 0x02:
        params(l, p); memcpy(p + 20, &l->start, 4); memcpy(p + 24, &l->iv, 2); memcpy(p + 26, &l->delay, 2);
        memcpy(p + 30, &tb, 2); p[32] = (unsigned char)l->sampling; p[35] = (unsigned char)l->virgin;
        memcpy(p + 40, &n, 4); cur = raw_at(l, now2000()); memcpy(p + 44, &cur, 2); memcpy(p + 46, bat, 4);
        p[52] = MAXTEXT; p[53] = 8; memcpy(p + 54, &mx, 4); reply(l, p, 60); break;
    case 0x03:
        if (len < 5) break;
        memcpy(&i, m + 1, 4);
        for (int j = 0; j < 32; j++)
            if (i + j >= 0 && i + j < n) { cur = raw_at(l, l->start + (long)(i + j) * l->iv * TIMEBASE); memcpy(p + 2 * j, &cur, 2); }
        reply(l, p, 64); break;
    case 0x04:
        if (len < 17) break;
        memcpy(&l->serial, m + 1, 2); memcpy(&l->a, m + 3, 4); memcpy(&l->b, m + 7, 4); memcpy(&l->c, m + 11, 4);
        l->oq = (signed char)m[15]; l->ot = (signed char)m[16];
        params(l, p); reply(l, p, 16); break;
    case 0x05:
        if (len < 10) break;
        memcpy(&l->start, m + 1, 4); memcpy(&l->iv, m + 5, 2); memcpy(&l->delay, m + 7, 2);
        l->sampling = 1; l->virgin = 0; reply(l, m + 1, 9); break;
    case 0x06: if (l->sampling) { l->frozen = n; l->sampling = 0; } break;
    case 0x07: case 0x0E:
        l->sampling = 0; l->frozen = 0;
        if (m[0] == 0x0E) memset(l->text, 0, sizeof l->text);
        p[0] = 1; reply(l, p, 1); break;
    case 0x08: case 0x09: case 0x0A: reply(l, l->text[m[0] - 8], MAXTEXT); break;
    case 0x0B: case 0x0C: case 0x0D:
        memset(l->text[m[0] - 11], 0, MAXTEXT + 1);
        memcpy(l->text[m[0] - 11], m + 1, len - 1 < MAXTEXT ? len - 1 : MAXTEXT);
        reply(l, m, len); break;
    case 0x0F: l->boot = 1; break;
    }
}

static void bootloader(Logger *l, const unsigned char *m, int len)
{
    unsigned char p[2], sum = 0;
    int i, n;
    switch (m[0]) {
    case 0x01: p[0] = 0x00; p[1] = 0x81; reply(l, p, 2); break;
    case 0x20: reply(l, &l->serial, 2); break;
    case 0x21: if (len >= 3) { memcpy(&l->serial, m + 1, 2); p[0] = 1; reply(l, p, 1); } break;
    case 0x22:
        n = len > 1 ? m[1] : -1;
        for (i = 1; i < len; i++) sum += m[i];
        p[0] = len == n + 6 && sum == 0 && (m[4] <= 1 || ((m[4] == 2 || m[4] == 4) && n == 2));
        reply(l, p, 1); break;
    case 0x23: l->boot = 0; break;
    }
}

/* The logger behind a connection, or NULL once it is unplugged or has switched mode. */
static Logger *conn(void *h)
{
    long i = ((long)h & 0xFFF) - 1;
    if (i < 0 || i >= MAXCON || !conns[i].used) return NULL;
    Logger *l = &logs[conns[i].log];
    return l->present && l->boot == conns[i].boot ? l : NULL;
}

/* setupapi */
void *SetupDiGetClassDevs(void *guid, const char *enumerator, void *hwnd, int flags)
{
    Set *s = calloc(1, sizeof(Set));
    int i;
    pthread_mutex_lock(&mtx);
    scan();
    for (i = 0; i < nlogs; i++) if (logs[i].present) pathof(&logs[i], s->path[s->n++]);
    pthread_mutex_unlock(&mtx);
    return s;
}

int SetupDiEnumDeviceInterfaces(Set *s, void *info, void *guid, unsigned idx, unsigned char *data)
{
    if (idx >= (unsigned)s->n) return 0;
    memcpy(data + 24, &idx, 4);   /* Reserved */
    return 1;
}

int SetupDiGetDeviceInterfaceDetail(Set *s, unsigned char *data, char *detail, int size, int *req, void *info)
{
    unsigned idx;
    memcpy(&idx, data + 24, 4);
    if (idx >= (unsigned)s->n) return 0;
    *req = 4 + (int)strlen(s->path[idx]) + 1;
    if (!detail || size < *req) return 0;
    strcpy(detail + 4, s->path[idx]);
    return 1;
}

int SetupDiDestroyDeviceInfoList(Set *s) { free(s); return 1; }

/* kernel32 */
void *CreateFile(const char *path, unsigned access, unsigned share, void *sa, unsigned mode, unsigned flags, void *tmpl)
{
    char p[96];
    long h = -1;
    int i, j;
    pthread_mutex_lock(&mtx);
    for (i = 0; i < nlogs && h < 0; i++) {
        pathof(&logs[i], p);
        if (!logs[i].present || strcmp(p, path)) continue;
        for (j = 0; j < MAXCON && conns[j].used; j++) ;
        if (j == MAXCON) break;
        conns[j].used = 1; conns[j].log = i; conns[j].boot = logs[i].boot;
        h = 0x1000 + j + 1;
    }
    pthread_mutex_unlock(&mtx);
    return (void *)h;
}

int CloseHandle(void *h)
{
    long i = ((long)h & 0xFFF) - 1;
    int ok = i >= 0 && i < MAXCON && conns[i].used;
    pthread_mutex_lock(&mtx);
    if (ok) conns[i].used = 0;
    pthread_mutex_unlock(&mtx);
    return ok;
}

/* user32: nothing is ever posted; plugging is an edit of the loggers file and a rescan. */
void *RegisterDeviceNotification(void *hwnd, void *filter, int flags) { return (void *)1; }
int UnregisterDeviceNotification(void *h) { return 1; }

/* winusb */
int WinUsb_Initialize(void *h, void **out)
{
    pthread_mutex_lock(&mtx);
    *out = conn(h) ? (void *)((long)h + 0x1000) : NULL;
    pthread_mutex_unlock(&mtx);
    return *out != NULL;
}

int WinUsb_Free(void *h) { return 1; }

int WinUsb_QueryDeviceInformation(void *h, unsigned type, unsigned *len, unsigned char *buf)
{
    *buf = 2;   /* FullSpeed (low 1, full 2, high 3) */
    *len = 1;
    return 1;
}

int WinUsb_WritePipe(void *h, unsigned char pipe, const unsigned char *buf, unsigned len, unsigned *done, void *ovl)
{
    Logger *l;
    pthread_mutex_lock(&mtx);
    if ((l = conn(h)) && len > 0) {
        l->replen = -1;
        (l->boot ? bootloader : firmware)(l, buf, (int)len);
        *done = len;
    }
    pthread_mutex_unlock(&mtx);
    return l != NULL;
}

/* A command without a reply would block a real pipe for ever; here the read fails at once. */
int WinUsb_ReadPipe(void *h, unsigned char pipe, unsigned char *buf, unsigned len, unsigned *done, void *ovl)
{
    Logger *l;
    int ok = 0;
    pthread_mutex_lock(&mtx);
    *done = 0;
    if ((l = conn(h)) && l->replen >= 0) {
        *done = (unsigned)l->replen < len ? (unsigned)l->replen : len;
        memcpy(buf, l->rep, *done);
        l->replen = -1;
        ok = 1;
    }
    pthread_mutex_unlock(&mtx);
    return ok;
}
