// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): T-SQL function bodies as PL/pgSQL.
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    /// <summary>
    /// Prints a scalar or multi-statement table-valued T-SQL function as a PL/pgSQL function: DECLARE, SET,
    /// SELECT @v = ..., IF, WHILE, cursors (FETCH sets @@FETCH_STATUS from FOUND), INSERT INTO the returned
    /// table variable (RETURN NEXT / RETURN QUERY) and RETURN. Variables are v_name, parameters p_name.
    /// </summary>
    public sealed class PlPgSql
    {
        readonly Interpreter owner;
        readonly string text;
        readonly FunctionStatementBody f;
        readonly List<string> pars;
        readonly StringBuilder declare = new StringBuilder("v___fetch_status int := -1;\n");
        readonly HashSet<string> declared = new HashSet<string>();
        string tableVar;

        public PlPgSql(Interpreter owner, string text, FunctionStatementBody f, List<string> pars)
        {
            this.owner = owner; this.text = text; this.f = f; this.pars = pars;
        }

        Translator TranslatorFor(TSqlFragment x)
        {
            var t = new Translator(text, x);
            t.VarName = n => pars.Contains(n.TrimStart('@')) ? "p_" + n.TrimStart('@') : "v_" + n.TrimStart('@');
            return t;
        }

        string Render(TSqlFragment x) => TranslatorFor(x).Render(x);

        public string Create(string signature, List<string> names)
        {
            string returns;
            // Inline table-valued functions (RETURNS TABLE with a single RETURN SELECT), which SQL
            // Server supports, fall through to the error below.
            if (f.ReturnType is TableValuedFunctionReturnType tv)
            {
                tableVar = tv.DeclareTableVariableBody.VariableName.Value.TrimStart('@').ToLowerInvariant();
                var t = TranslatorFor(tv);
                var cols = tv.DeclareTableVariableBody.Definition.ColumnDefinitions;
                names.AddRange(cols.Select(c => c.ColumnIdentifier.Value));
                returns = "TABLE (" + string.Join(", ", cols.Select(c => Translator.Quote(c.ColumnIdentifier.Value) + " " + t.PgType(c.DataType))) + ")";
            }
            else if (f.ReturnType is ScalarFunctionReturnType sc) returns = TranslatorFor(sc).PgType(sc.DataType);
            else throw new TSqlError(50000, "This kind of function is not supported.");
            var body = new StringBuilder();
            foreach (var st in f.StatementList.Statements) Stmt(st, body);
            return "CREATE FUNCTION " + signature + " RETURNS " + returns + " LANGUAGE plpgsql AS $tds$\n#variable_conflict use_column\nDECLARE\n" + declare +
                   "BEGIN\n" + body + "END\n$tds$";
        }

        void Declare(string name, string type)
        {
            // A name declared twice is silently kept with its first type, whereas SQL Server
            // raises an error for a redeclared variable.
            if (declared.Add(name)) declare.Append("v_" + name + " " + type + ";\n");
        }

        void Stmt(TSqlStatement st, StringBuilder b)
        {
            switch (st)
            {
                case BeginEndBlockStatement be: foreach (var x in be.StatementList.Statements) Stmt(x, b); break;
                case DeclareVariableStatement dv:
                    foreach (var d in dv.Declarations)
                    {
                        string n = d.VariableName.Value.TrimStart('@').ToLowerInvariant();
                        Declare(n, TranslatorFor(d).PgType(d.DataType));
                        if (d.Value != null) b.Append("v_" + n + " := " + Render(d.Value) + ";\n");
                    }
                    break;
                case SetVariableStatement sv:
                    {
                        string n = TranslatorFor(sv).VarName(sv.Variable.Name.ToLowerInvariant());
                        // Only += and -= keep their operator; *=, /=, %= and the bitwise compound
                        // assignments become a plain := here, unlike SQL Server.
                        string op = sv.AssignmentKind == AssignmentKind.AddEquals ? n + " + " : sv.AssignmentKind == AssignmentKind.SubtractEquals ? n + " - " : "";
                        b.Append(n + " := " + op + "(" + Render(sv.Expression) + ");\n");
                        break;
                    }
                case SelectStatement sel when sel.QueryExpression is QuerySpecification q && q.SelectElements.Any(e => e is SelectSetVariable):
                    {
                        var t = TranslatorFor(sel);
                        var into = q.SelectElements.Cast<SelectSetVariable>().Select(v => t.VarName(v.Variable.Name.ToLowerInvariant()));
                        string sql = t.Render(sel);
                        // SELECT x, y INTO a, b FROM ...: INTO goes after the select list
                        int fromAt = q.FromClause != null ? t.Render(q).IndexOf(t.Render(q.FromClause), StringComparison.Ordinal) : -1;
                        string rendered = t.Render(q);
                        string withInto = fromAt >= 0 ? rendered.Substring(0, fromAt) + " INTO " + string.Join(", ", into) + " " + rendered.Substring(fromAt) : rendered + " INTO " + string.Join(", ", into);
                        b.Append(withInto + ";\n");
                        break;
                    }
                case IfStatement iff:
                    b.Append("IF " + Render(iff.Predicate) + " THEN\n");
                    Stmt(iff.ThenStatement, b);
                    if (iff.ElseStatement != null) { b.Append("ELSE\n"); Stmt(iff.ElseStatement, b); }
                    b.Append("END IF;\n");
                    break;
                case WhileStatement wh:
                    b.Append("WHILE " + Render(wh.Predicate) + " LOOP\n");
                    Stmt(wh.Statement, b);
                    b.Append("END LOOP;\n");
                    break;
                case BreakStatement _: b.Append("EXIT;\n"); break;
                case ContinueStatement _: b.Append("CONTINUE;\n"); break;
                case DeclareCursorStatement dc:
                    declare.Append(Translator.Quote("c_" + dc.Name.Value) + " CURSOR FOR " + Render(dc.CursorDefinition.Select) + ";\n");
                    break;
                case OpenCursorStatement oc: b.Append("OPEN " + Translator.Quote("c_" + oc.Cursor.Name.Value) + ";\n"); break;
                case FetchCursorStatement fc:
                    b.Append("FETCH NEXT FROM " + Translator.Quote("c_" + fc.Cursor.Name.Value) + " INTO " + string.Join(", ", fc.IntoVariables.Select(v => TranslatorFor(v).VarName(v.Name.ToLowerInvariant()))) + ";\n");
                    // @@FETCH_STATUS only ever gets 0 or -1 here, never -2 as SQL Server gives for
                    // a fetched row that is missing.
                    b.Append("v___fetch_status := CASE WHEN FOUND THEN 0 ELSE -1 END;\n");
                    break;
                case CloseCursorStatement cc: b.Append("CLOSE " + Translator.Quote("c_" + cc.Cursor.Name.Value) + ";\n"); break;
                case DeallocateCursorStatement _: break;
                case PredicateSetStatement _: break;
                case ReturnStatement rs:
                    b.Append(rs.Expression != null ? "RETURN " + Render(rs.Expression) + ";\n" : "RETURN;\n");
                    break;
                case InsertStatement ins when tableVar != null && ins.InsertSpecification.Target is VariableTableReference vt && vt.Variable.Name.TrimStart('@').ToLowerInvariant() == tableVar:
                    {
                        var src = ins.InsertSpecification.InsertSource;
                        // A column list on the INSERT is ignored, so values land by position in
                        // the returned table's columns, not by name as in SQL Server.
                        if (src is SelectInsertSource ss) b.Append("RETURN QUERY " + Render(ss.Select) + ";\n");
                        else if (src is ValuesInsertSource vs)
                            foreach (var row in vs.RowValues) b.Append("RETURN QUERY SELECT " + string.Join(", ", row.ColumnValues.Select(Render)) + ";\n");
                        break;
                    }
                default:
                    b.Append(Render(st).TrimEnd(';') + ";\n");
                    break;
            }
        }
    }
}
