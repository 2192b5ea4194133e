#!/usr/bin/env bash
# Builds the site, then runs the station server stand-in, fastcgi-mono-server4 and nginx
# (http://localhost:8080/tfc.aspx) until stopped, and stops all three.
set -e
cd "$(dirname "$0")"
dotnet build -nologo -v q --disable-build-servers src/tfcWeb.csproj
tmp=$(mktemp -d)
pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait; rm -rf "$tmp"' EXIT
trap 'exit 0' INT TERM
mono src/bin/tfcSocket.exe & pids+=($!)
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 & pids+=($!)
nginx -p "$tmp" -c "$PWD/nginx.conf" -e stderr & pids+=($!)
wait -n
