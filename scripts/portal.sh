#!/bin/bash
# Builds the Slingshot.Web portal and serves it on 127.0.0.1:8088: fastcgi-mono-server4 behind nginx.
set -e
cd "$(dirname "$0")/.."
site=$PWD/SlingshotWeb/src/SlingshotWeb
dotnet build -nologo -v q "$site/SlingshotWeb.csproj" >/dev/null
pkill -f "fastcgi-mono-server4.exe.*tcp:127.0.0.1:9088" || true
nginx -p "$site" -c "$PWD/SlingshotWeb/nginx.conf" -s stop 2>/dev/null || true
(cd "$site" && setsid -f fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:9088 >/tmp/slingshot-fastcgi.log 2>&1 < /dev/null)
nginx -p "$site" -c "$PWD/SlingshotWeb/nginx.conf"
for i in $(seq 60); do
    [ "$(curl -s -m 10 -o /dev/null -w "%{http_code}" http://127.0.0.1:8088/)" = 200 ] && break
    sleep 1
done
echo "Slingshot.Web: http://127.0.0.1:8088/"
