#!/usr/bin/env bash
# Builds the SQLite.Interop.dll stand-in into the folder $1 beside System.Data.SQLite.dll, with the Mono dllmap that
# points each of the assembly's hashed entry points (SI and 16 hex digits) at the function of its managed name.
set -euo pipefail
out=$1
gcc -shared -fPIC -O2 -o "$out/SQLite.Interop.dll" "$(dirname "$0")/SQLite.Interop.c" -lsqlite3
{
  echo '<configuration><dllmap dll="SQLite.Interop.dll">'
  monodis --implmap "$out/System.Data.SQLite.dll" |
    sed -nE 's/.*::([A-Za-z0-9_]+)\(.*\(((SI)[0-9a-f]+) SQLite\.Interop\.dll\).*/\1 \2/p' |
    sed -E 's/^sqlite3_config_[a-z]+ /sqlite3_config /; s/^sqlite3_db_config_[a-z_]+ /sqlite3_db_config /; s/^sqlite3_bind_uint/sqlite3_bind_int/' |
    while read -r name entry; do echo "<dllentry dll=\"$out/SQLite.Interop.dll\" name=\"$entry\" target=\"$name\"/>"; done
  echo '</dllmap></configuration>'
} > "$out/System.Data.SQLite.dll.config"
