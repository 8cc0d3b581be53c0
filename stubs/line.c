/* Plain stand-in for a serial line: lets Mono's SerialPort open a socat pty (see PLATFORM.md).
   ioctl() calls the real one and, only where that fails with ENOTTY, answers the modem and
   serial calls a pty does not know. Build: gcc -shared -fPIC -o line.so line.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <linux/serial.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int r;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, request, arg);
    if (r == -1 && errno == ENOTTY) {
        switch (request) {
        case TIOCMGET: *(int *)arg = 0; return 0;
        case TIOCGSERIAL: memset(arg, 0, sizeof(struct serial_struct)); return 0;
        case TIOCMSET: case TIOCMBIS: case TIOCMBIC: case TIOCSSERIAL: return 0;
        }
    }
    return r;
}
