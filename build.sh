#!/bin/bash
# elreNo: builds every project of elreNo.sln with the dotnet SDK (net48) and runs the xunit tests under Mono.
# Usage: ./build.sh            build, start what the tests need (the site and the SQL Server stand-in), run every test assembly, stop again
#        ./build.sh build      build only
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build elreNo.sln -nologo -v q -clp:ErrorsOnly || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
[ "${1:-}" = build ] && exit 0

# the site (hosting/site.sh: the SQL Server stand-in, the database, fastcgi-mono-server4 and nginx on 127.0.0.1) for the
# tests that go through it; the SQL Server stand-in alone where the site is not wanted (ELRENO_NO_SITE=1)
up() { (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null; }
started=
if [ -z "${ELRENO_NO_SITE:-}" ] && ! up "${ELRENO_WEB_PORT:-8080}"; then
  hosting/site.sh start || { echo "the site did not start"; echo "0 passed, 1 failed"; exit 1; }
  started=site
elif ! up "${ELRENO_SQL_PORT:-14330}"; then
  stubs/SqlServer/start.sh || { echo "SQL Server stand-in did not start"; echo "0 passed, 1 failed"; exit 1; }
  started=sql
fi

runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
passed=0; failed=0
for dll in out/tests/*/*.Tests.dll; do
  # an assembly with no .config of its own runs in the runner's domain: Mono can hang unloading a test domain
  # whose HTTP and SQL client threads are still about
  opts=; [ -f "$dll.config" ] || opts=-noappdomain
  # a run that hangs prints its threads' stacks (SIGQUIT) before it is killed
  log=$(timeout -s QUIT -k 20 1800 mono "$runner" "$dll" -nologo -parallel none $opts 2>&1); rc=$?
  echo "$log"
  line=$(echo "$log" | grep -E "Total: [0-9]+" | tail -1)
  if [ -z "$line" ]; then failed=$((failed + 1)); continue; fi
  total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  fail=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  err=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  skip=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  passed=$((passed + total - fail - skip)); failed=$((failed + fail + err))
  [ $rc -ne 0 ] && [ $((fail + err)) -eq 0 ] && failed=$((failed + 1))
done
[ "$started" = site ] && hosting/site.sh stop
[ "$started" = sql ] && stubs/SqlServer/stop.sh
echo "$passed passed, $failed failed"
[ $failed -eq 0 ]
