// Stand-in for a Source game server: answers A2S_INFO and A2S_PLAYER (with the challenge step) over UDP.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.GameServer
{
    public sealed class GameServerHost : IDisposable
    {
        readonly UdpClient udp;
        readonly int challenge = Random.Shared.Next(1, int.MaxValue);
        readonly string name, map;
        readonly int maxPlayers;
        readonly (string Name, int Score, float Seconds)[] players;
        volatile bool disposed;

        /// <summary>Binds 127.0.0.1:port (0 = any free port) and answers on a background thread until disposed.</summary>
        public GameServerHost(int port, string name, string map, int maxPlayers, IList<(string Name, int Score, float Seconds)> players)
        {
            this.name = name;
            this.map = map;
            this.maxPlayers = maxPlayers;
            this.players = (players ?? new List<(string, int, float)>()).ToArray();
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            Port = ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public int Port { get; }

        public void Dispose()
        {
            disposed = true;
            udp.Dispose();
        }

        void Loop()
        {
            while (!disposed)
            {
                try
                {
                    IPEndPoint from = null;
                    var request = udp.Receive(ref from);
                    var reply = Answer(request);
                    if (reply != null) udp.Send(reply, reply.Length, from);
                }
                catch (Exception) when (!disposed) { } // e.g. an ICMP reset on Windows: keep serving
                catch (Exception) { return; }
            }
        }

        /// <summary>
        /// Only A2S_INFO and A2S_PLAYER get replies; a real Source server also answers A2S_RULES,
        /// which here, like any other request, gets no reply.
        /// </summary>
        byte[] Answer(byte[] q)
        {
            if (q.Length < 5 || BitConverter.ToInt32(q, 0) != -1) return null;
            var w = new BinaryWriter(new MemoryStream());
            w.Write(-1);
            if (q[4] == 'T' && Encoding.ASCII.GetString(q, 5, Math.Min(q.Length - 5, 19)) == "Source Engine Query")
            {
                if (q.Length < 29 || BitConverter.ToInt32(q, 25) != challenge) return Challenge(w);
                w.Write((byte)'I');
                w.Write((byte)17);
                // Folder, game, app ID, bot count, server type, environment, visibility, VAC flag
                // and version are fixed values here, and no extra-data fields follow; a real
                // Source server reports its own.
                foreach (var s in new[] { name, map, "csgo", "Test Game" }) Str(w, s);
                w.Write((short)730);
                w.Write((byte)Math.Min(players.Length, 255));
                w.Write((byte)maxPlayers);
                w.Write((byte)0);
                w.Write((byte)'d');
                w.Write((byte)'l');
                w.Write((byte)0);
                w.Write((byte)1);
                Str(w, "1.0.0.0");
                w.Write((byte)0);
            }
            else if (q[4] == 'U' && q.Length >= 9)
            {
                if (BitConverter.ToInt32(q, 5) != challenge) return Challenge(w);
                w.Write((byte)'D');
                w.Write((byte)Math.Min(players.Length, 255));
                for (int i = 0; i < players.Length && i < 255; i++)
                {
                    w.Write((byte)i);
                    Str(w, players[i].Name);
                    w.Write(players[i].Score);
                    w.Write(players[i].Seconds);
                }
            }
            else return null;
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        byte[] Challenge(BinaryWriter w)
        {
            w.Write((byte)'A');
            w.Write(challenge);
            return ((MemoryStream)w.BaseStream).ToArray();
        }

        static void Str(BinaryWriter w, string s)
        {
            w.Write(Encoding.UTF8.GetBytes(s ?? ""));
            w.Write((byte)0);
        }
    }
}
