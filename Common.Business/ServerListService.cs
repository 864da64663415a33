/*
 * Chooses which game server list to show and filters it by game and mode. GetGameServerInfos asks
 * the HTTP API for a list version on every call and compares it with a local file version and a
 * built-in default, then returns the API list, the file list or the hard-coded list.
 * GetGameServerDatas filters whatever that returns. Both methods are virtual, and because
 * GetGameServerDatas calls GetGameServerInfos through the virtual call, overriding the latter
 * changes the data the filter sees. A short fixed list for the home page and an enum-to-combo-box
 * helper complete the class.
 */
using Common.Enum;
using Common.Models;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Business
{
    public partial class ServerListService
    {
        /// <summary>
        /// The version the built-in list counts as. If the API reports exactly this string,
        /// GetGameServerInfos keeps the built-in list and does not download one.
        /// </summary>
        private string GetDefaultServerListVersion()
        {
            return "1.0.0";
        }

        /// <summary>
        /// Always returns an empty string, so GetGameServerInfos never enters its file-version
        /// branch and decides only by the API and default versions.
        /// </summary>
        private string GetFileServerListVersion()
        {
            return "";
        }

        /// <summary>
        /// Returns "" on failure or an error status, which GetGameServerInfos reads as "API
        /// unavailable". The body is a JSON string, so quoted text such as "\"1.0.1\"" becomes 1.0.1.
        /// </summary>
        private string GetAPIServerListVersion()
        {
            // A new client is built on every call, so each GetGameServerInfos or
            // GetGameServerDatas call makes a network round trip.
            var client = new RestClient("http://launcher.example:5002/api/version/GetServerListVersion");
            // Two seconds in milliseconds; a timeout makes IsSuccessful false, so the method
            // returns an empty string and the built-in list is used.
            client.Timeout = 2000;
            var request = new RestRequest(Method.POST);
            var response = client.Execute(request);
            var content = response.Content;
            // IsSuccessful is false both for transport errors and for non-success HTTP statuses,
            // so both cases end up as "API unavailable".
            if (!response.IsSuccessful || string.IsNullOrEmpty(content))
            {
                return "";
            }
            // A body of JSON null deserializes to null, which the caller's IsNullOrEmpty check
            // also treats as unavailable.
            return JsonConvert.DeserializeObject<string>(content);
        }

        /// <summary>
        /// 获取本地服务器列表信息
        /// </summary>
        public virtual List<GameServerInfo> GetGameServerDatas(GameServerGameType group = GameServerGameType.CounterStrikeGlobalOffensive,
        GameServerNetType netType = GameServerNetType.ALL,
        GameServerModeType serverType = GameServerModeType.ALL)
        {
            // The netType argument takes no part in either filter below; only group and serverType
            // narrow the list.
            List<GameServerInfo> datas = null;
            // ALL keeps every mode of the chosen group except entries whose mode converts to 999.
            // Any other serverType needs an exact match.
            if (serverType == GameServerModeType.ALL)
            {
                // Filtering uses ServerGameType and ServerGroup, never the name text. For example,
                // with the built-in list, CounterStrikeGlobalOffensive plus TTT gives six entries
                // (sort numbers 13 to 18), including the four whose names say AmongUs.
                datas = GetGameServerInfos().Where(x => x.ServerGroup == group && (int)x.ServerGameType != 999).ToList();
            }
            else
            {
                // Example with the built-in list: CounterStrikeSourceV34 plus Bhop gives only the
                // entry with sort number 39, while CounterStrikeGlobalOffensive plus Bhop gives
                // sort numbers 19, 20 and 21.
                datas = GetGameServerInfos().Where(x => x.ServerGroup == group && x.ServerGameType == serverType).ToList();
            }
            // ToList always makes a new list, which is empty rather than null when nothing
            // matches.
            return datas;
        }

        public virtual List<GameServerInfo> GetGameServerInfos()
        {
            // The API is asked first, and its result decides whether the other two versions matter
            // at all.
            var apiVersion = GetAPIServerListVersion();
            var localVersion = GetFileServerListVersion();
            var defaultVersion = GetDefaultServerListVersion();
            // An empty API version, meaning a failure, an error status or a null body, skips all
            // comparisons and falls through to the built-in list.
            if (!string.IsNullOrEmpty(apiVersion))
            {
                // A file version is preferred to the default for comparison, but with
                // GetFileServerListVersion returning an empty string, control goes to the else
                // branch.
                if (!string.IsNullOrEmpty(localVersion))
                {
                    // Versions are compared as exact strings, with no ordering: any difference,
                    // even an older API version, selects the API list.
                    if (apiVersion != localVersion)
                    {
                        return GetAPIServerList();
                    }
                    else
                    {
                        // When the file version matches the API, a null from GetFileServerList
                        // falls back to the built-in list.
                        return GetFileServerList() ?? GetDefaultServerList();
                    }
                }
                else
                {
                    // Example: the API reports "1.0.1", which differs from "1.0.0", so the API
                    // list is fetched. If the API reports "1.0.0", the built-in list is returned
                    // with no second request.
                    if (apiVersion != defaultVersion)
                    {
                        return GetAPIServerList();
                    }
                    else
                    {
                        // API and default versions match, so the hard-coded list counts as
                        // current.
                        return GetDefaultServerList();
                    }
                }
            }
            // Reached only when the API version is empty, so a launcher without network access
            // still shows the built-in servers.
            return GetDefaultServerList();
        }

        /// <summary>
        /// Builds 43 entries in SortNumber order 1 to 43: sort numbers 1 to 35 belong to
        /// CounterStrikeGlobalOffensive and 36 to 43 to CounterStrikeSourceV34. A new set of
        /// objects is made on each call, so callers such as QueryGameServerInfo can change an entry
        /// in place without affecting later calls.
        /// </summary>
        private List<GameServerInfo> GetDefaultServerList()
        {
            return new List<GameServerInfo>()
            {
                new GameServerInfo
                {
                    // Several entries share a host and differ only in port; no two entries in this
                    // list have the same host and port.
                    Ip = "cs2.servers.example",
                    Port = 27053,
                    ServerName = "[星火社区] 等候大厅-你画我猜 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Draw,
                    SortNumber = 1
                },
                new GameServerInfo
                {
                    Ip = "cs2.servers.example",
                    Port = 27050,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 1# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 2
                },
                new GameServerInfo
                {
                    Ip = "cs2.servers.example",
                    Port = 27051,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 2# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 3
                },
                new GameServerInfo
                {
                    Ip = "cs2.servers.example",
                    Port = 27052,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 3# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 4
                },
                new GameServerInfo
                {
                    Ip = "cs5.servers.example",
                    Port = 27050,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 4# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 5
                },
                new GameServerInfo
                {
                    Ip = "cs5.servers.example",
                    Port = 27051,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 5# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 6
                },
                new GameServerInfo
                {
                    Ip = "cs5.servers.example",
                    Port = 27052,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 6# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 7
                },
                new GameServerInfo
                {
                    Ip = "cs4.servers.example",
                    Port = 27050,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 7# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 8
                },
                new GameServerInfo
                {
                    Ip = "cs4.servers.example",
                    Port = 27051,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 8# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 9
                },
                new GameServerInfo
                {
                    Ip = "cs4.servers.example",
                    Port = 27052,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 9# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 10
                },
                new GameServerInfo
                {
                    Ip = "cs7.servers.example",
                    Port = 27050,
                    ServerName = "[星火社区] 僵尸感染 ZM 1# 电信",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 11
                },
                new GameServerInfo
                {
                    Ip = "cs7.servers.example",
                    Port = 27051,
                    ServerName = "[星火社区] 僵尸感染 ZM 2# 电信",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 12
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27055,
                    ServerName = "[星火社区] 匪镇谍影 [TTT] 1# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.TTT,
                    SortNumber = 13
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27056,
                    ServerName = "[星火社区] 匪镇谍影 [TTT] 2# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.TTT,
                    SortNumber = 14
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27057,
                    ServerName = "[星火社区] 匪镇谍影 [AmongUs] 3# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.TTT,
                    SortNumber = 15
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27058,
                    ServerName = "[星火社区] 匪镇谍影 [AmongUs] 4# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.TTT,
                    SortNumber = 16
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27050,
                    ServerName = "[星火社区] 匪镇谍影 [AmongUs] 5# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.TTT,
                    SortNumber = 17
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27051,
                    ServerName = "[星火社区] 匪镇谍影 [AmongUs] 6# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.TTT,
                    SortNumber = 18
                },
                new GameServerInfo
                {
                    Ip = "cs3.servers.example",
                    Port = 27050,
                    ServerName = "[星火社区] 连跳-简单 [100tick|Bhop] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Bhop,
                    SortNumber = 19
                },
                new GameServerInfo
                {
                    Ip = "cs3.servers.example",
                    Port = 27051,
                    ServerName = "[星火社区] 连跳-困难 [100tick|Bhop] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Bhop,
                    SortNumber = 20
                },
                new GameServerInfo
                {
                    Ip = "cs3.servers.example",
                    Port = 27052,
                    ServerName = "[星火社区] 连跳-综合 [100tick|Bhop] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Bhop,
                    SortNumber = 21
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27101,
                    ServerName = "[星火社区] 攀岩-简单 [128tick|KZ] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.KZ,
                    SortNumber = 22
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27102,
                    ServerName = "[星火社区] 攀岩-困难 [128tick|KZ] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.KZ,
                    SortNumber = 23
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27103,
                    ServerName = "[星火社区] 攀岩-综合 [128tick|KZ] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.KZ,
                    SortNumber = 24
                },
                new GameServerInfo
                {
                    Ip = "cs3.servers.example",
                    Port = 27053,
                    ServerName = "[星火社区] 娱乐闯关 1F 新手 [Course] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.MiniGame,
                    SortNumber = 25
                },
                new GameServerInfo
                {
                    Ip = "cs3.servers.example",
                    Port = 27054,
                    ServerName = "[星火社区] 娱乐闯关 2F 进阶 [Course] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.MiniGame,
                    SortNumber = 26
                },
                new GameServerInfo
                {
                    Ip = "cs4.servers.example",
                    Port = 27054,
                    ServerName = "[星火社区] 娱乐闯关 3F 老手 [Course] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.MiniGame,
                    SortNumber = 27
                },
                new GameServerInfo
                {
                    Ip = "cs7.servers.example",
                    Port = 27053,
                    ServerName = "[星火社区] 娱乐对抗 1F [MiniGame] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.MiniGame,
                    SortNumber = 28
                },
                new GameServerInfo
                {
                    Ip = "cs7.servers.example",
                    Port = 27054,
                    ServerName = "[星火社区] 娱乐对抗 2F [MiniGame] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.MiniGame,
                    SortNumber = 29
                },
                new GameServerInfo
                {
                    Ip = "cs7.servers.example",
                    Port = 27055,
                    ServerName = "[星火社区] 娱乐对抗 3F [MiniGame] 电信",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.MiniGame,
                    SortNumber = 30
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27201,
                    ServerName = "[星火社区] 滑翔-简单 [100tick|Surf] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Surf,
                    SortNumber = 31
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27202,
                    ServerName = "[星火社区] 滑翔-困难 [100tick|Surf] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Surf,
                    SortNumber = 32
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27203,
                    ServerName = "[星火社区] 滑翔-综合 [100tick|Surf] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Surf,
                    SortNumber = 33
                },
                new GameServerInfo
                {
                    Ip = "cs4.servers.example",
                    Port = 27053,
                    ServerName = "[星火社区] 死亡奔跑 [DR] 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.DeathRun,
                    SortNumber = 34
                },
                new GameServerInfo
                {
                    Ip = "cs6.servers.example",
                    Port = 27105,
                    ServerName = "[星火社区] 满十 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Counting,
                    SortNumber = 35
                },
                new GameServerInfo
                {
                    Ip = "css.servers.example",
                    Port = 27015,
                    ServerName = "[星火社区] #01 僵尸感染|逃跑 #1 [VelviRix|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 36
                },
                new GameServerInfo
                {
                    Ip = "cs1.servers.example",
                    Port = 27017,
                    ServerName = "[星火社区] #03 娱乐世界 [MiniGame|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.MiniGame,
                    SortNumber = 37
                },
                new GameServerInfo
                {
                    Ip = "cs1.servers.example",
                    Port = 27025,
                    ServerName = "[星火社区] #04 死亡奔跑 [DeathRun|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.DeathRun,
                    SortNumber = 38
                },
                new GameServerInfo
                {
                    Ip = "cs1.servers.example",
                    Port = 27018,
                    ServerName = "[星火社区] #06 连跳 [Bhop|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.Bhop,
                    SortNumber = 39
                },
                new GameServerInfo
                {
                    Ip = "cs1.servers.example",
                    Port = 27019,
                    ServerName = "[星火社区] #07 Trikz双人跳 Beta [Trikz|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.Trikz,
                    SortNumber = 40
                },
                new GameServerInfo
                {
                    Ip = "cs1.servers.example",
                    Port = 27026,
                    ServerName = "[星火社区] #08 滑翔 Beta [Surf|100tick|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.Surf,
                    SortNumber = 41
                },
                new GameServerInfo
                {
                    Ip = "cs1.servers.example",
                    Port = 27020,
                    ServerName = "[星火社区] #09 進撃の巨人 [Attack On Titan|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.Trikz,
                    SortNumber = 42
                },
                new GameServerInfo
                {
                    Ip = "cs1.servers.example",
                    Port = 27023,
                    ServerName = "[星火社区] #13 末日生存 [DayZ|CN]",
                    ServerGroup = GameServerGameType.CounterStrikeSourceV34,
                    ServerNetType = GameServerNetType.Telecom,
                    ServerGameType =  GameServerModeType.Trikz,
                    SortNumber = 43
                }
            };
        }

        /// <summary>
        /// Not affected by the API version check: it always returns the same three entries, which
        /// are new instances carrying the same values as sort numbers 1 to 3 of the built-in list.
        /// </summary>
        public List<GameServerInfo> GetHomeFastSelectorServerList()
        {
            // Kept separate from GetDefaultServerList, so changing one list does not change the
            // other.
            return new List<GameServerInfo>()
            {
                new GameServerInfo
                {
                    Ip = "cs2.servers.example",
                    Port = 27053,
                    ServerName = "[星火社区] 等候大厅-你画我猜 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.Draw,
                    SortNumber = 1
                },
                new GameServerInfo
                {
                    Ip = "cs2.servers.example",
                    Port = 27050,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 1# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 2
                },
                new GameServerInfo
                {
                    Ip = "cs2.servers.example",
                    Port = 27051,
                    ServerName = "[星火社区] 僵尸逃跑 ZE 2# 多线",
                    ServerGroup = GameServerGameType.CounterStrikeGlobalOffensive,
                    ServerNetType = GameServerNetType.MainLine,
                    ServerGameType =  GameServerModeType.ZombieEscape,
                    SortNumber = 3
                }
            };
        }

        /// <summary>
        /// Turns every value of enum T into a Code and Name pair for a combo box. Neither group nor
        /// mode is filtered here, so values excluded elsewhere, such as the mode checked against
        /// 999, still appear.
        /// </summary>
        public List<ComboBoxModel> GetEnumTypes<T>()
        {
            var datas = new List<ComboBoxModel>();
            // GetValues throws ArgumentException when T is not an enum, and returns the values
            // sorted by unsigned magnitude rather than in declaration order.
            var arr = System.Enum.GetValues(typeof(T));
            // Each boxed enum value is unboxed to int here, so an enum whose underlying type is
            // not int throws InvalidCastException.
            foreach (int item in arr)
            {
                // GetName accepts the underlying integer value. For example, a value of 3 gives
                // the member name declared for 3.
                string name = System.Enum.GetName(typeof(T), item);
                datas.Add(new ComboBoxModel { Code = item, Name = name });
            }
            // One entry per value returned by GetValues, in that sorted order; an enum with no
            // members gives an empty list.
            return datas;
        }
    }
}
