#!/usr/bin/env bash
# Installs what the program, its stand-ins and its tests need (Debian's packages, as root) and builds it.
set -eu
cd "$(dirname "$0")"
if [ "$(id -u)" = 0 ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete libgdiplus xvfb xauth socat gcc python3 python3-aiosmtpd openssl
fi
gcc -shared -fPIC -o stubs/libptyfix.so stubs/ptyfix.c -ldl
dotnet build src/USB_link.csproj
