#!/usr/bin/env bash
# Builds every project of the solution and runs the tests (net48 under Mono).
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export LC_CTYPE=es_VE.ISO-8859-1
dotnet build TelneVan.slnx -nologo -v q
dotnet test tests/TelneVan.Tests/TelneVan.Tests.csproj --no-build -nologo
