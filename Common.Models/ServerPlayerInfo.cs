namespace Common.Models
{
    public class ServerPlayerInfo
    {
        /// <summary>
        /// 玩家名
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 得分
        /// </summary>
        public int? Score { set; get; }

        /// <summary>
        /// 游戏时间
        /// </summary>
        public string Time { set; get; }
    }
}
