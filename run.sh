#!/bin/bash
# elreNo: starts one program of the system from the built output (./build.sh build first).
# Usage: ./run.sh notifyconfig     the notification service's configuration tool (WinForms; under Xvfb when there is no display)
#        ./run.sh site start|stop  the web site on http://127.0.0.1:8080/ (SQL Server stand-in, database, fastcgi-mono-server4, nginx)
#        ./run.sh service start|stop  the notification service under mono-service (with the SQL Server stand-in, database, mail servers)
#        ./run.sh tsconfig         the site's configuration tool (edits site/web.config, backs up and restores the database)
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
gui() { if [ -n "${DISPLAY:-}" ]; then mono "$@"; else xvfb-run -a -s "-screen 0 1024x768x24" mono "$@"; fi; }
case "${1:-}" in
  notifyconfig) ./build.sh build >/dev/null && cd out && gui elreNoNotifyConfig.exe ;;
  site) ./build.sh build >/dev/null && hosting/site.sh "${2:-start}" ;;
  service) ./build.sh build >/dev/null && service/service.sh "${2:-start}" ;;
  tsconfig) ./build.sh build >/dev/null && cd site/tools && gui TSConfig.exe ;;
  *) echo "usage: ./run.sh site start|stop | service start|stop | notifyconfig | tsconfig"; exit 2 ;;
esac
