// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): RPC requests (sp_executesql) and typed parameter values.
using System.Text;

namespace SqlServerStandIn
{
    public sealed class Variable
    {
        public string Type;     // T-SQL type name, lower case ("int", "nvarchar", ...)
        public object Value;    // CLR value or null
    }

    public sealed partial class Session
    {
        void Rpc(byte[] d, TdsWriter w)
        {
            var r = new TdsReader(d);
            r.AllHeaders();
            int nameLen = r.UShort();
            string proc;
            // Only ids 10 and 13 are named; others that SQL Server accepts, such as sp_prepare
            // (11) and sp_execute (12), stay proc#id.
            if (nameLen == 0xFFFF) { int id = r.UShort(); proc = id == 10 ? "sp_executesql" : id == 13 ? "sp_prepexec" : "proc#" + id; }
            else proc = r.Unicode(nameLen);
            r.UShort(); // option flags
            var args = new List<(string name, Variable v)>();
            try
            {
                while (!r.End)
                {
                    byte first;
                    string name = r.BVarChar();
                    // The status byte, which marks output parameters, is dropped here, whereas SQL
                    // Server sends their values back.
                    r.Byte(); // status flags
                    var v = ReadTypedValue(r);
                    args.Add((name, v));
                    // Only the first RPC of a batch runs; SQL Server runs every RPC after a batch
                    // separator in turn.
                    if (!r.End) { first = PeekBatchFlag(r); if (first == 0x80 || first == 0xFF) break; }
                }
            }
            catch (Exception e)
            {
                w.Error(8009, 16, "The incoming RPC request could not be read: " + e.Message);
                w.Done(0xFD, 0x02, 0);
                return;
            }
            var interp = new Interpreter(this, w, true);
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) && args.Count >= 1)
            {
                var vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
                // The parameter declaration in args[1] is skipped, so each value keeps its wire
                // type instead of being converted to the declared one as in SQL Server.
                for (int i = 2; i < args.Count; i++) vars[args[i].name.TrimStart('@').TrimEnd()] = args[i].v;   // names match as SQL Server's do, trailing blanks aside
                interp.RunText(args[0].v.Value as string ?? "", vars);
            }
            else
            {
                // a procedure by name: run it as EXEC text with the values as variables
                var vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
                var sb = new StringBuilder("EXEC " + proc);
                for (int i = 0; i < args.Count; i++)
                {
                    string n = string.IsNullOrEmpty(args[i].name) ? "@p" + i : args[i].name;
                    vars[n.TrimStart('@')] = args[i].v;
                    sb.Append(i == 0 ? " " : ", ").Append(n);
                }
                interp.RunText(sb.ToString(), vars);
            }
        }

        static byte PeekBatchFlag(TdsReader r)
        {
            int p = r.Pos;
            byte b = r.Byte();
            r.Pos = p;
            return b;
        }

        /// <summary>Reads TYPE_INFO and the value that follows it, as a CLR value with its T-SQL type name.</summary>
        public static Variable ReadTypedValue(TdsReader r)
        {
            byte t = r.Byte();
            switch (t)
            {
                case 0x26: // INTN
                    {
                        r.Byte(); int len = r.Byte();
                        object v = len == 0 ? null : len == 1 ? (object)(int)r.Byte() : len == 2 ? (object)(int)(short)r.UShort() : len == 4 ? (object)r.Int() : (object)r.Long();
                        return new Variable { Type = len == 8 ? "bigint" : "int", Value = v };
                    }
                case 0x68: // BITN
                    { r.Byte(); int len = r.Byte(); return new Variable { Type = "bit", Value = len == 0 ? null : (object)(r.Byte() != 0) }; }
                case 0x6D: // FLTN
                    {
                        r.Byte(); int len = r.Byte();
                        object v = len == 0 ? null : len == 4 ? (object)(double)BitConverter.ToSingle(r.Bytes(4), 0) : BitConverter.ToDouble(r.Bytes(8), 0);
                        return new Variable { Type = "float", Value = v };
                    }
                case 0x6E: // MONEYN
                    {
                        r.Byte(); int len = r.Byte();
                        if (len == 0) return new Variable { Type = "money", Value = null };
                        long raw = len == 4 ? r.Int() : ((long)r.Int() << 32) | r.UInt();
                        return new Variable { Type = "money", Value = raw / 10000m };
                    }
                case 0x6F: // DATETIMN
                    {
                        r.Byte(); int len = r.Byte();
                        if (len == 0) return new Variable { Type = "datetime", Value = null };
                        DateTime v;
                        if (len == 4) { int days = r.UShort(); int mins = r.UShort(); v = new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); }
                        else { int days = r.Int(); uint ticks = r.UInt(); v = new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0)); }
                        return new Variable { Type = "datetime", Value = v };
                    }
                case 0x28: // DATEN
                    {
                        int len = r.Byte();
                        if (len == 0) return new Variable { Type = "date", Value = null };
                        var b = r.Bytes(3);
                        return new Variable { Type = "date", Value = new DateTime(1, 1, 1).AddDays(b[0] | b[1] << 8 | b[2] << 16) };
                    }
                case 0x2A: // DATETIME2N
                    {
                        int scale = r.Byte(); int len = r.Byte();
                        if (len == 0) return new Variable { Type = "datetime2", Value = null };
                        var b = r.Bytes(len);
                        long time = 0;
                        for (int i = len - 4; i >= 0; i--) time = time * 256 + b[i];
                        for (int i = scale; i < 7; i++) time *= 10;
                        int days = b[len - 3] | b[len - 2] << 8 | b[len - 1] << 16;
                        return new Variable { Type = "datetime2", Value = new DateTime(1, 1, 1).AddDays(days).AddTicks(time) };
                    }
                case 0x6A: case 0x6C: // DECIMALN / NUMERICN
                    {
                        r.Byte(); r.Byte(); int scale = r.Byte(); int len = r.Byte();
                        if (len == 0) return new Variable { Type = "decimal", Value = null };
                        bool pos = r.Byte() == 1;
                        var mag = r.Bytes(len - 1);
                        var bits = new int[4];
                        for (int i = 0; i < Math.Min(3, mag.Length / 4); i++) bits[i] = BitConverter.ToInt32(mag, i * 4);
                        return new Variable { Type = "decimal", Value = new decimal(bits[0], bits[1], bits[2], !pos, (byte)scale) };
                    }
                case 0x24: // GUID
                    {
                        r.Byte(); int len = r.Byte();
                        return new Variable { Type = "uniqueidentifier", Value = len == 0 ? null : (object)new Guid(r.Bytes(16)) };
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: // NVARCHAR NCHAR VARCHAR CHAR
                    {
                        int max = r.UShort(); r.Bytes(5);
                        bool wide = t == 0xE7 || t == 0xEF;
                        byte[] raw;
                        if (max == 0xFFFF) raw = r.Plp();
                        else { int len = r.UShort(); raw = len == 0xFFFF ? null : r.Bytes(len); }
                        string s = raw == null ? null : wide ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw);
                        // Char, varchar and nchar all become nvarchar and the 5 collation bytes
                        // are skipped, so one-byte text is read as Latin-1 whatever the
                        // collation's code page.
                        return new Variable { Type = "nvarchar", Value = s };
                    }
                case 0x63: case 0x23: // NTEXT TEXT: a parameter value is a 4-byte length (-1 for NULL) and the bytes
                    {
                        r.Int(); r.Bytes(5);
                        int len = r.Int();
                        if (len < 0) return new Variable { Type = "ntext", Value = null };
                        var raw = r.Bytes(len);
                        return new Variable { Type = "ntext", Value = t == 0x63 ? Encoding.Unicode.GetString(raw) : Encoding.Latin1.GetString(raw) };
                    }
                case 0xA5: case 0xAD: // VARBINARY BINARY
                    {
                        int max = r.UShort();
                        byte[] raw;
                        if (max == 0xFFFF) raw = r.Plp();
                        else { int len = r.UShort(); raw = len == 0xFFFF ? null : r.Bytes(len); }
                        return new Variable { Type = "varbinary", Value = raw };
                    }
                case 0x22: // IMAGE
                    {
                        r.Int();
                        int len = r.Int();
                        return new Variable { Type = "image", Value = len < 0 ? null : r.Bytes(len) };
                    }
                default:
                    // Types such as time, datetimeoffset, xml or table-valued parameters, which
                    // SQL Server accepts, end the request with error 8009.
                    throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
            }
        }
    }
}
