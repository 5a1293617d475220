#!/usr/bin/env bash
# Builds the site, makes its SQLite database from App_Data/schema.sql when it is missing, and serves it with
# fastcgi-mono-server4 behind nginx on 127.0.0.1:$PORT (8080 unless PORT says otherwise), in the foreground until Ctrl-C.
# SITE serves another copy of the built src/ instead, without building (the tests serve one with a database of its own).
set -euo pipefail
cd "$(dirname "$0")"
port=${PORT:-8080}
site=$(realpath "${SITE:-src}")
[ -n "${SITE:-}" ] || dotnet build src -nologo -v q
[ -f "$site/App_Data/Caravan.db" ] || sqlite3 "$site/App_Data/Caravan.db" < "$site/App_Data/schema.sql"
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
daemon off;
user $(id -un);
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$run/fastcgi.sock;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site"/ /socket=unix /filename="$run/fastcgi.sock" &
mono=$!
nginx -c "$run/nginx.conf" &
nginx=$!
trap 'kill $mono $nginx 2>/dev/null; rm -rf "$run"' EXIT
echo "Serving $site on http://127.0.0.1:$port/ (Ctrl-C stops it)"
wait -n
