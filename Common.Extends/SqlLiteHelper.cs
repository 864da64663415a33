/*
 * Maps a model type onto a one-row SQLite table by reflection, one column per read-write public
 * instance property, typed from its CLR type. CreateTable builds the table and inserts the model,
 * CheckColumnExists adds columns the model gained, and ClassPropertyHelper renders a model's
 * values as an update set clause.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Common.Extends
{
    /// <summary>
    /// SqlLite帮助类：配置表每个公共属性一列，表中只有一行
    /// </summary>
    public static class SqlLiteHelper
    {
        public static DataSet ExecuteDataSet(SQLiteConnection connection, string sql)
        {
            // Opens only a closed connection and never closes it, so the caller owns the
            // connection's lifetime.
            Open(connection);
            DataSet dataSet = new DataSet();
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(sql, connection))
            {
                adapter.Fill(dataSet);
            }
            return dataSet;
        }

        /// <summary>
        /// 执行语句，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(SQLiteConnection connection, string sql, params SQLiteParameter[] parameters)
        {
            Open(connection);
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 为表补上模型新增的列
        /// </summary>
        public static void CheckColumnExists<T>(SQLiteConnection connection, string tableName)
        {
            DataTable columns = ExecuteDataSet(connection, "pragma table_info(" + Quote(tableName) + ")").Tables[0];
            List<string> names = columns.Rows.Cast<DataRow>().Select(x => Convert.ToString(x["name"])).ToList();
            foreach (PropertyInfo property in Properties(typeof(T)))
            {
                // Case is ignored because SQLite column names are case-insensitive, so property
                // Volume matches column volume.
                if (!names.Contains(property.Name, StringComparer.OrdinalIgnoreCase))
                {
                    // The added column has no default, so the existing row holds NULL in it.
                    ExecuteNonQuery(connection, "alter table " + Quote(tableName) + " add column [" + property.Name + "] " + ColumnType(property.PropertyType));
                }
            }
        }

        public static void CreateTable<T>(SQLiteConnection connection, string tableName) where T : new()
        {
            CreateTable(connection, tableName, new T());
        }

        /// <summary>
        /// 建表并写入一行：给定的模型
        /// </summary>
        public static void CreateTable<T>(SQLiteConnection connection, string tableName, T model)
        {
            List<PropertyInfo> properties = Properties(typeof(T));
            ExecuteNonQuery(connection, "create table " + Quote(tableName) + " (" + string.Join(", ", properties.Select(x => "[" + x.Name + "] " + ColumnType(x.PropertyType))) + ")");
            // Values bind as @p0, @p1 and so on in property order; for properties A and B the
            // statement is insert into "t" ([A], [B]) values (@p0, @p1), and a null value is
            // stored as NULL.
            ExecuteNonQuery(connection, "insert into " + Quote(tableName) + " (" + string.Join(", ", properties.Select(x => "[" + x.Name + "]")) + ") values ("
                + string.Join(", ", properties.Select((x, i) => "@p" + i)) + ")",
                properties.Select((x, i) => new SQLiteParameter("@p" + i, x.GetValue(model) ?? DBNull.Value)).ToArray());
        }

        private static void Open(SQLiteConnection connection)
        {
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
        }

        private static string Quote(string tableName)
        {
            // Doubles embedded quotes so the name stays one identifier, e.g. a"b becomes "a""b";
            // null becomes an empty quoted name.
            return "\"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        internal static List<PropertyInfo> Properties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.CanRead && x.CanWrite).ToList();
        }

        private static string ColumnType(Type type)
        {
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) return "REAL";
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte)) return "INTEGER";
            if (type == typeof(bool)) return "BOOLEAN";
            if (type == typeof(DateTime)) return "DATETIME";
            // Everything else is TEXT, including strings, enums and nullable types: int? is not
            // typeof(int).
            return "TEXT";
        }
    }

    /// <summary>
    /// 类属性帮助类
    /// </summary>
    public static class ClassPropertyHelper
    {
        /// <summary>
        /// 模型的属性：类型、名称和以文本表示的值
        /// </summary>
        public static List<(string Type, string Name, string Remark)> GetPropertyNames(object model)
        {
            return SqlLiteHelper.Properties(model.GetType()).Select(x =>
            {
                object value = x.GetValue(model);
                // DateTime uses the current culture, everything else the invariant one, so 1.5
                // stays 1.5 under any locale; a null value gives an empty string.
                string text = value is DateTime date ? date.ToString(CultureInfo.CurrentCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
                return (x.PropertyType.Name, x.Name, text);
            }).ToList();
        }

        /// <summary>
        /// 生成update语句的set部分：[Name]='值'
        /// </summary>
        public static string ToSqlLiteUpdateString(List<(string Type, string Name, string Remark)> propertyList)
        {
            // Single quotes are doubled, e.g. name Path with value it's gives [Path]='it''s';
            // pairs are joined by commas without spaces.
            return string.Join(",", propertyList.Select(x => "[" + x.Name + "]=" + (x.Remark == null ? "null" : "'" + x.Remark.Replace("'", "''") + "'")));
        }
    }
}
