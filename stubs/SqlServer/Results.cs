// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): PostgreSQL rows as SQL Server-typed COLMETADATA/ROW tokens.
using System.Data.SqlTypes;
using System.Text;
using Npgsql;

namespace SqlServerStandIn
{
    public enum SqlType { Int, BigInt, Bit, DateTime, Decimal, Float, Real, NVarChar, VarBinary, Guid }

    public sealed class ResultSet
    {
        public List<string> Names = new List<string>();
        public List<SqlType> Types = new List<SqlType>();
        public List<object[]> Rows = new List<object[]>();

        /// <summary>Reads every row of the PostgreSQL result; names are given back their spelling from the T-SQL text.</summary>
        public static ResultSet Read(NpgsqlDataReader rd, IList<string> tsqlNames)
        {
            var rs = new ResultSet();
            int n = rd.FieldCount;
            for (int i = 0; i < n; i++)
            {
                string pgName = rd.GetName(i);
                string name = tsqlNames != null && tsqlNames.Count == n && tsqlNames[i] != null ? tsqlNames[i] : SqlServerStandIn.Names.Original(pgName);
                // Columns really named count, max, min, sum or coalesce also lose their names
                // here, while SQL Server keeps any name a column has.
                if (name == "?column?" || name == "coalesce" || name == "count" || name == "max" || name == "min" || name == "sum") name = "";
                rs.Names.Add(name);
                rs.Types.Add(Map(rd.GetFieldType(i), rd.GetDataTypeName(i)));
            }
            while (rd.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                rs.Rows.Add(row);
            }
            for (int i = 0; i < n; i++)
                if (rs.Types[i] == SqlType.BigInt && rs.Rows.All(r => r[i] == null || (long)r[i] >= int.MinValue && (long)r[i] <= int.MaxValue))
                    rs.Types[i] = SqlType.Int;   // COUNT and SUM of int are int in SQL Server
            return rs;
        }

        static SqlType Map(Type t, string pgName)
        {
            if (t == typeof(int)) return SqlType.Int;
            if (t == typeof(long)) return SqlType.BigInt;
            // Every smallint column is sent as bit, with nonzero values becoming 1, where SQL
            // Server sends smallint.
            if (t == typeof(short) || t == typeof(bool)) return SqlType.Bit;     // bit columns are smallint
            if (t == typeof(DateTime)) return SqlType.DateTime;
            if (t == typeof(decimal)) return SqlType.Decimal;
            if (t == typeof(double)) return SqlType.Float;
            if (t == typeof(float)) return SqlType.Real;
            if (t == typeof(byte[])) return SqlType.VarBinary;
            if (t == typeof(Guid)) return SqlType.Guid;
            return SqlType.NVarChar;
        }

        public void Write(TdsWriter w)
        {
            int n = Names.Count;
            var wide = new bool[n];
            var scale = new int[n];
            for (int i = 0; i < n; i++)
            {
                if (Types[i] == SqlType.NVarChar) wide[i] = Rows.Any(r => r[i] != null && Text(r[i]).Length > 4000);
                if (Types[i] == SqlType.VarBinary) wide[i] = Rows.Any(r => r[i] != null && ((byte[])r[i]).Length > 8000);
                if (Types[i] == SqlType.Decimal) scale[i] = Rows.Where(r => r[i] != null).Select(r => (decimal.GetBits((decimal)r[i])[3] >> 16) & 0xFF).DefaultIfEmpty(0).Max();
            }
            w.Byte(0x81); w.UShort(n);
            for (int i = 0; i < n; i++)
            {
                w.UInt(0); w.UShort(0x0009); // nullable, updateable unknown
                switch (Types[i])
                {
                    case SqlType.Int: w.Byte(0x26); w.Byte(4); break;
                    case SqlType.BigInt: w.Byte(0x26); w.Byte(8); break;
                    case SqlType.Bit: w.Byte(0x68); w.Byte(1); break;
                    // Every date or timestamp column goes out as datetime, with 1/300-second
                    // ticks, where SQL Server would send date or datetime2 for such columns.
                    case SqlType.DateTime: w.Byte(0x6F); w.Byte(8); break;
                    // Precision is always 38 and scale is the largest scale among the values, not
                    // the column's declared precision and scale as in SQL Server.
                    case SqlType.Decimal: w.Byte(0x6A); w.Byte(17); w.Byte(38); w.Byte(scale[i]); break;
                    case SqlType.Float: w.Byte(0x6D); w.Byte(8); break;
                    case SqlType.Real: w.Byte(0x6D); w.Byte(4); break;
                    case SqlType.Guid: w.Byte(0x24); w.Byte(16); break;
                    case SqlType.VarBinary: w.Byte(0xA5); w.UShort(wide[i] ? 0xFFFF : 8000); break;
                    default: w.Byte(0xE7); w.UShort(wide[i] ? 0xFFFF : 8000); w.Bytes(TdsWriter.Collation); break;
                }
                w.BVarChar(Names[i]);
            }
            foreach (var row in Rows)
            {
                w.Byte(0xD1);
                for (int i = 0; i < n; i++) WriteValue(w, Types[i], row[i], wide[i], scale[i]);
            }
        }

        static string Text(object v)
        {
            if (v is string s) return s;
            if (v is IFormattable f) return f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            return v.ToString();
        }

        static void WriteValue(TdsWriter w, SqlType t, object v, bool wide, int scale)
        {
            switch (t)
            {
                case SqlType.Int: if (v == null) w.Byte(0); else { w.Byte(4); w.Int(Convert.ToInt32(v)); } break;
                case SqlType.BigInt: if (v == null) w.Byte(0); else { w.Byte(8); w.Long(Convert.ToInt64(v)); } break;
                case SqlType.Bit: if (v == null) w.Byte(0); else { w.Byte(1); w.Byte(Convert.ToInt64(v is bool b ? (b ? 1 : 0) : v) != 0 ? 1 : 0); } break;
                case SqlType.Float: if (v == null) w.Byte(0); else { w.Byte(8); w.Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v))); } break;
                case SqlType.Real: if (v == null) w.Byte(0); else { w.Byte(4); w.Int(BitConverter.SingleToInt32Bits(Convert.ToSingle(v))); } break;
                case SqlType.Guid: if (v == null) w.Byte(0); else { w.Byte(16); w.Bytes(((Guid)v).ToByteArray()); } break;
                case SqlType.DateTime:
                    if (v == null) { w.Byte(0); break; }
                    {
                        var d = (DateTime)v;
                        var baseDate = new DateTime(1900, 1, 1);
                        int days = (int)Math.Floor((d - baseDate).TotalDays);
                        double ms = (d - baseDate.AddDays(days)).TotalMilliseconds;
                        uint ticks = (uint)Math.Round(ms * 0.3);
                        if (ticks >= 25920000) { days++; ticks = 0; }
                        w.Byte(8); w.Int(days); w.UInt(ticks);
                    }
                    break;
                case SqlType.Decimal:
                    if (v == null) { w.Byte(0); break; }
                    {
                        var sd = new SqlDecimal((decimal)v);
                        sd = SqlDecimal.AdjustScale(sd, scale - sd.Scale, false);
                        var data = sd.Data;
                        w.Byte(17); w.Byte(sd.IsPositive ? 1 : 0);
                        foreach (var x in data) w.Int(x);
                    }
                    break;
                case SqlType.VarBinary:
                    {
                        var b = (byte[])v;
                        if (wide) Plp(w, b);
                        else if (b == null) w.UShort(0xFFFF);
                        else { w.UShort(b.Length); w.Bytes(b); }
                    }
                    break;
                default:
                    {
                        var b = v == null ? null : Encoding.Unicode.GetBytes(Text(v));
                        if (wide) Plp(w, b);
                        else if (b == null) w.UShort(0xFFFF);
                        else { w.UShort(b.Length); w.Bytes(b); }
                    }
                    break;
            }
        }

        static void Plp(TdsWriter w, byte[] b)
        {
            if (b == null) { w.Long(-1); return; }
            w.Long(b.Length);
            if (b.Length > 0) { w.Int(b.Length); w.Bytes(b); }
            w.Int(0);
        }
    }
}
