#!/usr/bin/env bash
# Runs COMMAND... with the stand-in server (stubs/StubServer) answering for the account API and
# the analytics collector. Run as root: it points the host names written in the code at this
# machine in /etc/hosts, trusts a throwaway certificate for them through SSL_CERT_FILE (a new
# bundle of the current one plus that certificate), starts the server, runs COMMAND, and stops
# the server at exit. It exits with COMMAND's status.
set -euo pipefail
if [ $# -eq 0 ]; then
    echo "usage: stubs/serve.sh COMMAND..." >&2
    exit 2
fi
root="$(cd "$(dirname "$0")/.." && pwd)"
work="$(mktemp -d)"
server_pid=""
stop() {
    if [ -n "$server_pid" ]; then
        kill "$server_pid" 2>/dev/null || true
        wait "$server_pid" 2>/dev/null || true
    fi
    rm -rf "$work"
}
trap stop EXIT

openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj "/CN=elvitro stand-in" \
    -addext "subjectAltName=DNS:api.service.example,DNS:log-sdk.example" \
    -keyout "$work/stub.key" -out "$work/stub.crt" 2>/dev/null

hosts_line="127.0.0.1 api.service.example log-sdk.example"
grep -qxF "$hosts_line" /etc/hosts || echo "$hosts_line" >> /etc/hosts

cat "${SSL_CERT_FILE:-/etc/ssl/certs/ca-certificates.crt}" "$work/stub.crt" > "$work/bundle.crt"
export SSL_CERT_FILE="$work/bundle.crt"

if ! dotnet build "$root/stubs/StubServer/StubServer.csproj" -c Release -o "$work/server" -nologo > "$work/build.log" 2>&1; then
    cat "$work/build.log" >&2
    exit 1
fi
dotnet "$work/server/StubServer.dll" "$work/stub.crt" "$work/stub.key" > "$work/server.log" 2>&1 &
server_pid=$!

for _ in $(seq 1 100); do
    if curl -sf --cacert "$work/stub.crt" -o /dev/null https://log-sdk.example/v2/event/received; then
        break
    fi
    if ! kill -0 "$server_pid" 2>/dev/null; then
        cat "$work/server.log" >&2
        echo "serve.sh: the stand-in server did not start" >&2
        exit 1
    fi
    sleep 0.3
done

status=0
"$@" || status=$?
exit "$status"
