/*
 * Describes the newest client version read from a database row: its id, its version string and how
 * the update is to be applied.
 */
using Common.Enum;
using System;
using System.Data;

namespace Common.Models
{
    public class ClientVersionModel
    {
        /// <summary>
        /// 当前版本
        /// </summary>
        public string Version { set; get; }

        /// <summary>
        /// 最新版本号ID
        /// </summary>
        public int VersionID { set; get; }

        /// <summary>
        /// 更新类型
        /// </summary>
        public ClientUpdateType UpdateType { set; get; }
        
        public void LoadFromDataRow(DataRow dr)
        {
            // A null id cell gives VersionID 0.
            this.VersionID = dr["id"] != System.DBNull.Value ? Convert.ToInt32(dr["id"]) : 0;
            this.Version = dr["Version"] != System.DBNull.Value ? Convert.ToString(dr["Version"]) : "";
            int updateType = dr["UpdateType"] != System.DBNull.Value ? Convert.ToInt32(dr["UpdateType"]) : 0;
            // Code 2 maps to forcible, while 1, a null cell (read as 0) and any other value fall
            // back to cut, so a stored 5 gives cut.
            switch (updateType)
            {
                case 1: this.UpdateType = ClientUpdateType.cut; break;
                case 2: this.UpdateType = ClientUpdateType.forcible; break;
                default: this.UpdateType = ClientUpdateType.cut; break;
            }
        }
    }
}
