// Stand-in for the MongoDB server (mongod): listens on 127.0.0.1 and speaks the wire protocol of the C# driver.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoServer
{
    /// <summary>
    /// Console entry point: <c>mono MongoServer.exe [port]</c> (27017 by default). Every connection
    /// gets its own thread; each request is framed here and run by the one shared in-memory Store.
    /// </summary>
    public static class Program
    {
        private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
        private const uint ChecksumPresent = 1, MoreToCome = 2;
        private static readonly Store store = new Store();
        private static int lastRequestId;
        private static int lastConnectionId;

        public static int Main(string[] args)
        {
            int port = 27017;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: mono MongoServer.exe [port]");
                return 2;
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"MongoServer listening on 127.0.0.1:{port}");
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                int connectionId = Interlocked.Increment(ref lastConnectionId);
                new Thread(() => Serve(client, connectionId)) { IsBackground = true, Name = "conn" + connectionId }.Start();
            }
        }

        /// <summary>
        /// Reads whole messages until the client hangs up; a malformed message closes the connection.
        /// </summary>
        private static void Serve(TcpClient client, int connectionId)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    client.NoDelay = true;
                    byte[] header = new byte[16];
                    while (ReadFully(stream, header))
                    {
                        int length = BitConverter.ToInt32(header, 0);
                        int requestId = BitConverter.ToInt32(header, 4);
                        int opCode = BitConverter.ToInt32(header, 12);
                        if (length < 16 || length > 48000000)
                            return;
                        byte[] body = new byte[length - 16];
                        if (!ReadFully(stream, body))
                            return;
                        byte[] reply = Handle(opCode, body, requestId, connectionId);
                        if (reply != null)
                            stream.Write(reply, 0, reply.Length);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is SocketException || ex is ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Console.WriteLine($"connection {connectionId} closed: {ex.Message}");
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n = stream.Read(buffer, done, buffer.Length - done);
                if (n <= 0)
                    return false;
                done += n;
            }
            return true;
        }

        /// <summary>
        /// OP_MSG (sections of kind 0 and 1) is answered with OP_MSG; OP_QUERY, which the driver uses
        /// only for its first hello on a connection, is answered with OP_REPLY.
        /// </summary>
        private static byte[] Handle(int opCode, byte[] body, int requestId, int connectionId)
        {
            var reader = new BinaryReader(new MemoryStream(body));
            if (opCode == OpMsg)
            {
                uint flags = reader.ReadUInt32();
                long end = body.Length - ((flags & ChecksumPresent) != 0 ? 4 : 0);
                BsonDocument command = null;
                var sequences = new List<KeyValuePair<string, BsonArray>>();
                while (reader.BaseStream.Position < end)
                {
                    byte kind = reader.ReadByte();
                    if (kind == 0)
                    {
                        command = ReadDocument(reader);
                    }
                    else if (kind == 1)
                    {
                        long start = reader.BaseStream.Position;
                        int size = reader.ReadInt32();
                        string identifier = ReadCString(reader);
                        var documents = new BsonArray();
                        while (reader.BaseStream.Position < start + size)
                            documents.Add(ReadDocument(reader));
                        sequences.Add(new KeyValuePair<string, BsonArray>(identifier, documents));
                    }
                    else
                    {
                        throw new InvalidDataException("unknown OP_MSG section kind " + kind);
                    }
                }
                if (command == null)
                    throw new InvalidDataException("OP_MSG without a body section");
                foreach (var sequence in sequences)
                    command[sequence.Key] = sequence.Value;
                // A command without a $db field runs against admin here, whereas mongod rejects an
                // OP_MSG request that lacks $db with an error.
                BsonDocument result = store.Run(command, command.GetValue("$db", "admin").AsString, connectionId);
                if ((flags & MoreToCome) != 0)
                    return null;
                return Frame(OpMsg, requestId, w => { w.Write(0u); w.Write((byte)0); w.Write(result.ToBson()); });
            }
            if (opCode == OpQuery)
            {
                reader.ReadInt32();
                string ns = ReadCString(reader);
                reader.ReadInt32();
                reader.ReadInt32();
                BsonDocument query = ReadDocument(reader);
                if (query.Contains("$query"))
                    query = query["$query"].AsBsonDocument;
                BsonDocument result = ns.EndsWith(".$cmd")
                    ? store.Run(query, ns.Substring(0, ns.Length - 5), connectionId)
                    : Store.Error(2, "BadValue", "OP_QUERY is only served for commands");
                return Frame(OpReply, requestId, w => { w.Write(0); w.Write(0L); w.Write(0); w.Write(1); w.Write(result.ToBson()); });
            }
            throw new InvalidDataException("unsupported opCode " + opCode);
        }

        private static byte[] Frame(int opCode, int responseTo, Action<BinaryWriter> writeBody)
        {
            var buffer = new MemoryStream();
            var writer = new BinaryWriter(buffer);
            writer.Write(0);
            writer.Write(Interlocked.Increment(ref lastRequestId));
            writer.Write(responseTo);
            writer.Write(opCode);
            writeBody(writer);
            writer.Flush();
            byte[] bytes = buffer.ToArray();
            BitConverter.GetBytes(bytes.Length).CopyTo(bytes, 0);
            return bytes;
        }

        private static BsonDocument ReadDocument(BinaryReader reader)
        {
            int size = reader.ReadInt32();
            reader.BaseStream.Position -= 4;
            return BsonSerializer.Deserialize<BsonDocument>(reader.ReadBytes(size));
        }

        private static string ReadCString(BinaryReader reader)
        {
            var bytes = new List<byte>();
            for (byte b = reader.ReadByte(); b != 0; b = reader.ReadByte())
                bytes.Add(b);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
