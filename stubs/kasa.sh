#!/usr/bin/env bash
# kasa.sh -- runs the cash-register STAND-IN (stubs/kasa.py, not the real device) on a pty link.
#
#   stubs/kasa.sh PORT MODEL STATEFILE
#     PORT       the program's end of the line, e.g. /dev/ttyUSB0 (a symlink to a /dev/pts/N;
#                Mono's SerialPort.GetPortNames() lists /dev/ttyUSB* and /dev/ttyS*)
#     MODEL      melviria (STX protocol) or starsza (older ESC protocol)
#     STATEFILE  key=value state of the register (see the top of stubs/kasa.py)
#
# Runs in the foreground until killed (callers background it and kill its PID; the link goes
# with it).  Prints nothing on stdout; socat's errors go to stderr.  Once PORT exists the register
# answers.  Builds stubs/bin/ptyioctl.so first if missing (git-ignored).
#
# The program under test must be run with the shim that lets Mono's SerialPort open a pty:
#   LD_PRELOAD=<absolute path of the repo>/stubs/bin/ptyioctl.so mono Program.exe
# KASA_LOG=/some/file in the environment makes kasa.py log every exchange there.
set -euo pipefail

if [ $# -ne 3 ]; then
    echo "usage: $0 PORT melviria|starsza STATEFILE" >&2
    exit 2
fi
PORT=$1 MODEL=$2 STATE=$3
case "$MODEL" in melviria|starsza) ;; *) echo "$0: MODEL must be melviria or starsza" >&2; exit 2;; esac

HERE=$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)
mkdir -p "$HERE/bin"
if [ ! -e "$HERE/bin/ptyioctl.so" ] || [ "$HERE/ptyioctl.c" -nt "$HERE/bin/ptyioctl.so" ]; then
    cc -shared -fPIC -O2 -o "$HERE/bin/ptyioctl.so.$$" "$HERE/ptyioctl.c" -ldl >&2
    mv -f "$HERE/bin/ptyioctl.so.$$" "$HERE/bin/ptyioctl.so"
fi
command -v socat >/dev/null || { echo "$0: socat is not installed (apt-get install -y socat)" >&2; exit 1; }

# A link left by an earlier, killed run would make socat fail; only a symlink is removed.
if [ -L "$PORT" ]; then rm -f "$PORT"; fi
mkdir -p "$(dirname "$STATE")"
STATE=$(cd "$(dirname "$STATE")" && pwd)/$(basename "$STATE")

# socat creates the link before it starts kasa.py, and the pty buffers whatever the host writes
# before kasa.py reads it, so the link's existence is the "ready" signal.  exec keeps this script's
# PID as socat's, so killing it ends both (kasa.py exits on end of input).
# pty,raw,echo=0: a binary-clean line; EXEC gives kasa.py the other end on a socketpair.  The model
# and the state file go through the environment, so no path has to survive socat's address syntax.
cd "$HERE"
export KASA_MODEL=$MODEL KASA_STAN=$STATE
exec socat pty,raw,echo=0,link="$PORT" EXEC:"python3 -u kasa.py" 1>/dev/null
