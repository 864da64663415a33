/*
 * Queries a game server named by a GameServerInfo's Ip and Port and writes the map, ping and
 * player counts back onto that same instance. When the query yields nothing, the fields get a
 * fixed placeholder map name and zeros instead of an exception. The second method also lists
 * players and returns at least one row: a placeholder row when the player list is null or empty,
 * otherwise one row per player.
 */
using Common.Enum;
using Common.Extends;
using Common.Models;
using QueryMaster;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Business
{
    public class QueryService
    {
        /// <summary>
        /// 查询服务器信息
        /// </summary>
        public GameServerInfo QueryGameServerInfo(GameServerInfo info)
        {
            // The caller's instance is changed in place and also returned.
            var queryInfo = info.Ip.GetServerInfo(info.Port);
            // A null queryInfo means the query failed or got no answer; the placeholder text then
            // takes the place of the map name.
            info.MapName = queryInfo?.Map ?? "查询失败";
            info.Ping = queryInfo != null ? Convert.ToInt32(queryInfo.Ping) : 0;
            info.Player = queryInfo?.Players ?? 0;
            info.MaxPlayer = queryInfo?.MaxPlayers ?? 0;
            return info;
        }

        /// <summary>
        /// 查询服务器信息
        /// </summary>
        public (GameServerInfo gameServer,List<ServerPlayerInfo> playerInfos) QueryGameServerPlayerInfo(GameServerInfo info)
        {
            var playerInfos = new List<ServerPlayerInfo>();
            var server = info.Ip.GetServer(info.Port);
            // If server is null, both the info and the player queries are skipped, and the same
            // placeholders as in QueryGameServerInfo apply.
            var queryInfo = server?.GetInfo();
            info.MapName = queryInfo?.Map ?? "查询失败";
            info.Ping = queryInfo != null ? Convert.ToInt32(queryInfo.Ping) : 0;
            info.Player = queryInfo?.Players ?? 0;
            info.MaxPlayer = queryInfo?.MaxPlayers ?? 0;
            var players = server?.GetPlayers()?.ToList();
            if (players == null)
            {
                playerInfos.Add(new ServerPlayerInfo()
                {
                    Name = "该地图无法查看信息",
                });
                return (info, playerInfos);
            }
            if (players.Count == 0)
            {
                playerInfos.Add(new ServerPlayerInfo()
                {
                    Name = "该服务器没有玩家",
                });
                return (info, playerInfos);
            }
            foreach (var player in players)
            {
                // Players with an empty name get a placeholder name and score 0 but keep their
                // real connection time.
                playerInfos.Add(!string.IsNullOrEmpty(player.Name) ? new ServerPlayerInfo() 
                {
                    Name = player.Name, 
                    Score = Convert.ToInt32(player.Score) ,
                    Time = player.Time.ToString("hh\\:mm\\:ss") 
                }:new ServerPlayerInfo()
                {
                    Name = "正在下载资源的玩家",
                    Score = 0,
                    Time = player.Time.ToString("hh\\:mm\\:ss")
                });
            }
            return (info,playerInfos);
        }
    }
}
