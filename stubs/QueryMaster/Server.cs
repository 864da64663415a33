// Stand-in for the QueryMaster library: a Source server query (A2S_INFO, A2S_PLAYER) over UDP.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace QueryMaster
{
    /// <summary>
    /// What A2S_INFO tells of a server; Ping is the query's round trip in ms.
    /// </summary>
    public class ServerInfo
    {
        public string Map { get; set; }
        public int Players { get; set; }
        public int MaxPlayers { get; set; }
        public long Ping { get; set; }
    }

    /// <summary>
    /// One row of the A2S_PLAYER reply.
    /// </summary>
    public class Player
    {
        public string Name { get; set; }
        public long Score { get; set; }
        public TimeSpan Time { get; set; }
    }

    /// <summary>
    /// A game server at one address; each call sends its query and waits for the reply.
    /// </summary>
    public class Server
    {
        private static readonly byte[] Header = { 0xFF, 0xFF, 0xFF, 0xFF };
        private readonly IPEndPoint endPoint;
        private readonly int timeout;

        public Server(IPEndPoint endPoint, int timeout = 2000)
        {
            this.endPoint = endPoint;
            this.timeout = timeout;
        }

        /// <summary>
        /// A2S_INFO; null when the server does not answer.
        /// </summary>
        public ServerInfo GetInfo()
        {
            var watch = Stopwatch.StartNew();
            byte[] payload = Encoding.ASCII.GetBytes("Source Engine Query\0");
            var reader = Query(0x54, payload, false, 0x49);
            if (reader == null) return null;
            watch.Stop();
            try
            {
                reader.ReadByte();
                ReadString(reader);
                var info = new ServerInfo { Map = ReadString(reader) };
                ReadString(reader);
                ReadString(reader);
                reader.ReadInt16();
                info.Players = reader.ReadByte();
                info.MaxPlayers = reader.ReadByte();
                info.Ping = watch.ElapsedMilliseconds;
                return info;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        /// <summary>
        /// A2S_PLAYER; null when the server does not answer.
        /// </summary>
        public IReadOnlyList<Player> GetPlayers()
        {
            var reader = Query(0x55, new byte[0], true, 0x44);
            if (reader == null) return null;
            var players = new List<Player>();
            try
            {
                int count = reader.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    reader.ReadByte();
                    players.Add(new Player
                    {
                        Name = ReadString(reader),
                        Score = reader.ReadInt32(),
                        Time = TimeSpan.FromSeconds(reader.ReadSingle())
                    });
                }
            }
            catch (EndOfStreamException)
            {
                return null;
            }
            return players;
        }

        /// <summary>
        /// Sends the request and answers a challenge (0x41) by sending it again with the challenge.
        /// Gives the reader after the reply's type byte, or null on a timeout, a socket error, a
        /// short reply or another reply type.
        /// </summary>
        private BinaryReader Query(byte type, byte[] payload, bool alwaysChallenge, byte replyType)
        {
            try
            {
                using (var client = new UdpClient(endPoint.AddressFamily))
                {
                    client.Client.ReceiveTimeout = timeout;
                    client.Connect(endPoint);
                    byte[] challenge = alwaysChallenge ? Header : new byte[0];
                    for (int attempt = 0; attempt < 3; attempt++)
                    {
                        var request = new MemoryStream();
                        request.Write(Header, 0, 4);
                        request.WriteByte(type);
                        request.Write(payload, 0, payload.Length);
                        request.Write(challenge, 0, challenge.Length);
                        client.Send(request.ToArray(), (int)request.Length);
                        IPEndPoint from = null;
                        byte[] reply = client.Receive(ref from);
                        if (reply.Length < 5) return null;
                        var reader = new BinaryReader(new MemoryStream(reply, 5, reply.Length - 5));
                        if (reply[4] == 0x41)
                        {
                            challenge = reader.ReadBytes(4);
                            continue;
                        }
                        return reply[4] == replyType ? reader : null;
                    }
                }
            }
            catch (SocketException)
            {
            }
            return null;
        }

        private static string ReadString(BinaryReader reader)
        {
            var bytes = new List<byte>();
            byte b;
            while ((b = reader.ReadByte()) != 0) bytes.Add(b);
            return Encoding.UTF8.GetString(bytes.ToArray());
        }
    }
}
