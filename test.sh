#!/usr/bin/env bash
# Builds everything and runs all tests under Mono; prints "N passed, N failed" and exits non-zero on any failure.
set -eu
cd "$(dirname "$0")"
./db.sh
dotnet build GeekCore.slnx -nologo -v q
bin=tests/bin/Debug/net48
set +e
mono "$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" "$bin/GeekCore.Tests.dll" -noshadow -xml "$bin/results.xml" "$@"
rc=$?
set -e
python3 - "$bin/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
print(f"{a.get('passed')} passed, {a.get('failed')} failed, {a.get('skipped')} skipped")
PY
exit $rc
