#!/usr/bin/env bash
# Stand-in for the USB serial link and the unit on its far end.
#
#   stubs/serial_link.sh start newer|older READINGS [unit_standin.py options]
#   stubs/serial_link.sh start none      (nothing on the far end; the line takes what is sent)
#   stubs/serial_link.sh stop
#
# start: a socat pty pair, $USB_LINK_DIR/ttyProgram (the program's port) and $USB_LINK_DIR/ttyUnit
# (the unit's), the port name written where "Auto" reads it (PortName under the USB bridge's key in
# Mono's registry), and unit_standin.py on the unit's end; its log is $USB_LINK_DIR/unit.log.
# The program opens the port through libptyfix.so (LD_PRELOAD, set by run.sh).
set -eu
here=$(cd "$(dirname "$0")" && pwd)
dir=${USB_LINK_DIR:-/tmp/usb_link}

stop() {
    if [ -f "$dir/pids" ]; then
        kill $(cat "$dir/pids") 2>/dev/null || true
        rm -f "$dir/pids"
    fi
}

case "${1:-}" in
start)
    [ $# -ge 3 ] || [ "${2:-}" = none ] || { echo "usage: $0 start newer|older READINGS [options] | start none" >&2; exit 2; }
    mode=$2 readings=${3:-}
    shift $(( $# < 3 ? $# : 3 ))
    stop
    mkdir -p "$dir"
    [ -f "$here/libptyfix.so" ] || gcc -shared -fPIC -o "$here/libptyfix.so" "$here/ptyfix.c" -ldl
    socat pty,raw,echo=0,link="$dir/ttyProgram" pty,raw,echo=0,link="$dir/ttyUnit" > "$dir/socat.log" 2>&1 &
    echo $! > "$dir/pids"
    for _ in $(seq 50); do [ -e "$dir/ttyUnit" ] && [ -e "$dir/ttyProgram" ] && break; sleep 0.1; done
    csharp -e 'var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\USB\VID_10C4&PID_8506\0001\Device Parameters"); key.SetValue("PortName", "'"$dir/ttyProgram"'"); key.Close();'
    if [ "$mode" = none ]; then
        cat "$dir/ttyUnit" > /dev/null &
    else
        python3 "$here/unit_standin.py" "$dir/ttyUnit" "$readings" --mode "$mode" "$@" > "$dir/unit.log" 2>&1 &
    fi
    echo $! >> "$dir/pids"
    echo "link up: the program's port is $dir/ttyProgram (also in the registry for Auto)"
    ;;
stop)
    stop
    echo "link stopped"
    ;;
*)
    echo "usage: $0 start newer|older READINGS [options] | start none | stop" >&2
    exit 2
    ;;
esac
