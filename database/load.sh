#!/bin/bash
# Loads database/elreNo.sql into an empty database through SqlClient (Mono); a database that already has data is left alone.
# Env: ELRENO_SQL_CONNECTION (SqlClient connection string), else built from ELRENO_SQL_HOST (127.0.0.1), ELRENO_SQL_PORT (14330),
#      ELRENO_DB (elreNo), ELRENO_SQL_USER (sa), ELRENO_SQL_PASSWORD (elreNo).
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
export ELRENO_SQL_CONNECTION="${ELRENO_SQL_CONNECTION:-Data Source=${ELRENO_SQL_HOST:-127.0.0.1},${ELRENO_SQL_PORT:-14330};Initial Catalog=${ELRENO_DB:-elreNo};User ID=${ELRENO_SQL_USER:-sa};Password=${ELRENO_SQL_PASSWORD:-elreNo};Pooling=false}"
export ELRENO_SQL_FILE="${ELRENO_SQL_FILE:-$HERE/elreNo.sql}"
WORK="$(mktemp -d)"
trap 'rm -rf "$WORK"' EXIT
SCRIPT="$WORK/load.cs"
cat >"$SCRIPT" <<'CS'
using System;
using System.IO;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
static class Load { static int Main() {
var conn = new SqlConnection(Environment.GetEnvironmentVariable("ELRENO_SQL_CONNECTION"));
conn.Open();
bool loaded = false;
try { using (var probe = new SqlCommand("SELECT COUNT(SETTINGS_ID) FROM SETTINGS", conn)) { probe.ExecuteScalar(); loaded = true; } } catch (SqlException) { }
if (loaded) { Console.WriteLine("database has data; left alone"); return 0; }
var batches = Regex.Split(File.ReadAllText(Environment.GetEnvironmentVariable("ELRENO_SQL_FILE")).Replace("\r\n", "\n"), @"^GO\s*$", RegexOptions.Multiline);
var tx = conn.BeginTransaction();
int n = 0;
foreach (var b in batches)
{
    if (b.Trim().Length == 0) continue;
    try { using (var cmd = new SqlCommand(b, conn, tx)) { cmd.CommandTimeout = 0; cmd.ExecuteNonQuery(); n++; } }
    catch (Exception e) { tx.Rollback(); Console.Error.WriteLine("batch " + (n + 1) + " failed: " + e.Message + "\n" + b.Substring(0, Math.Min(400, b.Length))); return 1; }
}
tx.Commit();
conn.Close();
Console.WriteLine("loaded " + n + " batches");
return 0; } }
CS
mcs -nologo -r:System.Data.dll -out:"$WORK/load.exe" "$SCRIPT"
mono "$WORK/load.exe"
