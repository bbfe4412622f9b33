#!/usr/bin/env bash
# bash start.sh [site folder] [port]
set -e
here=$(cd "$(dirname "$0")" && pwd)
site=$(cd "${1:-$here/src}" && pwd)
port=${2:-8080}
data=$site/App_Data
mkdir -p "$site/bin" "$data/mail"
mcs -t:library -r:System.Web -out:"$site/bin/Bingo.Infrastructure.dll" "$here"/stubs/*.cs
[ -f "$data/WA.db" ] || sqlite3 "$data/WA.db" < "$here/schema.sql"
echo "daemon off; pid $data/nginx.pid; error_log stderr; events {} http { access_log off; server { listen 127.0.0.1:$port; location / {
    include /etc/nginx/fastcgi.conf; fastcgi_param PATH_INFO \"\"; fastcgi_pass 127.0.0.1:$((port + 1)); } } }" > "$data/nginx.conf"
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:$((port + 1)) &
trap "kill $!" EXIT
nginx -c "$data/nginx.conf"
