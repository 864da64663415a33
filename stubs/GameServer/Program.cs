// Stand-in for Source game servers: command-line entry point (servers.json or one server from arguments).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace Stubs.GameServer
{
    public static class Program
    {
        sealed class PlayerConfig { public string Name { get; set; } public int Score { get; set; } public float Seconds { get; set; } }
        sealed class ServerConfig { public int Port { get; set; } public string Name { get; set; } public string Map { get; set; } public int MaxPlayers { get; set; } public List<PlayerConfig> Players { get; set; } }

        // GameServer [servers.json]  |  GameServer <port> <map> <maxPlayers> [name:score:seconds ...]
        public static void Main(string[] args)
        {
            var hosts = new List<GameServerHost>();
            if (args.Length >= 3 && int.TryParse(args[0], out int port))
            {
                var players = args.Skip(3).Select(a =>
                {
                    var p = a.Split(':');
                    string name = string.Join(":", p.Take(p.Length - 2));
                    return (name, int.Parse(p[^2]), float.Parse(p[^1], System.Globalization.CultureInfo.InvariantCulture));
                }).ToList();
                hosts.Add(new GameServerHost(port, "Test server", args[1], int.Parse(args[2]), players));
            }
            else
            {
                string file = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "servers.json");
                var configs = JsonSerializer.Deserialize<List<ServerConfig>>(File.ReadAllText(file), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                foreach (var c in configs)
                    hosts.Add(new GameServerHost(c.Port, c.Name, c.Map, c.MaxPlayers, (c.Players ?? new List<PlayerConfig>()).Select(p => (p.Name, p.Score, p.Seconds)).ToList()));
            }
            foreach (var h in hosts) Console.WriteLine("listening on 127.0.0.1:" + h.Port + " (udp)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
