#!/usr/bin/env bash
# Builds and starts the program with the emulated AdDash attached (DASHCONFIG_NO_DEVICE=1 starts it
# with no device), after starting the remote API stand-in on 127.0.0.1:5080. Without a display it
# runs under a virtual one (Xvfb).
set -u
cd "$(dirname "$0")/.."
dotnet build DashConfig/DashConfig.csproj -nologo -v q || exit 1
dotnet build stubs/ApiServer/ApiServer.csproj -nologo -v q || exit 1
(cd stubs/ApiServer/bin/Debug/net48 && exec mono ApiServer.exe) &
api=$!
trap 'kill $api 2>/dev/null' EXIT
cd DashConfig/bin/Debug/net48
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    mono DashConfig.exe
else
    xvfb-run -a -s "-screen 0 1600x1000x24" mono DashConfig.exe
fi
