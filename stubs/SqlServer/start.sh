#!/bin/bash
# Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): starts PostgreSQL and the stand-in.
# Env: ELRENO_SQL_PORT (TDS port, default 14330), ELRENO_PG_PORT (default 55432), ELRENO_RUN (default <repo>/run).
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
RUN="${ELRENO_RUN:-$ROOT/run}"
PGPORT="${ELRENO_PG_PORT:-55432}"
PORT="${ELRENO_SQL_PORT:-14330}"
PGDATA="$RUN/pgdata"
PGBIN="$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -1)"
if [ -z "$PGBIN" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get install -y -qq postgresql >/dev/null 2>&1 || { apt-get update -qq && apt-get install -y -qq postgresql >/dev/null; }
  PGBIN="$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)"
fi
mkdir -p "$RUN"
chmod 755 "$RUN"
# the postgres user must reach the data folder; where the work tree is closed to it, the cluster lives beside the other ones
if ! su postgres -s /bin/sh -c "cd '$RUN'" 2>/dev/null; then
  PGDATA="/var/lib/postgresql/elreno-$PGPORT"
fi
if [ ! -f "$PGDATA/PG_VERSION" ]; then
  mkdir -p "$PGDATA"; chown postgres:postgres "$PGDATA"; chmod 700 "$PGDATA"
  su postgres -s /bin/sh -c "'$PGBIN/initdb' -D '$PGDATA' -U postgres --auth=trust -E UTF8 --locale=C.UTF-8" >"$RUN/initdb.log"
fi
if ! su postgres -s /bin/sh -c "'$PGBIN/pg_ctl' -D '$PGDATA' status" >/dev/null 2>&1; then
  su postgres -s /bin/sh -c "'$PGBIN/pg_ctl' -D '$PGDATA' -l '$PGDATA/server.log' -w -o \"-c listen_addresses=127.0.0.1 -p $PGPORT -k /tmp -c max_connections=300\" start" >/dev/null
fi
cd "$HERE"
if ! dotnet build -c Release -o "$HERE/bin" -nologo >"$RUN/sqlserver-build.log" 2>&1; then
  grep -E " error " "$RUN/sqlserver-build.log" | sort -u | head -20 >&2
  echo "stand-in build failed; see $RUN/sqlserver-build.log" >&2; exit 1
fi
OLD="$(cat "$RUN/sqlserver.pid" 2>/dev/null || true)"
if [ -n "$OLD" ] && [ "$OLD" -gt 1 ] && kill -0 "$OLD" 2>/dev/null; then
  kill "$OLD"
  for i in $(seq 1 50); do kill -0 "$OLD" 2>/dev/null || break; sleep 0.2; done
fi
echo "$PGDATA" >"$RUN/pgdata.path"
ELRENO_PG="Host=127.0.0.1;Port=$PGPORT;Username=postgres" ELRENO_PGBIN="$PGBIN" \
  setsid nohup dotnet "$HERE/bin/SqlServerStandIn.dll" --port "$PORT" >"$RUN/sqlserver.log" 2>&1 </dev/null &
echo $! >"$RUN/sqlserver.pid"
for i in $(seq 1 60); do
  if (exec 3<>/dev/tcp/127.0.0.1/$PORT) 2>/dev/null; then echo "SQL Server stand-in on 127.0.0.1,$PORT (PostgreSQL on $PGPORT)"; exit 0; fi
  sleep 0.5
done
echo "stand-in did not start; see $RUN/sqlserver.log" >&2; exit 1
