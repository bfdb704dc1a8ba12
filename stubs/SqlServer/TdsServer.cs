/*
 * Stand-in for Microsoft SQL Server, serving only what GenBLLayer calls. It speaks TDS 7.4 over
 * plain TCP on 127.0.0.1: PRELOGIN (encryption not supported, so the client logs in without TLS),
 * LOGIN7 with a SQL Server login (any user and password are taken, since sign-in is not rebuilt; a
 * Windows login and a database that no script defines are refused), SQL batches, and RPC calls:
 * sp_executesql with parameters and procedures called by name. Rows come from Query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Listens on the loopback address, starts a background thread for each connection, and has
    /// each Session gather TDS packets into whole messages, answer PRELOGIN and LOGIN7, then turn
    /// SQL batches and RPC calls into Query results that it writes back as COLMETADATA, ROW and
    /// DONE tokens, split into packets of the negotiated size.
    /// </summary>
    public sealed class TdsServer : IDisposable
    {
        private readonly Dictionary<string, Database> databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
        private readonly List<TcpClient> clients = new List<TcpClient>();
        private TcpListener listener;

        /// <summary>
        /// Loads one database from each script, named after the script's file.
        /// </summary>
        public TdsServer(IEnumerable<string> scriptPaths)
        {
            foreach (string path in scriptPaths)
            {
                Database database = Database.Load(path);
                databases[database.Name] = database;
            }
        }

        public IEnumerable<string> DatabaseNames { get { return databases.Keys; } }

        /// <summary>
        /// The port listened on; 0 given to Start picks a free one.
        /// </summary>
        public int Port { get; private set; }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "TDS listener" }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                lock (clients) clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true, Name = "TDS session" }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            try { new Session(this, client.GetStream()).Run(); }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("Session ended: " + e); }
            finally
            {
                client.Close();
                lock (clients) clients.Remove(client);
            }
        }

        public void Dispose()
        {
            if (listener != null) listener.Stop();
            lock (clients) foreach (TcpClient client in clients) client.Close();
        }

        /// <summary>
        /// One client connection: messages in, token streams out.
        /// </summary>
        private sealed class Session
        {
            private const byte PreLogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, Reply = 0x04;
            private const ushort DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
            private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

            private readonly TdsServer server;
            private readonly Stream stream;
            private int packetSize = 4096;
            private Database database;

            public Session(TdsServer server, Stream stream)
            {
                this.server = server;
                this.stream = stream;
            }

            public void Run()
            {
                byte type;
                byte[] message;
                while (Read(out type, out message))
                {
                    MemoryStream reply = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(reply, Encoding.Unicode);
                    if (type == PreLogin)
                        PreLoginReply(writer);
                    else if (type == Login7)
                        Login(message, writer);
                    else if (database == null)
                        return;
                    else if (type == Attention)
                        Done(writer, 0xFD, DoneAttention, 0, 0);
                    else
                    {
                        try
                        {
                            if (type == SqlBatch)
                                Batch(message, writer);
                            else if (type == Rpc)
                                Call(message, writer);
                            else
                                throw SqlError.NotServed("TDS messages of type " + type);
                        }
                        catch (Exception e)
                        {
                            SqlError error = e as SqlError ?? new SqlError(50000, 16, "The SQL Server stand-in failed: " + e.Message);
                            reply.SetLength(0);
                            Error(writer, error.Number, error.Class, error.Message);
                            Done(writer, type == Rpc ? (byte)0xFE : (byte)0xFD, DoneError, 0, 0);
                        }
                    }
                    writer.Flush();
                    Write(reply.ToArray());
                    if (type == Login7 && database == null)
                        return;
                }
            }

            private bool Read(out byte type, out byte[] message)
            {
                MemoryStream content = new MemoryStream();
                byte[] header = new byte[8];
                type = 0;
                message = null;
                while (true)
                {
                    if (!ReadExactly(header, 8)) return false;
                    type = header[0];
                    int length = (header[2] << 8) | header[3];
                    if (length < 8) throw new IOException("Bad packet length.");
                    byte[] body = new byte[length - 8];
                    if (!ReadExactly(body, body.Length)) return false;
                    content.Write(body, 0, body.Length);
                    if ((header[1] & 0x01) != 0) break;
                }
                message = content.ToArray();
                return true;
            }

            private bool ReadExactly(byte[] buffer, int count)
            {
                int done = 0;
                while (done < count)
                {
                    int n = stream.Read(buffer, done, count - done);
                    if (n <= 0) return false;
                    done += n;
                }
                return true;
            }

            private void Write(byte[] payload)
            {
                int chunk = packetSize - 8;
                byte id = 1;
                for (int offset = 0; offset < payload.Length || offset == 0; offset += chunk)
                {
                    int length = Math.Min(chunk, payload.Length - offset);
                    bool last = offset + length >= payload.Length;
                    // The SPID bytes of the header are always 0, where SQL Server sends the
                    // session's process id.
                    byte[] header = { Reply, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 };
                    stream.Write(header, 0, 8);
                    stream.Write(payload, offset, length);
                    if (last) break;
                }
                stream.Flush();
            }

            private static void PreLoginReply(BinaryWriter writer)
            {
                // Options: VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS;
                // their data follows the 26 bytes of option headers.
                byte[][] data = { new byte[] { 11, 0, 0x0B, 0xB8, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
                int offset = data.Length * 5 + 1;
                for (int i = 0; i < data.Length; i++)
                {
                    writer.Write(new byte[] { (byte)i, (byte)(offset >> 8), (byte)offset, 0, (byte)data[i].Length });
                    offset += data[i].Length;
                }
                writer.Write((byte)0xFF);
                foreach (byte[] option in data) writer.Write(option);
            }

            private static string LoginString(byte[] message, int at)
            {
                int offset = BitConverter.ToUInt16(message, at), length = BitConverter.ToUInt16(message, at + 2);
                return Encoding.Unicode.GetString(message, offset, length * 2);
            }

            private void Login(byte[] message, BinaryWriter writer)
            {
                bool integrated = (message[25] & 0x80) != 0;
                string user = LoginString(message, 40);
                string name = LoginString(message, 68);
                Database found;
                if (integrated)
                {
                    Error(writer, 18452, 14, "Login failed. The login is from an untrusted domain and cannot be used with Integrated authentication.");
                    Done(writer, 0xFD, DoneError, 0, 0);
                    return;
                }
                if (!server.databases.TryGetValue(name, out found))
                {
                    Error(writer, 4060, 11, "Cannot open database \"" + name + "\" requested by the login. The login failed.");
                    Error(writer, 18456, 14, "Login failed for user '" + user + "'.");
                    Done(writer, 0xFD, DoneError, 0, 0);
                    return;
                }
                database = found;
                // The login reply holds only these ENVCHANGE tokens and LOGINACK; SQL Server also
                // sends a language change and informational messages.
                EnvChange(writer, 1, found.Name, "master");
                writer.Write((byte)0xE3);
                writer.Write((ushort)(3 + Collation.Length));
                writer.Write((byte)7);
                writer.Write((byte)Collation.Length);
                // The same fixed collation is sent for the database and, in Rows, for every text
                // column, whatever COLLATE the script declares, where SQL Server reports the
                // actual collation.
                writer.Write(Collation);
                writer.Write((byte)0);
                int requested = BitConverter.ToInt32(message, 8);
                if (requested >= 512 && requested <= 32767)
                {
                    EnvChange(writer, 4, requested.ToString(), packetSize.ToString());
                    packetSize = requested;
                }
                const string product = "Microsoft SQL Server";
                writer.Write((byte)0xAD);
                writer.Write((ushort)(1 + 4 + 1 + product.Length * 2 + 4));
                writer.Write((byte)1);
                writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                BVarChar(writer, product);
                writer.Write(new byte[] { 11, 0, 0x0B, 0xB8 });
                Done(writer, 0xFD, 0, 0, 0);
            }

            private static void BVarChar(BinaryWriter writer, string text)
            {
                writer.Write((byte)text.Length);
                writer.Write(Encoding.Unicode.GetBytes(text));
            }

            private static void EnvChange(BinaryWriter writer, byte type, string value, string old)
            {
                writer.Write((byte)0xE3);
                writer.Write((ushort)(3 + 2 * (value.Length + old.Length)));
                writer.Write(type);
                BVarChar(writer, value);
                BVarChar(writer, old);
            }

            private static void Error(BinaryWriter writer, int number, byte severity, string message)
            {
                const string serverName = "SqlServerStandIn";
                writer.Write((byte)0xAA);
                writer.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + serverName.Length * 2 + 1 + 4));
                writer.Write(number);
                // The state is always 1, and further down the procedure name is empty and the line
                // number 1, where SQL Server reports the real state, procedure and line of the
                // error.
                writer.Write((byte)1);
                writer.Write(severity);
                writer.Write((ushort)message.Length);
                writer.Write(Encoding.Unicode.GetBytes(message));
                BVarChar(writer, serverName);
                BVarChar(writer, "");
                writer.Write(1);
            }

            private static void Done(BinaryWriter writer, byte token, ushort status, ushort command, long rows)
            {
                writer.Write(token);
                writer.Write(status);
                writer.Write(command);
                writer.Write(rows);
            }

            private static int SkipHeaders(byte[] message)
            {
                int total = message.Length >= 4 ? BitConverter.ToInt32(message, 0) : 0;
                return total >= 4 && total <= message.Length ? total : 0;
            }

            private void Batch(byte[] message, BinaryWriter writer)
            {
                int start = SkipHeaders(message);
                string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
                ResultSet result = Query.Select(database, sql, new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
                Rows(writer, result);
                Done(writer, 0xFD, DoneCount, 0xC1, result.Rows.Count);
            }

            private void Call(byte[] message, BinaryWriter writer)
            {
                int at = SkipHeaders(message);
                ushort nameLength = BitConverter.ToUInt16(message, at);
                at += 2;
                string procedure;
                if (nameLength == 0xFFFF)
                {
                    ushort id = BitConverter.ToUInt16(message, at);
                    at += 2;
                    procedure = id == 10 ? "sp_executesql" : "procedure id " + id;
                }
                else
                {
                    procedure = Encoding.Unicode.GetString(message, at, nameLength * 2);
                    at += nameLength * 2;
                }
                at += 2;
                List<KeyValuePair<string, object>> arguments = new List<KeyValuePair<string, object>>();
                while (at < message.Length && message[at] != 0x80 && message[at] != 0xFF)
                {
                    int length = message[at++];
                    string name = Encoding.Unicode.GetString(message, at, length * 2);
                    // The status byte is skipped, so a parameter marked for output is taken as
                    // input and no RETURNVALUE token is sent back for it, unlike SQL Server.
                    at += length * 2 + 1;
                    arguments.Add(new KeyValuePair<string, object>(name, Value(message, ref at)));
                }
                ResultSet result;
                if (procedure == "sp_executesql")
                {
                    if (arguments.Count == 0 || !(arguments[0].Value is string)) throw new SqlError(201, 16, "Procedure or function 'sp_executesql' expects parameter '@statement', which was not supplied.");
                    // The @params declaration, the second argument, is skipped and never read, so
                    // declared types are not checked against the values as SQL Server checks them;
                    // only the named values from the third argument on are passed.
                    result = Query.Select(database, (string)arguments[0].Value, Named(arguments.Skip(2)));
                }
                else
                    result = Query.Procedure(database, procedure, Named(arguments));
                Rows(writer, result);
                Done(writer, 0xFF, DoneCount, 0xC1, result.Rows.Count);
                // The return status is always 0, where SQL Server returns the value the procedure
                // returned.
                writer.Write((byte)0x79);
                writer.Write(0);
                Done(writer, 0xFE, 0, 0xE0, 0);
            }

            private static Dictionary<string, object> Named(IEnumerable<KeyValuePair<string, object>> arguments)
            {
                Dictionary<string, object> named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, object> argument in arguments) named[argument.Key] = argument.Value;
                return named;
            }

            /// <summary>
            /// Reads one RPC parameter value: its TYPE_INFO, then the value (null, int or string).
            /// </summary>
            private static object Value(byte[] message, ref int at)
            {
                byte type = message[at++];
                switch (type)
                {
                    case 0x26: // INTN
                    case 0x68: // BITN
                        {
                            at++;
                            int length = message[at++];
                            long value = 0;
                            for (int i = length - 1; i >= 0; i--) value = (value << 8) | message[at + i];
                            at += length;
                            if (length == 0) return null;
                            return length == 8 ? (object)value : (int)value;
                        }
                    case 0xE7: // NVARCHAR
                    case 0xEF: // NCHAR
                    case 0xA7: // BIGVARCHAR
                    case 0xAF: // BIGCHAR
                        {
                            ushort maximum = BitConverter.ToUInt16(message, at);
                            at += 2 + 5;
                            byte[] bytes;
                            if (maximum == 0xFFFF)
                            {
                                ulong total = BitConverter.ToUInt64(message, at);
                                at += 8;
                                if (total == ulong.MaxValue) return null;
                                MemoryStream content = new MemoryStream();
                                while (true)
                                {
                                    int chunk = BitConverter.ToInt32(message, at);
                                    at += 4;
                                    if (chunk == 0) break;
                                    content.Write(message, at, chunk);
                                    at += chunk;
                                }
                                bytes = content.ToArray();
                            }
                            else
                            {
                                ushort length = BitConverter.ToUInt16(message, at);
                                at += 2;
                                if (length == 0xFFFF) return null;
                                bytes = new byte[length];
                                Array.Copy(message, at, bytes, 0, length);
                                at += length;
                            }
                            // The five collation bytes were skipped, so varchar and char values
                            // are always decoded as code page 1252, where SQL Server uses the code
                            // page of the value's collation.
                            return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(bytes) : Encoding.GetEncoding(1252).GetString(bytes);
                        }
                    case 0x63: // NTEXT
                        {
                            at += 4 + 5;
                            int length = BitConverter.ToInt32(message, at);
                            at += 4;
                            if (length == -1) return null;
                            string text = Encoding.Unicode.GetString(message, at, length);
                            at += length;
                            return text;
                        }
                    default:
                        throw SqlError.NotServed("parameters of TDS type 0x" + type.ToString("X2"));
                }
            }

            /// <summary>
            /// COLMETADATA and one ROW per row: int columns as INTN(4), the others as NVARCHAR(4000).
            /// </summary>
            private static void Rows(BinaryWriter writer, ResultSet result)
            {
                writer.Write((byte)0x81);
                writer.Write((ushort)result.Names.Count);
                for (int i = 0; i < result.Names.Count; i++)
                {
                    writer.Write(0);
                    writer.Write((ushort)0x0001);
                    if (result.IsInt[i])
                    {
                        writer.Write((byte)0x26);
                        writer.Write((byte)4);
                    }
                    else
                    {
                        writer.Write((byte)0xE7);
                        writer.Write((ushort)8000);
                        writer.Write(Collation);
                    }
                    BVarChar(writer, result.Names[i]);
                }
                foreach (object[] row in result.Rows)
                {
                    writer.Write((byte)0xD1);
                    for (int i = 0; i < row.Length; i++)
                    {
                        if (result.IsInt[i])
                        {
                            if (row[i] == null) writer.Write((byte)0);
                            else
                            {
                                writer.Write((byte)4);
                                writer.Write(Convert.ToInt32(row[i]));
                            }
                        }
                        else if (row[i] == null)
                            writer.Write((ushort)0xFFFF);
                        else
                        {
                            byte[] text = Encoding.Unicode.GetBytes(row[i].ToString());
                            writer.Write((ushort)text.Length);
                            writer.Write(text);
                        }
                    }
                }
            }
        }
    }
}
