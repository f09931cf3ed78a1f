/*
 * Stand-in: LD_PRELOAD library for running GTOMP under Mono against the stand-in display
 * module (stubs/gtmodule/gtmodule.py), which is a pseudo-terminal, not a serial port.
 * It replaces the serial driver's modem-line and serial-info ioctls, which a pseudo-terminal
 * refuses ("Inappropriate ioctl for device") and Mono's SerialPort.Open/Close uses:
 * TIOCMGET, TIOCMSET, TIOCMBIS, TIOCMBIC (DTR/RTS/CTS...) and TIOCGSERIAL, TIOCSSERIAL
 * (non-standard baud rates). Only when the real call fails with ENOTTY/EINVAL on a terminal
 * is success faked; everything else is passed through unchanged.
 * Built by stubs/gtmodule/start: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>
#include <sys/ioctl.h>
#include <linux/serial.h>

static int lines = TIOCM_DTR | TIOCM_RTS;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    int r, e;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    r = real_ioctl(fd, request, arg);
    if (r != -1)
        return r;
    e = errno;
    if (e != ENOTTY && e != EINVAL)
        return r;
    switch (request) {
    case TIOCMGET:
    case TIOCMSET:
    case TIOCMBIS:
    case TIOCMBIC:
    case TIOCGSERIAL:
    case TIOCSSERIAL:
        break;
    default:
        return r;
    }
    if (!isatty(fd)) {
        errno = e;
        return r;
    }
    switch (request) {
    case TIOCMGET:
        *(int *)arg = lines | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        break;
    case TIOCMSET:
        lines = *(int *)arg;
        break;
    case TIOCMBIS:
        lines |= *(int *)arg;
        break;
    case TIOCMBIC:
        lines &= ~*(int *)arg;
        break;
    case TIOCGSERIAL:
        memset(arg, 0, sizeof(struct serial_struct));
        ((struct serial_struct *)arg)->baud_base = 115200;
        break;
    }
    errno = 0;
    return 0;
}
