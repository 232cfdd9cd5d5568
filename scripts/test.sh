#!/usr/bin/env bash
# Builds and runs the tests against a fresh database "pms" (MariaDB is installed and started when missing;
# the native CommControl stand-in is built first).
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/db.sh fresh
bash scripts/native.sh
dotnet test tests/PMS.Tests/PMS.Tests.csproj
