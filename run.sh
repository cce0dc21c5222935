#!/usr/bin/env bash
# Runs a .NET program under Mono and Xvfb with the native stand-ins loaded into the Mono process.
set -euo pipefail
stubs="$(cd "$(dirname "$0")" && pwd)/stubs/bin"
exec xvfb-run -a env \
    LD_PRELOAD="$stubs/libkernel32.so $stubs/libakithost.so" \
    LD_LIBRARY_PATH="$stubs${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}" \
    mono --debug "$@"
