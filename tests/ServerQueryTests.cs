using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Client.PC.MainApp.Business;
using Common.Enum;
using Common.Models;
using Stubs.GameServer;
using Xunit;

namespace Tests
{
    public class ServerQueryTests
    {
        private static GameServerInfo At(int port)
        {
            // Only the address, port and name are set, which is all the queries here use.
            return new GameServerInfo { Ip = "127.0.0.1", Port = (ushort)port, ServerName = "Test" };
        }

        /// <summary>
        /// Binds an ephemeral loopback UDP port and releases it on dispose, so a query sent there
        /// gets no reply and runs into its timeout.
        /// </summary>
        private static int SilentPort()
        {
            using (var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
            }
        }

        [Fact]
        public void ApiListWithANewerVersionIsFiltered()
        {
            Proxy.UseApi();
            var service = ServiceFactory.GetServerListService();
            var all = service.GetGameServerDatas(GameServerGameType.CounterStrikeGlobalOffensive);
            // Only these three ports come back for the game, and in this order.
            Assert.Equal(new ushort[] { 27015, 27016, 27017 }, all.Select(x => x.Port));
            var ze = service.GetGameServerDatas(GameServerGameType.CounterStrikeGlobalOffensive, GameServerNetType.ALL, GameServerModeType.ZombieEscape);
            Assert.Equal("Test ZE #1", Assert.Single(ze).ServerName);
            Assert.Equal(2, service.GetGameServerDatas(GameServerGameType.CounterStrikeSourceV34).Count);
        }

        [Fact]
        public void QueryFillsTheServerInfo()
        {
            // The host is given port 0, and the test reads the real port back from server.Port.
            using (var server = new GameServerHost(0, "Test", "ze_harbor", 64, new List<(string, int, float)> { ("Alice", 3, 10) }))
            {
                var info = ServiceFactory.GetQueryService().QueryGameServerInfo(At(server.Port));
                // One player of 64 is shown as "1/64".
                Assert.Equal(("ze_harbor", 1L, 64L, "1/64"), (info.MapName, info.Player, info.MaxPlayer, info.ShowPlay));
                Assert.InRange(info.Ping, 0, 2000);
            }
        }

        [Fact]
        public void SilentServerGivesQueryFailed()
        {
            var info = ServiceFactory.GetQueryService().QueryGameServerInfo(At(SilentPort()));
            // A failed query gives the placeholder map name with zero players, zero maximum and
            // zero ping.
            Assert.Equal(("查询失败", 0L, 0L, 0), (info.MapName, info.Player, info.MaxPlayer, info.Ping));
        }

        [Fact]
        public void PlayerQueryListsThePlayers()
        {
            var players = new List<(string, int, float)> { ("Alice", 12, 3725.5f), ("", 4, 42) };
            using (var server = new GameServerHost(0, "Test", "ze_harbor", 64, players))
            {
                var (info, rows) = ServiceFactory.GetQueryService().QueryGameServerPlayerInfo(At(server.Port));
                Assert.Equal(("ze_harbor", 2L), (info.MapName, info.Player));
                // For 3725.5 seconds, 3600 + 120 + 5 gives "01:02:05" with the half second
                // dropped, and 42 seconds gives "00:00:42". The empty name becomes a placeholder
                // with score 0.
                Assert.Equal(new[] { ("Alice", (int?)12, "01:02:05"), ("正在下载资源的玩家", 0, "00:00:42") }, rows.Select(x => (x.Name, x.Score, x.Time)));
            }
        }

        [Fact]
        public void PlayerQueryPlaceholders()
        {
            // A null player list makes a server with no players, which yields a single placeholder
            // row.
            using (var server = new GameServerHost(0, "Test", "surf_glacier", 32, null))
            {
                var empty = ServiceFactory.GetQueryService().QueryGameServerPlayerInfo(At(server.Port)).playerInfos;
                Assert.Equal("该服务器没有玩家", Assert.Single(empty).Name);
            }
            // A silent port gives the failure map name and a single row with a different
            // placeholder name.
            var (info, rows) = ServiceFactory.GetQueryService().QueryGameServerPlayerInfo(At(SilentPort()));
            Assert.Equal("查询失败", info.MapName);
            Assert.Equal("该地图无法查看信息", Assert.Single(rows).Name);
        }
    }
}
