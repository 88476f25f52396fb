#!/usr/bin/env bash
# Stand-in for Wasabi (S3): moto_server (on the machine's Python) on https://127.0.0.1:9000 with the bucket
# sisinventarios. WasabiMediaStorageService uploads with DisablePayloadSigning, which the S3 client only sends over
# HTTPS, so the stand-in serves HTTPS with a self-signed certificate for 127.0.0.1 that this script adds to the
# machine's trusted certificates. Settings: Wasabi:ServiceUrl=https://127.0.0.1:9000, Bucket=sisinventarios,
# Region=us-east-1, AccessKey/SecretKey any non-blank value. Idempotent; run as root.
set -euo pipefail

S3_HOST=127.0.0.1
S3_PORT=9000
S3_URL="https://$S3_HOST:$S3_PORT"
BUCKET=sisinventarios
STATE_DIR=/var/lib/sisinventarios-s3
CERT="$STATE_DIR/s3.crt"
KEY="$STATE_DIR/s3.key"
TRUSTED=/usr/local/share/ca-certificates/sisinventarios-s3.crt

mkdir -p "$STATE_DIR"
if [ ! -s "$CERT" ] || [ ! -s "$KEY" ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=$S3_HOST" \
        -addext "subjectAltName=IP:$S3_HOST,DNS:localhost" -keyout "$KEY" -out "$CERT" 2>/dev/null
fi
if ! cmp -s "$CERT" "$TRUSTED"; then
    cp "$CERT" "$TRUSTED"
    update-ca-certificates >/dev/null
fi

if ! curl -s -o /dev/null "$S3_URL/"; then
    if command -v moto_server >/dev/null 2>&1; then moto=(moto_server); else moto=(python3 -m moto.server); fi
    setsid nohup "${moto[@]}" -H "$S3_HOST" -p "$S3_PORT" -c "$CERT" -k "$KEY" >"$STATE_DIR/moto.log" 2>&1 </dev/null &
    for _ in $(seq 1 30); do
        curl -s -o /dev/null "$S3_URL/" && break
        sleep 1
    done
    curl -sS -o /dev/null "$S3_URL/"
fi

AWS_CA_BUNDLE="$CERT" python3 - "$S3_URL" "$BUCKET" <<'PY'
import sys, boto3
url, bucket = sys.argv[1], sys.argv[2]
s3 = boto3.client("s3", endpoint_url=url, region_name="us-east-1",
                  aws_access_key_id="stub", aws_secret_access_key="stub")
if bucket not in [b["Name"] for b in s3.list_buckets().get("Buckets", [])]:
    s3.create_bucket(Bucket=bucket)
PY
echo "S3 stand-in ready: $S3_URL bucket $BUCKET"
