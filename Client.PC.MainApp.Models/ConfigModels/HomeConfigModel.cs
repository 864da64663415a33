using Client.PC.MainApp.Models.Base;
using System;
using System.Data;

namespace Client.PC.MainApp.Models.ConfigModels
{
    /// <summary>
    /// 主页配置及模型
    /// </summary>
    public class HomeConfigModel : BaseConfigModel
    {
        #region 配置项
        /// <summary>
        /// 模式选择
        /// 0：战役；1：僵尸；2：搜打撤；
        /// </summary>
        public int GameModel { get; set; } = 2;

        /// <summary>
        /// 是否自动进入游戏
        /// </summary>
        public bool IsAutoJoinGame { get; set; } = false;
        #endregion

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="dr"></param>
        public override void LoadFromDataRow(DataRow dr)
        {
            // Base fields load first so the timestamps come from the same row before the derived
            // columns are read.
            base.LoadFromDataRow(dr);
            // A null column reads as false rather than throwing from Convert.ToBoolean on DBNull.
            this.IsAutoJoinGame = dr["IsAutoJoinGame"] != DBNull.Value && Convert.ToBoolean(dr["IsAutoJoinGame"]);
            // A null GameModel column loads as the property initializer's default, 2.
            this.GameModel = dr["GameModel"] != DBNull.Value ? Convert.ToInt32(dr["GameModel"]) : 2;
        }
    }
}
