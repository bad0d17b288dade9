#!/bin/bash
# The notification service (001) under mono-service, with what it needs: the SQL Server stand-in (started if its port is
# closed), the database (database/load.sh: loads an empty database, leaves one with data alone) and the local mail servers.
# Usage: service/service.sh start|stop     (stop stops the service and whatever start started)
# Files: run/service/ (working folder, lock file, elreNoNotification.log = the service's trace, started = what start started)
# Env: ELRENO_RUN (default <repo>/run), ELRENO_SQL_PORT (default 14330).
set -uo pipefail
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/.." && pwd)"
RUN="${ELRENO_RUN:-$ROOT/run}"
SVC="$RUN/service"
PORT="${ELRENO_SQL_PORT:-14330}"
export MONO_IOMAP=all

open() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
running() { [ -f "$SVC/svc.lock" ] && kill -0 "$(cat "$SVC/svc.lock" 2>/dev/null)" 2>/dev/null; }

start() {
  mkdir -p "$SVC"
  if running; then echo "service already running (pid $(cat "$SVC/svc.lock"))"; return 0; fi
  [ -f "$ROOT/out/elreNoNotification.exe" ] || { echo "out/elreNoNotification.exe missing: ./build.sh build first" >&2; return 1; }
  if ! open "$PORT"; then
    "$ROOT/stubs/SqlServer/start.sh" || return 1
    echo sql >>"$SVC/started"
  fi
  "$ROOT/database/load.sh" || return 1
  if ! open 2525 || ! open 110; then
    "$HERE/mail/start.sh" || return 1
    echo mail >>"$SVC/started"
  fi
  rm -f "$SVC/svc.lock"
  # mono-service runs the service in an app domain based in the -d folder; there Mono's System.Web (first used by
  # HttpUtility) puts its own configuration system in place, which reads <program>.config from that folder, not from out/:
  # a copy keeps the service's settings (appSettings, mail port) after that.
  cp "$ROOT/out/elreNoNotification.exe.config" "$SVC/elreNoNotification.exe.config"
  (cd "$SVC" && mono-service -d:"$SVC" -l:"$SVC/svc.lock" -m:elreNoNotification "$ROOT/out/elreNoNotification.exe" </dev/null >>"$SVC/mono-service.out" 2>&1)
  for i in $(seq 1 40); do running && break; sleep 0.25; done
  running || { echo "service did not start; see $SVC/mono-service.out and /var/log/syslog" >&2; return 1; }
  echo service >>"$SVC/started"
  echo "notification service running (pid $(cat "$SVC/svc.lock")); trace in $SVC/elreNoNotification.log, mail in $RUN/mail/maildir"
}

stop() {
  if running; then
    P="$(cat "$SVC/svc.lock")"
    kill "$P"
    for i in $(seq 1 60); do kill -0 "$P" 2>/dev/null || break; sleep 0.5; done
    echo "notification service stopped"
  fi
  rm -f "$SVC/svc.lock"
  grep -qx mail "$SVC/started" 2>/dev/null && "$HERE/mail/stop.sh"
  grep -qx sql "$SVC/started" 2>/dev/null && "$ROOT/stubs/SqlServer/stop.sh"
  rm -f "$SVC/started"
  return 0
}

case "${1:-}" in
  start) start ;;
  stop) stop ;;
  *) echo "usage: service/service.sh start|stop"; exit 2 ;;
esac
