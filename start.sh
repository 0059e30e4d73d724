#!/bin/bash
# 启动网站: SQL Server 替身 (stubs/SqlServer), fastcgi-mono-server4 和 nginx, 网址 http://127.0.0.1:8080/
# 第一次启动时按 src/Obvavo/App_Data/obvavo.sql 建立数据库 (run/db/obvavo.db). Ctrl-C 停止.
# 测试用的变量: SITE_PORT DB_PORT FCGI_PORT WEBROOT RUNDIR; NOBUILD=1 不编译.
set -e
root=$(cd "$(dirname "$0")" && pwd)
SITE_PORT=${SITE_PORT:-8080}
DB_PORT=${DB_PORT:-14330}
FCGI_PORT=${FCGI_PORT:-9000}
WEBROOT=${WEBROOT:-$root/src/Obvavo}
RUNDIR=${RUNDIR:-$root/run}
mkdir -p "$RUNDIR/db" "$RUNDIR/nginx"
if [ -z "$NOBUILD" ]; then
    dotnet build "$root/Obvavo.csproj" -v q -nologo
    dotnet build "$root/stubs/SqlServer/SqlServer.csproj" -c Release -v q -nologo
fi

pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait' EXIT
trap 'exit 0' INT TERM

dotnet "$root/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" --port "$DB_PORT" --data "$RUNDIR/db" \
    --init "$root/src/Obvavo/App_Data/obvavo.sql" > "$RUNDIR/sqlserver.log" 2>&1 &
pids+=($!)
until grep -q listening "$RUNDIR/sqlserver.log"; do
    kill -0 "${pids[0]}" 2>/dev/null || { cat "$RUNDIR/sqlserver.log"; exit 1; }
    sleep 0.2
done

fastcgi-mono-server4 /applications=/:"$WEBROOT" /socket=tcp:127.0.0.1:"$FCGI_PORT" > "$RUNDIR/mono.log" 2>&1 &
pids+=($!)

cat > "$RUNDIR/nginx/nginx.conf" <<CONF
daemon off;
pid $RUNDIR/nginx/nginx.pid;
error_log $RUNDIR/nginx/error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_max_body_size 100m;
    client_body_temp_path $RUNDIR/nginx/body;
    fastcgi_temp_path $RUNDIR/nginx/fastcgi;
    proxy_temp_path $RUNDIR/nginx/proxy;
    uwsgi_temp_path $RUNDIR/nginx/uwsgi;
    scgi_temp_path $RUNDIR/nginx/scgi;
    server {
        listen 127.0.0.1:$SITE_PORT;
        root $WEBROOT;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
nginx -c "$RUNDIR/nginx/nginx.conf" &
pids+=($!)
echo "site: http://127.0.0.1:$SITE_PORT/  admin: http://127.0.0.1:$SITE_PORT/admin/login/Default.aspx"
wait -n
