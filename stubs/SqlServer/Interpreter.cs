// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): runs a T-SQL batch statement by statement.
using System.Diagnostics;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn
{
    /// <summary>Thrown for errors the stand-in raises itself, with SQL Server's number.</summary>
    public sealed class TSqlError : Exception
    {
        public readonly int Number;
        public TSqlError(int number, string message) : base(message) { Number = number; }
    }

    public sealed partial class Interpreter
    {
        enum Flow { Next, Break, Continue, Return }

        readonly Session s;
        readonly TdsWriter w;
        readonly bool rpc;
        string text;
        Dictionary<string, Variable> vars;
        readonly Dictionary<string, Cursor> cursors = new Dictionary<string, Cursor>(StringComparer.OrdinalIgnoreCase);

        sealed class Cursor
        {
            public SelectStatement Query;
            public List<object[]> Rows;
            public int Next;
        }

        public Interpreter(Session s, TdsWriter w, bool rpc)
        {
            this.s = s; this.w = w; this.rpc = rpc;
        }

        int DoneToken => rpc ? 0xFF : 0xFD;

        public void RunText(string sql, Dictionary<string, Variable> variables)
        {
            text = sql;
            vars = variables;
            vars["__fetch_status"] = new Variable { Type = "int", Value = -1 };
            vars["__rowcount"] = new Variable { Type = "int", Value = 0 };
            var parser = new TSql160Parser(true);
            var script = (TSqlScript)parser.Parse(new StringReader(sql), out var errors);
            bool failed = false;
            if (errors.Count > 0)
            {
                w.Error(102, 15, errors[0].Message, errors[0].Line);
                failed = true;
            }
            else
            {
                try
                {
                    foreach (var b in script.Batches)
                        foreach (var st in b.Statements)
                            if (Exec(st) == Flow.Return) goto done;
                    done:;
                }
                catch (PostgresException e)
                {
                    w.Error(MapError(e), 16, e.MessageText);
                    failed = true;
                }
                catch (TSqlError e)
                {
                    w.Error(e.Number, 16, e.Message);
                    failed = true;
                }
                catch (Exception e) when (!(e is IOException))
                {
                    Console.WriteLine("statement failed: " + e);
                    w.Error(50000, 16, e.Message);
                    failed = true;
                }
            }
            if (rpc)
            {
                w.Byte(0x79); w.Int(failed ? -6 : 0);
                w.Done(0xFE, failed ? 0x02 : 0, 0);
            }
            else w.Done(0xFD, failed ? 0x02 : 0, 0);
        }

        static int MapError(PostgresException e)
        {
            switch (e.SqlState)
            {
                case "23505": return 2627;   // unique key violation
                case "23503": return 547;    // foreign key conflict
                case "23502": return 515;    // NULL into NOT NULL column
                case "42P01": return 208;    // invalid object name
                case "42703": return 207;    // invalid column name
                case "42883": return 195;    // not a recognized function
                case "42P07": return 2714;   // object already exists
                case "22P02": case "22007": case "22008": return 245;  // conversion failed
                case "22012": return 8134;   // divide by zero
                case "22001": return 8152;   // string would be truncated
                case "42601": return 102;    // syntax
                case "P0001": return 50000;  // RAISERROR
            }
            return 50000;
        }

        /// <summary>DONE for one statement; curCmd 0xC1 (SELECT) or 0xC5 (other DML): the client counts rows of DML only.</summary>
        void Done(long? rows, int curCmd = 0xC5)
        {
            int status = 0x01;
            if (rows.HasValue && !s.NoCount) status |= 0x10;
            w.Done(DoneToken, status, rows ?? 0, rows.HasValue ? curCmd : 0);
        }

        // ---- running SQL on PostgreSQL --------------------------------------------------------

        NpgsqlCommand Command(string sql, IEnumerable<string> used)
        {
            var cmd = new NpgsqlCommand(sql, s.Pg, s.Tx);
            cmd.CommandTimeout = 0;
            foreach (var n in used)
            {
                vars.TryGetValue(n, out var v);
                cmd.Parameters.Add(Parameter(n, v));
            }
            return cmd;
        }

        static NpgsqlParameter Parameter(string name, Variable v)
        {
            var p = new NpgsqlParameter { ParameterName = name };
            object value = v?.Value;
            switch (value)
            {
                case null: p.NpgsqlDbType = NullType(v?.Type); p.Value = DBNull.Value; break;
                case string str: p.NpgsqlDbType = NpgsqlDbType.Unknown; p.Value = str; break;    // typed by where it is used, like a literal
                case bool b: p.NpgsqlDbType = NpgsqlDbType.Integer; p.Value = b ? 1 : 0; break;
                case int i: p.NpgsqlDbType = NpgsqlDbType.Integer; p.Value = i; break;
                case long l: p.NpgsqlDbType = NpgsqlDbType.Bigint; p.Value = l; break;
                case decimal m: p.NpgsqlDbType = NpgsqlDbType.Numeric; p.Value = m; break;
                case double d: p.NpgsqlDbType = NpgsqlDbType.Double; p.Value = d; break;
                case DateTime dt: p.NpgsqlDbType = NpgsqlDbType.Timestamp; p.Value = DateTime.SpecifyKind(dt, DateTimeKind.Unspecified); break;
                case byte[] bytes: p.NpgsqlDbType = NpgsqlDbType.Bytea; p.Value = bytes; break;
                case Guid g: p.NpgsqlDbType = NpgsqlDbType.Uuid; p.Value = g; break;
                default: p.Value = value; break;
            }
            return p;
        }

        /// <summary>A NULL keeps the type of its variable or parameter; text stays untyped like a literal.</summary>
        static NpgsqlDbType NullType(string type)
        {
            switch (type)
            {
                case "int": case "smallint": case "tinyint": case "bit": return NpgsqlDbType.Integer;
                case "bigint": return NpgsqlDbType.Bigint;
                case "decimal": case "numeric": case "money": case "smallmoney": return NpgsqlDbType.Numeric;
                case "float": case "real": return NpgsqlDbType.Double;
                case "datetime": case "smalldatetime": case "datetime2": case "date": return NpgsqlDbType.Timestamp;
                case "varbinary": case "binary": case "image": return NpgsqlDbType.Bytea;
                case "uniqueidentifier": return NpgsqlDbType.Uuid;
            }
            return NpgsqlDbType.Unknown;
        }

        /// <summary>Runs one statement; inside a transaction a savepoint keeps a failed statement from ending it (as in SQL Server).</summary>
        T Guarded<T>(Func<T> run)
        {
            if (s.Tx == null) return run();
            new NpgsqlCommand("SAVEPOINT tds_statement", s.Pg, s.Tx).ExecuteNonQuery();
            try
            {
                var r = run();
                new NpgsqlCommand("RELEASE SAVEPOINT tds_statement", s.Pg, s.Tx).ExecuteNonQuery();
                return r;
            }
            catch (PostgresException)
            {
                new NpgsqlCommand("ROLLBACK TO SAVEPOINT tds_statement", s.Pg, s.Tx).ExecuteNonQuery();
                throw;
            }
        }

        int NonQuery(string sql, IEnumerable<string> used)
        {
            int n = Guarded(() => { using var cmd = Command(sql, used); return cmd.ExecuteNonQuery(); });
            vars["__rowcount"].Value = Math.Max(n, 0);
            return n;
        }

        ResultSet Query(string sql, IEnumerable<string> used, IList<string> names)
        {
            var rs = Guarded(() =>
            {
                using var cmd = Command(sql, used);
                using var rd = cmd.ExecuteReader();
                return ResultSet.Read(rd, names);
            });
            vars["__rowcount"].Value = rs.Rows.Count;
            return rs;
        }

        Translator TranslatorFor(TSqlFragment f) => new Translator(text, f);

        /// <summary>The value of a T-SQL expression, computed by PostgreSQL.</summary>
        object Eval(ScalarExpression e)
        {
            switch (e)
            {
                // An integer literal outside the int range makes int.Parse throw, and the batch
                // ends with error 50000; SQL Server reads such a literal as numeric instead.
                case IntegerLiteral i: return int.Parse(i.Value);
                case StringLiteral sl: return sl.Value;
                case NullLiteral _: return null;
                case VariableReference v: return vars.TryGetValue(v.Name.TrimStart('@'), out var x) ? x.Value : throw new TSqlError(137, "Must declare the scalar variable \"" + v.Name + "\".");
            }
            var t = TranslatorFor(e);
            string sql = "SELECT " + t.Render(e);
            var rs = Query(sql, t.Variables, null);
            return rs.Rows.Count == 0 ? null : rs.Rows[0][0];
        }

        bool Test(BooleanExpression b)
        {
            var t = TranslatorFor(b);
            var rs = Query("SELECT CASE WHEN " + t.Render(b) + " THEN 1 ELSE 0 END", t.Variables, null);
            return System.Convert.ToInt32(rs.Rows[0][0]) == 1;
        }

        void Assign(string name, object value, AssignmentKind kind = AssignmentKind.Equals)
        {
            name = name.TrimStart('@');
            if (!vars.TryGetValue(name, out var v)) throw new TSqlError(137, "Must declare the scalar variable \"@" + name + "\".");
            if (kind == AssignmentKind.AddEquals && v.Value != null && value != null)
                value = v.Value is string a ? a + value : (object)(System.Convert.ToDecimal(v.Value) + System.Convert.ToDecimal(value));
            v.Value = ToType(v.Type, value);
        }

        static object ToType(string type, object value)
        {
            if (value == null) return null;
            switch (type)
            {
                case "int": case "smallint": case "tinyint": return System.Convert.ToInt32(value);
                case "bigint": return System.Convert.ToInt64(value);
                case "bit": return value is bool b ? b : System.Convert.ToInt64(value) != 0;
                case "decimal": case "numeric": case "money": case "smallmoney": return System.Convert.ToDecimal(value);
                case "float": case "real": return System.Convert.ToDouble(value);
                // A string is parsed with the invariant culture, so SET DATEFORMAT has no effect
                // on assigning to a date variable here, unlike in SQL Server.
                case "datetime": case "smalldatetime": case "datetime2": case "date": return value is DateTime ? value : DateTime.Parse(value.ToString(), System.Globalization.CultureInfo.InvariantCulture);
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": case "sysname":
                    return value is string ? value : System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value;
        }

        // ---- statements ------------------------------------------------------------------------

        Flow ExecList(StatementList list)
        {
            foreach (var st in list.Statements)
            {
                var f = Exec(st);
                if (f != Flow.Next) return f;
            }
            return Flow.Next;
        }

        Flow Exec(TSqlStatement st)
        {
            switch (st)
            {
                case BeginEndBlockStatement be: return ExecList(be.StatementList);
                case IfStatement iff:
                    if (Test(iff.Predicate)) return Exec(iff.ThenStatement);
                    return iff.ElseStatement != null ? Exec(iff.ElseStatement) : Flow.Next;
                case WhileStatement wh:
                    while (Test(wh.Predicate))
                    {
                        var f = Exec(wh.Statement);
                        if (f == Flow.Break) break;
                        if (f == Flow.Return) return f;
                    }
                    return Flow.Next;
                case BreakStatement _: return Flow.Break;
                case ContinueStatement _: return Flow.Continue;
                case ReturnStatement _: return Flow.Return;
                case DeclareVariableStatement dv:
                    foreach (var d in dv.Declarations)
                    {
                        string type = Translator.TypeName(d.DataType);
                        // Declaring a variable a second time replaces it here, whereas SQL Server
                        // rejects the batch with error 134.
                        vars[d.VariableName.Value.TrimStart('@')] = new Variable { Type = type };
                        if (d.Value != null) Assign(d.VariableName.Value, Eval(d.Value));
                    }
                    return Flow.Next;
                case SetVariableStatement sv:
                    if (sv.Expression == null) throw new TSqlError(50000, "This SET form is not supported.");
                    Assign(sv.Variable.Name, Eval(sv.Expression), sv.AssignmentKind);
                    return Flow.Next;
                case SelectStatement sel: Select(sel); return Flow.Next;
                case InsertStatement _: case UpdateStatement _: case DeleteStatement _: case TruncateTableStatement _:
                    {
                        var t = TranslatorFor(st);
                        Done(NonQuery(t.Render(st), t.Variables));
                        return Flow.Next;
                    }
                case DeclareCursorStatement dc:
                    // A name already in use silently replaces that cursor here; SQL Server refuses
                    // it with error 16915.
                    cursors[dc.Name.Value] = new Cursor { Query = dc.CursorDefinition.Select };
                    return Flow.Next;
                case OpenCursorStatement oc:
                    {
                        var c = FindCursor(oc.Cursor.Name.Value);
                        var t = TranslatorFor(c.Query);
                        // OPEN reads every row at once, so the cursor is a fixed snapshot whatever
                        // its options. Opening a cursor that is already open reads it again from
                        // the start; SQL Server refuses this with error 16905.
                        c.Rows = Query(t.Render(c.Query), t.Variables, null).Rows;
                        c.Next = 0;
                        return Flow.Next;
                    }
                case FetchCursorStatement fc:
                    {
                        var c = FindCursor(fc.Cursor.Name.Value);
                        if (c.Rows == null) throw new TSqlError(16917, "Cursor is not open.");
                        if (c.Next < c.Rows.Count)
                        {
                            var row = c.Rows[c.Next++];
                            // Every FETCH acts as FETCH NEXT, whatever direction it names. FETCH
                            // without INTO sends no row to the client, unlike SQL Server. Columns
                            // beyond the INTO variables are dropped without the error SQL Server
                            // raises when the counts differ.
                            for (int i = 0; i < fc.IntoVariables.Count; i++) Assign(fc.IntoVariables[i].Name, row[i]);
                            vars["__fetch_status"].Value = 0;
                        }
                        else vars["__fetch_status"].Value = -1;
                        return Flow.Next;
                    }
                case CloseCursorStatement cc: FindCursor(cc.Cursor.Name.Value).Rows = null; return Flow.Next;
                // Deallocating a cursor that does not exist is accepted silently here; SQL Server
                // raises error 16916.
                case DeallocateCursorStatement dc: cursors.Remove(dc.Cursor.Name.Value); return Flow.Next;
                case PredicateSetStatement ps:
                    // Of the ON/OFF options, only NOCOUNT has an effect; ANSI_NULLS, XACT_ABORT
                    // and the rest are accepted and ignored.
                    if ((ps.Options & SetOptions.NoCount) != 0) s.NoCount = ps.IsOn;
                    return Flow.Next;
                case SetCommandStatement gs:
                    foreach (var c in gs.Commands.OfType<GeneralSetCommand>())
                        if (c.CommandType == GeneralSetCommandType.DateFormat)
                        {
                            string v = (c.Parameter as StringLiteral)?.Value ?? c.Parameter.ToString();
                            if (c.Parameter is IdentifierLiteral il) v = il.Value;
                            s.DateFormat = v.ToUpperInvariant();
                            s.ApplySessionSettings();
                        }
                    return Flow.Next;
                case SetIdentityInsertStatement si:
                    {
                        // explicit keys leave the identity behind them, as SQL Server's IDENTITY_INSERT does
                        var t = TranslatorFor(si);
                        string table = t.Render(si.Table);
                        vars["__table"] = new Variable { Type = "nvarchar", Value = table };
                        NonQuery("SELECT tds_sync_identity(CAST(@__table AS text)::regclass)", new[] { "__table" });
                        return Flow.Next;
                    }
                // Isolation-level changes do nothing, since transactions always run at read
                // committed. PRINT sends no message to the client, unlike in SQL Server.
                case SetTransactionIsolationLevelStatement _: case PrintStatement _: case AlterDatabaseSetStatement _:
                case SetOnOffStatement _:
                    return Flow.Next;
                case UseStatement use:
                    {
                        string old = s.Database;
                        s.UseDatabase(use.DatabaseName.Value);
                        w.EnvChange(1, s.Database, old);
                        return Flow.Next;
                    }
                case ExecuteStatement ex: Execute(ex); return Flow.Next;
                case CreateSymmetricKeyStatement _: case OpenSymmetricKeyStatement _: case CloseSymmetricKeyStatement _:
                    SymmetricKey(st); return Flow.Next;
                case BackupDatabaseStatement bk: Backup(bk); return Flow.Next;
                case RestoreStatement rs: Restore(rs); return Flow.Next;
                case CreateTableStatement ct: NonQuery(CreateTable(ct), new string[0]); Done(null); return Flow.Next;
                case CreateViewStatement _: case AlterViewStatement _: View((ViewStatementBody)st); return Flow.Next;
                case CreateFunctionStatement _: case AlterFunctionStatement _: case CreateOrAlterFunctionStatement _:
                    Function((FunctionStatementBody)st); Done(null); return Flow.Next;
                case CreateIndexStatement ci:
                    {
                        var t = TranslatorFor(ci);
                        string sql = "CREATE " + (ci.Unique ? "UNIQUE " : "") + "INDEX " + Translator.Quote(ci.Name.Value) + " ON " + t.Render(ci.OnName) +
                            " (" + string.Join(", ", ci.Columns.Select(c => t.Render(c.Column) + (c.SortOrder == SortOrder.Descending ? " DESC" : ""))) + ")";
                        NonQuery(sql, new string[0]); Done(null);
                        return Flow.Next;
                    }
                case AlterTableAddTableElementStatement at:
                    {
                        var t = TranslatorFor(at);
                        var parts = at.Definition.ColumnDefinitions.Select(c => "ADD COLUMN " + ColumnDef(t, c))
                            .Concat(at.Definition.TableConstraints.Select(c => "ADD " + Constraint(t, c)));
                        NonQuery("ALTER TABLE " + t.Render(at.SchemaObjectName) + " " + string.Join(", ", parts), new string[0]);
                        Names.Remember(s.Pg, at.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value));
                        Done(null);
                        return Flow.Next;
                    }
                case DropTableStatement _: case DropViewStatement _: case DropFunctionStatement _: case DropIndexStatement _:
                    {
                        var t = TranslatorFor(st);
                        // SQL Server drops a table or view whatever views use it (they fail when next used)
                        string sql = t.Render(st).TrimEnd(';', ' ') + (st is DropTableStatement || st is DropViewStatement ? " CASCADE" : "");
                        if (st is DropIndexStatement di)
                            sql = "DROP INDEX " + (di.IsIfExists ? "IF EXISTS " : "") + string.Join(", ", di.DropIndexClauses.OfType<BackwardsCompatibleDropIndexClause>().Select(c => t.Render(c.Index.BaseIdentifier))
                                .Concat(di.DropIndexClauses.OfType<DropIndexClause>().Select(c => t.Render(c.Index))));
                        NonQuery(sql, new string[0]); Done(null);
                        return Flow.Next;
                    }
                case BeginTransactionStatement _:
                    // A second BEGIN TRANSACTION does nothing, so transactions do not nest: the
                    // first COMMIT commits all the work. SQL Server instead counts nesting in
                    // @@TRANCOUNT.
                    if (s.Tx == null) s.Tx = s.Pg.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
                    return Flow.Next;
                case CommitTransactionStatement _:
                    // COMMIT or ROLLBACK with no open transaction passes silently here; SQL Server
                    // raises error 3902 or 3903.
                    s.Tx?.Commit(); s.Tx = null; return Flow.Next;
                case RollbackTransactionStatement _:
                    s.Tx?.Rollback(); s.Tx = null; return Flow.Next;
                case RaiseErrorStatement re:
                    // Only the message argument is read; severity, state and format arguments are
                    // ignored. A severity below 11, which SQL Server sends as a message without
                    // stopping the batch, still ends the batch here as error 50000.
                    throw new TSqlError(50000, Eval(re.FirstParameter)?.ToString());
                case ThrowStatement th:
                    // THROW with no arguments, which SQL Server uses inside CATCH to rethrow the
                    // caught error, gives error 50000 with an empty message here.
                    throw new TSqlError(th.ErrorNumber != null ? System.Convert.ToInt32(Eval(th.ErrorNumber)) : 50000, th.Message != null ? Eval(th.Message)?.ToString() : "");
                default:
                    {
                        var t = TranslatorFor(st);
                        NonQuery(t.Render(st), t.Variables);
                        Done(null);
                        return Flow.Next;
                    }
            }
        }

        Cursor FindCursor(string name) =>
            cursors.TryGetValue(name, out var c) ? c : throw new TSqlError(16916, "A cursor with the name '" + name + "' does not exist.");

        void Select(SelectStatement sel)
        {
            var t = TranslatorFor(sel);
            string sql = t.Render(sel);
            var spec = sel.QueryExpression as QuerySpecification;
            if (spec != null && spec.SelectElements.Any(e => e is SelectSetVariable))
            {
                // SELECT @a = x, @b = y FROM ...: the variables take the values of the last row
                var rs = Query(sql, t.Variables, null);
                if (rs.Rows.Count > 0)
                {
                    var row = rs.Rows[rs.Rows.Count - 1];
                    int i = 0;
                    foreach (SelectSetVariable sv in spec.SelectElements) Assign(sv.Variable.Name, row[i++], sv.AssignmentKind);
                }
                return;
            }
            var result = Query(sql, t.Variables, Translator.OutputNames(sel.QueryExpression));
            result.Write(w);
            Done(result.Rows.Count, 0xC1);
        }

        void Execute(ExecuteStatement ex)
        {
            var proc = ex.ExecuteSpecification.ExecutableEntity as ExecutableProcedureReference;
            string name = proc?.ProcedureReference?.ProcedureReference?.Name?.BaseIdentifier?.Value ?? "";
            switch (name.ToLowerInvariant())
            {
                // logins, users and roles: PostgreSQL here has one user; these succeed and change nothing
                case "sp_grantlogin": case "sp_revokelogin": case "sp_denylogin": case "sp_addlogin": case "sp_droplogin":
                case "sp_grantdbaccess": case "sp_revokedbaccess": case "sp_adduser": case "sp_dropuser":
                case "sp_addrolemember": case "sp_droprolemember": case "sp_addsrvrolemember": case "sp_dropsrvrolemember":
                case "sp_defaultdb": case "sp_password": case "sp_change_users_login":
                    Done(null);
                    return;
                case "sp_executesql":
                    {
                        // Only the statement text is used. The parameter definitions and values
                        // are evaluated but not passed on, and the nested run starts with no
                        // variables. A parameter the statement uses therefore fails with error
                        // 137, whereas SQL Server binds it.
                        var args = proc.Parameters.Select(p => Eval(p.ParameterValue)).ToList();
                        new Interpreter(s, w, rpc).RunNested(args[0] as string ?? "", vars);
                        return;
                    }
            }
            // Every other procedure name, system or user-defined, ends the batch with error 2812.
            throw new TSqlError(2812, "Could not find stored procedure '" + name + "'.");
        }

        void RunNested(string sql, Dictionary<string, Variable> outer)
        {
            text = sql;
            vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase)
            {
                ["__fetch_status"] = new Variable { Type = "int", Value = -1 },
                ["__rowcount"] = new Variable { Type = "int", Value = 0 },
            };
            var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out var errors);
            if (errors.Count > 0) throw new TSqlError(102, errors[0].Message);
            foreach (var b in script.Batches)
                foreach (var st in b.Statements)
                    if (Exec(st) == Flow.Return) return;
        }

        // ---- symmetric keys: kept per database (tds_symmetric_keys) and per connection (open keys) ----

        void SymmetricKey(TSqlStatement st)
        {
            switch (st)
            {
                case CreateSymmetricKeyStatement ck:
                    {
                        string pw = ck.EncryptingMechanisms.Select(m => m.PasswordOrSignature?.Value).FirstOrDefault(p => p != null) ?? "";
                        // Only a password can protect the key here: certificates or asymmetric
                        // keys yield an empty password, and the algorithm named is ignored. The
                        // secret is 32 random bytes used through pgcrypto, so the key has nothing
                        // in common with a SQL Server key.
                        using var c = Command("INSERT INTO tds_symmetric_keys (name, key_guid, pwhash, secret) SELECT @n, gen_random_uuid(), crypt(@p, gen_salt('bf')), encode(gen_random_bytes(32), 'hex') " +
                                              "WHERE NOT EXISTS (SELECT 1 FROM tds_symmetric_keys WHERE name = @n)", new string[0]);
                        c.Parameters.AddWithValue("n", ck.Name.Value);
                        c.Parameters.AddWithValue("p", pw);
                        if (Guarded(() => c.ExecuteNonQuery()) == 0)
                            throw new TSqlError(15282, "A key with name '" + ck.Name.Value + "' or user defined unique identifier already exists or you do not have permissions to create it.");
                        Done(null);
                        return;
                    }
                case OpenSymmetricKeyStatement ok:
                    {
                        string pw = ok.DecryptionMechanism?.PasswordOrSignature?.Value ?? "";
                        using var c = Command("SELECT crypt(@p, pwhash) = pwhash FROM tds_symmetric_keys WHERE name = @n", new string[0]);
                        c.Parameters.AddWithValue("n", ok.Name.Value);
                        c.Parameters.AddWithValue("p", pw);
                        var r = Guarded(() => c.ExecuteScalar());
                        if (r == null) throw new TSqlError(15151, "Cannot find the symmetric key '" + ok.Name.Value + "', because it does not exist or you do not have permission.");
                        if (!(bool)r) throw new TSqlError(15466, "An error occurred during decryption.");
                        s.OpenKeys.Add(ok.Name.Value);
                        s.ApplySessionSettings();
                        return;
                    }
                case CloseSymmetricKeyStatement cl:
                    if (cl.All) s.OpenKeys.Clear(); else s.OpenKeys.Remove(cl.Name.Value);
                    s.ApplySessionSettings();
                    return;
            }
        }

        // ---- BACKUP / RESTORE DATABASE: pg_dump and pg_restore ----------------------------------

        static string DeviceFile(IList<DeviceInfo> devices, Func<ScalarExpression, object> eval)
        {
            var d = devices.FirstOrDefault() ?? throw new TSqlError(3201, "No backup device was given.");
            return eval(d.PhysicalDevice ?? d.LogicalDevice.ValueExpression)?.ToString();
        }

        void RunTool(string tool, params string[] args)
        {
            var csb = new NpgsqlConnectionStringBuilder(Program.PgConnectionString);
            var psi = new ProcessStartInfo(Path.Combine(Program.PgBin, tool)) { RedirectStandardError = true, RedirectStandardOutput = true };
            psi.ArgumentList.Add("-h"); psi.ArgumentList.Add(csb.Host);
            psi.ArgumentList.Add("-p"); psi.ArgumentList.Add(csb.Port.ToString());
            psi.ArgumentList.Add("-U"); psi.ArgumentList.Add(csb.Username ?? "postgres");
            foreach (var a in args) psi.ArgumentList.Add(a);
            using var p = Process.Start(psi);
            string err = p.StandardError.ReadToEnd();
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode != 0) throw new TSqlError(3013, tool + " failed: " + err.Trim());
        }

        string DbName(IdentifierOrValueExpression n) => (n.Identifier?.Value ?? Eval(n.ValueExpression)?.ToString() ?? "").ToLowerInvariant();

        void Backup(BackupDatabaseStatement bk)
        {
            string file = DeviceFile(bk.Devices, Eval);
            // The file written is a pg_dump custom archive, not a SQL Server backup, and the WITH
            // options of BACKUP are ignored.
            RunTool("pg_dump", "-Fc", "-f", file, "-d", DbName(bk.DatabaseName));
            Done(null);
        }

        void Restore(RestoreStatement rs)
        {
            string file = DeviceFile(rs.Devices, Eval);
            string db = DbName(rs.DatabaseName);
            if (db == s.Database.ToLowerInvariant()) throw new TSqlError(3102, "RESTORE cannot process database '" + db + "' because it is in use by this session.");
            RunTool("pg_restore", "--list", file);   // reads the archive: a file that is no backup is refused before the database is dropped
            NpgsqlConnection.ClearAllPools();
            using (var admin = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(Program.PgConnectionString) { Database = "postgres", Pooling = false }.ConnectionString))
            {
                admin.Open();
                // Other sessions on the target database are disconnected, where SQL Server refuses
                // the RESTORE with error 3101. The database is always dropped and recreated, and
                // WITH options such as REPLACE or MOVE are not read.
                using (var c = new NpgsqlCommand("SELECT pg_terminate_backend(pid) FROM pg_stat_activity WHERE datname = @d AND pid <> pg_backend_pid()", admin))
                {
                    c.Parameters.AddWithValue("d", db);
                    c.ExecuteNonQuery();
                }
                new NpgsqlCommand("DROP DATABASE IF EXISTS " + Translator.Quote(db), admin).ExecuteNonQuery();
                new NpgsqlCommand("CREATE DATABASE " + Translator.Quote(db), admin).ExecuteNonQuery();
            }
            RunTool("pg_restore", "-d", db, file);
            lock (Session.Prepared) Session.Prepared.Remove(db);
            Done(null);
        }
    }
}
