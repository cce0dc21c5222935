#!/usr/bin/env bash
# Builds everything and runs the tests with the xunit console runner under Mono.
set -euo pipefail
cd "$(dirname "$0")"
bash build.sh
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
bash run.sh "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/bin/Debug/net48/Tekla.Technology.Akit5.Tests.dll -noappdomain "$@"
