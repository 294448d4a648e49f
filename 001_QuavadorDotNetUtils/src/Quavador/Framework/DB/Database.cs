/*
 * Defines a provider-neutral base for running SQL, where subclasses supply the connection,
 * transaction, parameter and DataSet-filling parts. Every ExecuteNonQuery, ExecuteScalar,
 * ExecuteReader and ExecuteDataSet call goes through one of the CommonExecute overloads. Calls
 * that take command text but no transaction open a fresh connection from ConnectionString and
 * dispose it afterwards. Calls that take a transaction build the command on that transaction's own
 * connection and leave the connection to the caller. Calls that take a DbCommand use the caller's
 * command as is. In each case the realCore delegate decides what kind of execution runs once the
 * connection is open.
 */
using System;
using System.Data;
using System.Data.Common;
namespace Quavador.Framework.DB
{
    /// <summary>
    /// 数据引擎抽象类，由于多数据库引擎的访问没有统一的标准，此类定义了与数据库互访的通用方法
    /// 同时扩展.net原生的数据访问，使编程更简单，也可以做为原生data provider操作的替代品（当然必须先继承实现）
    /// </summary>
    public abstract class Database
    {
        /// <summary>
        /// 实现此方法，以创建对应的DbConnection
        /// </summary>
        /// <returns></returns>
        public abstract DbConnection CreateConnection();

        /// <summary>
        /// 实现此方法，以创建对应类型的DbTransaction
        /// </summary>
        /// <returns></returns>
        public abstract DbTransaction CreateTransaction();

        /// <summary>
        /// 实现此方法，以创建对应类型的DbParameter参数
        /// </summary>
        /// <param name="fieldName">字段名称</param>
        /// <param name="value">字段值</param>
        /// <returns></returns>
        public abstract DbParameter CreateParameter(string fieldName, object value);

        /// <summary>
        /// 实现此方法，以创建对应类型的DbParameter
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="dbType">字符串类型</param>
        /// <param name="value">此参数的值</param>
        /// <returns></returns>
        public abstract DbParameter CreateParameter(string fieldName, DbType dbType, object value);


        /// <summary>
        /// Hook used by all three ExecuteDataSet overloads. It is passed to CommonExecute as
        /// realCore, so it always receives a command whose connection has already been opened.
        /// </summary>
        protected abstract DataSet InnerExecuteDataSet(DbCommand cmd);

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="connectionString">数据库连接字符串</param>
        public Database(string connectionString)
        {
            // The setter is private, so the connection string can only be set here. Each
            // non-transactional call creates a new connection from it through CreateConnection.
            this.ConnectionString = connectionString;
        }


        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public String ConnectionString { get; private set; }



        #region --执行步骤模式的通用部分

        /// <summary>
        /// 处理不需要事务的公共部分
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="realCore">提供不同的命令执行方法ExecuteNonQuery/ExecuteScalar/ ExecuteReader</param>
        /// <param name="commandText">命令文本</param>
        /// <param name="commandParameters">带什么参数</param>
        /// <returns></returns>
        public T CommonExecute<T>(Func<DbCommand, T> realCore, string commandText, params DbParameter[] commandParameters)
        {
            // Each call gets its own connection, and the using block disposes it before returning.
            // The result must therefore be fully produced inside realCore: a row count or a scalar
            // works, but a live reader would not outlive the connection.
            T result = default(T);
            using (DbConnection conn = CreateConnection())
            {
                var cmd = conn.CreateCommand();
                cmd.CommandText = commandText;
                // A null parameter array, such as an explicit null passed to the params argument,
                // is skipped rather than iterated.
                if (commandParameters != null)
                {
                    foreach (var item in commandParameters)
                    {
                        cmd.Parameters.Add(item);
                    }
                }
                // The new connection is still closed at this point, so the core overload will open
                // it before realCore runs.
                result = CommonExecute(realCore, cmd);
            }
            return result;
        }

        /// <summary>
        /// 处理需要事务的公共部分
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="realCore">提供不同的命令执行方法ExecuteNonQuery/ExecuteScalar/ ExecuteReader</param>
        /// <param name="commandText">命令文本</param>
        /// <param name="transaction">事务</param>
        /// <param name="commandParameters">启动了事务后对应的参数</param>
        /// <returns></returns>
        public T CommonExecute<T>(Func<DbCommand, T> realCore, string commandText, DbTransaction transaction, params DbParameter[] commandParameters)
        {
            // Fails before anything touches transaction.Connection. A null transaction throws
            // ArgumentNullException, and a committed or rolled-back one, whose Connection is null,
            // throws ArgumentException.
            DatabaseUtil.ValidateTransaction(transaction);
            T result = default(T);
            // Only the command is disposed here, not the connection. The connection belongs to the
            // transaction and stays open for the caller's later commands and their commit or
            // rollback.
            using (var cmd = transaction.Connection.CreateCommand())
            {
                // Enlists the command in the caller's transaction, so its work commits or rolls
                // back together with that transaction.
                cmd.Transaction = transaction;
                cmd.CommandText = commandText;
                if (commandParameters != null)
                {
                    foreach (var item in commandParameters)
                    {
                        cmd.Parameters.Add(item);
                    }
                }
                result = CommonExecute(realCore, cmd);
            }
            return result;
        }

        /// <summary>
        /// 共同处理任何一种执行方法的核心部分
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="realCore">提供不同的命令执行方法ExecuteNonQuery/ExecuteScalar/ ExecuteReader</param>
        /// <param name="cmd">命令文本</param>
        /// <returns></returns>
        public T CommonExecute<T>(Func<DbCommand, T> realCore, DbCommand cmd)
        {
            T result = default(T);
            // Opens the connection only when it is Closed and never closes it. Closing is left to
            // the caller's using block, to the caller that owns the transaction, or to
            // CommandBehavior.CloseConnection on readers.
            if (cmd.Connection.State == ConnectionState.Closed)
                cmd.Connection.Open();
            result = realCore(cmd);
            return result;
        }
        #endregion

        #region --ADO.NET Helper原始Provider方法，仅仅增加通用性,Update/Insert/Detete/ExecScalar

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="commandText">SQL命令</param>
        /// <param name="commandParameters">SQL参数</param>
        /// <returns>返回影响的行数</returns>
        public Int32 ExecuteNonQuery(string commandText, params DbParameter[] commandParameters)
        {
            // realCore here returns the affected-row count from ExecuteNonQuery.
            return CommonExecute(cmd => cmd.ExecuteNonQuery(), commandText, commandParameters);
        }

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="commandText">SQL命令</param>
        /// <param name="transaction">事务</param>
        /// <param name="commandParameters">SQL参数</param>
        /// <returns>返回影响的行数</returns>
        public Int32 ExecuteNonQuery(string commandText, DbTransaction transaction, params DbParameter[] commandParameters)
        {
            return CommonExecute(cmd => cmd.ExecuteNonQuery(), commandText, transaction, commandParameters);
        }
        /// <summary>
        /// 执行SQL
        /// </summary> 
        /// <param name="command">SQL命令</param>
        /// <returns>返回影响的行数</returns>
        public Int32 ExecuteNonQuery(DbCommand command)
        {
            // Runs the caller's command on its own connection, opening that connection if it is
            // closed. The connection is left open afterwards, and the caller keeps ownership of
            // both the command and the connection.
            return CommonExecute(cmd => cmd.ExecuteNonQuery(), command);
        }

        /// <summary>
        /// 执行SQL
        /// </summary> 
        /// <param name="commandText">SQL文本</param>
        /// <param name="commandParameters">SQL参数</param>
        /// <returns>首行首列的值</returns>
        public object ExecuteScalar(string commandText, params DbParameter[] commandParameters)
        {
            // Returns the first column of the first row, exactly as the provider's ExecuteScalar
            // gives it.
            return CommonExecute(cmd => cmd.ExecuteScalar(), commandText, commandParameters);
        }
        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="commandText">SQL命令</param>
        /// <param name="transaction">事务</param>
        /// <param name="commandParameters">SQL参数</param>
        /// <returns>首行首列的值</returns>
        public object ExecuteScalar(string commandText, DbTransaction transaction, params DbParameter[] commandParameters)
        {
            return CommonExecute(cmd => cmd.ExecuteScalar(), commandText, transaction, commandParameters);
        }

        /// <summary>
        /// 执行SQL
        /// </summary> 
        /// <param name="command">SQL命令</param>
        /// <returns>首行首列的值</returns>
        public Object ExecuteScalar(DbCommand command)
        {
            return CommonExecute(cmd => cmd.ExecuteScalar(), command);
        }

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="commandText">SQL文本</param>
        /// <param name="shellExecute">要使用IDataReader做什么</param>
        /// <param name="commandParameters">SQL参数</param>
        /// <returns>已关闭的IDataReader</returns>
        public IDataReader ExecuteReader(string commandText, Action<IDataReader> shellExecute, params DbParameter[] commandParameters)
        {
            // The reader is only usable inside shellExecute. The inner using disposes it right
            // after the callback, and the outer using then disposes the connection. The returned
            // IDataReader is already closed, so all row reading has to happen in the callback.
            using (var connection = CreateConnection())
            {
                var cmd = connection.CreateCommand();
                cmd.CommandText = commandText;
                if (commandParameters != null)
                {
                    foreach (var item in commandParameters)
                    {
                        cmd.Parameters.Add(item);
                    }
                }
                // CloseConnection makes closing the reader also close the connection. The outer
                // using would dispose the connection in any case.
                var idataReader = CommonExecute<IDataReader>(dbCommand => dbCommand.ExecuteReader(CommandBehavior.CloseConnection), cmd);
                using (idataReader)
                {
                    // With a null callback, the query still executes, and the reader is opened and
                    // closed without being read.
                    if (shellExecute != null)
                    {
                        shellExecute(idataReader);
                    }
                }
                return idataReader;
            }
        }

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="commandText">SQL文本</param>
        /// <param name="transaction">事务</param>
        /// <param name="commandParameters">SQL参数</param>
        /// <returns>返回IDataReader</returns>
        public IDataReader ExecuteReader(string commandText, DbTransaction transaction, params DbParameter[] commandParameters)
        {
            // No CloseConnection here, because the connection belongs to the transaction. The
            // reader is returned open, and the caller must dispose it.
            return CommonExecute<IDataReader>(cmd => cmd.ExecuteReader(), commandText, transaction, commandParameters);
        }

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="command">SQL命令</param>
        /// <returns>返回IDataReader</returns>
        public IDataReader ExecuteReader(DbCommand command)
        {
            // Disposing the returned reader closes the command's connection too, so the caller
            // should not expect to reuse that connection afterwards.
            return CommonExecute<IDataReader>(cmd => cmd.ExecuteReader(CommandBehavior.CloseConnection), command);
        }
        #endregion

        #region --ADO.NET Helper原始Provider方法，延伸扩展,DataSet

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="command">SQL命令</param>
        /// <returns>返回DataSet</returns>
        public DataSet ExecuteDataSet(DbCommand command)
        {
            // The command's connection is opened if needed, and then the subclass's
            // InnerExecuteDataSet fills and returns the DataSet.
            return CommonExecute<DataSet>(InnerExecuteDataSet, command);
        }

        /// <summary>
        /// 执行SQL
        /// </summary> 
        /// <param name="commandText">SQL命令</param>
        /// <param name="transaction">事务</param>
        /// <param name="commandParameters">SQL命令</param>
        /// <returns>返回DataSet</returns>
        public DataSet ExecuteDataSet(string commandText, DbTransaction transaction, params DbParameter[] commandParameters)
        {
            // Same as the transactional text path above, with the DataSet filled inside the
            // caller's transaction.
            return CommonExecute<DataSet>(InnerExecuteDataSet, commandText, transaction, commandParameters);
        }
        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="commandText">SQL命令</param>    
        /// <returns>返回DataSet</returns>
        public DataSet ExecuteDataSet(string commandText, params DbParameter[] commandParameters)
        {
            // Opens a fresh connection, fills the DataSet through InnerExecuteDataSet, and
            // disposes the connection before returning the filled DataSet.
            return CommonExecute<DataSet>(InnerExecuteDataSet, commandText, commandParameters);
        }
        #endregion
    }
}
