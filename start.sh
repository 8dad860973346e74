#!/usr/bin/env bash
# Starts the service with the stand-ins it needs (see README), on http://127.0.0.1:5000.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PelneNo.slnx
cd 002_PelneNo/src
exec dotnet run --no-build --urls "${URLS:-http://127.0.0.1:5000}"
