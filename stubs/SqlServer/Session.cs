// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): one client connection.
using System.Data;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn
{
    public sealed partial class Session
    {
        readonly TcpClient client;
        readonly Stream stream;
        public readonly int Spid;
        int packetSize = 4096;
        public string Database = "master";
        public NpgsqlConnection Pg;
        public NpgsqlTransaction Tx;
        long txDescriptor;
        static long nextDescriptor = 1;
        public bool NoCount;
        public string DateFormat = "MDY";
        public readonly HashSet<string> OpenKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public string LoginDatabase = "master";
        /// <summary>Databases whose helpers are in place (a restored database is taken out again).</summary>
        public static readonly HashSet<string> Prepared = new HashSet<string>();

        public Session(TcpClient c, int spid)
        {
            client = c;
            stream = c.GetStream();
            Spid = spid;
        }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var m = TdsMessage.Read(stream);
                    if (m == null) return;
                    var w = new TdsWriter();
                    // RESETCONNECTION (0x08) or RESETCONNECTIONSKIPTRAN (0x10) on a connection taken from the pool
                    if ((m.Status & 0x18) != 0 && m.Type != 0x12 && m.Type != 0x10) ResetConnection(w, (m.Status & 0x08) != 0);
                    switch (m.Type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: Login(m.Data, w); break;
                        case 0x01: Batch(m.Data, w); break;
                        case 0x03: Rpc(m.Data, w); break;
                        case 0x0E: TransactionManager(m.Data, w); break;
                        case 0x06: w.Done(0xFD, 0x20, 0); break;   // attention: acknowledge
                        default: w.Error(4002, 16, "Unsupported TDS message type " + m.Type); w.Done(0xFD, 0x02, 0); break;
                    }
                    w.Send(stream, 0x04, packetSize, Spid);
                    // the PostgreSQL session was ended (RESTORE, server stop): end this one too, as SQL Server does
                    if (Pg != null && (Pg.FullState & ConnectionState.Broken) != 0) return;
                }
            }
            finally
            {
                try { Tx?.Rollback(); } catch { }
                Pg?.Dispose();
            }
        }

        void PreLogin(TdsWriter w)
        {
            // VERSION, ENCRYPTION (NOT_SUP), INSTOPT, THREADID, MARS, terminator
            var opts = new (byte token, byte[] data)[]
            {
                (0, new byte[] { 16, 0, 0x10, 0x68, 0, 0 }),
                (1, new byte[] { 2 }),
                (2, new byte[] { 0 }),
                (3, new byte[0]),
                (4, new byte[] { 0 }),
            };
            int off = opts.Length * 5 + 1;
            foreach (var o in opts)
            {
                w.Byte(o.token); w.Byte(off >> 8); w.Byte(off & 0xFF); w.Byte(o.data.Length >> 8); w.Byte(o.data.Length & 0xFF);
                off += o.data.Length;
            }
            w.Byte(0xFF);
            foreach (var o in opts) w.Bytes(o.data);
        }

        void Login(byte[] d, TdsWriter w)
        {
            var r = new TdsReader(d);
            r.Pos = 8;
            int requested = r.Int();
            string Field(int at)
            {
                var f = new TdsReader(d, at);
                int off = f.UShort(), len = f.UShort();
                return new TdsReader(d, off).Unicode(len);
            }
            // The user name is read but never checked and no password is looked at, so every login
            // is accepted, unlike SQL Server, which authenticates it.
            string user = Field(40);
            string db = Field(68);
            if (string.IsNullOrEmpty(db)) db = "master";
            try
            {
                UseDatabase(db);
                LoginDatabase = db;
            }
            catch (Exception e)
            {
                w.Error(4060, 11, "Cannot open database \"" + db + "\" requested by the login. " + e.Message);
                w.Done(0xFD, 0x02, 0);
                return;
            }
            if (requested >= 512 && requested <= 32767) packetSize = requested;
            w.EnvChange(1, Database, "master");
            w.EnvChangeBinary(7, TdsWriter.Collation, new byte[0]);
            w.EnvChange(2, "us_english", "");
            // LOGINACK
            var t = new TdsWriter();
            t.Byte(1); t.Bytes(new byte[] { 0x74, 0, 0, 4 }); t.BVarChar("Microsoft SQL Server"); t.Bytes(new byte[] { 16, 0, 0x10, 0x68 });
            w.Byte(0xAD); w.UShort((int)t.Buf.Length); w.Bytes(t.Buf.ToArray());
            w.EnvChange(4, packetSize.ToString(), "4096");
            w.Byte(0xAE); w.Byte(0xFF);   // FEATUREEXTACK: nothing acknowledged
            w.Done(0xFD, 0, 0);
        }

        /// <summary>Opens the PostgreSQL database of that name (lower case), creating it and the helpers when missing.</summary>
        public void UseDatabase(string db)
        {
            string name = db.ToLowerInvariant();
            string pgName = name == "master" ? "postgres" : name;
            var csb = new NpgsqlConnectionStringBuilder(Program.PgConnectionString) { Database = pgName, Pooling = true, Enlist = false };
            bool fresh = false;
            lock (Prepared)
            {
                if (!Prepared.Contains(pgName))
                {
                    using (var admin = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(Program.PgConnectionString) { Database = "postgres", Pooling = false }.ConnectionString))
                    {
                        admin.Open();
                        using var c = new NpgsqlCommand("SELECT 1 FROM pg_database WHERE datname = @n", admin);
                        c.Parameters.AddWithValue("n", pgName);
                        // A database that does not exist is created here rather than refused,
                        // unlike SQL Server, where a login or USE naming a missing database fails.
                        if (c.ExecuteScalar() == null)
                            new NpgsqlCommand("CREATE DATABASE \"" + pgName.Replace("\"", "\"\"") + "\"", admin).ExecuteNonQuery();
                    }
                    using (var c = new NpgsqlConnection(csb.ConnectionString))
                    {
                        c.Open();
                        new NpgsqlCommand(PgHelpers.Script, c).ExecuteNonQuery();
                    }
                    Prepared.Add(pgName);
                    fresh = true;
                }
            }
            var pg = new NpgsqlConnection(csb.ConnectionString);
            pg.Open();
            if (fresh) pg.ReloadTypes();   // citext may be new, or have a new type id after a restore
            Pg?.Dispose();
            Pg = pg;
            Database = db;
            ApplySessionSettings();
            Names.Load(pg);
        }

        public void ApplySessionSettings()
        {
            string style = DateFormat == "DMY" ? "ISO, DMY" : DateFormat == "YMD" ? "ISO, YMD" : "ISO, MDY";
            var keys = string.Join(",", OpenKeys);
            using var c = new NpgsqlCommand("SELECT set_config('datestyle', @s, false), set_config('tds.open_keys', @k, false)", Pg);
            c.Parameters.AddWithValue("s", style);
            c.Parameters.AddWithValue("k", keys);
            c.ExecuteNonQuery();
        }

        void ResetConnection(TdsWriter w, bool endTransaction)
        {
            if (Tx != null && endTransaction) { try { Tx.Rollback(); } catch { } Tx = null; }
            // Only NOCOUNT, the date format, the open keys, the database and (when asked) the
            // transaction are reset, whereas SQL Server's reset also restores its other SET
            // options and drops temporary tables.
            NoCount = false;
            DateFormat = "MDY";
            OpenKeys.Clear();
            if (Pg != null && !Database.Equals(LoginDatabase, StringComparison.OrdinalIgnoreCase))
            {
                string old = Database;
                UseDatabase(LoginDatabase);
                w.EnvChange(1, Database, old);
            }
            else if (Pg != null) ApplySessionSettings();
            w.EnvChangeBinary(18, new byte[0], new byte[0]);
        }

        void Batch(byte[] d, TdsWriter w)
        {
            var r = new TdsReader(d);
            r.AllHeaders();
            string sql = Encoding.Unicode.GetString(d, r.Pos, d.Length - r.Pos);
            new Interpreter(this, w, false).RunText(sql, new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase));
        }

        void TransactionManager(byte[] d, TdsWriter w)
        {
            var r = new TdsReader(d);
            r.AllHeaders();
            int type = r.UShort();
            try
            {
                switch (type)
                {
                    case 5: // begin
                        {
                            int iso = r.Byte();
                            if (Tx != null) throw new InvalidOperationException("A transaction is already open on this connection.");
                            Tx = Pg.BeginTransaction(MapIsolation(iso));
                            txDescriptor = Interlocked.Increment(ref nextDescriptor);
                            w.EnvChangeBinary(8, BitConverter.GetBytes(txDescriptor), new byte[0]);
                            break;
                        }
                    case 7: // commit
                    case 8: // rollback
                        {
                            if (Tx != null)
                            {
                                if (type == 7) Tx.Commit(); else Tx.Rollback();
                                Tx = null;
                            }
                            w.EnvChangeBinary(type == 7 ? 9 : 10, new byte[0], BitConverter.GetBytes(txDescriptor));
                            break;
                        }
                    default:
                        w.Error(4002, 16, "Transaction request " + type + " is not supported.");
                        w.Done(0xFD, 0x02, 0);
                        return;
                }
                w.Done(0xFD, 0, 0);
            }
            catch (Exception e)
            {
                Tx = null;
                w.Error(3902, 16, e.Message);
                w.Done(0xFD, 0x02, 0);
            }
        }

        /// <summary>
        /// SQL Server's levels as PostgreSQL ones. SQL Server's SERIALIZABLE waits on locks where PostgreSQL's
        /// fails with a serialization error that the callers never retry, so it runs as READ COMMITTED,
        /// which waits on row conflicts as SQL Server does.
        /// </summary>
        static IsolationLevel MapIsolation(int iso)
        {
            switch (iso)
            {
                case 3: return IsolationLevel.RepeatableRead;   // TDS REPEATABLE READ
                case 5: return IsolationLevel.RepeatableRead;   // SNAPSHOT
                // READ UNCOMMITTED also lands here, so dirty reads are never seen, unlike SQL
                // Server at that level.
                default: return IsolationLevel.ReadCommitted;
            }
        }
    }
}
