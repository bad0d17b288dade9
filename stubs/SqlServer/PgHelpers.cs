// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): functions and tables installed in each PostgreSQL database.
using Npgsql;

namespace SqlServerStandIn
{
    /// <summary>
    /// In the script below, tds_dateadd and tds_datediff treat any unit they do not list (quarter,
    /// millisecond, and for DATEDIFF also week, m, n and s) as days. SQL Server uses the unit
    /// given.
    /// </summary>
    public static class PgHelpers
    {
        /// <summary>
        /// tds_datepart counts the weekday with Sunday as 1 whatever SET DATEFIRST says, and any
        /// unit it does not list gives the day of the month. tds_lastval returns the last value
        /// taken from any sequence in the session. This differs from SCOPE_IDENTITY, which is
        /// limited to identity columns in the current scope.
        /// </summary>
        public const string Script = @"
CREATE EXTENSION IF NOT EXISTS citext;
CREATE EXTENSION IF NOT EXISTS pgcrypto;
CREATE TABLE IF NOT EXISTS tds_names (lname text PRIMARY KEY, name text NOT NULL);
CREATE TABLE IF NOT EXISTS tds_symmetric_keys (name citext PRIMARY KEY, key_guid uuid NOT NULL, pwhash text NOT NULL, secret text NOT NULL);
CREATE OR REPLACE VIEW tds_sys_symmetric_keys AS SELECT name, key_guid FROM tds_symmetric_keys;
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_operator WHERE oprname = '+' AND oprleft = 'text'::regtype AND oprright = 'text'::regtype) THEN
    CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);
  END IF;
END $$;
CREATE OR REPLACE FUNCTION round(float8, int) RETURNS float8 LANGUAGE sql IMMUTABLE AS 'SELECT round($1::numeric, $2)::float8';
CREATE OR REPLACE FUNCTION tds_datetime(s text) RETURNS timestamp LANGUAGE plpgsql STABLE AS $f$
DECLARE t text := btrim(s); m text[];
BEGIN
  IF t IS NULL THEN RETURN NULL; END IF;
  IF t = '' THEN RETURN timestamp '1900-01-01'; END IF;
  -- a 24-hour time followed by AM/PM: the marker adds nothing
  m := regexp_match(t, '^(.*\s)(\d{1,2}):(\d{1,2})(:\d{1,2}(\.\d+)?)?\s*([AaPp][Mm])$');
  IF m IS NOT NULL AND m[2]::int > 12 THEN t := m[1] || m[2] || ':' || m[3] || coalesce(m[4], ''); END IF;
  m := regexp_match(t, '^(\d{4})(\d{2})(\d{2})(\s.*)?$');
  IF m IS NOT NULL THEN t := m[1] || '-' || m[2] || '-' || m[3] || coalesce(m[4], ''); END IF;
  RETURN t::timestamp;
END $f$;
CREATE OR REPLACE FUNCTION tds_datetime(d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS 'SELECT $1';
CREATE OR REPLACE FUNCTION tds_datetime(n float8) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$SELECT timestamp '1900-01-01' + $1 * interval '1 day'$f$;
-- int to datetime is implicit in SQL Server (0 = 1900-01-01): UPDATE_TIME = 0, DATEADD(day, n, 0), date >= 0
CREATE OR REPLACE FUNCTION tds_datetime_int(n int4) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$SELECT timestamp '1900-01-01' + $1 * interval '1 day'$f$;
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'int4'::regtype AND casttarget = 'timestamp'::regtype) THEN
    CREATE CAST (int4 AS timestamp) WITH FUNCTION tds_datetime_int(int4) AS IMPLICIT;
  END IF;
END $$;
-- ISNULL(x, number): the number in the type of x (ISNULL takes the type of its first argument)
CREATE OR REPLACE FUNCTION tds_like(a anyelement, n numeric) RETURNS anyelement LANGUAGE plpgsql STABLE AS $f$
DECLARE r a%TYPE;
BEGIN
  IF pg_typeof(a) IN ('timestamp without time zone'::regtype, 'date'::regtype) THEN
    EXECUTE format('SELECT CAST(timestamp ''1900-01-01'' + $1 * interval ''1 day'' AS %s)', pg_typeof(a)) INTO r USING n;
  ELSE
    r := n;
  END IF;
  RETURN r;
END $f$;
-- CONVERT(int, x): numbers are cut toward zero, a datetime gives its day number
CREATE OR REPLACE FUNCTION tds_int(n float8) RETURNS int8 LANGUAGE sql IMMUTABLE AS 'SELECT trunc($1)::int8';
CREATE OR REPLACE FUNCTION tds_int(n numeric) RETURNS int8 LANGUAGE sql IMMUTABLE AS 'SELECT trunc($1)::int8';
CREATE OR REPLACE FUNCTION tds_int(s text) RETURNS int8 LANGUAGE sql IMMUTABLE AS 'SELECT trim($1)::int8';
CREATE OR REPLACE FUNCTION tds_int(d timestamp) RETURNS int8 LANGUAGE sql IMMUTABLE AS $f$SELECT round(extract(epoch FROM ($1 - timestamp '1900-01-01')) / 86400)::int8$f$;
CREATE OR REPLACE FUNCTION tds_float(d timestamp) RETURNS float8 LANGUAGE sql IMMUTABLE AS $f$SELECT extract(epoch FROM ($1 - timestamp '1900-01-01'))::float8 / 86400$f$;
CREATE OR REPLACE FUNCTION tds_float(n float8) RETURNS float8 LANGUAGE sql IMMUTABLE AS 'SELECT $1';
CREATE OR REPLACE FUNCTION tds_float(s text) RETURNS float8 LANGUAGE sql IMMUTABLE AS 'SELECT $1::float8';
CREATE OR REPLACE FUNCTION tds_dateadd(u text, n float8, d timestamp) RETURNS timestamp LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE lower(u)
  WHEN 'year' THEN d + make_interval(years => trunc(n)::int) WHEN 'yy' THEN d + make_interval(years => trunc(n)::int) WHEN 'yyyy' THEN d + make_interval(years => trunc(n)::int)
  WHEN 'month' THEN d + make_interval(months => trunc(n)::int) WHEN 'mm' THEN d + make_interval(months => trunc(n)::int) WHEN 'm' THEN d + make_interval(months => trunc(n)::int)
  WHEN 'week' THEN d + trunc(n) * interval '7 days' WHEN 'wk' THEN d + trunc(n) * interval '7 days'
  WHEN 'hour' THEN d + trunc(n) * interval '1 hour' WHEN 'hh' THEN d + trunc(n) * interval '1 hour'
  WHEN 'minute' THEN d + trunc(n) * interval '1 minute' WHEN 'mi' THEN d + trunc(n) * interval '1 minute' WHEN 'n' THEN d + trunc(n) * interval '1 minute'
  WHEN 'second' THEN d + trunc(n) * interval '1 second' WHEN 'ss' THEN d + trunc(n) * interval '1 second' WHEN 's' THEN d + trunc(n) * interval '1 second'
  ELSE d + trunc(n) * interval '1 day' END$f$;
CREATE OR REPLACE FUNCTION tds_datediff(u text, a timestamp, b timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE lower(u)
  WHEN 'year' THEN extract(year FROM b)::int - extract(year FROM a)::int WHEN 'yy' THEN extract(year FROM b)::int - extract(year FROM a)::int WHEN 'yyyy' THEN extract(year FROM b)::int - extract(year FROM a)::int
  WHEN 'month' THEN (extract(year FROM b)::int - extract(year FROM a)::int) * 12 + extract(month FROM b)::int - extract(month FROM a)::int
  WHEN 'mm' THEN (extract(year FROM b)::int - extract(year FROM a)::int) * 12 + extract(month FROM b)::int - extract(month FROM a)::int
  WHEN 'hour' THEN (extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600)::int
  WHEN 'hh' THEN (extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600)::int
  WHEN 'minute' THEN (extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60)::int
  WHEN 'mi' THEN (extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60)::int
  WHEN 'second' THEN extract(epoch FROM date_trunc('second', b) - date_trunc('second', a))::int
  WHEN 'ss' THEN extract(epoch FROM date_trunc('second', b) - date_trunc('second', a))::int
  ELSE b::date - a::date END$f$;
CREATE OR REPLACE FUNCTION tds_datepart(u text, d timestamp) RETURNS int LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE lower(u) WHEN 'year' THEN extract(year FROM d) WHEN 'yy' THEN extract(year FROM d) WHEN 'yyyy' THEN extract(year FROM d)
  WHEN 'month' THEN extract(month FROM d) WHEN 'mm' THEN extract(month FROM d) WHEN 'm' THEN extract(month FROM d)
  WHEN 'hour' THEN extract(hour FROM d) WHEN 'hh' THEN extract(hour FROM d) WHEN 'minute' THEN extract(minute FROM d) WHEN 'mi' THEN extract(minute FROM d)
  WHEN 'second' THEN floor(extract(second FROM d)) WHEN 'ss' THEN floor(extract(second FROM d))
  WHEN 'weekday' THEN extract(dow FROM d) + 1 WHEN 'dw' THEN extract(dow FROM d) + 1 WHEN 'dayofyear' THEN extract(doy FROM d) WHEN 'dy' THEN extract(doy FROM d)
  ELSE extract(day FROM d) END::int$f$;
CREATE OR REPLACE FUNCTION tds_nvarchar(b bytea) RETURNS text LANGUAGE sql IMMUTABLE AS $f$SELECT convert_from($1, 'UTF8')$f$;
CREATE OR REPLACE FUNCTION tds_nvarchar(t text) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1';
CREATE OR REPLACE FUNCTION tds_nvarchar(v anyelement) RETURNS text LANGUAGE sql IMMUTABLE AS 'SELECT $1::text';
-- varbinary stored into an nvarchar column keeps its bytes (as \x... text) and CONVERT(varbinary, ...) gives them back
DO $$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_cast WHERE castsource = 'bytea'::regtype AND casttarget = 'citext'::regtype) THEN
    CREATE CAST (bytea AS citext) WITH INOUT AS ASSIGNMENT;
  END IF;
END $$;
CREATE OR REPLACE FUNCTION tds_varbinary(t text) RETURNS bytea LANGUAGE sql IMMUTABLE AS $f$
SELECT CASE WHEN $1 ~ '^\\x([0-9a-f]{2})*$' THEN decode(substr($1, 3), 'hex') ELSE convert_to($1, 'UTF8') END$f$;
CREATE OR REPLACE FUNCTION tds_varbinary(b bytea) RETURNS bytea LANGUAGE sql IMMUTABLE AS 'SELECT $1';
CREATE OR REPLACE FUNCTION tds_sync_identity(t regclass) RETURNS void LANGUAGE plpgsql AS $f$
DECLARE c text; m bigint;
BEGIN
  FOR c IN SELECT attname FROM pg_attribute WHERE attrelid = t AND attidentity <> '' LOOP
    EXECUTE format('SELECT max(%I) FROM %s', c, t) INTO m;
    IF m IS NOT NULL THEN PERFORM setval(pg_get_serial_sequence(t::text, c), m); END IF;
  END LOOP;
END $f$;
-- @@IDENTITY / SCOPE_IDENTITY(): NULL before any identity value in this session
CREATE OR REPLACE FUNCTION tds_lastval() RETURNS numeric LANGUAGE plpgsql VOLATILE AS $f$
BEGIN RETURN lastval(); EXCEPTION WHEN object_not_in_prerequisite_state THEN RETURN NULL; END $f$;
CREATE OR REPLACE FUNCTION tds_key_guid(n text) RETURNS uuid LANGUAGE sql STABLE AS 'SELECT key_guid FROM tds_symmetric_keys WHERE name = $1';
-- ENCRYPTBYKEY: the key must be open in this session (tds.open_keys); the cipher text starts with the key's GUID
CREATE OR REPLACE FUNCTION tds_encryptbykey(g uuid, b bytea) RETURNS bytea LANGUAGE sql VOLATILE AS $f$
SELECT decode(replace(k.key_guid::text, '-', ''), 'hex') || pgp_sym_encrypt_bytea($2, k.secret)
FROM tds_symmetric_keys k WHERE k.key_guid = $1 AND k.name = ANY (string_to_array(current_setting('tds.open_keys', true), ','))$f$;
CREATE OR REPLACE FUNCTION tds_encryptbykey(g uuid, t text) RETURNS bytea LANGUAGE sql VOLATILE AS $f$SELECT tds_encryptbykey($1, convert_to($2, 'UTF8'))$f$;
CREATE OR REPLACE FUNCTION tds_decryptbykey(c bytea) RETURNS bytea LANGUAGE sql STABLE AS $f$
SELECT pgp_sym_decrypt_bytea(substr($1, 17), k.secret)
FROM tds_symmetric_keys k WHERE decode(replace(k.key_guid::text, '-', ''), 'hex') = substr($1, 1, 16)
  AND k.name = ANY (string_to_array(current_setting('tds.open_keys', true), ','))$f$;
";
    }

    /// <summary>Spelling of names as the T-SQL schema wrote them (PostgreSQL keeps them in lower case).</summary>
    public static class Names
    {
        static readonly Dictionary<string, string> map = new Dictionary<string, string>();

        public static void Load(NpgsqlConnection c)
        {
            using var cmd = new NpgsqlCommand("SELECT lname, name FROM tds_names", c);
            using var rd = cmd.ExecuteReader();
            lock (map) while (rd.Read()) map[rd.GetString(0)] = rd.GetString(1);
        }

        public static void Remember(NpgsqlConnection c, IEnumerable<string> names)
        {
            foreach (var n in names.Distinct())
            {
                lock (map) map[n.ToLowerInvariant()] = n;
                using var cmd = new NpgsqlCommand("INSERT INTO tds_names (lname, name) VALUES (@l, @n) ON CONFLICT (lname) DO UPDATE SET name = EXCLUDED.name", c);
                cmd.Parameters.AddWithValue("l", n.ToLowerInvariant());
                cmd.Parameters.AddWithValue("n", n);
                cmd.ExecuteNonQuery();
            }
        }

        public static string Original(string pgName)
        {
            lock (map) return map.TryGetValue(pgName, out var n) ? n : pgName;
        }
    }
}
