using System;
using System.Data.Common;

namespace Quavador.Framework.DB.Sqlite
{
    /// <summary>
    /// 数据库工具类
    /// </summary>
    public static class SqliteUtil
    {
        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        public static int GetUserVersionNum(this SqliteDatabase database)
        {
            string sql = "PRAGMA user_version";
            var objValue = database.ExecuteScalar(sql, new DbParameter[0]);
            // Convert.ToInt32 narrows the 64-bit integer SQLite returns; a new database reports 0.
            return Convert.ToInt32(objValue);
        }

        /// <summary>
        /// 设置版本号
        /// </summary>
        /// <param name="database"></param>
        /// <param name="versionNum"></param>
        public static void SetUserVersionNum(this SqliteDatabase database, int versionNum)
        {
            string sql = "PRAGMA user_version=" + versionNum;
            database.ExecuteNonQuery(sql, new DbParameter[0]);
        }
    }
}
