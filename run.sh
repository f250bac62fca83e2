#!/bin/bash
# Builds term and serves it on 127.0.0.1:$PORT (8080 by default) with nginx in front of
# fastcgi-mono-server4 until stopped; creates src/App_Data/term.db from schema.sql when it is missing.
set -e
cd "$(dirname "$0")"
port=${PORT:-8080} fcgi=$((${PORT:-8080} + 1000)) site=$PWD/src tmp=$(mktemp -d)
dotnet build src -nologo -v q
[ -f src/App_Data/term.db ] || sqlite3 src/App_Data/term.db < src/App_Data/schema.sql
cat > "$tmp/nginx.conf" <<CONF
daemon off; user root; pid $tmp/nginx.pid; error_log $tmp/error.log;
events {}
http {
  access_log off; client_max_body_size 20m; client_body_temp_path $tmp/body;
  server {
    listen 127.0.0.1:$port; root $site;
    location ~ ^/(bin|obj|App_Data)/ { return 404; }
    location / {
      fastcgi_pass 127.0.0.1:$fcgi; include /etc/nginx/fastcgi_params; fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
    }
  }
}
CONF
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi &
mono=$!
nginx -c "$tmp/nginx.conf" -p "$tmp" &
web=$!
trap 'kill $mono $web 2>/dev/null; wait; rm -rf "$tmp"' EXIT
trap 'exit 0' INT TERM
wait
