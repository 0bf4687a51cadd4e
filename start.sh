#!/bin/bash
# Starts PostgreSQL, builds the site and serves it at http://localhost:8080 (nginx and Mono's FastCGI server).
cd "$(dirname "$0")"
service postgresql start
echo "create role quiz login createdb password :'pw'" | su postgres -c "psql -v pw=quiz" 2>/dev/null
dotnet build src || exit 1
fastcgi-mono-server4 /applications=/:$PWD/src /socket=tcp:127.0.0.1:9000 > /tmp/fastcgi.log 2>&1 &
nginx -p "$PWD" -c nginx.conf 2>/tmp/nginx.log || exit 1
for i in {1..120}; do curl -sf localhost:8080 > /dev/null && exit 0; sleep 1; done
exit 1
