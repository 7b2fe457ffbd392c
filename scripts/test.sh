#!/usr/bin/env bash
# Restores and builds everything, then runs the whole test suite under Mono (with a virtual
# display for the tests that create forms) and prints "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
dotnet build tests/Tests.csproj -nologo -v q || exit 1
if [ -f stubs/ApiServer/ApiServer.csproj ]; then dotnet build stubs/ApiServer/ApiServer.csproj -nologo -v q || exit 1; fi
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow "$@" 2>&1 | tee "$log"
else
    xvfb-run -a -s "-screen 0 1600x1000x24" mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow "$@" 2>&1 | tee "$log"
fi
status=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+" "$log" | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
rm -f "$log"
if [ -z "$summary" ]; then echo "0 passed, 1 failed (the test run did not finish)"; exit 1; fi
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
exit $status
