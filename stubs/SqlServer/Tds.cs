// Tds.cs: part of the SQL Server stand-in for this project (not a product): the TDS 7.4 side of one client
// connection (pre-login, login, SQL batches, sp_executesql RPCs, transaction requests, result tokens).
// Protocol facts: shared/notes/tds.md.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

/// <summary>
/// Serves one client socket over TDS: Run reassembles each message with Read, dispatches on its
/// packet type to pre-login, login, SQL batch, RPC or transaction handling, and sends the token
/// stream built in a Tokens writer back in 4096-byte packets. The Engine opened at login serves all
/// later requests and is disposed when the connection ends.
/// </summary>
sealed class TdsConnection
{
    static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };    // Chinese_PRC_CI_AS, code page 936
    static readonly Encoding Gbk = Encoding.GetEncoding(936);
    const int PacketSize = 4096;

    readonly TcpClient client;
    readonly Stream net;
    readonly Func<string, Engine> open;
    Engine engine;
    byte packetId;
    long transactionId;

    public TdsConnection(TcpClient client, Func<string, Engine> open)
    {
        this.client = client; this.open = open;
        net = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (Read(out byte type, out byte status, out byte[] data))
            {
                // On a reset-connection flag this only rolls back the engine's transaction, while
                // SQL Server also resets the rest of the session state.
                if ((status & 0x08) != 0) engine?.Rollback();          // pooled connection reused: reset
                var w = new Tokens();
                switch (type)
                {
                    case 0x12: Prelogin(w); break;
                    case 0x10: Login(data, w); break;
                    case 0x01: Answer(w, false, (e, results) => e.Execute(Encoding.Unicode.GetString(data, Headers(data), data.Length - Headers(data)), null, results)); break;
                    case 0x03: Rpc(data, w); break;
                    case 0x0E: Transaction(data, w); break;
                    case 0x06: w.Done(0xFD, 0x20, 0, 0); break;                 // attention
                    // Any other packet type, bulk load included, closes the connection here
                    // without a reply, while SQL Server accepts bulk load requests.
                    default: return;
                }
                Send(w.ToArray());
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        catch (Exception e) { Console.Error.WriteLine("connection dropped: " + e); }
        finally
        {
            engine?.Dispose();
            client.Close();
        }
    }

    // ---------------------------------------------------------------- packets

    bool Read(out byte type, out byte status, out byte[] data)
    {
        var body = new MemoryStream();
        var header = new byte[8];
        type = status = 0;
        bool first = true;
        while (true)
        {
            if (!Fill(header)) { data = null; return false; }
            if (first) { type = header[0]; status = header[1]; first = false; }
            var part = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
            if (!Fill(part)) { data = null; return false; }
            body.Write(part);
            if ((header[1] & 0x01) != 0) break;
        }
        data = body.ToArray();
        return true;
    }

    bool Fill(byte[] buffer)
    {
        for (int n = 0; n < buffer.Length;)
        {
            int got = net.Read(buffer, n, buffer.Length - n);
            if (got <= 0) return false;
            n += got;
        }
        return true;
    }

    void Send(byte[] payload)
    {
        int offset = 0;
        do
        {
            int n = Math.Min(PacketSize - 8, payload.Length - offset);
            var packet = new byte[n + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(offset + n == payload.Length ? 0x01 : 0x00);
            BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)(n + 8));
            packet[6] = ++packetId;
            Array.Copy(payload, offset, packet, 8, n);
            net.Write(packet);
            offset += n;
        } while (offset < payload.Length);
    }

    static int Headers(byte[] data) => BinaryPrimitives.ReadInt32LittleEndian(data);   // ALL_HEADERS total length

    // ---------------------------------------------------------------- opening

    static void Prelogin(Tokens w)
    {
        // option, offset, length: VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID (empty), MARS (off)
        byte[] options = { 0, 1, 2, 3, 4 };
        int[] lengths = { 6, 1, 1, 0, 1 };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            w.Byte(options[i]); w.BigEndian16(offset); w.BigEndian16(lengths[i]);
            offset += lengths[i];
        }
        w.Byte(0xFF);
        w.Bytes(15, 0, 0x07, 0xD0, 0, 0);
        w.Bytes(2, 0, 0);
    }

    void Login(byte[] data, Tokens w)
    {
        // Only the database name is read from the login record; user name and password are never
        // checked, unlike SQL Server, which fails a login with bad credentials.
        int at = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(68)), chars = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(70));
        string database = chars == 0 ? "master" : Encoding.Unicode.GetString(data, at, chars * 2);
        try { engine = open(database); }
        catch (Exception e)
        {
            w.Error(4060, $"Cannot open database \"{database}\" requested by the login. The login failed. {e.Message}");
            w.Done(0xFD, 0x02, 0, 0);
            return;
        }
        w.EnvChange(1, Tokens.BVarChar(database), Tokens.BVarChar("master"));
        w.EnvChange(7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
        var name = Tokens.BVarChar("SQL Server stand-in");
        w.Byte(0xAD); w.UInt16(1 + 4 + name.Length + 4);
        w.Bytes(1, 0x74, 0x00, 0x00, 0x04); w.Bytes(name); w.Bytes(15, 0, 0x07, 0xD0);
        w.Done(0xFD, 0, 0, 0);
    }

    // ---------------------------------------------------------------- requests

    /// Runs a request and writes its results: per statement DONE (batch) or DONEINPROC (RPC), errors as ERROR + DONE 0x02.
    void Answer(Tokens w, bool rpc, Action<Engine, List<Result>> work)
    {
        var results = new List<Result>();
        TsqlError error = null;
        try { work(engine, results); }
        catch (TsqlError e) { error = e; }
        catch (Exception e) { error = new TsqlError(50000, e.GetType().Name + ": " + e.Message); }
        for (int i = 0; i < results.Count; i++)
        {
            var r = results[i];
            if (r.Columns != null) w.ResultSet(r);
            bool more = rpc || i < results.Count - 1 || error != null;
            w.Done(rpc ? (byte)0xFF : (byte)0xFD, (ushort)((r.Command != 0 ? 0x10 : 0) | (more ? 0x01 : 0)), r.Command, r.Count);
        }
        if (error != null) w.Error(error.Number, error.Message);
        if (rpc) { w.Byte(0x79); w.Int32(error == null ? 0 : 1); }
        if (rpc || error != null || results.Count == 0) w.Done(rpc ? (byte)0xFE : (byte)0xFD, (ushort)(error != null ? 0x02 : 0), 0, 0);
    }

    void Rpc(byte[] data, Tokens w)
    {
        int pos = Headers(data);
        int nameLength = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(pos));
        pos += 2;
        string proc;
        if (nameLength == 0xFFFF) { int id = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(pos)); pos += 2; proc = id == 10 ? "sp_executesql" : "#" + id; }
        else { proc = Encoding.Unicode.GetString(data, pos, nameLength * 2); pos += nameLength * 2; }
        pos += 2;                                                                 // option flags
        Answer(w, true, (e, results) =>
        {
            // Only sp_executesql can be called here; any other procedure name fails with error
            // 2812, where SQL Server would run the stored procedure.
            if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                throw new TsqlError(2812, $"Could not find stored procedure '{proc}'.");
            var values = new List<(string Name, Param Value)>();
            while (pos < data.Length && data[pos] != 0xFF && data[pos] != 0x80)
            {
                int n = data[pos++];
                string name = Encoding.Unicode.GetString(data, pos, n * 2).ToLowerInvariant();
                // The status flags are skipped, so output parameters never get values back, unlike
                // SQL Server, which returns them in RETURNVALUE tokens.
                pos += n * 2 + 1;                                                 // name, status flags
                values.Add((name, ReadValue(data, ref pos)));
            }
            if (values.Count == 0 || values[0].Value.Value is not string sql)
                throw new TsqlError(8144, "Procedure or function sp_executesql has too many arguments specified.");
            // The first two values, the statement and the @params declaration string, are dropped,
            // so parameter types come only from each value's TYPE_INFO and the declarations are
            // never parsed, unlike SQL Server.
            var prms = values.Skip(2).ToDictionary(v => v.Name, v => v.Value);
            e.Execute(sql, prms, results);
        });
    }

    /// One parameter value with its TYPE_INFO, as the client sends it.
    static Param ReadValue(byte[] d, ref int pos)
    {
        byte type = d[pos++];
        var p = new Param();
        int len;
        switch (type)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:   // INTN BITN FLTN DATETIMN MONEYN GUID
                pos++;
                len = d[pos++];
                var v = d.AsSpan(pos, len);
                pos += len;
                if (len == 0) return p;
                p.Value = type switch
                {
                    0x26 => len switch { 1 => v[0], 2 => BinaryPrimitives.ReadInt16LittleEndian(v), 4 => BinaryPrimitives.ReadInt32LittleEndian(v), _ => BinaryPrimitives.ReadInt64LittleEndian(v) },
                    0x68 => v[0] != 0 ? 1L : 0L,
                    0x6D => len == 4 ? BinaryPrimitives.ReadSingleLittleEndian(v) : BinaryPrimitives.ReadDoubleLittleEndian(v),
                    0x6F => TSql.DateText(len == 4
                        ? new DateTime(1900, 1, 1).AddDays(BinaryPrimitives.ReadUInt16LittleEndian(v)).AddMinutes(BinaryPrimitives.ReadUInt16LittleEndian(v[2..]))
                        : new DateTime(1900, 1, 1).AddDays(BinaryPrimitives.ReadInt32LittleEndian(v)).AddMilliseconds(Math.Round(BinaryPrimitives.ReadUInt32LittleEndian(v[4..]) * 10 / 3.0))),
                    0x6E => (double)(len == 4 ? BinaryPrimitives.ReadInt32LittleEndian(v) : ((long)BinaryPrimitives.ReadInt32LittleEndian(v) << 32) | BinaryPrimitives.ReadUInt32LittleEndian(v[4..])) / 10000,
                    _ => new Guid(v).ToString(),
                };
                if (p.Value is float f) p.Value = (double)f;
                else if (p.Value is not (string or double)) p.Value = Convert.ToInt64(p.Value);
                return p;
            case 0x6A: case 0x6C:                                                // DECIMALN NUMERICN
            {
                int scale = d[pos + 2];
                pos += 3;
                len = d[pos++];
                if (len == 0) return p;
                var magnitude = new BigInteger(d.AsSpan(pos + 1, len - 1), isUnsigned: true);
                p.Value = (double)((decimal)magnitude / (decimal)Math.Pow(10, scale)) * (d[pos] == 1 ? 1 : -1);
                pos += len;
                return p;
            }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:     // NVARCHAR NCHAR VARCHAR CHAR VARBINARY BINARY
            {
                int max = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(pos));
                pos += type is 0xA5 or 0xAD ? 2 : 7;
                byte[] bytes;
                if (max == 0xFFFF)                                                // PLP
                {
                    ulong total = BinaryPrimitives.ReadUInt64LittleEndian(d.AsSpan(pos));
                    pos += 8;
                    if (total == ulong.MaxValue) bytes = null;
                    else
                    {
                        var ms = new MemoryStream();
                        for (int chunk; (chunk = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(pos))) != 0; pos += chunk) { pos += 4; ms.Write(d, pos, chunk); }
                        pos += 4;
                        bytes = ms.ToArray();
                    }
                }
                else
                {
                    len = BinaryPrimitives.ReadUInt16LittleEndian(d.AsSpan(pos));
                    pos += 2;
                    bytes = len == 0xFFFF ? null : d[pos..(pos + len)];
                    if (bytes != null) pos += len;
                }
                return Text(type, bytes);
            }
            case 0x63: case 0x23: case 0x22:                                     // NTEXT TEXT IMAGE
            {
                pos += type == 0x22 ? 4 : 9;
                len = BinaryPrimitives.ReadInt32LittleEndian(d.AsSpan(pos));
                pos += 4;
                byte[] bytes = len < 0 ? null : d[pos..(pos + len)];
                if (bytes != null) pos += len;
                return Text(type, bytes);
            }
        }
        // Types not handled above, such as date, time or datetime2, fail the whole call here,
        // while SQL Server accepts them as parameters.
        throw new TsqlError(8016, $"The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect: parameter type 0x{type:X2}.");
    }

    static Param Text(byte type, byte[] bytes)
    {
        if (type is 0xA5 or 0xAD or 0x22) return new Param { Value = bytes };
        bool unicode = type is 0xE7 or 0xEF or 0x63;
        return new Param { IsString = true, Value = bytes == null ? null : (unicode ? Encoding.Unicode : Gbk).GetString(bytes) };
    }

    void Transaction(byte[] data, Tokens w)
    {
        int pos = Headers(data);
        int request = BinaryPrimitives.ReadUInt16LittleEndian(data.AsSpan(pos));
        pos += request == 5 ? 3 : 2;                                              // begin: isolation level byte
        // the client writes the name's length in bytes
        string name = pos < data.Length && data[pos] > 0 ? Encoding.Unicode.GetString(data, pos + 1, Math.Min(data[pos], data.Length - pos - 1)) : null;
        var id = new byte[9];
        id[0] = 8;
        Answer(w, false, (e, _) =>
        {
            switch (request)
            {
                case 5:
                    e.Begin();
                    BinaryPrimitives.WriteInt64LittleEndian(id.AsSpan(1), ++transactionId);
                    w.EnvChange(8, id, new byte[] { 0 });
                    break;
                case 7 or 8 when name != null && request == 8: e.RollbackTo(name); break;
                case 7 or 8:
                    if (request == 7) e.Commit(); else e.Rollback();
                    BinaryPrimitives.WriteInt64LittleEndian(id.AsSpan(1), transactionId);
                    w.EnvChange(request == 7 ? (byte)9 : (byte)10, new byte[] { 0 }, id);
                    break;
                case 9: e.Save(name ?? "save"); break;
            }
        });
    }
}

/// A token stream being written (little-endian).
sealed class Tokens
{
    readonly MemoryStream ms = new();

    public byte[] ToArray() => ms.ToArray();
    public void Byte(int b) => ms.WriteByte((byte)b);
    public void Bytes(params byte[] b) => ms.Write(b);
    public void UInt16(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteUInt16LittleEndian(s, (ushort)v); ms.Write(s); }
    public void BigEndian16(int v) { Byte(v >> 8); Byte(v); }
    public void Int32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); ms.Write(s); }
    public void Int64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); ms.Write(s); }

    public static byte[] BVarChar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    public void Done(byte token, ushort status, byte command, long count)
    {
        Byte(token); UInt16(status); UInt16(command); Int64(count);
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        Byte(0xE3); UInt16(1 + newValue.Length + oldValue.Length); Byte(type); Bytes(newValue); Bytes(oldValue);
    }

    public void Error(int number, string message)
    {
        var msg = Encoding.Unicode.GetBytes(message);
        var server = BVarChar("stand-in");
        Byte(0xAA); UInt16(4 + 1 + 1 + 2 + msg.Length + server.Length + 1 + 4);
        Int32(number); Byte(1); Byte(16); UInt16(message.Length); Bytes(msg); Bytes(server); Byte(0); Int32(1);
    }

    public void ResultSet(Result r)
    {
        Byte(0x81); UInt16(r.Columns.Count);
        foreach (var c in r.Columns)
        {
            Int32(0); UInt16(0x0009); Byte(c.Type);
            if (c.Type == 0xE7) { UInt16(c.Size); Bytes(new byte[] { 0x04, 0x08, 0xD0, 0x00, 0x00 }); }
            else { Byte(c.Size); if (c.Type == 0x6A) { Byte(c.Precision); Byte(c.Scale); } }
            Bytes(BVarChar(c.Name));
        }
        foreach (var row in r.Rows)
        {
            Byte(0xD1);
            for (int i = 0; i < row.Length; i++) Value(r.Columns[i], row[i]);
        }
    }

    void Value(ResultColumn c, object v)
    {
        if (c.Type == 0xE7)
        {
            var b = v == null ? null : Encoding.Unicode.GetBytes((string)v);
            if (c.Size != 0xFFFF) { UInt16(b == null ? 0xFFFF : b.Length); if (b != null) Bytes(b); return; }
            if (b == null) { Int64(-1); return; }
            Int64(b.Length);
            if (b.Length > 0) { Int32(b.Length); Bytes(b); }
            Int32(0);
            return;
        }
        if (v == null) { Byte(0); return; }
        Byte(c.Size);
        switch (c.Type)
        {
            case 0x26:
                long l = (long)v;
                if (c.Size == 1) Byte((byte)l); else if (c.Size == 2) UInt16((ushort)(short)l); else if (c.Size == 4) Int32((int)l); else Int64(l);
                break;
            case 0x68: Byte((long)v != 0 ? 1 : 0); break;
            case 0x6D:
                if (c.Size == 4) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteSingleLittleEndian(s, (float)(double)v); ms.Write(s); }
                else Int64(BitConverter.DoubleToInt64Bits((double)v));
                break;
            case 0x6F:
                var d = (DateTime)v;
                int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                long ticks = (long)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                if (ticks >= 300L * 86400) { days++; ticks = 0; }
                Int32(days); Int32((int)(uint)ticks);
                break;
            case 0x6A:
                var m = Math.Round((decimal)v, c.Scale);
                Byte(m >= 0 ? 1 : 0);
                var bytes = new BigInteger(Math.Abs(m) * (decimal)Math.Pow(10, c.Scale)).ToByteArray(isUnsigned: true);
                var magnitude = new byte[c.Size - 1];
                Array.Copy(bytes, magnitude, Math.Min(bytes.Length, magnitude.Length));
                Bytes(magnitude);
                break;
        }
    }
}
