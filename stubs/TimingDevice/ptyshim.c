/* Stands in for the modem lines (DTR, RTS, CTS, DSR, CD) of the USB serial adapter the timing
 * device's base station hangs on. A pseudo-terminal has no modem lines: Linux answers
 * TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC on it with ENOTTY, and Mono's SerialPort.Open() then throws
 * "Inappropriate ioctl for device". Preloaded into the program (LD_PRELOAD), this lets those four
 * calls succeed where the device is a pseudo-terminal; every other call goes through unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int (*real_ioctl)(int, unsigned long, void *);

int ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int r = real_ioctl(fd, request, arg);
    if (r == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        /* A connected adapter: the station side holds CTS, DSR and CD. */
        if (request == TIOCMGET)
            *(int *)arg = TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        return 0;
    }
    return r;
}
