/*
 * Keeps the server list's two mode selectors and two panel flags. Each is read from the DataRow
 * column of the same name after the base timestamps, and a DBNull cell yields 0 or false, matching
 * the initializers.
 */
using Client.PC.MainApp.Models.Base;
using System;
using System.Data;

namespace Client.PC.MainApp.Models.ConfigModels
{
    /// <summary>
    /// 服务器列表配置
    /// </summary>
    public class ServerListConfigModel : BaseConfigModel
    {
        /// <summary>
        /// 模式选择
        /// 0:战役；1:僵尸；2:战术口罩
        /// </summary>
        public int GameServerModelType { get; set; } = 0;
        /// <summary>
        /// 模式选择
        /// 0:搜打撤；1:护航；2:纯搜打撤；3:狩猎
        /// </summary>
        public int GameServerGamelType { get; set; } = 0;
        /// <summary>
        /// 是否显示服务器信息
        /// </summary>
        public bool IsShowSeverInfo { get; set; } = false;
        /// <summary>
        /// 是否展开面板
        /// </summary>
        public bool IsExpanded { get; set; } = false;
        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="dr"></param>
        public override void LoadFromDataRow(DataRow dr)
        {
            base.LoadFromDataRow(dr);
            // The number is taken as stored, with no check against the ranges listed on the
            // property.
            this.GameServerModelType = dr["GameServerModelType"] != DBNull.Value ? Convert.ToInt32(dr["GameServerModelType"]) : 0;
            this.GameServerGamelType = dr["GameServerGamelType"] != DBNull.Value ? Convert.ToInt32(dr["GameServerGamelType"]) : 0;
            // The && short-circuits, so Convert.ToBoolean never sees DBNull; a numeric 1 or the
            // string "True" loads as true.
            this.IsShowSeverInfo = dr["IsShowSeverInfo"] != DBNull.Value && Convert.ToBoolean(dr["IsShowSeverInfo"]);
            this.IsExpanded = dr["IsExpanded"] != DBNull.Value && Convert.ToBoolean(dr["IsExpanded"]);
        }
    }
}
