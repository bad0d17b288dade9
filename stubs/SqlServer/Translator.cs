// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): T-SQL fragments printed as PostgreSQL text.
using System.Globalization;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    /// <summary>
    /// Prints a parsed T-SQL fragment as PostgreSQL: the original text is kept, and the fragments that differ
    /// (names, TOP, ISNULL, CONVERT, DATEADD, APPLY, UPDATE..FROM, ...) are replaced by their PostgreSQL form.
    /// Variables come out as @name (bound by Npgsql); the names used are collected in Variables.
    /// </summary>
    public sealed class Translator
    {
        readonly string text;
        readonly List<TSqlFragment> special = new List<TSqlFragment>();
        // ORDER BY columns of a UNION that name a column of the first select list (SQL Server allows it): printed as its position
        readonly Dictionary<TSqlFragment, string> orderByPosition = new Dictionary<TSqlFragment, string>();
        public readonly HashSet<string> Variables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public Func<string, string> VarName = n => n;   // how @name is printed (PL/pgSQL bodies use their own names)

        public Translator(string text, TSqlFragment root)
        {
            this.text = text;
            root.Accept(new Collector(this));
            special.Sort((a, b) => a.StartOffset != b.StartOffset ? a.StartOffset.CompareTo(b.StartOffset) : b.FragmentLength.CompareTo(a.FragmentLength));
        }

        sealed class Collector : TSqlFragmentVisitor
        {
            readonly Translator t;
            public Collector(Translator t) { this.t = t; }
            public override void Visit(TSqlFragment node)
            {
                if (node.StartOffset >= 0 && IsSpecial(node)) t.special.Add(node);
                if (node is BinaryQueryExpression b && b.OrderByClause != null) t.UnionOrderBy(b);
            }
        }

        static bool IsSpecial(TSqlFragment f)
        {
            switch (f)
            {
                case Identifier _: case SchemaObjectName _: case ColumnReferenceExpression _: case VariableReference _:
                case GlobalVariableExpression _: case StringLiteral _: case BinaryLiteral _: case TopRowFilter _:
                case FunctionCall _: case ConvertCall _: case CastCall _: case DataTypeReference _: case NamedTableReference _:
                case UnqualifiedJoin _: case DeleteSpecification _: case UpdateSpecification _: case InsertSpecification _:
                case WithCtesAndXmlNamespaces _: case IIfCall _: case LeftFunctionCall _: case RightFunctionCall _:
                    return true;
                case QuerySpecification q: return q.TopRowFilter != null && !q.TopRowFilter.Percent;
                case SelectSetVariable _: return true;
                case SelectScalarExpression s: return s.ColumnName != null && (s.ColumnName.StartOffset < s.Expression.StartOffset || s.ColumnName.ValueExpression != null);
            }
            return false;
        }

        public string Render(TSqlFragment f)
        {
            if (f == null) return "";
            if (IsSpecial(f)) return RenderSpecial(f);
            return RenderRange(f.StartOffset, f.StartOffset + f.FragmentLength, f);
        }

        /// <summary>The original text of [start, end) with the outermost special fragments inside replaced.</summary>
        public string RenderRange(int start, int end, TSqlFragment self = null)
        {
            var sb = new StringBuilder();
            int pos = start;
            foreach (var s in special)
            {
                if (ReferenceEquals(s, self)) continue;
                if (s.StartOffset < pos || s.StartOffset >= end) continue;
                int e = s.StartOffset + s.FragmentLength;
                if (e > end) continue;
                sb.Append(text, pos, s.StartOffset - pos);
                sb.Append(RenderSpecial(s));
                pos = e;
            }
            if (end > pos) sb.Append(text, pos, end - pos);
            return sb.ToString();
        }

        string Original(TSqlFragment f) => text.Substring(f.StartOffset, f.FragmentLength);

        /// <summary>A name as PostgreSQL's; trailing blanks are dropped, as SQL Server ignores them in names.</summary>
        public static string Quote(string name) => "\"" + name.TrimEnd(' ').ToLowerInvariant().Replace("\"", "\"\"") + "\"";

        static string Literal(string s) => "'" + s.Replace("'", "''") + "'";

        string RenderSpecial(TSqlFragment f)
        {
            switch (f)
            {
                case Identifier id: return Quote(id.Value);
                case SchemaObjectName son: return ObjectName(son);
                case ColumnReferenceExpression c: return orderByPosition.TryGetValue(c, out var pos) ? pos : Column(c);
                case VariableReference v: return Var(v.Name);
                case GlobalVariableExpression g:
                    {
                        string n = g.Name.ToUpperInvariant();
                        if (n == "@@IDENTITY") return "tds_lastval()";
                        if (n == "@@ROWCOUNT") return Var("@__rowcount");
                        if (n == "@@FETCH_STATUS") return Var("@__fetch_status");
                        // @@ERROR is always 0 here, whereas SQL Server gives the error number of
                        // the previous statement.
                        if (n == "@@ERROR") return "0";
                        if (n == "@@TRANCOUNT") return Var("@__trancount");
                        // Every other global variable, such as @@SPID or @@VERSION, reads as NULL
                        // here, whereas SQL Server returns a value for each.
                        return "NULL";
                    }
                case StringLiteral s: return Literal(s.Value);
                case BinaryLiteral b: return "'\\x" + b.Value.Substring(2) + "'::bytea";
                case TopRowFilter _: return "";
                // WITH TIES is not looked at, so TOP n WITH TIES becomes a plain LIMIT and the
                // tied rows SQL Server would add are dropped.
                case QuerySpecification q: return RenderRange(q.StartOffset, q.StartOffset + q.FragmentLength, q) + " LIMIT " + Render(q.TopRowFilter.Expression);
                case SelectScalarExpression s:
                    {
                        string alias = s.ColumnName.ValueExpression is StringLiteral sl ? sl.Value : s.ColumnName.Identifier?.Value ?? s.ColumnName.Value;
                        return Render(s.Expression) + " AS " + Quote(alias);
                    }
                case FunctionCall fc: return Function(fc);
                case SelectSetVariable sv: return Render(sv.Expression);
                case LeftFunctionCall lf: return "left(" + string.Join(", ", lf.Parameters.Select(Render)) + ")";
                case RightFunctionCall rf: return "right(" + string.Join(", ", rf.Parameters.Select(Render)) + ")";
                case IIfCall iif: return "(CASE WHEN " + Render(iif.Predicate) + " THEN " + Render(iif.ThenExpression) + " ELSE " + Render(iif.ElseExpression) + " END)";
                case ConvertCall cv: return Convert(cv.DataType, cv.Parameter, cv.Style);
                case CastCall cc: return Convert(cc.DataType, cc.Parameter, null);
                case DataTypeReference dt: return PgType(dt);
                case NamedTableReference nt:
                    return Render(nt.SchemaObject) + (nt.Alias != null ? " " + Render(nt.Alias) : "");
                case UnqualifiedJoin uj:
                    switch (uj.UnqualifiedJoinType)
                    {
                        case UnqualifiedJoinType.CrossApply: return Render(uj.FirstTableReference) + " CROSS JOIN LATERAL " + Render(uj.SecondTableReference);
                        case UnqualifiedJoinType.OuterApply: return Render(uj.FirstTableReference) + " LEFT JOIN LATERAL " + Render(uj.SecondTableReference) + " ON true";
                        default: return RenderRange(uj.StartOffset, uj.StartOffset + uj.FragmentLength, uj);
                    }
                case WithCtesAndXmlNamespaces w:
                    return "WITH RECURSIVE " + string.Join(", ", w.CommonTableExpressions.Select(Render));
                case InsertSpecification ins:
                    {
                        var sb = new StringBuilder("INSERT INTO ").Append(Render(ins.Target));
                        if (ins.Columns.Count > 0) sb.Append(" (").Append(string.Join(", ", ins.Columns.Select(c => Quote(c.MultiPartIdentifier.Identifiers.Last().Value)))).Append(")");
                        return sb.Append(' ').Append(Render(ins.InsertSource)).ToString();
                    }
                case DeleteSpecification del:
                    {
                        var sb = new StringBuilder("DELETE FROM ").Append(Render(del.Target));
                        if (del.FromClause != null)
                        {
                            var rest = Flatten(del.FromClause.TableReferences, out var conds);
                            var target = FindTarget(del.Target, rest);
                            if (target != null)
                            {
                                sb.Clear().Append("DELETE FROM ").Append(Render(target));
                                rest.Remove(target);
                                if (rest.Count > 0) sb.Append(" USING ").Append(string.Join(", ", rest.Select(Render)));
                                return sb.Append(Where(del.WhereClause, conds)).ToString();
                            }
                            sb.Append(" USING ").Append(string.Join(", ", del.FromClause.TableReferences.Select(Render)));
                        }
                        if (del.WhereClause != null) sb.Append(' ').Append(Render(del.WhereClause));
                        return sb.ToString();
                    }
                case UpdateSpecification up: return Update(up);
            }
            return RenderRange(f.StartOffset, f.StartOffset + f.FragmentLength, f);
        }

        void UnionOrderBy(BinaryQueryExpression b)
        {
            QueryExpression q = b.FirstQueryExpression;
            while (q is BinaryQueryExpression f) q = f.FirstQueryExpression;
            if (!(q is QuerySpecification spec)) return;
            foreach (var o in b.OrderByClause.OrderByElements)
            {
                if (!(o.Expression is ColumnReferenceExpression c) || c.MultiPartIdentifier == null || c.MultiPartIdentifier.Count < 2) continue;
                int i = spec.SelectElements.ToList().FindIndex(e => e is SelectScalarExpression s && s.Expression is ColumnReferenceExpression sc && sc.MultiPartIdentifier != null
                    && Column(sc).Equals(Column(c), StringComparison.OrdinalIgnoreCase));
                if (i >= 0) orderByPosition[c] = (i + 1).ToString(CultureInfo.InvariantCulture);
            }
        }

        string Var(string name) { string n = name.TrimStart('@').ToLowerInvariant(); Variables.Add(n); return VarName("@" + n); }

        string ObjectName(SchemaObjectName son)
        {
            string schema = son.SchemaIdentifier?.Value;
            string baseName = son.BaseIdentifier.Value;
            if (schema != null && schema.Equals("sys", StringComparison.OrdinalIgnoreCase)) return Quote("tds_sys_" + baseName);
            // Any schema other than sys is dropped, and so is any database or server part, so
            // tables of the same name in different schemas are one table here, unlike SQL Server.
            return Quote(baseName);
        }

        string Column(ColumnReferenceExpression c)
        {
            var ids = c.MultiPartIdentifier?.Identifiers;
            if (c.ColumnType == ColumnType.Wildcard)
                return ids == null || ids.Count == 0 ? "*" : Quote(ids.Last().Value) + ".*";
            if (ids == null) return RenderRange(c.StartOffset, c.StartOffset + c.FragmentLength, c);
            var parts = ids.Skip(Math.Max(0, ids.Count - 2)).Select(i => Quote(i.Value));
            return string.Join(".", parts);
        }

        /// <summary>The date part of DATEADD/DATEDIFF/DATEPART (day, month, ...) as written.</summary>
        string DatePartName(ScalarExpression e)
        {
            if (e is StringLiteral s) return s.Value.ToLowerInvariant();
            return Original(e).Trim('[', ']', ' ').ToLowerInvariant();
        }

        string Function(FunctionCall fc)
        {
            string name = fc.FunctionName.Value;
            var args = fc.Parameters;
            string Arg(int i) => Render(args[i]);
            switch (name.ToUpperInvariant())
            {
                case "ISNULL":
                    {
                        // SQL Server types ISNULL by its first argument: a bare number second becomes an untyped literal
                        string first = Arg(0);
                        bool number = args[1] is IntegerLiteral || args[1] is NumericLiteral || args[1] is UnaryExpression u && u.Expression is IntegerLiteral;
                        if (number && !(args[0] is Literal)) return "COALESCE(" + first + ", tds_like(" + first + ", " + Original(args[1]).Replace(" ", "") + "))";
                        return "COALESCE(" + first + ", " + Arg(1) + ")";
                    }
                // SYSDATETIME is cut to millisecond precision here, whereas SQL Server returns
                // datetime2(7) for it.
                case "GETDATE": case "SYSDATETIME": case "CURRENT_TIMESTAMP": return "CAST(clock_timestamp() AS timestamp(3))";
                case "GETUTCDATE": return "CAST(clock_timestamp() AT TIME ZONE 'UTC' AS timestamp(3))";
                case "DATEADD": return "tds_dateadd('" + DatePartName(args[0]) + "', " + Arg(1) + ", " + Arg(2) + ")";
                case "DATEDIFF": return "tds_datediff('" + DatePartName(args[0]) + "', " + Arg(1) + ", " + Arg(2) + ")";
                case "DATEPART": return "tds_datepart('" + DatePartName(args[0]) + "', " + Arg(1) + ")";
                case "YEAR": return "tds_datepart('year', " + Arg(0) + ")";
                case "MONTH": return "tds_datepart('month', " + Arg(0) + ")";
                case "DAY": return "tds_datepart('day', " + Arg(0) + ")";
                case "LEN": return "length(rtrim(CAST(" + Arg(0) + " AS text)))";
                // octet_length counts the bytes of the PostgreSQL value, so an nvarchar 'abc'
                // gives 3 here where SQL Server gives 6 (two bytes a character).
                case "DATALENGTH": return "octet_length(" + Arg(0) + ")";
                // A third argument (the start position) is ignored, unlike SQL Server's CHARINDEX,
                // which begins its search there.
                case "CHARINDEX": return "strpos(" + Arg(1) + ", " + Arg(0) + ")";
                case "SUBSTRING": return "substr(" + Arg(0) + ", " + Arg(1) + ", " + Arg(2) + ")";
                case "NEWID": return "gen_random_uuid()";
                case "SCOPE_IDENTITY": return "tds_lastval()";
                case "KEY_GUID": return "tds_key_guid(" + Arg(0) + ")";
                case "ENCRYPTBYKEY": return "tds_encryptbykey(" + Arg(0) + ", " + Arg(1) + ")";
                case "DECRYPTBYKEY": return "tds_decryptbykey(" + Arg(0) + ")";
                case "SPACE": return "repeat(' ', " + Arg(0) + ")";
                case "REPLICATE": return "repeat(" + Arg(0) + ", " + Arg(1) + ")";
                // Only the first argument is used and nothing is padded or rounded, unlike SQL
                // Server's STR, which right-aligns to a length of 10 by default and rounds to the
                // given number of decimals.
                case "STR": return "CAST(" + Arg(0) + " AS text)";
            }
            string distinct = fc.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
            string call = IsBuiltin(name) ? name.ToLowerInvariant() : Quote(name);
            string argText = args.Count == 1 && args[0] is ColumnReferenceExpression star && star.ColumnType == ColumnType.Wildcard ? "*" : string.Join(", ", args.Select(Render));
            string over = fc.OverClause != null ? " " + Render(fc.OverClause) : "";
            return call + "(" + distinct + argText + ")" + over;
        }

        static readonly HashSet<string> builtins = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "count", "sum", "max", "min", "avg", "upper", "lower", "round", "abs", "floor", "ceiling", "coalesce", "nullif",
            "ltrim", "rtrim", "replace", "reverse", "power", "sqrt", "sign", "row_number", "rank", "dense_rank", "left", "right",
        };

        static bool IsBuiltin(string n) => builtins.Contains(n);

        string Convert(DataTypeReference type, ScalarExpression value, ScalarExpression style)
        {
            // The style argument is taken but never used, so CONVERT date and number styles do not
            // change the result here as they do in SQL Server.
            string t = TypeName(type);
            string v = Render(value);
            switch (t)
            {
                case "datetime": case "smalldatetime": case "datetime2": return "tds_datetime(" + v + ")";
                case "date": return "CAST(tds_datetime(" + v + ") AS date)";
                case "float": case "real": return "tds_float(" + v + ")";
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text":
                    {
                        var p = ((SqlDataTypeReference)type).Parameters;
                        bool max = p.Count == 0 || p[0] is MaxLiteral;
                        if (value is ConvertCall || value is CastCall || value is FunctionCall) return max ? "tds_nvarchar(" + v + ")" : "CAST(tds_nvarchar(" + v + ") AS varchar(" + Original(p[0]) + "))";
                        return max ? "CAST(" + v + " AS text)" : "CAST(" + v + " AS varchar(" + Original(p[0]) + "))";
                    }
                case "varbinary": case "binary": case "image": return "tds_varbinary(" + v + ")";
                case "int": case "bigint": case "smallint": case "tinyint": return "CAST(tds_int(" + v + ") AS " + PgType(type) + ")";
            }
            return "CAST(" + v + " AS " + PgType(type) + ")";
        }

        public static string TypeName(DataTypeReference type) => type.Name.BaseIdentifier.Value.ToLowerInvariant();

        /// <summary>The PostgreSQL column type for a T-SQL type.</summary>
        public string PgType(DataTypeReference type)
        {
            var p = (type as SqlDataTypeReference)?.Parameters;
            switch (TypeName(type))
            {
                case "int": return "int4";
                case "bigint": return "int8";
                // tinyint allows negative values and bit allows any small integer here, whereas
                // SQL Server keeps tinyint within 0 to 255 and stores any non-zero bit as 1.
                case "smallint": case "tinyint": case "bit": return "int2";
                // datetime2 is cut to millisecond precision here, whereas SQL Server's default
                // precision is 7 fractional digits.
                case "datetime": case "smalldatetime": case "datetime2": return "timestamp(3)";
                case "date": return "date";
                case "time": return "time";
                case "money": case "smallmoney": return "numeric(19,4)";
                case "decimal": case "numeric":
                    return p != null && p.Count == 2 ? "numeric(" + Original(p[0]) + "," + Original(p[1]) + ")" : p != null && p.Count == 1 ? "numeric(" + Original(p[0]) + ")" : "numeric(18,0)";
                // The precision parameter is not looked at, so float(24) and below stay float8,
                // whereas SQL Server stores them as 4-byte real.
                case "float": return "float8";
                case "real": return "float4";
                // The type returned for every string type drops the declared length and
                // fixed-width padding, so char(n) and nchar(n) values are not space-padded as SQL
                // Server pads them.
                case "nvarchar": case "varchar": case "nchar": case "char": case "ntext": case "text": case "sysname": case "xml": return "citext";
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion": return "bytea";
                case "uniqueidentifier": return "uuid";
            }
            return Quote(TypeName(type));
        }

        /// <summary>Inner joins and comma lists as one list of tables, the ON conditions collected.</summary>
        List<TableReference> Flatten(IList<TableReference> refs, out List<BooleanExpression> conds)
        {
            var list = new List<TableReference>();
            conds = new List<BooleanExpression>();
            var c = conds;
            void Walk(TableReference r)
            {
                if (r is QualifiedJoin q && q.QualifiedJoinType == QualifiedJoinType.Inner)
                {
                    Walk(q.FirstTableReference); Walk(q.SecondTableReference); c.Add(q.SearchCondition);
                }
                else if (r is JoinParenthesisTableReference jp) Walk(jp.Join);
                else list.Add(r);
            }
            foreach (var r in refs) Walk(r);
            return list;
        }

        static TableReference FindTarget(TableReference target, List<TableReference> tables)
        {
            if (!(target is NamedTableReference nt)) return null;
            string name = nt.SchemaObject.BaseIdentifier.Value;
            foreach (var t in tables)
                if (t is NamedTableReference n && n.Alias != null && n.Alias.Value.Equals(name, StringComparison.OrdinalIgnoreCase)) return t;
            foreach (var t in tables)
                if (t is NamedTableReference n && n.SchemaObject.BaseIdentifier.Value.Equals(name, StringComparison.OrdinalIgnoreCase)) return t;
            return null;
        }

        string Where(WhereClause where, List<BooleanExpression> conds)
        {
            var parts = conds.Select(c => "(" + Render(c) + ")").ToList();
            if (where?.SearchCondition != null) parts.Add("(" + Render(where.SearchCondition) + ")");
            return parts.Count == 0 ? "" : " WHERE " + string.Join(" AND ", parts);
        }

        string Update(UpdateSpecification up)
        {
            var sets = string.Join(", ", up.SetClauses.Select(SetClause));
            if (up.FromClause == null)
                return "UPDATE " + Render(up.Target) + " SET " + sets + (up.WhereClause != null ? " " + Render(up.WhereClause) : "");
            // UPDATE a SET ... FROM T a JOIN U b ON ... : the target leaves the FROM list, the ON conditions join the WHERE
            var tables = Flatten(up.FromClause.TableReferences, out var conds);
            var target = FindTarget(up.Target, tables);
            if (target == null)
                return "UPDATE " + Render(up.Target) + " SET " + sets + " " + Render(up.FromClause) + (up.WhereClause != null ? " " + Render(up.WhereClause) : "");
            tables.Remove(target);
            var sb = new StringBuilder("UPDATE ").Append(Render(target)).Append(" SET ").Append(sets);
            if (tables.Count > 0) sb.Append(" FROM ").Append(string.Join(", ", tables.Select(Render)));
            return sb.Append(Where(up.WhereClause, conds)).ToString();
        }

        string SetClause(SetClause s)
        {
            if (s is AssignmentSetClause a && a.Column != null)
            {
                string col = Quote(a.Column.MultiPartIdentifier.Identifiers.Last().Value);
                string val = Render(a.NewValue);
                switch (a.AssignmentKind)
                {
                    case AssignmentKind.AddEquals: return col + " = " + col + " + " + val;
                    case AssignmentKind.SubtractEquals: return col + " = " + col + " - " + val;
                }
                return col + " = " + val;
            }
            return Render(s);
        }

        /// <summary>Output column names as the T-SQL select list spells them (null where it names none).</summary>
        public static List<string> OutputNames(QueryExpression q)
        {
            while (q is BinaryQueryExpression b) q = b.FirstQueryExpression;
            while (q is QueryParenthesisExpression p) q = p.QueryExpression;
            if (!(q is QuerySpecification spec)) return null;
            var names = new List<string>();
            foreach (var e in spec.SelectElements)
            {
                switch (e)
                {
                    case SelectStarExpression _: return null;
                    case SelectScalarExpression s:
                        if (s.ColumnName != null) names.Add(s.ColumnName.ValueExpression is StringLiteral sl ? sl.Value : s.ColumnName.Identifier?.Value ?? s.ColumnName.Value);
                        else if (s.Expression is ColumnReferenceExpression c && c.MultiPartIdentifier != null) names.Add(c.MultiPartIdentifier.Identifiers.Last().Value);
                        else names.Add("");
                        break;
                    default: names.Add(""); break;
                }
            }
            return names;
        }
    }
}
