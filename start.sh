#!/usr/bin/env bash
# Starts the WinForms program (TelneVanLib, the library's own product on part 001) under Mono against the SQL Server
# stand-in, which it starts first on 127.0.0.1,14330 (data in ${TELNEVAN_DATA:-$HOME/.telnevan/data}) unless one is
# listening already. Without a display it runs under Xvfb. Arguments go to the program (e.g.
# "RESPALDARENELDIRECTORIO=/tmp/backups" makes the scheduled backup and exits).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build TelneVanLib/TelneVanLib.csproj -nologo -v q >/dev/null
dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q >/dev/null
dotnet build stubs/GSPDS/GSPDS.csproj -nologo -v q >/dev/null
export MONO_IOMAP=all LC_CTYPE=es_VE.ISO-8859-1 ProgramFiles="$PWD/stubs/GSPDS/bin"
# Regional settings the program accepts: dd/MM/yyyy dates, two decimals.
export LANG=es_ES.ISO-8859-1
if ! (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null; then
  data="${TELNEVAN_DATA:-$HOME/.telnevan/data}"; mkdir -p "$data"
  dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll --port 14330 --data "$data" >"$data/server.log" 2>&1 &
  trap 'kill $! 2>/dev/null || true' EXIT
  for _ in $(seq 1 100); do grep -q listening "$data/server.log" && break; sleep 0.2; done
fi
cd TelneVanLib/bin/Debug/net48
# The logic unit (the folder of the program's data files) that LIBDB.INI names.
mkdir -p datos
# Mono maps backslashes only in absolute paths: the settings name the logic unit by its full path.
sed -i "s#^UNIDADLOGICA=.*#UNIDADLOGICA=$PWD/datos#" LIBDB.INI
if [ -z "${DISPLAY:-}" ]; then
  xvfb-run -a -s "-screen 0 1280x900x24" mono TelneVanLib.exe "$@"
else
  mono TelneVanLib.exe "$@"
fi
