#!/usr/bin/env bash
# Starts the local stand-ins for the outside servers (idempotent): PostgreSQL for SQL Server (stubs/db/start-db.sh),
# then moto_server over HTTPS for Wasabi S3 (stubs/s3/start-s3.sh). The test and start commands call it.
set -euo pipefail
cd "$(dirname "$0")"
bash db/start-db.sh
bash s3/start-s3.sh
