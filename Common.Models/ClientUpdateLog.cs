/*
 * Holds one update-log entry, a type and a text, which both start as empty strings and are filled
 * from a data row.
 */
using System;
using System.Data;

namespace Common.Models
{
    public class ClientUpdateLog
    {
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get { return _Type; } set { _Type = value; } }
        private string _Type = "";

        /// <summary>
        /// 内容
        /// </summary>
        public string Text { get { return _Text; } set { _Text = value; } }
        private string _Text = "";

        /// <summary>
        /// A DBNull cell yields an empty string, so neither property ends up null after loading.
        /// </summary>
        public void LoadFromDataRow(DataRow dr)
        {
            this.Type = dr["Type"] != System.DBNull.Value ? Convert.ToString(dr["Type"]) : "";
            this.Text = dr["Text"] != System.DBNull.Value ? Convert.ToString(dr["Text"]) : "";
        }
    }
}
