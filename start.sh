#!/bin/bash
# Serves the site: fastcgi-mono-server4 behind nginx, both in the foreground; ending this script ends both.
# ROOT (default src), PORT (default 8080) and FCGI_PORT (default 9000) may be set.
ROOT=$(readlink -f "${ROOT:-$(dirname "$0")/src}")
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9000}
CONF=$(mktemp -d)
cat > "$CONF/nginx.conf" <<NGINX
daemon off;
pid $CONF/nginx.pid;
error_log $CONF/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $CONF;
    proxy_temp_path $CONF;
    fastcgi_temp_path $CONF;
    uwsgi_temp_path $CONF;
    scgi_temp_path $CONF;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT;
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
NGINX
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$CONF"' EXIT
trap 'exit 0' INT TERM
fastcgi-mono-server4 /applications=/:"$ROOT"/ /socket=tcp:127.0.0.1:$FCGI_PORT &
nginx -c "$CONF/nginx.conf" &
wait
