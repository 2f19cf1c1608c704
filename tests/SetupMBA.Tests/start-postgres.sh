#!/usr/bin/env bash
# Starts a throwaway PostgreSQL for SetupMBA.Tests on 127.0.0.1 (port SETUPMBA_PG_PORT, default
# 55432; superuser postgres, password postgres). Needs Debian's postgresql package. Running it again
# stops the earlier server and starts a fresh one.
set -euo pipefail
port="${SETUPMBA_PG_PORT:-55432}"
data=/tmp/setupmba-pg
pwfile=/tmp/setupmba-pg.pw
bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
# initdb refuses to run as root, so root runs the server as the postgres user.
run() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/sh -c "$1"; else sh -c "$1"; fi; }

if [ -f "$data/postmaster.pid" ]; then run "$bin/pg_ctl -D $data -m fast -w stop" || true; fi
rm -rf "$data"
mkdir -p "$data"
if [ "$(id -u)" = 0 ]; then chown postgres "$data"; fi
echo postgres > "$pwfile"
chmod 644 "$pwfile"
run "$bin/initdb -D $data -U postgres --pwfile=$pwfile -A scram-sha-256 >/dev/null"
run "$bin/pg_ctl -D $data -o '-c listen_addresses=127.0.0.1 -p $port -k /tmp' -l $data/server.log -w start >/dev/null"
echo "PostgreSQL for SetupMBA.Tests listens on 127.0.0.1:$port"
