#!/bin/bash
# Stops the local mail servers that service/mail/start.sh started.
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
RUN="${ELRENO_RUN:-$ROOT/run}/mail"
[ -f "$RUN/postfix/main.cf" ] && /usr/sbin/postfix -c "$RUN/postfix" stop >/dev/null 2>&1
if [ -f "$RUN/dovecot-base/master.pid" ]; then
  kill "$(cat "$RUN/dovecot-base/master.pid")" 2>/dev/null
  for i in $(seq 1 20); do kill -0 "$(cat "$RUN/dovecot-base/master.pid" 2>/dev/null)" 2>/dev/null || break; sleep 0.25; done
fi
exit 0
