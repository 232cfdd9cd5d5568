#!/usr/bin/env bash
# Builds the native stand-in of CommControl.dll (the serial LED and voice board that SCLED calls) from
# stubs/CommControl/CommControl.c into stubs/CommControl/CommControl.dll.so, the file name .NET looks
# for on Linux for DllImport("CommControl.dll"); stubs/Stubs.csproj copies it beside every program
# that references the library (src/PMS.Server, tests/PMS.Tests). Installs gcc when missing.
set -euo pipefail
cd "$(dirname "$0")/.."
src=stubs/CommControl/CommControl.c
out=stubs/CommControl/CommControl.dll.so
if ! command -v gcc >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq gcc libc6-dev >/dev/null
fi
if [ ! -f "$out" ] || [ "$src" -nt "$out" ] || [ "$0" -nt "$out" ]; then
  gcc -shared -fPIC -O2 -Wall -fvisibility=hidden -pthread -o "$out" "$src" -ldl
fi
# System.Drawing (Common.HttpService.Get_Stream) needs Debian's libgdiplus on Linux.
if ! dpkg -s libgdiplus >/dev/null 2>&1; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq libgdiplus >/dev/null
fi
