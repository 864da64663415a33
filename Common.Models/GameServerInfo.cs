using Common.Enum;

namespace Common.Models
{
    /// <summary>
    /// One game server as listed to the player, with live counts and ping refreshed outside this
    /// class.
    /// </summary>
    public class GameServerInfo
    {
        /// <summary>
        /// 服务器IP
        /// </summary>
        public string Ip { set; get; }

        /// <summary>
        /// 端口
        /// </summary>
        public ushort Port { set; get; }

        /// <summary>
        /// 服名
        /// </summary>
        public string ServerName { set; get; }

        /// <summary>
        /// 服务在线人数
        /// </summary>
        public long Player { set; get; }

        public GameServerGameType ServerGroup { set; get; }

        public GameServerNetType ServerNetType { set; get; }

        public GameServerModeType ServerGameType { set; get; }

        /// <summary>
        /// 排序号
        /// </summary>
        public int SortNumber { set; get; }

        /// <summary>
        /// Built on every read from Player and MaxPlayer, e.g. 12 and 32 give "12/32"; no setter
        /// exists.
        /// </summary>
        public string ShowPlay { get { return this.Player.ToString() + "/" + this.MaxPlayer.ToString(); } }

        /// <summary>
        /// 玩家上限
        /// </summary>
        public long MaxPlayer { set; get; }

        /// <summary>
        /// 地图名
        /// </summary>
        public string MapName { set; get; }

        /// <summary>
        /// 当前网络延迟（需要实时刷新）
        /// </summary>
        public int Ping { set; get; }
    }
}
