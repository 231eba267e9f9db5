#!/usr/bin/env bash
# Builds, then serves src/ with Mono's FastCGI server behind nginx on 127.0.0.1:$PORT (8080),
# in the foreground; ends both when it ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src -nologo -v q
PORT=${PORT:-8080}
run="$PWD/.run/$PORT"
rm -rf "$run" && mkdir -p "$run"
sock="$run/fastcgi.sock"
cat > "$run/nginx.conf" <<CONF
user root;
worker_processes 1;
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi;
  scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:$PORT;
    root $PWD/src;
    location = / { return 302 /Default.aspx; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass unix:$sock;
    }
  }
}
CONF
MONO_ENV_OPTIONS=--debug fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=unix:"$sock" > "$run/fastcgi.log" 2>&1 &
fcgi=$!
nginx -c "$run/nginx.conf" &
web=$!
trap 'kill $fcgi $web 2>/dev/null; wait 2>/dev/null' EXIT INT TERM
echo "Serving on http://127.0.0.1:$PORT/"
wait -n $fcgi $web
