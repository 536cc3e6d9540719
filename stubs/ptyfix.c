/* Stand-in for the USB serial adapter's driver: an LD_PRELOAD library that lets Mono's SerialPort
 * open one end of a socat pty pair with the program's own settings (9600 baud, odd parity, 2 stop
 * bits) and send at that line's pace. A pty has no parity bit, no modem lines and no baud rate, so:
 *  - tcsetattr that a pty refuses (EINVAL) because parity is asked for is retried without parity;
 *  - writes to a port set up with parity (the program's ports) take the time the line would
 *    (start, data, parity and stop bits at its baud rate);
 *  - TIOCMGET/TIOCMSET that fail with ENOTTY succeed, with no modem line set.
 * Build: gcc -shared -fPIC -o libptyfix.so ptyfix.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <time.h>
#include <unistd.h>

#define MAX_PORTS 1024
static double byte_seconds[MAX_PORTS];  /* per fd: line time of one byte, 0 when not a port set up here */

static double line_byte_seconds(const struct termios *settings)
{
    static const struct { speed_t code; double baud; } speeds[] = {
        { B1200, 1200 }, { B2400, 2400 }, { B4800, 4800 }, { B9600, 9600 }, { B19200, 19200 },
        { B38400, 38400 }, { B57600, 57600 }, { B115200, 115200 } };
    int data_bits = ((settings->c_cflag & CSIZE) == CS5) ? 5 : ((settings->c_cflag & CSIZE) == CS6) ? 6
                  : ((settings->c_cflag & CSIZE) == CS7) ? 7 : 8;
    int bits = 1 + data_bits + 1 + ((settings->c_cflag & CSTOPB) ? 2 : 1);
    for (unsigned i = 0; i < sizeof speeds / sizeof speeds[0]; i++)
        if (cfgetospeed(settings) == speeds[i].code)
            return bits / speeds[i].baud;
    return 0;
}

int tcsetattr(int fd, int actions, const struct termios *settings)
{
    static int (*real_tcsetattr)(int, int, const struct termios *);
    if (!real_tcsetattr)
        real_tcsetattr = (int (*)(int, int, const struct termios *))dlsym(RTLD_NEXT, "tcsetattr");

    int result = real_tcsetattr(fd, actions, settings);
    if (result == -1 && errno == EINVAL && (settings->c_cflag & PARENB)) {
        struct termios without_parity = *settings;
        without_parity.c_cflag &= ~(PARENB | PARODD);
        result = real_tcsetattr(fd, actions, &without_parity);
    }
    if (result == 0 && (settings->c_cflag & PARENB) && fd >= 0 && fd < MAX_PORTS)
        byte_seconds[fd] = line_byte_seconds(settings);
    return result;
}

ssize_t write(int fd, const void *data, size_t count)
{
    static ssize_t (*real_write)(int, const void *, size_t);
    if (!real_write)
        real_write = (ssize_t (*)(int, const void *, size_t))dlsym(RTLD_NEXT, "write");

    ssize_t written = real_write(fd, data, count);
    if (written > 0 && fd >= 0 && fd < MAX_PORTS && byte_seconds[fd] > 0) {
        double seconds = written * byte_seconds[fd];
        struct timespec pause = { (time_t)seconds, (long)((seconds - (time_t)seconds) * 1e9) };
        nanosleep(&pause, NULL);
    }
    return written;
}

int close(int fd)
{
    static int (*real_close)(int);
    if (!real_close)
        real_close = (int (*)(int))dlsym(RTLD_NEXT, "close");

    if (fd >= 0 && fd < MAX_PORTS)
        byte_seconds[fd] = 0;
    return real_close(fd);
}

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);

    int result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        result = 0;
    }
    return result;
}
