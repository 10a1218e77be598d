#!/usr/bin/env bash
# Builds every project and runs the tests under Mono and Xvfb; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build TelveZa.sln -c Release -nologo -v q || exit 1
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe"
out=$(mktemp -d)
xvfb-run -a mono "$runner" tests/bin/Release/net48/Tests.dll -noshadow -parallel none -xml "$out/results.xml" "$@"
status=$?
python3 - "$out/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
try:
    a = ET.parse(sys.argv[1]).getroot().find("assembly")
    n = lambda k: int(a.get(k) or 0)
    print(f"{n('passed')} passed, {n('failed') + n('errors')} failed, {n('skipped')} skipped")
except Exception as e:
    print(f"0 passed, 1 failed  (no results: {e})")
PY
exit $status
