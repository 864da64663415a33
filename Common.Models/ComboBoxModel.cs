/*
 * Holds a code and name pair for a combo box entry, loaded from a data row.
 */
using System;
using System.Data;

namespace Common.Models
{
    public class ComboBoxModel
    {
        /// <summary>
        /// 组件的代码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 组件名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A null Code becomes 0 and a null Name becomes an empty string.
        /// </summary>
        public void LoadFromDataRow(DataRow dr)
        {
            this.Code = dr["Code"] != System.DBNull.Value ? Convert.ToInt32(dr["Code"]) : 0;
            this.Name = dr["Name"] != System.DBNull.Value ? Convert.ToString(dr["Name"]) : "";
        }
    }
}
