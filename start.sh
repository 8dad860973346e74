#!/usr/bin/env bash
# Starts the stand-in servers, then the service on http://127.0.0.1:5000 (see README).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PelneNo.slnx
cd PelneNo/src
dotnet run --no-build --project ../../stubs/Servers -- --ECommerceDb "$PWD/eCommerce.db" &
servers=$!
trap 'kill $servers 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/8080) 2>/dev/null; do sleep 0.5; done
TZ=Asia/Taipei dotnet run --no-build --urls "${URLS:-http://127.0.0.1:5000}"
