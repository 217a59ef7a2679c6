#!/bin/bash
# Builds the site, makes a fresh working copy of it (views, bin, new databases) and serves it on
# http://127.0.0.1:$PORT/ with Debian's mono-fastcgi-server4 behind nginx-light, and python3-aiosmtpd
# on 127.0.0.1:$SMTP_PORT for the site's mail, until Ctrl-C. The tracked files are never served or changed.
#   PORT (8080), SMTP_PORT (2525), WORK (a new temporary folder)
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
SMTP_PORT=${SMTP_PORT:-2525}
FCGI_PORT=$((PORT + 1))
WORK=${WORK:-$(mktemp -d /tmp/jingpin.XXXXXX)}
SITE=$WORK/site

dotnet build Zalmetec.Jingpin.csproj -nologo -v q
rm -rf "$WORK" && mkdir -p "$WORK"
cp -r site "$SITE"
cp -r build "$SITE/bin"
mkdir -p "$SITE/Files/Database" "$SITE/course/default/Files/Database"
sqlite3 "$SITE/Files/Database/school.config" < schema/school.sql
sqlite3 "$SITE/course/default/Files/Database/jingpin.config" < schema/course.sql
sed -i "s/127.0.0.1:2525/127.0.0.1:$SMTP_PORT/" "$SITE/Files/Appsettings/config.config" "$SITE/course/default/Files/Appsettings/config.config"

cat > "$WORK/nginx.conf" <<CONF
user root;
pid $WORK/nginx.pid;
error_log $WORK/nginx.log;
events {}
http {
	access_log off;
	client_body_temp_path $WORK;
	fastcgi_temp_path $WORK;
	server {
		listen 127.0.0.1:$PORT;
		root $SITE;
		location / {
			rewrite ^(.*/)$ \$1default.aspx last;
			if (-d \$request_filename) { rewrite ^(.*)$ \$scheme://\$http_host\$1/ permanent; }
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
			include /etc/nginx/fastcgi_params;
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_param PATH_INFO "";
		}
	}
}
CONF

trap 'kill $(jobs -p) 2>/dev/null; wait' EXIT INT TERM
/usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:$SMTP_PORT > "$WORK/smtp.log" 2>&1 &
# No file watching: Mono would restart the application, ending the request and every session, whenever
# the course page writes a new course's web.config (a restart of this script reads changed settings files).
MONO_MANAGED_WATCHER=disabled LD_LIBRARY_PATH=$SITE/bin fastcgi-mono-server4 /applications=/:$SITE/ /socket=tcp:127.0.0.1:$FCGI_PORT > "$WORK/mono.log" 2>&1 &
nginx -c "$WORK/nginx.conf" -g 'daemon off;' &
echo "蓝岭精品课程: http://127.0.0.1:$PORT/ (working copy $WORK; Ctrl-C stops)"
wait
