#!/usr/bin/env bash
# Stand-in for SQL Server: a local PostgreSQL (Debian package `postgresql`) on 127.0.0.1:5432, used with the setting
# Database:Provider=PostgreSQL and the connection string
#   Host=127.0.0.1;Port=5432;Database=sisinventarios;Username=postgres;Password=postgres
# Idempotent: installs the package if missing, starts the cluster if it is down, sets the password of user postgres and
# creates the database sisinventarios if absent. Run as root. The schema comes from the API (EnsureCreated), the rows
# from stubs/db/seed.sql.
set -euo pipefail

DB_NAME=sisinventarios
DB_PORT=5432
DB_PASSWORD=postgres
export DEBIAN_FRONTEND=noninteractive

if ! command -v pg_lsclusters >/dev/null 2>&1 || ! dpkg-query -W -f='${Status}' postgresql 2>/dev/null | grep -q 'install ok installed'; then
    # Another apt/dpkg run may hold the lock: wait for it.
    apt-get -o DPkg::Lock::Timeout=900 update
    apt-get -o DPkg::Lock::Timeout=900 install -y postgresql
fi

# First cluster of the installed version; create one on the port if the package made none.
cluster=$(pg_lsclusters -h | head -n 1)
if [ -z "$cluster" ]; then
    version=$(ls /usr/lib/postgresql | sort -V | tail -n 1)
    pg_createcluster -p "$DB_PORT" "$version" main
    cluster=$(pg_lsclusters -h | head -n 1)
fi
read -r version name port status _ <<<"$cluster"

if [ "$status" != "online" ]; then
    pg_ctlcluster "$version" "$name" start
fi

for _ in $(seq 1 30); do
    pg_isready -q -h 127.0.0.1 -p "$port" && break
    sleep 1
done
pg_isready -h 127.0.0.1 -p "$port"

as_postgres() { runuser -u postgres -- psql -p "$port" -v ON_ERROR_STOP=1 -tAq "$@"; }

as_postgres -c "ALTER USER postgres PASSWORD '$DB_PASSWORD'"
if [ "$(as_postgres -c "SELECT 1 FROM pg_database WHERE datname = '$DB_NAME'")" != "1" ]; then
    as_postgres -c "CREATE DATABASE $DB_NAME"
fi
echo "PostgreSQL stand-in ready: Host=127.0.0.1;Port=$port;Database=$DB_NAME;Username=postgres;Password=$DB_PASSWORD"
