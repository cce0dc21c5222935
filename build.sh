#!/usr/bin/env bash
# Builds the native stand-ins, the library with its remoting stand-in, the examples and the tests.
set -euo pipefail
cd "$(dirname "$0")"

mkdir -p stubs/bin
gcc -shared -fPIC -O2 -pthread -o stubs/bin/libkernel32.so stubs/kernel32.c -ldl
gcc -shared -fPIC -O2 -pthread -o stubs/bin/libuser32.so stubs/user32.c
gcc -shared -fPIC -O2 -pthread -o stubs/bin/libakithost.so stubs/host.c

dotnet build tests/Tekla.Technology.Akit5.Tests.csproj -nologo -v quiet
dotnet build examples/Client/Client.csproj -nologo -v quiet
