#!/usr/bin/env bash
# Stands in for plugging the timing device's base station into a USB port on Windows: builds the
# modem-line shim (ptyshim.c) and the registry helper (Register.cs), registers the port name under
# the hardware key Form1.ComPortNames looks for, and runs the base station (basestation.py) on a
# pseudo-terminal linked as that port name in the program's working directory.
# Usage: stubs/TimingDevice/start.sh [program working dir] (default: the build folder, TimeTracker/Desktop/bin/app)
# Environment: TIMING_PORT (default COM4), TIMING_BARRIERS (default 2).
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
dir="$(cd "${1:-$here/../../TimeTracker/Desktop/bin/app}" && pwd)"
port="${TIMING_PORT:-COM4}"

mkdir -p "$here/bin"
gcc -shared -fPIC -O2 -o "$here/bin/ptyshim.so" "$here/ptyshim.c" -ldl
mcs -nologo -out:"$here/bin/Register.exe" "$here/Register.cs"
mono "$here/bin/Register.exe" "$port"

echo "start the program with:"
echo "  cd $dir && LD_PRELOAD=$here/bin/ptyshim.so MONO_IOMAP=all mono TimeTracker.exe"
echo "events: type them here or: echo start > $here/bin/control   (help lists them)"
exec python3 "$here/basestation.py" --link "$dir/$port" --control "$here/bin/control" \
    --barriers "${TIMING_BARRIERS:-2}"
