#!/usr/bin/env bash
# serve.sh WEBROOT PORT: serves an ASP.NET folder on 127.0.0.1:PORT through fastcgi-mono-server4 behind nginx,
# in the background; state, pids and logs go to .run/PORT/. `serve.sh stop PORT` stops it.
set -eu
cd "$(dirname "$0")"
if [ "$1" = stop ]; then
  for p in .run/$2/*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null || true; rm -f "$p"; done
  exit 0
fi
root=$(cd "$1" && pwd); port=$2; fcgi=$((port + 1000)); run=$PWD/.run/$port
"$0" stop "$port"
mkdir -p "$run"
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$fcgi >"$run/fastcgi.log" 2>&1 &
echo $! >"$run/fastcgi.pid"
cat >"$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pidfile;
error_log $run/nginx-error.log;
events {}
http {
  access_log off;
  client_body_temp_path $run; fastcgi_temp_path $run; proxy_temp_path $run; uwsgi_temp_path $run; scgi_temp_path $run;
  server {
    listen 127.0.0.1:$port;
    root $root;
    location / {
      fastcgi_pass 127.0.0.1:$fcgi;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
nginx -c "$run/nginx.conf" >/dev/null 2>&1 &
echo $! >"$run/nginx-main.pid"
# Wait until the site answers (the first request compiles the application).
for i in $(seq 1 60); do
  case $(curl -s -o /dev/null -w "%{http_code}" "http://127.0.0.1:$port/") in 000|502) ;; *) exit 0;; esac
  sleep 1
done
echo "serve.sh: nothing answers on 127.0.0.1:$port; see $run/" >&2; exit 1
