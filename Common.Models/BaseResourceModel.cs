/*
 * Holds a resource file's name, path and an existence flag; name and path are filled from a
 * database row, where null cells become empty strings.
 */
using System;
using System.Data;

namespace Common.Models
{
    public class BaseResourceModel
    {
        /// <summary>
        /// 是否存在
        /// </summary>
        public bool IsExist { get; set; }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get { return _FileName; } set { _FileName = value; } }
        private string _FileName = "";

        /// <summary>
        /// 文件地址
        /// </summary>
        public string FilePath { get { return _FilePath; } set { _FilePath = value; } }
        private string _FilePath = "";

        /// <summary>
        /// Reads only the FileName and FilePath columns, so IsExist keeps whatever value it already
        /// had.
        /// </summary>
        public void LoadFromDataRow(DataRow dr)
        {
            this.FileName = dr["FileName"] != System.DBNull.Value ? Convert.ToString(dr["FileName"]) : "";
            this.FilePath = dr["FilePath"] != System.DBNull.Value ? Convert.ToString(dr["FilePath"]) : "";
        }
    }
}
