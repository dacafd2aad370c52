#!/usr/bin/env bash
# Starts the site on http://127.0.0.1:8080: builds it, makes the SQLite files in src/App_Data from the schema
# and the seed when they are missing, then runs fastcgi-mono-server4 on 127.0.0.1:9088 behind nginx.
# Logs and pid files go to /tmp/mixforactivity201888; `start.sh stop` stops both.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
site="$here/src"
run=/tmp/mixforactivity201888
mkdir -p "$run"

for pidfile in "$run/fastcgi.pid" "$run/nginx.pid"; do
    if [ -f "$pidfile" ]; then kill "$(cat "$pidfile")" 2>/dev/null || true; rm -f "$pidfile"; fi
done
[ "${1:-}" = stop ] && exit 0

dotnet build "$site/MixForActivity201888.csproj" -nologo -v q

mkdir -p "$site/App_Data"
if [ ! -f "$site/App_Data/register.db" ]; then
    cat "$here/../002_RegisterService/src/RegisterModel/Register.sql" "$site/App_Data/Seed.sql" | sqlite3 "$site/App_Data/register.db"
fi
if [ ! -f "$site/App_Data/membership.db" ]; then
    sqlite3 "$site/App_Data/membership.db" < "$here/../002_RegisterService/src/RegisterService/Membership.sql"
fi

nohup fastcgi-mono-server4 /applications=/:"$site"/ /socket=tcp:127.0.0.1:9088 > "$run/fastcgi.log" 2>&1 &
echo $! > "$run/fastcgi.pid"
sed -e "s|SITE_DIR|$site|" -e "s|RUN_DIR|$run|g" "$here/nginx.conf" > "$run/nginx.conf"
nginx -c "$run/nginx.conf"
echo "site: http://127.0.0.1:8080/ (logs in $run)"
