/*
 * ptyioctl.c -- an LD_PRELOAD shim for tests with the register stand-in (stubs/kasa.py).
 * Not part of the program.  Mono's System.IO.Ports.SerialPort asks the port for modem-control
 * ioctls (DTR/RTS on Open, CTS/DSR/CD for the pin properties, breaks) that Linux refuses on a
 * pseudo-terminal, so opening the pty link made by stubs/kasa.sh would throw an IOException.
 * This library wraps ioctl(): the call goes to the real one first; only when it fails on a pty
 * for one of the modem/serial requests below is it answered with success (TIOCMGET reports
 * CTS, DSR and CD up, plus the DTR/RTS last set).  Everything else is passed through unchanged.
 *
 *   cc -shared -fPIC -O2 -o stubs/bin/ptyioctl.so stubs/ptyioctl.c -ldl
 *   LD_PRELOAD=/abs/path/stubs/bin/ptyioctl.so mono program.exe
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>
#include <linux/serial.h>

static int (*real_ioctl)(int, unsigned long, ...);
static int modem = TIOCM_DTR | TIOCM_RTS;   /* lines the host set; shared by all fds */

static int is_pty(int fd)
{
    struct stat st;
    if (fstat(fd, &st) != 0 || !S_ISCHR(st.st_mode)) return 0;
    unsigned maj = major(st.st_rdev);
    return (maj >= 136 && maj <= 143)            /* UNIX98 pty slaves (/dev/pts/N) */
        || maj == 3                              /* legacy BSD pty slaves */
        || (maj == 5 && minor(st.st_rdev) == 2); /* /dev/ptmx */
}

int ioctl(int fd, unsigned long req, ...)
{
    va_list ap;
    va_start(ap, req);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    int saved = errno;
    int r = real_ioctl(fd, req, arg);
    if (r != -1 || !is_pty(fd)) return r;

    switch (req) {
    case TIOCMGET:
        if (arg) *(int *)arg = modem | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        break;
    case TIOCMSET:
        if (arg) modem = *(int *)arg & (TIOCM_DTR | TIOCM_RTS);
        break;
    case TIOCMBIS:
        if (arg) modem |= *(int *)arg & (TIOCM_DTR | TIOCM_RTS);
        break;
    case TIOCMBIC:
        if (arg) modem &= ~*(int *)arg;
        break;
    case TIOCGICOUNT:
        if (arg) memset(arg, 0, sizeof(struct serial_icounter_struct));
        break;
    case TIOCGSERIAL:
        if (arg) memset(arg, 0, sizeof(struct serial_struct));
        break;
    case TIOCSSERIAL:
    case TIOCMIWAIT:
    case TIOCSBRK:
    case TIOCCBRK:
    case TCSBRK:
    case TCSBRKP:
        break;
    default:
        return r;   /* not ours: the real failure stands */
    }
    errno = saved;
    return 0;
}
