#!/usr/bin/env bash
# Starts the program (MariaDB is installed and started, and the database created, when missing).
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/db.sh
bash scripts/native.sh
dotnet run --project src/PMS.Server/PMS.Server.csproj
