#!/usr/bin/env bash
# Starts the program under Mono: ./run.sh [debug]
# USERPROFILE (its DESKTOP folder holds UnhandledExceptionLog.log) and LOCALAPPDATA (Pelrarex/IDAlias.txt)
# default to the home folder; MONO_IOMAP lets the program's backslashed paths work.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
export MONO_IOMAP=all
export USERPROFILE=${USERPROFILE:-$HOME}
export LOCALAPPDATA=${LOCALAPPDATA:-$HOME/.local/share}
mkdir -p "$USERPROFILE/Desktop" "$LOCALAPPDATA"
[ -e "$USERPROFILE/DESKTOP" ] || ln -s Desktop "$USERPROFILE/DESKTOP"
if [ -f "$here/stubs/libptyfix.so" ]; then
    export LD_PRELOAD="$here/stubs/libptyfix.so${LD_PRELOAD:+:$LD_PRELOAD}"
fi
exec mono "$here/src/bin/Debug/net48/USB_link.exe" "$@"
