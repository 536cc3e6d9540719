#!/usr/bin/env bash
# Builds and runs the tests under Xvfb, with the environment that the program's paths and the serial
# link stand-in need; settings, alias and log files go to a fresh temporary folder.
set -euo pipefail
cd "$(dirname "$0")/.."
[ -f stubs/libptyfix.so ] || gcc -shared -fPIC -o stubs/libptyfix.so stubs/ptyfix.c -ldl
dotnet build tests/USB_link.Tests.csproj
home=$(mktemp -d)
mkdir -p "$home/DESKTOP" "$home/local"
export MONO_IOMAP=all USERPROFILE="$home" LOCALAPPDATA="$home/local" XDG_DATA_HOME="$home/data"
export LD_PRELOAD="$PWD/stubs/libptyfix.so"
status=0
xvfb-run -a dotnet test tests/USB_link.Tests.csproj --no-build "$@" 2>&1 | tee "$home/test.log" || status=$?
# The closing line in the plain form: "N passed, N failed".
sed -n 's/.*Failed: *\([0-9]*\), Passed: *\([0-9]*\), Skipped: *\([0-9]*\).*/tests: \2 passed, \1 failed, \3 skipped/p' "$home/test.log" | tail -1
exit $status
