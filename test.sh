#!/usr/bin/env bash
# The tests: builds the site, serves a copy of it with a database of its own (schema, then tests/seed.sql) on a free
# loopback port through start.sh, runs the tests against it over HTTP (and sqlite3 on its database), and stops it.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -nologo -v q
site=$(mktemp -d)
cp -r src/bin src/Views src/Scripts src/Content src/Global.asax src/Web.config "$site"
mkdir "$site/App_Data"
cat src/App_Data/schema.sql tests/seed.sql | sqlite3 "$site/App_Data/Caravan.db"
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
SITE=$site PORT=$port setsid ./start.sh > "$site/server.log" 2>&1 &
server=$!
trap 'kill -- -$server 2>/dev/null; rm -rf "$site"' EXIT
until curl -sf -o /dev/null "http://127.0.0.1:$port/"; do
    kill -0 $server 2>/dev/null || { cat "$site/server.log"; exit 1; }
    sleep 1
done
SITE_URL=http://127.0.0.1:$port/ SITE_DB=$site/App_Data/Caravan.db dotnet test tests -nologo
