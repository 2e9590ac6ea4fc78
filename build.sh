#!/usr/bin/env bash
# Builds every part; "./build.sh test" then runs all the tests on Mono under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
# The Windows API stand-ins (stubs/native) are native libraries, built first so AlsaLia can ship them.
mkdir -p stubs/native/bin
for lib in user32 gdi32 shell32 kernel32; do
  gcc -shared -fPIC -O2 -Wall -o "stubs/native/bin/lib$lib.so" "stubs/native/$lib.c" $([ $lib = user32 ] && echo -lX11)
done
dotnet build AlsaLia.slnx -nologo -v quiet
if [ "${1:-}" = test ]; then
  runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
  results=tests/AlsaLia.Tests/bin/results.xml
  status=0
  # No XIM: Mono crashes in libX11 on the key events SendKeys makes.
  MONO_IOMAP=all MONO_WINFORMS_XIM_STYLE=disabled xvfb-run -a mono "$runner" tests/AlsaLia.Tests/bin/Debug/net48/AlsaLia.Tests.dll \
    -noshadow -parallel none -xml "$results" || status=$?
  passed=$(grep -o 'passed="[0-9]*"' "$results" | head -1 | tr -dc 0-9)
  failed=$(grep -o 'failed="[0-9]*"' "$results" | head -1 | tr -dc 0-9)
  echo "${passed:-0} passed, ${failed:-0} failed"
  exit $status
fi
