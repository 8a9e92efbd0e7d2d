#!/bin/bash
# Builds the store, starts it on a copy of the web root (a fresh database) on 127.0.0.1:$PORT (default 8090),
# runs tests/test_store.py against it and stops it.
set -e
cd "$(dirname "$0")/.."
export PORT=${PORT:-8090}
dotnet build src -nologo -v q
export ROOT=$(mktemp -d)
cp -r src/. "$ROOT"
rm -rf "$ROOT/App_Data" "$ROOT/images"
setsid ./start.sh > "$ROOT/store.log" 2>&1 & store=$!
trap 'kill -- -$store' EXIT
until curl -sf -o /dev/null -m 300 "http://127.0.0.1:$PORT/Home/about"; do
    kill -0 $store || { cat "$ROOT/store.log"; exit 1; }
    sleep 2
done
python3 tests/test_store.py
