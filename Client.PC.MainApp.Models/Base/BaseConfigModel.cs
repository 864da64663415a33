/*
 * Holds the creation and modification times shared by every config model; subclasses override
 * LoadFromDataRow and call this base first, so these two columns load before their own.
 */
using System;
using System.Data;

namespace Client.PC.MainApp.Models.Base
{
    /// <summary>
    /// 基础配置模型
    /// </summary>
    public class BaseConfigModel
    {
        #region 配置数据初始化
        /// <summary>
        /// 创建日期
        /// </summary>
        public DateTime Cdate { get; set; } = DateTime.Now;
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime MDate { get; set; } = DateTime.Now;
        #endregion

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="dr"></param>
        public virtual void LoadFromDataRow(DataRow dr)
        {
            // A DBNull cell falls back to the time of loading, and a row with no such column makes
            // the indexer throw.
            this.Cdate = dr["Cdate"] != DBNull.Value ? Convert.ToDateTime(dr["Cdate"]) : DateTime.Now;
            this.MDate = dr["MDate"] != DBNull.Value ? Convert.ToDateTime(dr["MDate"]) : DateTime.Now;
        }
    }
}
