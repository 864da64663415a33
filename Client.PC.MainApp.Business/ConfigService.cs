/*
 * Keeps each configuration model as a table in a local SQLite file under the application folder,
 * one table per table name. A shared connection is created lazily, after making sure the folder
 * and the file exist. GetConfig and UpdateConfig both look the table up in sqlite_master and
 * create it when it is absent. Otherwise they call CheckColumnExists for the model type before
 * they read or update. A read loads every row, newest MDate first, into one model, and an update
 * builds its SET text from the model's property list.
 */
using Client.PC.MainApp.Models;
using Client.PC.MainApp.Models.Base;
using Common.Extends;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;

namespace Client.PC.MainApp.Business
{
    public class ConfigService
    {
        /// <summary>
        /// 配置路径
        /// </summary>
        public string ConfigPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory + "\\Config";

        /// <summary>
        /// 配置数据库路径
        /// </summary>
        public string ConfigDBPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory + "\\Config\\Config.bin";

        /// <summary>
        /// 共享锁
        /// </summary>
        private readonly object ConfigConnectionLock = new object();

        /// <summary>
        /// 配置数据库连接
        /// </summary>
        SQLiteConnection _ConfigConnection;
        private SQLiteConnection ConfigConnection
        {
            get
            {
                // Under this lock, threads that reach the getter at the same time all get the same
                // connection. The setter assigns the field without taking the lock.
                lock (ConfigConnectionLock)
                {
                    if (_ConfigConnection == null)
                    {
                        // The file is created before the connection string points at it.
                        // CheckSqlLiteDBExists only logs its failures, so the connection is built
                        // either way.
                        CheckSqlLiteDBExists();
                        _ConfigConnection = new SQLiteConnection("Data Source=" + ConfigDBPath + ";Version=3;datetimeformat=CurrentCulture;");
                    }
                    return _ConfigConnection;
                }
            }
            set { _ConfigConnection = value; }
        }

        /// <summary>
        /// 检查是否所有数据库文件都已生成
        /// </summary>
        /// <returns></returns>
        public void CheckSqlLiteDBExists()
        {
            // When the file already exists nothing is done, so an existing database is never
            // replaced.
            if (!File.Exists(ConfigDBPath))
            {
                try
                {
                    if (!Directory.Exists(ConfigPath))
                        Directory.CreateDirectory(ConfigPath);
                    SQLiteConnection.CreateFile(ConfigDBPath);
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so the caller is not told that the
                    // folder or file could not be made.
                    LogHelper.Error(ex, "创建配置文件的SqlLite数据库失败");
                }
            }
        }

        /// <summary>
        /// 获取游戏本地配置
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns>配置模型</returns>
        public T GetConfig<T>(string tableName) where T :BaseConfigModel, new()
        {
            // Double quotes inside the name are doubled and the whole name is wrapped in double
            // quotes. For example, my"cfg becomes "my""cfg", which SQLite reads as one identifier.
            // A null name becomes an empty identifier.
            string quotedTableName = "\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
            // Here the name is compared as a string literal, with single quotes doubled. So
            // O'Brien is sent as 'O''Brien' and matches the table named O'Brien.
            using (DataSet dtSource = SqlLiteHelper.ExecuteDataSet(ConfigConnection, "select * from sqlite_master where [type]='table' and [name]='" + (tableName ?? string.Empty).Replace("'", "''") + "'"))
            {
                if (dtSource.Tables[0].Rows.Count > 0)
                {
                    SqlLiteHelper.CheckColumnExists<T>(ConfigConnection, tableName);
                    // Rows come newest MDate first, and each one is loaded into the same model in
                    // that order. With two rows, the older row is loaded last.
                    DataSet dt = SqlLiteHelper.ExecuteDataSet(ConfigConnection, "select * from " + quotedTableName + " order by MDate desc");
                    T result = new T();
                    foreach (DataRow dr in dt.Tables[0].Rows)
                    {
                        result.LoadFromDataRow(dr);
                    }
                    return result;
                }
                else
                {
                    // On first use the table is created with one row holding a default model, the
                    // row that later updates change, and that default model is returned.
                    SqlLiteHelper.CreateTable<T>(ConfigConnection, tableName);
                    return new T();
                }
            }
        }

        /// <summary>
        /// 更新我的配置
        /// </summary>
        /// <param name="model">配置模型</param>
        /// <param name="tableName">表名</param>
        public void UpdateConfig<T>(T model,string tableName) where T : BaseConfigModel, new()
        {
            // This is quoted the same way as in GetConfig, and the name is escaped separately for
            // the sqlite_master lookup below.
            string quotedTableName = "\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
            using (DataSet dtSource = SqlLiteHelper.ExecuteDataSet(ConfigConnection, "select * from sqlite_master where [type]='table' and [name]='" + (tableName ?? string.Empty).Replace("'", "''") + "'"))
            {
                if (dtSource.Tables[0].Rows.Count > 0)
                {
                    SqlLiteHelper.CheckColumnExists<T>(ConfigConnection, tableName);
                    List<(string Type, string Name, string Remark)> propertyList = ClassPropertyHelper.GetPropertyNames(model);
                    string sql = "update " + quotedTableName + " set " + ClassPropertyHelper.ToSqlLiteUpdateString(propertyList);
                    // When zero rows change, the table name and the SET text are logged and
                    // nothing is thrown, so the caller cannot tell that the update failed.
                    if (SqlLiteHelper.ExecuteNonQuery(ConfigConnection, sql) == 0)
                    {
                        LogHelper.Error(new Exception(), "更新配置表失败，表:" + tableName + "，值:" + ClassPropertyHelper.ToSqlLiteUpdateString(propertyList));
                    }
                }
                else
                {
                    // Here the given model is passed to CreateTable, while GetConfig's first-use
                    // path passes none.
                    SqlLiteHelper.CreateTable<T>(ConfigConnection, tableName, model);
                }
            }
        }
    }
}
