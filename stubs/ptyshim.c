/*
 * Stand-in for a serial port's modem lines, which a pseudo-terminal lacks.
 * Loaded with LD_PRELOAD by stubs/with-standins so that Mono's SerialPort can open the
 * socat pty that stands in for the encryption device's port.
 * Build: gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result != -1)
        return result;

    /* only where the real call failed: a pty has no modem lines */
    if (request == TIOCMBIS || request == TIOCMBIC || request == TIOCMSET)
        return 0;
    if (request == TIOCMGET) {
        *(int *)arg = 0;
        return 0;
    }
    return result;
}
