/*
 * Supplies the SQLite-specific pieces for the Database base class. These are connections built
 * from the base's ConnectionString, transactions on a freshly opened connection, typed parameters,
 * and DataSet filling through SQLiteDataAdapter.
 */
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace Quavador.Framework.DB.Sqlite
{
    public class SqliteDatabase : Database
    {
        public SqliteDatabase(string connectionString): base(connectionString)
        { }

        public override DbConnection CreateConnection()
        {
            return new SQLiteConnection(ConnectionString);
        }

        public override DbTransaction CreateTransaction()
        {
            // Each call builds and opens a new connection. Afterwards that connection is reachable
            // only through the returned transaction's Connection property.
            DbConnection cnn = CreateConnection();
            if (cnn.State != ConnectionState.Open)
            {
                cnn.Open();    
            }
            return cnn.BeginTransaction();
        }

        public override DbParameter CreateParameter(string fieldName, object value)
        { 
            // The DbType is inferred from value's runtime type through DatabaseUtil, so a null
            // value throws here. Use the overload with an explicit DbType for nulls.
            SQLiteParameter param = new SQLiteParameter(fieldName, DatabaseUtil.ConvertToDbType(value.GetType()));
            param.Value = value;
            return param;
        }
        /// <summary>
        /// 创建参数
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="type"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override DbParameter CreateParameter(string fieldName, DbType type, object value)
        {
            SQLiteParameter param = new SQLiteParameter(fieldName, type);
            param.Value = value;
            return param;
        }

        /// <summary>
        /// 填充数据集
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        protected override DataSet InnerExecuteDataSet(DbCommand cmd)
        {
            DataSet ds = new DataSet();
            // cmd must really be an SQLiteCommand; any other DbCommand makes the as-cast yield
            // null. Fill opens the command's connection if it is closed and closes it again
            // afterwards.
            var adp = new SQLiteDataAdapter(cmd as SQLiteCommand);
            adp.Fill(ds);
            adp.Dispose();
            return ds;
        }      
    }
}
