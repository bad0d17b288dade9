#!/bin/bash
# Starts or stops the elreNo web site on this machine: PostgreSQL and the SQL Server stand-in (stubs/SqlServer),
# the schema on a fresh database (database/load.sh), fastcgi-mono-server4 with the site/ folder, and nginx in front.
# Usage: hosting/site.sh start|stop|status
# Env: ELRENO_HOST (127.0.0.1), ELRENO_WEB_PORT (8080), ELRENO_FCGI_PORT (9000), ELRENO_RUN (<repo>/run).
# Needs (apt): mono-complete mono-fastcgi-server4 nginx-light postgresql, and the dotnet SDK; installs nothing.
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/.." && pwd)"
SITE="$ROOT/site"
RUN="${ELRENO_RUN:-$ROOT/run}"
HOST="${ELRENO_HOST:-127.0.0.1}"
PORT="${ELRENO_WEB_PORT:-8080}"
FPORT="${ELRENO_FCGI_PORT:-9000}"
NGX="$RUN/nginx"
NGINX="$(command -v nginx || echo /usr/sbin/nginx)"
export ELRENO_RUN="$RUN"

alive() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }

stop_pid() {
  if alive "$1"; then
    kill "$(cat "$1")" 2>/dev/null || true
    for i in $(seq 1 20); do alive "$1" || break; sleep 0.25; done
    alive "$1" && kill -9 "$(cat "$1")" 2>/dev/null || true
  fi
  rm -f "$1"
}

# One map line per file of the site, so that every letter case of its URL reaches it (Linux file names are case-sensitive).
case_map() {
  (cd "$SITE" && find . -type f \( -iname '*.aspx' -o -iname '*.ashx' -o -iname '*.js' -o -iname '*.css' -o -iname '*.htm' -o -iname '*.html' \
      -o -iname '*.gif' -o -iname '*.png' -o -iname '*.jpg' -o -iname '*.ico' -o -iname '*.xml' \) \
      -not -path './bin/*' -not -path './obj/*' -not -ipath './app_data/*' | sed 's|^\./||' | sort) |
  while read -r f; do
    re="$(printf '%s' "$f" | sed 's/[][\.^$*+?(){}|]/\\&/g')"
    printf '  "~*^/%s$" "/%s";\n' "$re" "$f"
  done
}

start() {
  for f in NormeLin.dll SharedControls.dll BeldeRen.dll Telerik.Web.UI.dll; do
    [ -f "$SITE/bin/$f" ] || { echo "site/bin/$f is missing: build first (./build.sh build)" >&2; exit 1; }
  done
  mkdir -p "$RUN" "$NGX/temp" "$RUN/aspnet-temp" "$SITE/temp"   # site/temp: the uploads the import pages read
  "$ROOT/stubs/SqlServer/start.sh"
  "$ROOT/database/load.sh"
  stop
  # fastcgi-mono-server4: the ASP.NET host; compiled pages and shadow copies go under run/.
  cd "$SITE"
  TMPDIR="$RUN/aspnet-temp" nohup fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:"$FPORT" \
      >"$RUN/fastcgi.log" 2>&1 &
  echo $! >"$RUN/fastcgi.pid"
  cd "$ROOT"
  case_map >"$NGX/case.map"
  sed -e "s|@RUN@|$RUN|g" -e "s|@SITE@|$SITE|g" -e "s|@HOST@|$HOST|g" -e "s|@PORT@|$PORT|g" -e "s|@FCGI@|127.0.0.1:$FPORT|g" \
      "$HERE/nginx.conf" >"$NGX/nginx.conf"
  nohup "$NGINX" -p "$NGX" -c "$NGX/nginx.conf" >"$NGX/stdout.log" 2>&1 &
  echo $! >"$RUN/nginx.pid"
  for i in $(seq 1 60); do
    if (exec 3<>/dev/tcp/127.0.0.1/"$FPORT") 2>/dev/null && (exec 3<>/dev/tcp/"$HOST"/"$PORT") 2>/dev/null; then
      # The first request starts the application and compiles the pages (several seconds); make it here.
      if command -v curl >/dev/null; then
        code="$(curl -s -o "$RUN/first-response.html" -w '%{http_code}' --max-time 300 "http://$HOST:$PORT/Login.aspx" || true)"
        [ "$code" = "200" ] || echo "warning: /Login.aspx answered $code; see $RUN/first-response.html and $RUN/fastcgi.log" >&2
      fi
      echo "elreNo site: http://$HOST:$PORT/  (log in as admin / admin; stop with hosting/site.sh stop)"
      return 0
    fi
    sleep 0.5
  done
  echo "site did not start; see $RUN/fastcgi.log and $NGX/error.log" >&2
  exit 1
}

stop() {
  stop_pid "$RUN/nginx.pid"
  stop_pid "$RUN/fastcgi.pid"
}

case "$1" in
  start) start ;;
  stop)
    stop
    [ -x "$ROOT/stubs/SqlServer/stop.sh" ] && "$ROOT/stubs/SqlServer/stop.sh" || true
    echo "elreNo site stopped" ;;
  status)
    alive "$RUN/fastcgi.pid" && echo "fastcgi-mono-server4: running" || echo "fastcgi-mono-server4: stopped"
    alive "$RUN/nginx.pid" && echo "nginx: running on http://$HOST:$PORT/" || echo "nginx: stopped" ;;
  *) echo "usage: $0 start|stop|status" >&2; exit 2 ;;
esac
