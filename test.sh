#!/usr/bin/env bash
# Builds every project of the solution and runs the tests (net48 under Mono) against the SQL Server
# stand-in (stubs/SqlServer), which it starts on 127.0.0.1 with an empty data folder and stops after.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export LC_CTYPE=es_VE.ISO-8859-1
dotnet build TelneVan.slnx -nologo -v q
port=${TELNEVAN_TEST_PORT:-14330}

data=$(mktemp -d)
log="$data/server.log"
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port "$port" --data "$data" >"$log" 2>&1 &
server=$!
# The SMTP stand-in (stubs/Smtp) beside it, for the mail tests: they read the messages from its data folder.
smtp_port=${TELNEVAN_TEST_SMTP_PORT:-2525}
dotnet stubs/Smtp/bin/Debug/net10.0/Smtp.dll --port "$smtp_port" --data "$data/smtp" >"$data/smtp.log" 2>&1 &
smtp=$!
trap 'kill $server $smtp 2>/dev/null || true; rm -rf "$data"' EXIT
for _ in $(seq 1 100); do grep -q "listening" "$log" && grep -q "listening" "$data/smtp.log" && break; sleep 0.2; done
grep -q "listening" "$log" || { cat "$log"; exit 1; }
grep -q "listening" "$data/smtp.log" || { cat "$data/smtp.log"; exit 1; }
export TELNEVAN_TEST_SMTP_PORT=$smtp_port TELNEVAN_TEST_SMTP_DATA="$data/smtp"

export TELNEVAN_TEST_SERVER="127.0.0.1,$port"
# WinForms code under test needs a display: without one the tests run under Xvfb.
run=(); [ -n "${DISPLAY:-}" ] || run=(xvfb-run -a -s "-screen 0 1280x900x24")
"${run[@]}" dotnet test tests/TelneVan.Tests/TelneVan.Tests.csproj --no-build -nologo
