/*
 * Provides the SQLite data-access class for entity type T. It takes its connection string from
 * SQLiteHelper, creates a new SqliteDatabase for each query, builds typed SQLiteParameters for
 * primary-key values, and overrides single-row lookup to append SQLite's LIMIT 1.
 */
using QUAVADOR.DotNetUtils.DB;
using System.Data.Common;
using System.Data.SQLite;

namespace Quavador.Framework.DB.Sqlite
{
    /// <summary>
    /// 对应Sqlite访问模式的数据层实现类
    /// </summary>
    public class SqliteDal<T> : AbstractDal<T>, IDal<T> where T : new()
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public SqliteDal()
        {
            // Every SqliteDal instance starts with the connection string held by SQLiteHelper.
            this.ConnectionString = SQLiteHelper.ConnectionString;
        }


        /// <summary>
        /// 根据关键字的值创建一个认可的参数，SqliteDal中重写，支持值类型（自增int/guid），此处实现为可空类型的未考虑
        /// </summary>
        /// <param name="key">关键字的类型，根据实际情况来定义</param>
        protected override DbParameter CreatePrimaryKeyParameter(object key)
        {
            // The DbType is derived from the key's runtime type, so an int key becomes Int32 and a
            // Guid key becomes Guid. Calling GetType means a null key throws here.
            SQLiteParameter parameter = new SQLiteParameter(PrimaryKey, DatabaseUtil.ConvertToDbType(key.GetType()));
            parameter.Value = key;
            return parameter;
        }

        /// <summary>
        /// 创建SqliteDatabase
        /// </summary>
        /// <returns></returns>
        public override Database CreateDatabase()
        {
            return new SqliteDatabase(ConnectionString);
        }

        /// <summary>
        /// 按单个条件查询，带Order By，由于涉及到SQL Injection问题，暂时不支持多个条件，子类可重写此方法
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns></returns>
        public override T FindSingle(string condition, string orderBy, params DbParameter[] parameters)
        {
            // Both fragments are checked before being spliced directly into the SQL text.
            ValidateInput(condition);
            ValidateInput(orderBy);
            T entity = default(T);
            // An example result: with condition "Name='a'", an empty orderBy and DefaultSortField
            // "ID", the command becomes "Select * From T  Where Name='a'  Order By ID ASC  LIMIT
            // 1".
            string commandText = string.Format("Select * From {0} ", TableName);
            if (!string.IsNullOrWhiteSpace(condition))
            {
                commandText += string.Format(" Where {0} ", condition);
            }
            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                commandText += (" Order By " + orderBy);
            }
            else
            {
                // An explicit orderBy takes priority, and only when it is blank does
                // DefaultSortField apply, ascending. With both blank, there is no Order By, and
                // the single row returned is whichever one SQLite yields first.
                if (!string.IsNullOrWhiteSpace(DefaultSortField))
                {
                    commandText += (" Order By " + DefaultSortField + " ASC");
                }
            }
            commandText += string.Format("  LIMIT 1");

            Database db = CreateDatabase();
            // The entity has to be built inside the callback, because ExecuteReader disposes the
            // reader before it returns. If no row matches, default(T) is returned.
            db.ExecuteReader(commandText, (dataReader) =>
            {
                if (dataReader.Read())
                {
                    entity = ReaderToEntity(dataReader);
                }
            }, parameters);
            return entity;
        }
    }
}
