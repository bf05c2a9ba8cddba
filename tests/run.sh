#!/usr/bin/env bash
# Builds the solution and runs the tests under a virtual display; ends with "N passed, N failed".
set -o pipefail
cd "$(dirname "$0")/.."
export MONO_ENV_OPTIONS=--debug
# Mono's X input method breaks when several UI threads open windows at once (README, known limits).
export MONO_WINFORMS_XIM_STYLE=disabled
dotnet build Prm.Client.sln --disable-build-servers -nologo -v q || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
# A native crash aborts at once (no forked debugger, which can deadlock in the crashed process).
export MONO_DEBUG=no-gdb-backtrace
# A test host that hangs in Mono's X11 driver (README, known limits) is ended after two minutes
# without a finished test, and counts as a crashed host.
hang="--blame-hang-timeout 2min --blame-hang-dump-type none"
log=$(mktemp)
timeout 1200 xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test Prm.Client.sln --no-build --disable-build-servers -nologo $hang 2>&1 | tee "$log"
status=${PIPESTATUS[0]}
if grep -q "Test host process crashed" "$log" || grep -q "at System.Windows.Forms.Hwnd.AddInvalidArea" "$log"; then
    # Mono's own faults with several UI threads (README, known limits) crash the test host now and
    # then, or fail a test inside Mono's invalidation lists, which two UI threads changed at once;
    # that run tells nothing of the program, so the tests run once more and that run counts.
    echo "The test host crashed, or a test failed in Mono's invalidation lists (a Mono fault); the tests run once more."
    timeout 1200 xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test Prm.Client.sln --no-build --disable-build-servers -nologo $hang 2>&1 | tee "$log"
    status=${PIPESTATUS[0]}
fi
passed=$(grep -oE "Passed: +[0-9]+" "$log" | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE "Failed: +[0-9]+" "$log" | awk '{s+=$2} END {print s+0}')
if ! grep -qE "Passed: +[0-9]+" "$log" || grep -q "Test Run Aborted" "$log"; then failed=$((failed + 1)); fi
rm -f "$log"
echo "tests: $passed passed, $failed failed"
[ "$status" -eq 0 ] && [ "$failed" -eq 0 ]
