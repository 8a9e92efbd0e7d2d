#!/bin/bash
# Builds the store and serves it on 127.0.0.1:$PORT (default 8080): nginx in front of fastcgi-mono-server4,
# which listens on $PORT + 1. ROOT is the web root (default src).
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
ROOT=$(realpath "${ROOT:-src}")
dotnet build src -nologo -v q
run=$(mktemp -d)
sed "s|@PORT@|$PORT|; s|@FCGI@|$((PORT + 1))|; s|@ROOT@|$ROOT|; s|@RUN@|$run|" nginx.conf > "$run/nginx.conf"
fastcgi-mono-server4 /applications=/:"$ROOT" /socket=tcp:127.0.0.1:$((PORT + 1)) & fastcgi=$!
nginx -c "$run/nginx.conf" & web=$!
trap 'kill $fastcgi $web' EXIT
trap exit TERM INT
wait
