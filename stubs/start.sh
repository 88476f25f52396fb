#!/usr/bin/env bash
# The README's start command: starts the stand-in services (stubs/services.sh), then the API on
# 127.0.0.1:5080 with development settings (005_SisInventariosApi/appsettings.Development.json),
# and applies the seed (stubs/db/seed.sql) once the API has created the schema.
set -euo pipefail
cd "$(dirname "$0")/.."
bash stubs/services.sh
dotnet build 005_SisInventariosApi/SisInventarios.Api.csproj -v q -nologo
ASPNETCORE_ENVIRONMENT=Development nohup dotnet run --no-build --project 005_SisInventariosApi \
    --urls http://127.0.0.1:5080 > /tmp/sisinventarios-api.log 2>&1 &
echo "API starting (log: /tmp/sisinventarios-api.log)"
for _ in $(seq 1 60); do
    curl -s -o /dev/null http://127.0.0.1:5080/auth/login && break
    sleep 1
done
PGPASSWORD=postgres psql -q -h 127.0.0.1 -U postgres -d sisinventarios -v ON_ERROR_STOP=1 -f stubs/db/seed.sql
echo "API ready on http://127.0.0.1:5080 (user admin / admin123)"
