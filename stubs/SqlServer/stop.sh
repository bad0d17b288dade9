#!/bin/bash
# Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): stops the stand-in and PostgreSQL.
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
RUN="${ELRENO_RUN:-$ROOT/run}"
PGBIN="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)"
P="$(cat "$RUN/sqlserver.pid" 2>/dev/null || true)"
if [ -n "$P" ] && [ "$P" -gt 1 ]; then
  kill "$P" 2>/dev/null || true
  rm -f "$RUN/sqlserver.pid"
fi
PGDATA="$(cat "$RUN/pgdata.path" 2>/dev/null || echo "$RUN/pgdata")"
if [ -f "$PGDATA/PG_VERSION" ]; then
  su postgres -s /bin/sh -c "'$PGBIN/pg_ctl' -D '$PGDATA' -m fast -w stop" >/dev/null 2>&1 || true
fi
