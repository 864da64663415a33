/*
 * Describes a file by name, size, path, MD5 and extension, and fills every field except the size
 * from a database row.
 */
using System;
using System.Data;

namespace Common.Models
{
    /// <summary>
    /// 文件模型类
    /// </summary>
    public class FileModel
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { set; get; }

        /// <summary>
        /// 文件大小
        /// </summary>
        public string FileSize { set; get; }

        /// <summary>
        /// 文件地址
        /// </summary>
        public string FilePath { set; get; }

        /// <summary>
        /// MD5码
        /// </summary>
        public string MD5 { set; get; }

        /// <summary>
        /// 文件扩展名
        /// </summary>
        public string FileExtension { set; get; }

        /// <summary>
        /// FileSize is not read here, so it stays null unless it is set elsewhere; each other field
        /// gets an empty string when its cell is DBNull.
        /// </summary>
        public void LoadFromDataRow(DataRow dr)
        {
            this.FileName = dr["FileName"] != System.DBNull.Value ? Convert.ToString(dr["FileName"]) : "";
            this.FileExtension = dr["FileExtension"] != System.DBNull.Value ? Convert.ToString(dr["FileExtension"]) : "";
            this.FilePath = dr["FilePath"] != System.DBNull.Value ? Convert.ToString(dr["FilePath"]) : "";
            // The MD5 text is copied as stored, without checking its format.
            this.MD5 = dr["MD5"] != System.DBNull.Value ? Convert.ToString(dr["MD5"]) : "";
        }
    }
}
