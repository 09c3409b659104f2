#!/usr/bin/env bash
# Builds the reader stand-in (reader.c) as the native libraries that Mono loads for the
# program's DllImports: "AppDll.dll" as libAppDll.so, "HsReadCardAPI.dll" as libHsReadCardAPI.so.
set -e
cd "$(dirname "$0")"
gcc -shared -fPIC -O2 -Wall -Wno-format-truncation -o libAppDll.so reader.c
cp libAppDll.so libHsReadCardAPI.so
