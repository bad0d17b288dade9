// Stand-in for SQL Server (a TDS server handing statements on to PostgreSQL): TDS packets and tokens.
using System.Buffers.Binary;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads one TDS message (all packets up to EOM) from the stream.</summary>
    public sealed class TdsMessage
    {
        public byte Type;
        public byte Status;
        public byte[] Data;

        public static TdsMessage Read(Stream s)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            byte type = 0, first = 0;
            bool isFirst = true;
            while (true)
            {
                if (!ReadFull(s, header, 8)) return null;
                int len = BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2));
                var payload = new byte[len - 8];
                if (!ReadFull(s, payload, payload.Length)) return null;
                if (isFirst) { type = header[0]; first = header[1]; isFirst = false; }
                body.Write(payload, 0, payload.Length);
                if ((header[1] & 0x01) != 0) break;
            }
            return new TdsMessage { Type = type, Status = first, Data = body.ToArray() };
        }

        static bool ReadFull(Stream s, byte[] buf, int count)
        {
            int off = 0;
            while (off < count)
            {
                int n = s.Read(buf, off, count - off);
                if (n <= 0) return false;
                off += n;
            }
            return true;
        }
    }

    /// <summary>Builds a token stream and sends it split into packets.</summary>
    public sealed class TdsWriter
    {
        public readonly MemoryStream Buf = new MemoryStream();

        public void Byte(int b) { Buf.WriteByte((byte)b); }
        public void UShort(int v) { Span<byte> b = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(b, (ushort)v); Buf.Write(b); }
        public void Int(int v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(b, v); Buf.Write(b); }
        public void UInt(uint v) { Span<byte> b = stackalloc byte[4]; BinaryPrimitives.WriteUInt32LittleEndian(b, v); Buf.Write(b); }
        public void Long(long v) { Span<byte> b = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(b, v); Buf.Write(b); }
        public void Bytes(byte[] b) { Buf.Write(b, 0, b.Length); }
        public void BVarChar(string s) { s = s ?? ""; Byte(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void UsVarChar(string s) { s = s ?? ""; UShort(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

        /// <summary>
        /// One fixed collation is reported whatever the database, whereas SQL Server reports the
        /// collation of the database in use.
        /// </summary>
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public void Done(int token, int status, long rows, int curCmd = 0)
        {
            Byte(token); UShort(status); UShort(curCmd); Long(rows);
        }

        public void Error(int number, int cls, string msg, int line = 1)
        {
            var t = new TdsWriter();
            // The state is always 1, the server name is a fixed string and the procedure name is
            // empty, whereas SQL Server sends each error's own state, its instance name and the
            // procedure that raised it.
            t.Int(number); t.Byte(1); t.Byte(cls); t.UsVarChar(msg); t.BVarChar("elreNo"); t.BVarChar(""); t.Int(line);
            Byte(0xAA); UShort((int)t.Buf.Length); Bytes(t.Buf.ToArray());
        }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            var t = new TdsWriter();
            t.Byte(type); t.BVarChar(newValue); t.BVarChar(oldValue);
            Byte(0xE3); UShort((int)t.Buf.Length); Bytes(t.Buf.ToArray());
        }

        public void EnvChangeBinary(int type, byte[] newValue, byte[] oldValue)
        {
            var t = new TdsWriter();
            t.Byte(type);
            t.Byte(newValue.Length); t.Bytes(newValue);
            t.Byte(oldValue.Length); t.Bytes(oldValue);
            Byte(0xE3); UShort((int)t.Buf.Length); Bytes(t.Buf.ToArray());
        }

        public void Send(Stream s, byte type, int packetSize, int spid)
        {
            var data = Buf.ToArray();
            int max = packetSize - 8, off = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = type;
                p[1] = (byte)(off + n >= data.Length ? 1 : 0);
                BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(2), (ushort)(n + 8));
                BinaryPrimitives.WriteUInt16BigEndian(p.AsSpan(4), (ushort)spid);
                p[6] = id++;
                Array.Copy(data, off, p, 8, n);
                s.Write(p, 0, p.Length);
                off += n;
            } while (off < data.Length);
            s.Flush();
            Buf.SetLength(0);
        }
    }

    /// <summary>Little-endian cursor over a request payload.</summary>
    public sealed class TdsReader
    {
        readonly byte[] d;
        public int Pos;
        public TdsReader(byte[] data, int pos = 0) { d = data; Pos = pos; }
        public bool End => Pos >= d.Length;
        public byte Byte() => d[Pos++];
        public ushort UShort() { var v = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(Pos)); Pos += 2; return v; }
        public int Int() { var v = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(Pos)); Pos += 4; return v; }
        public uint UInt() { var v = BinaryPrimitives.ReadUInt32LittleEndian(d.AsSpan(Pos)); Pos += 4; return v; }
        public long Long() { var v = BinaryPrimitives.ReadInt64LittleEndian(d.AsSpan(Pos)); Pos += 8; return v; }
        public ulong ULong() { var v = BinaryPrimitives.ReadUInt64LittleEndian(d.AsSpan(Pos)); Pos += 8; return v; }
        public byte[] Bytes(int n) { var b = d.AsSpan(Pos, n).ToArray(); Pos += n; return b; }
        public string Unicode(int chars) { var s = Encoding.Unicode.GetString(d, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => Unicode(Byte());
        public string UsVarChar() => Unicode(UShort());

        /// <summary>Skips ALL_HEADERS, returning the transaction descriptor if one is there.</summary>
        public long AllHeaders()
        {
            int start = Pos;
            int total = Int();
            long descriptor = 0;
            while (Pos < start + total)
            {
                int hstart = Pos;
                int len = Int();
                int htype = UShort();
                if (htype == 2) descriptor = Long();
                Pos = hstart + len;
            }
            Pos = start + total;
            return descriptor;
        }

        /// <summary>Reads a PLP value (varchar(max)/varbinary(max)); null for SQL NULL.</summary>
        public byte[] Plp()
        {
            ulong total = ULong();
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                uint chunk = UInt();
                if (chunk == 0) break;
                ms.Write(d, Pos, (int)chunk);
                Pos += (int)chunk;
            }
            return ms.ToArray();
        }
    }
}
