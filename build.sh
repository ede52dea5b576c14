#!/bin/bash
# Installs what is missing, builds the solution (with the simulated logger in stubs/), then
# runs the tests or starts a program.
# Usage: bash build.sh [test|manager|admin] [arguments for the program]
set -e
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-devel libmono-system-windows-forms4.0-cil"
command -v xvfb-run >/dev/null || need="$need xvfb xauth"
command -v gcc >/dev/null || need="$need gcc"
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
export MONO_IOMAP=all
dotnet build zalvoLix.sln -nologo -v q -clp:ErrorsOnly
job="${1:-test}"
[ $# -gt 0 ] && shift
case "$job" in
  test)
    runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
    result=$(mktemp)
    rc=0
    # A home of their own keeps the tests' settings and Mono's file dialog state (which hangs on a
    # last folder that is gone) apart from the user's.
    HOME=$(mktemp -d) xvfb-run -a mono "$runner" tests/bin/Debug/tests.dll -noshadow -parallel none -xml "$result" "$@" || rc=$?
    python3 - "$result" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().findall('assembly')
p = sum(int(x.get('passed', 0)) for x in a); f = sum(int(x.get('failed', 0)) + int(x.get('errors', 0)) for x in a)
print(f"{p} passed, {f} failed")
PY
    exit $rc ;;
  manager) exec mono zalvoLix.Utl3Manager/bin/Debug/zalvoLix.Utl3Manager.exe "$@" ;;
  admin) exec mono zalvoLix.Utl3Admin/bin/Debug/zalvoLix.Utl3Admin.exe "$@" ;;
  *) echo "usage: bash build.sh [test|manager|admin]"; exit 2 ;;
esac
