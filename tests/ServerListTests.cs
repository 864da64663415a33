/*
 * Tests that the server list service falls back to its built-in list of 35 servers when the API is
 * unreachable or answers with error pages, then filters by game, network type and mode.
 */
using System.Linq;
using Client.PC.MainApp.Business;
using Common.Enum;
using Xunit;

namespace Tests
{
    public class ServerListTests
    {
        [Fact]
        public void UnreachableApiGivesTheBuiltInListFiltered()
        {
            Proxy.UseUnreachable();
            var service = ServiceFactory.GetServerListService();
            // Passing the ZombieEscape mode leaves 11 servers, all of that game and mode.
            var ze = service.GetGameServerDatas(GameServerGameType.CounterStrikeGlobalOffensive, GameServerNetType.ALL, GameServerModeType.ZombieEscape);
            Assert.Equal(11, ze.Count);
            Assert.All(ze, x => Assert.Equal((GameServerGameType.CounterStrikeGlobalOffensive, GameServerModeType.ZombieEscape), (x.ServerGroup, x.ServerGameType)));
            var css = service.GetGameServerDatas(GameServerGameType.CounterStrikeSourceV34);
            Assert.Equal(8, css.Count);
            Assert.All(css, x => Assert.Equal(GameServerGameType.CounterStrikeSourceV34, x.ServerGroup));
            // With no filters, the whole built-in list of 35 comes back.
            Assert.Equal(35, service.GetGameServerDatas().Count);
        }

        [Fact]
        public void ErrorPagesFromTheApiGiveTheBuiltInList()
        {
            Proxy.UseErrorPages();
            Assert.Equal(35, ServiceFactory.GetServerListService().GetGameServerDatas().Count);
        }
    }
}
