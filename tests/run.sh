#!/usr/bin/env bash
# Builds the solution and runs every test under Mono. Starts what the tests need and is not
# running yet (pcscd, which lists the vpcd virtual readers; Xvfb for Windows Forms), and stops
# what it started. The tests put the virtual card in the reader themselves.
set -u
cd "$(dirname "$0")/.."
started_pcscd=0
if ! pgrep -r S,R,D -x pcscd > /dev/null; then
    pcscd && started_pcscd=1
    sleep 1
fi
xvfb_pid=
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :99 -screen 0 1280x1024x24 > /dev/null 2>&1 &
    xvfb_pid=$!
    export DISPLAY=:99
    sleep 1
fi
export MONO_IOMAP=all
dotnet build DiceAspectCarte.sln && dotnet test DiceAspectCarte.sln --no-build
rc=$?
[ -n "$xvfb_pid" ] && kill "$xvfb_pid" 2> /dev/null
[ "$started_pcscd" = 1 ] && pkill -x pcscd
exit $rc
