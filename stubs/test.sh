#!/usr/bin/env bash
# The README's test command: starts the stand-in services the tests need, then builds and tests the solution.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/services.sh
dotnet build SisInventarios.sln
dotnet test SisInventarios.sln --no-build
