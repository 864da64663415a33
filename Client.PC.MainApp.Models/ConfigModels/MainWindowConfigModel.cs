/*
 * Stores the main window's width and height, defaulting to 900 by 550, and reads both from a
 * DataRow after the base timestamps.
 */
using Client.PC.MainApp.Models.Base;
using System;
using System.Data;

namespace Client.PC.MainApp.Models.ConfigModels
{
    /// <summary>
    /// 主窗体配置项模型
    /// </summary>
    public class MainWindowConfigModel : BaseConfigModel
    {
        #region 配置项
        /// <summary>
        /// 宽度
        /// </summary>
        public double Width { get; set; } = 900;
        /// <summary>
        /// 高度
        /// </summary>
        public double Height { get; set; } = 550;
        #endregion

        /// <summary>
        /// 解析数据
        /// </summary>
        /// <param name="dr"></param>
        public override void LoadFromDataRow(DataRow dr)
        {
            base.LoadFromDataRow(dr);
            // Convert.ToInt32 rounds the stored number, so 900.6 loads as 901, while DBNull gives
            // the 900 default.
            this.Width = dr["Width"] != DBNull.Value ? Convert.ToInt32(dr["Width"]) : 900;
            this.Height = dr["Height"] != DBNull.Value ? Convert.ToInt32(dr["Height"]) : 550;
        }
    }
}
