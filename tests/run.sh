#!/usr/bin/env bash
# Builds both programs and the tests, then runs the tests under Mono inside Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Tests.csproj -nologo -v q
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
export MONO_IOMAP=all TEMP=${TEMP:-/tmp}
cd bin/Debug/net48
set +e
timeout 1800 xvfb-run -a -s "-screen 0 1024x768x24" mono "$runner" Alnodor.Tests.dll -noshadow | tee /tmp/xunit.out
rc=${PIPESTATUS[0]}
awk -F'[:,] *' '/Total: /{print "tests: " $2-$4-$6-$8 " passed, " $4+$6 " failed"}' /tmp/xunit.out | tail -1
exit $rc
