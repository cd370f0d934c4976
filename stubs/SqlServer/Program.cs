// Stand-in for SQL Server: listens on a loopback port, speaks the TDS 7.4 protocol that
// System.Data.SqlClient speaks, and hands every SQL batch and sp_executesql call to SQLite through
// Microsoft.Data.Sqlite. Usage: SqlServer <port> [<database file> | memory]
using Microsoft.Data.Sqlite;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

var connectionString = args.Length > 1 && args[1] != "memory"
    ? $"Data Source={args[1]}"
    : "Data Source=tds;Mode=Memory;Cache=Shared";
using var keepAlive = new SqliteConnection(connectionString);
keepAlive.Open();
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"Listening on {listener.LocalEndpoint}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, connectionString).Run());
}

class TdsSession(TcpClient client, string connectionString)
{
    private const int PacketSize = 4096;
    private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    private static long _lastTransaction;
    private readonly Stream _stream = client.GetStream();
    private readonly SqliteConnection _db = new(connectionString);
    private long _transaction;

    public void Run()
    {
        using (client)
        using (_db)
        {
            _db.Open();
            try
            {
                while (ReadMessage(out var type) is { } data)
                {
                    var response = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                    int headers = type is 0x01 or 0x03 or 0x0E ? BitConverter.ToInt32(data, 0) : 0;
                    try
                    {
                        switch (type)
                        {
                            case 0x12: PreLogin(response); break;
                            case 0x10: Login(response, data); break;
                            case 0x01: Execute(response, Encoding.Unicode.GetString(data, headers, data.Length - headers), new()); break;
                            case 0x03: Rpc(response, new BinaryReader(new MemoryStream(data, headers, data.Length - headers), Encoding.Unicode)); break;
                            case 0x0E: Transaction(response, BitConverter.ToUInt16(data, headers)); break;
                            case 0x06: Done(response, 0x20, 0); break;
                        }
                    }
                    catch (Exception ex) when (ex is SqliteException or InvalidOperationException or NotSupportedException)
                    {
                        Error(response, ex.Message);
                    }
                    Send(((MemoryStream)response.BaseStream).ToArray());
                }
            }
            catch (IOException)
            {
            }
        }
    }

    private byte[] ReadMessage(out byte type)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        type = 0;
        do
        {
            if (!ReadExactly(header))
                return null;
            type = header[0];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!ReadExactly(body))
                return null;
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return message.ToArray();
    }

    private bool ReadExactly(byte[] buffer) => _stream.ReadAtLeast(buffer, buffer.Length, false) == buffer.Length;

    private void Send(byte[] payload)
    {
        byte packetId = 1;
        for (int offset = 0; offset < payload.Length || offset == 0; offset += PacketSize - 8)
        {
            int length = Math.Min(PacketSize - 8, payload.Length - offset);
            bool last = offset + length >= payload.Length;
            _stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, packetId++, 0 });
            _stream.Write(payload, offset, length);
            if (last)
                break;
        }
    }

    private static void PreLogin(BinaryWriter w)
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS, then the terminator.
        byte[][] options = { new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            w.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)options[i].Length });
            offset += options[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (var option in options)
            w.Write(option);
    }

    /// <summary>
    /// Accepts every login without checking the user name or password, unlike SQL Server, which
    /// authenticates it. The requested database is only echoed back in the reply, not opened.
    /// </summary>
    private static void Login(BinaryWriter w, byte[] login)
    {
        var database = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70) * 2);
        const string program = "SqlServer stand-in";
        w.Write((byte)0xAD);
        w.Write((ushort)(10 + program.Length * 2));
        w.Write(new byte[] { 1, 0x74, 0, 0, 0x04 });
        BVarChar(w, program);
        w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
        EnvChange(w, 1, BVarChar(database.Length > 0 ? database : "master"), BVarChar("master"));
        EnvChange(w, 7, [5, .. Collation], [0]);
        EnvChange(w, 4, BVarChar(PacketSize.ToString()), BVarChar(PacketSize.ToString()));
        Done(w, 0, 0);
    }

    private void Transaction(BinaryWriter w, ushort request)
    {
        // 5 begins a transaction, 7 commits it and 8 rolls it back.
        var old = BitConverter.GetBytes(_transaction);
        try
        {
            using var command = _db.CreateCommand();
            // Any other request, such as a savepoint or promoting the transaction, is refused with
            // an error, whereas SQL Server carries it out.
            command.CommandText = request switch
            {
                5 => "BEGIN",
                7 => "COMMIT",
                8 => "ROLLBACK",
                _ => throw new NotSupportedException($"Transaction request {request} is not supported")
            };
            command.ExecuteNonQuery();
        }
        catch (SqliteException) when (request == 8)
        {
        }
        if (request == 5)
            EnvChange(w, 8, [8, .. BitConverter.GetBytes(_transaction = Interlocked.Increment(ref _lastTransaction))], [0]);
        else
            EnvChange(w, (byte)(request == 7 ? 9 : 10), [0], [8, .. old]);
        Done(w, 0, 0);
    }

    private void Rpc(BinaryWriter w, BinaryReader r)
    {
        var nameLength = r.ReadUInt16();
        bool executeSql = nameLength == 0xFFFF ? r.ReadUInt16() == 10 : new string(r.ReadChars(nameLength)) == "sp_executesql";
        r.ReadUInt16();
        var parameters = new List<(string Name, object Value)>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            var name = new string(r.ReadChars(r.ReadByte()));
            // A parameter sent as its default (status fDefaultValue) has no default in sp_executesql.
            if ((r.ReadByte() & 0x02) != 0)
                throw new InvalidOperationException($"The parameterized query expects the parameter '{name}', which was not supplied.");
            parameters.Add((name, ReadValue(r)));
        }
        // Any other procedure, whether named or given by id, is refused, whereas SQL Server runs
        // the requested stored procedure.
        if (!executeSql || parameters.Count == 0)
            throw new NotSupportedException("Only sp_executesql is supported");
        Execute(w, (string)parameters[0].Value, parameters.Skip(2).ToList());
    }

    private static object ReadValue(BinaryReader r)
    {
        var type = r.ReadByte();
        switch (type)
        {
            case 0x26 or 0x68 or 0x6D or 0x6F or 0x24: // INTN, BITN, FLTN, DATETIMN, GUID
            {
                r.ReadByte();
                var bytes = r.ReadBytes(r.ReadByte());
                return bytes.Length == 0 ? null : (type, bytes.Length) switch
                {
                    (0x26, 1) => (long)bytes[0],
                    (0x26, 2) => (long)BitConverter.ToInt16(bytes),
                    (0x26, 4) => (long)BitConverter.ToInt32(bytes),
                    (0x26, _) => BitConverter.ToInt64(bytes),
                    (0x68, _) => bytes[0] != 0,
                    (0x6D, 4) => (double)BitConverter.ToSingle(bytes),
                    (0x6D, _) => BitConverter.ToDouble(bytes),
                    (0x6F, 4) => new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(bytes)).AddMinutes(BitConverter.ToUInt16(bytes, 2)),
                    (0x6F, _) => new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(bytes)).AddMilliseconds(BitConverter.ToUInt32(bytes, 4) * 10 / 3.0),
                    _ => new Guid(bytes)
                };
            }
            case 0x6A or 0x6C: // DECIMALN, NUMERICN
            {
                r.ReadBytes(2);
                var scale = r.ReadByte();
                var length = r.ReadByte();
                if (length == 0)
                    return null;
                var positive = r.ReadByte() == 1;
                var bytes = r.ReadBytes(length - 1).Concat(new byte[16]).ToArray();
                // Decimal and numeric values reach SQLite as double, so digits beyond double
                // precision are lost; SQL Server keeps the exact value.
                return (double)new decimal(BitConverter.ToInt32(bytes, 0), BitConverter.ToInt32(bytes, 4), BitConverter.ToInt32(bytes, 8), !positive, scale);
            }
            case 0xE7 or 0xEF or 0xA7 or 0xAF or 0xA5 or 0xAD: // NVARCHAR, NCHAR, VARCHAR, CHAR, VARBINARY, BINARY
            {
                bool plp = r.ReadUInt16() == 0xFFFF;
                if (type is not (0xA5 or 0xAD))
                    r.ReadBytes(5);
                byte[] bytes;
                if (plp)
                {
                    if (r.ReadUInt64() == ulong.MaxValue)
                        return null;
                    var value = new MemoryStream();
                    for (uint chunk; (chunk = r.ReadUInt32()) > 0;)
                        value.Write(r.ReadBytes((int)chunk));
                    bytes = value.ToArray();
                }
                else
                {
                    var length = r.ReadUInt16();
                    if (length == 0xFFFF)
                        return null;
                    bytes = r.ReadBytes(length);
                }
                return type switch
                {
                    0xE7 or 0xEF => Encoding.Unicode.GetString(bytes),
                    0xA7 or 0xAF => Encoding.Latin1.GetString(bytes),
                    _ => bytes
                };
            }
            default:
                // Parameter types such as date, time, datetime2 and money are refused here,
                // whereas SQL Server accepts them.
                throw new NotSupportedException($"TDS type 0x{type:X2} is not supported");
        }
    }

    private void Execute(BinaryWriter w, string sql, List<(string Name, object Value)> parameters)
    {
        using var command = _db.CreateCommand();
        // SQLite runs the text unchanged, so T-SQL-only syntax such as TOP or DECLARE fails where
        // SQL Server would run it.
        command.CommandText = sql;
        foreach (var (name, value) in parameters)
            command.Parameters.AddWithValue(name, value ?? DBNull.Value);
        using var reader = command.ExecuteReader();
        do
        {
            if (reader.FieldCount == 0)
                continue;
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            WriteResult(w, reader, rows);
        } while (reader.NextResult());
        Done(w, 0x10, Math.Max(reader.RecordsAffected, 0));
    }

    private static void WriteResult(BinaryWriter w, SqliteDataReader reader, List<object[]> rows)
    {
        // Each column is typed from its values: integers as bigint, numbers as float, blobs as
        // varbinary(max), anything else as nvarchar(max).
        var types = Enumerable.Range(0, reader.FieldCount).Select(i =>
        {
            var values = rows.Select(row => row[i]).Where(v => v is not DBNull).ToList();
            return values.Count == 0 ? 0xE7
                : values.All(v => v is long) ? 0x26
                : values.All(v => v is long or double) ? 0x6D
                : values.All(v => v is byte[]) ? 0xA5 : 0xE7;
        }).ToArray();

        w.Write((byte)0x81);
        w.Write((ushort)types.Length);
        for (int i = 0; i < types.Length; i++)
        {
            w.Write(0u);
            w.Write((ushort)0x0001);
            w.Write((byte)types[i]);
            if (types[i] is 0x26 or 0x6D)
                w.Write((byte)8);
            else
                w.Write((ushort)0xFFFF);
            if (types[i] == 0xE7)
                w.Write(Collation);
            BVarChar(w, reader.GetName(i));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < types.Length; i++)
            {
                var value = row[i];
                if (types[i] is 0x26 or 0x6D)
                {
                    w.Write((byte)(value is DBNull ? 0 : 8));
                    if (value is DBNull) continue;
                    if (types[i] == 0x26) w.Write((long)value);
                    else w.Write(Convert.ToDouble(value));
                    continue;
                }
                if (value is DBNull)
                {
                    w.Write(ulong.MaxValue);
                    continue;
                }
                var bytes = value as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                w.Write((ulong)bytes.Length);
                if (bytes.Length > 0)
                {
                    w.Write((uint)bytes.Length);
                    w.Write(bytes);
                }
                w.Write(0u);
            }
        }
        Done(w, 0x11, rows.Count);
    }

    private static void Error(BinaryWriter w, string message)
    {
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + 0 + 1 + 4));
        // Every error is reported as number 50000 with state 1 and class 16, whatever SQLite
        // reported, unlike SQL Server, which sends the specific error number.
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)message.Length);
        w.Write(Encoding.Unicode.GetBytes(message));
        w.Write((byte)0);
        w.Write((byte)0);
        w.Write(1);
        Done(w, 0x02, 0);
    }

    private static void Done(BinaryWriter w, ushort status, long rowCount)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write((ushort)0xC1);
        w.Write(rowCount);
    }

    private static void EnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + newValue.Length + oldValue.Length));
        w.Write(type);
        w.Write(newValue);
        w.Write(oldValue);
    }

    private static byte[] BVarChar(string value) => [(byte)value.Length, .. Encoding.Unicode.GetBytes(value)];

    private static void BVarChar(BinaryWriter w, string value) => w.Write(BVarChar(value));
}
