/*
 * Generic base for table data-access classes that maps rows to entities of type T and back by
 * reflection over public properties, and builds SELECT, COUNT, INSERT, UPDATE and DELETE
 * statements as text around TableName, PrimaryKey and DefaultSortField. Subclasses supply the
 * provider-specific Database through CreateDatabase and the key parameter through
 * CreatePrimaryKeyParameter; each operation calls CreateDatabase afresh and hands the command text
 * and parameters to it. Entities become Hashtables of property name to value, which then drive the
 * column list, the parameter placeholders and the DbParameter list together. Free-text conditions
 * and ORDER BY clauses are passed to ValidateInput before being spliced into queries, while key
 * lookups bind the key through a parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Linq;
using QUAVADOR.DotNetUtils.Extend;


namespace Quavador.Framework.DB
{

    /// <summary>
    /// 数据层基类，合适的时机实现真正的数据操作，数据层抛出的SQL异常，确保不会被系统显示到页面上。
    /// </summary>
    public abstract class AbstractDal<T> where T : new()
    {
        /// <summary>
        /// 创建具体的Database，由子类实现
        /// </summary>
        /// <returns></returns>
        public abstract Database CreateDatabase();

        /// <summary>
        /// 创建认可关键字的对象
        /// </summary>
        /// <param name="key">key的类型，根据实际情况来定义</param>
        /// <returns></returns>
        protected abstract DbParameter CreatePrimaryKeyParameter(object key);
        /// <summary>
        /// 参数点位前缀，如SqlParameter的参数名称前是@，则传入“@”，一般不需要修改，除非使用OleDb访问MDB（Access版）
        /// </summary>
        protected string ParameterPrefix { get; set; } = "@";
        /// <summary>
        /// 极端的要求，即使表名、字段名不重复也得用此格式包装字段名，比如SqlSever "[{0}]",
        /// </summary>
        
        protected string SafeFieldFormat { get; set; } = "[{0}]";

        /// <summary>
        /// 一般由子类构造函数传进来
        /// </summary>
        protected string ConnectionString { get; set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        public AbstractDal()
        {

        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="primaryKey"></param>
        public AbstractDal(string tableName, string primaryKey)
        {
            // Both names are stored as given and spliced straight into SQL text; the parameterless
            // constructor leaves them null, so a subclass using it has to set them before any
            // query runs.
            TableName = tableName;
            PrimaryKey = primaryKey;
            // Defaulting the sort to the key makes FindSingle and Find order by the key ascending
            // whenever the caller gives no ORDER BY.
            DefaultSortField = primaryKey;
        }


        #region  辅助方法

        /// <summary>
        /// 操作哪个表，必须由子类创建时传入
        /// </summary>
        protected string TableName { get; set; }
        /// <summary>
        /// 操作哪个表的主键字段名称。与Bll层的代码生成机制一样，要求之间没有业务关系，一直单调增长，而且是最小单位，一般为int型
        /// </summary>
        protected string PrimaryKey { get; set; }
        /// <summary>
        /// 用于查找的排序字段名称，如Find/FindSingle时，如果是多个字段则用逗号分隔，如果没有通过ORDER BY赋予查询条件，则使用此参数做为默认排序字段
        /// </summary>
        protected string DefaultSortField { get; set; }



        /// <summary>
        /// 将IDataReader数据转换成T
        /// </summary>
        /// <param name="dr">IDataReader数据</param>
        /// <returns>转换后的实体对象</returns>
        protected virtual T ReaderToEntity(IDataReader dr)
        {
            // T is built with its public parameterless constructor (the new() constraint), so
            // every property not set below keeps its constructor value.
            T entity = new T();
            // Every public property is tried by name against the reader's columns, so entity
            // properties and column names have to match for a value to be copied.
            PropertyInfo[] propInfos = entity.GetType().GetProperties();
            foreach (var item in propInfos)
            {
                // A property with no matching column makes the reader indexer throw, and a failed
                // conversion throws too; the empty catch swallows both and moves on, so such
                // properties silently stay at their default.
                try
                {
                    // A database NULL arrives as DBNull, whose ToString is an empty string, so
                    // NULL columns are skipped and leave the property untouched; an empty string
                    // column is skipped the same way.
                    if (dr[item.Name].ToString() != "")
                        item.SetValue(entity, EnumExtends.ChangeType(dr[item.Name] ?? "", item.PropertyType), null);
                }
                catch
                {
                }
            }
            return entity;
        }

        /// <summary>
        ///  将实体对象T转为hashtable，key是属性名，value为属性值
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <returns></returns>
        protected virtual Hashtable EntityToRecord(T obj)
        {
            Hashtable val = new Hashtable();
            PropertyInfo[] propInfos = obj.GetType().GetProperties();
            for (var i = 0; i < propInfos.Length; i++)
            {
                // Reads every public property, including ones with no column behind them; the
                // Insert and Update methods turn each entry into a column, so the entity's
                // property set has to match the table.
                object v = propInfos[i].GetValue(obj, null);
                // A null property becomes DBNull so the value can later be bound as SQL NULL.
                v = v == null ? DBNull.Value : v;
                // Guards against a second property with the same name (for example one redeclared
                // with new in a derived entity); the first one reflection returns wins.
                if (!val.ContainsKey(propInfos[i].Name))
                {
                    val.Add(propInfos[i].Name, v);
                }

            }
            return val;
        }

        /// <summary>
        /// Wraps a field name in SafeFieldFormat, e.g. "Name" with "[{0}]" gives "[Name]", so
        /// column names that clash with SQL keywords still parse.
        /// </summary>
        protected virtual string GetSafeFileName(string fieldName)
        {
            return string.Format(SafeFieldFormat, fieldName);
        }

        protected virtual string GetParameterPlaceholder(string fieldName)
        {
            return string.Format("{0}{1}", ParameterPrefix, fieldName);
        }

        /// <summary>
        /// Builds one parameter per Hashtable entry, named by its key, in the same key order the
        /// Insert and Update methods use for their placeholders.
        /// </summary>
        protected virtual List<DbParameter> GetDbParameters(Database db, Hashtable recordFields)
        {
            List<DbParameter> parameters = new List<DbParameter>();
            foreach (string key in recordFields.Keys)
            {
                //创建一个SqlParameter对象
                object v = recordFields[key];
                // A null value in a caller-built Hashtable is turned into DBNull, matching what
                // EntityToRecord already does for entities.
                v = v ?? DBNull.Value;
                //设置SqlParameter对象的值
                if (v is DateTime)
                {
                    // A DateTime at or below MinValue, which is what an unset DateTime property
                    // holds, is stored as NULL instead of year 1; e.g. new DateTime() becomes
                    // DBNull while 2000-01-01 is passed through.
                    if (Convert.ToDateTime(v) <= DateTime.MinValue)
                    {
                        v = DBNull.Value;
                    }
                    // Dates are given DbType.DateTime explicitly, even when the value was just
                    // replaced by DBNull, so the parameter type stays a date.
                    parameters.Add(db.CreateParameter(key, DbType.DateTime, v));
                }
                else
                {
                    // Every other value leaves its parameter type to the Database's
                    // CreateParameter overload.
                    parameters.Add(db.CreateParameter(key, v));
                }
            }
            return parameters;
        }

        /// <summary>
        /// 单个条件查询的时候验证，主要是防止SQL Injection，必要时子类应该重写此方法来实现自定义的验证
        /// </summary>
        /// <param name="condition"></param>
        protected void ValidateInput(string condition)
        {
            // Any condition or ORDER BY text flagged by DatabaseUtil.HasInjection aborts the whole
            // operation with an exception that carries the rejected text, before any SQL is run.
            if (DatabaseUtil.HasInjection(condition))
            {
                throw new Exception("检测出SQL注入的恶意数据：" + condition);
            }
        }
        #endregion

        #region 通用增删改查以及复杂查询

        /// <summary>
        /// 根据主键验证是否存在
        /// </summary>
        /// <param name="key">主键值</param>
        /// <returns></returns>
        public virtual bool ExistByKey(object key)
        {
            // With PrimaryKey "Id" and prefix "@" this gives "Id = @Id", so the parameter from
            // CreatePrimaryKeyParameter has to carry a name that binds to @Id.
            string conditon = string.Format("{0} = {1}{0}", PrimaryKey, ParameterPrefix);
            string commandText = string.Format("Select Count(*) from {0} WHERE {1} ", TableName, conditon);
            Database db = CreateDatabase();
            // The COUNT(*) scalar is converted to int, and any count above zero means the key
            // exists.
            return Convert.ToInt32(db.ExecuteScalar(commandText, CreatePrimaryKeyParameter(key))) > 0;
        }
        public virtual bool ExistByCondition(string condition)
        {
            // The condition is spliced into the SQL as raw text, so it only gets the ValidateInput
            // check and no parameters can be supplied with it.
            ValidateInput(condition);
            string commandText = string.Format("Select Count(*) from {0} WHERE {1} ", TableName, condition);
            Database db = CreateDatabase();
            return Convert.ToInt32(db.ExecuteScalar(commandText)) > 0;
        }

        /// <summary>
        /// 根据主键查询实体对象
        /// </summary>
        /// <param name="key">主键值</param>
        /// <returns></returns>
        public virtual T FindByKey(object key)
        {
            // Reuses FindSingle with the key condition, no explicit ORDER BY and the key
            // parameter, so the default sort is appended as well.
            string conditon = string.Format("{0} = {1}{0}", PrimaryKey, ParameterPrefix);
            return FindSingle(conditon, null, CreatePrimaryKeyParameter(key));
        }


        /// <summary>
        /// 按单个条件(SQL WHERE子句）查询，由于涉及到SQL Injection问题，暂时不支持多个条件，子类可重写此方法
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <returns></returns>
        public virtual T FindSingle(string condition)
        {
            // Delegates with a null orderBy, so the DefaultSortField ordering applies.
            return FindSingle(condition, null);
        }

        /// <summary>
        /// 按单个条件查询，带Order By，由于涉及到SQL Injection问题，暂时不支持多个条件，子类可重写此方法
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns></returns>
        public virtual T FindSingle(string condition, string orderBy)
        {
            // Passing null for the params array here means no parameters are bound.
            return FindSingle(condition, orderBy, null);
        }

        /// <summary>
        /// 高级查询时用到，具有良好的扩展性，可以传入筛选条件(不带WHERE)、排序字段（不带ORDER BY）以及SQL参数
        /// </summary>
        /// <param name="condition">筛选条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <param name="parameters">SQL参数</param>
        /// <returns></returns>
        public virtual T FindSingle(string condition, string orderBy, params DbParameter[] parameters)
        {
            // Both the condition and the ORDER BY text are checked before use, since each is
            // spliced into the statement as raw text.
            ValidateInput(condition);
            ValidateInput(orderBy);
            // Stays default(T), null for a reference type, if no row matches, and that is what the
            // caller gets back.
            T entity = default(T);
            string commandText = string.Format("Select * From {0} ", TableName);
            if (!string.IsNullOrWhiteSpace(condition))
            {
                commandText += string.Format(" Where {0} ", condition);
            }
            // An explicit orderBy replaces the default sort completely; e.g. "Name DESC" gives
            // "... Order By Name DESC" and DefaultSortField is not added.
            if (!string.IsNullOrWhiteSpace(orderBy))
            {
                commandText += (" Order By " + orderBy);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(DefaultSortField))
                {
                    commandText += (" Order By " + DefaultSortField + " ASC");
                }
            }

            Database db = CreateDatabase();
            // The callback runs while the reader is open, so the row has to be mapped inside it;
            // the captured entity is read after ExecuteReader returns.
            db.ExecuteReader(commandText, (dataReader) =>
            {
                // Only the first row of the sorted result is mapped; any further rows are ignored,
                // so the sort order decides which match is returned.
                if (dataReader.Read())
                {
                    entity = ReaderToEntity(dataReader);
                }
            }, parameters);
            return entity;
        }

        /// <summary>
        /// 按单个条件(SQL WHERE子句）查询，由于涉及到SQL Injection问题，暂时不支持多个条件，子类可重写此方法
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <returns></returns>
        public virtual List<T> Find(string condition)
        {
            return Find(condition, null);
        }

        /// <summary>
        /// 按单个条件查询，带Order By，由于涉及到SQL Injection问题，暂时不支持多个条件，子类可重写此方法
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns></returns>
        public virtual List<T> Find(string condition, string orderBy)
        {
            return Find(condition, orderBy, null);
        }

        /// <summary>
        /// 高级查询时用到，具有良好的扩展性，可以传入筛选条件(不带WHERE)、排序字段（不带ORDER BY）以及SQL参数
        /// </summary>
        /// <param name="condition">筛选条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <param name="parameters">SQL参数</param>
        /// <returns></returns>
        public virtual List<T> Find(string condition, string orderBy, params DbParameter[] parameters)
        {
            // Same validation and clause building as FindSingle, but every matching row is mapped.
            ValidateInput(condition);
            ValidateInput(orderBy);
            T entity = default(T);
            string commandText = string.Format("Select * From {0} ", TableName);
            // Here empty is tested with IsNullOrEmpty, so a whitespace-only condition is still
            // appended as "Where " followed by that text.
            if (!string.IsNullOrEmpty(condition))
            {
                commandText += string.Format("Where {0} ", condition);
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                commandText += (" Order By " + orderBy);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(DefaultSortField))
                {
                    commandText += "Order by " + DefaultSortField + " ASC";
                }
            }
            Database db = CreateDatabase();
            // An empty list, never null, is returned when no row matches.
            List<T> lstEntities = new List<T>();
            db.ExecuteReader(commandText,
             (dataReader) =>
             {
                 // Each row is mapped into a new T inside the callback while the reader is still
                 // open.
                 while (dataReader.Read())
                 {
                     entity = ReaderToEntity(dataReader);
                     lstEntities.Add(entity);
                 }
             }
             , parameters);
            return lstEntities;
        }

        /// <summary>
        /// 根据主键删除记录
        /// </summary>
        /// <param name="key">主键值</param>
        /// <returns></returns>
        public virtual Boolean DeleteByKey(object key)
        {
            // Runs outside any transaction.
            return DeleteByKey(key, null);
        }
        public virtual Boolean DeleteByCondition(string condition)
        {
            return DeleteByCondition(condition, null);
        }
        /// <summary>
        /// 根据主键删除记录
        /// </summary>
        /// <param name="key">主键值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean DeleteByKey(object key, DbTransaction trans)
        {
            // Builds the same "Id = @Id" key condition as ExistByKey.
            string conditon = string.Format("{0} = {1}{0}", PrimaryKey, ParameterPrefix);
            string commandText = string.Format("DELETE FROM {0} WHERE {1} ", TableName, conditon);
            Database db = CreateDatabase();
            // With a transaction the command runs in it, so the delete is only kept if the caller
            // commits.
            if (trans != null)
            {
                // True when at least one row was deleted; a missing key returns false rather than
                // throwing.
                return db.ExecuteNonQuery(commandText, trans, CreatePrimaryKeyParameter(key)) > 0;
            }
            return db.ExecuteNonQuery(commandText, CreatePrimaryKeyParameter(key)) > 0;
        }
        /// <summary>
        /// 根据条件删除记录
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean DeleteByCondition(string condition, DbTransaction trans)
        {
            Boolean flag = false;
            // The condition is spliced in raw after validation, and an empty condition still
            // leaves a bare WHERE in the statement.
            ValidateInput(condition);
            string commandText = string.Format("DELETE FROM {0} WHERE {1} ", TableName, condition);
            Database db = CreateDatabase();
            if (trans != null)
            {
                flag = db.ExecuteNonQuery(commandText, trans) > 0;
            }
            else
            {
                flag = db.ExecuteNonQuery(commandText) > 0;
            }
            return flag;
        }

        /// <summary>
        /// 插入一条记录
        /// </summary>
        /// <param name="t">实体对象</param>
        /// <returns></returns>
        public virtual Boolean Insert(T t)
        {
            // Converts every public property of the entity into a column value, so a key column
            // the server fills automatically is part of the INSERT too unless the subclass
            // overrides EntityToRecord.
            return Insert(EntityToRecord(t), null);
        }
        public virtual Boolean Insert(T t, DbTransaction trans)
        {
            return Insert(EntityToRecord(t), trans);
        }
        /// <summary>
        /// 插入一条记录
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean Insert(Hashtable recordFields, DbTransaction trans)
        {
            Boolean flag = false;
            // A null or empty field set returns false without opening a database.
            if (recordFields == null || recordFields.Count < 1)
                return flag;
            string filedName = "";
            string valNameHolder = "";
            foreach (var key in recordFields.Keys)
            {
                // Column names and placeholders are built from the same key enumeration, so the
                // n-th column always pairs with the n-th placeholder.
                filedName += string.Format("{0},", GetSafeFileName(key.ToString()));
                valNameHolder += string.Format("{0},", GetParameterPlaceholder(key.ToString()));
            }
            // Trim strips the trailing comma; e.g. fields Name and Age give "[Name],[Age]" and
            // "@Name,@Age".
            filedName = filedName.Trim(new char[] { ',' });
            valNameHolder = valNameHolder.Trim(new char[] { ',' });
            string commandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", TableName, filedName, valNameHolder);
            Database db = CreateDatabase();
            // Parameters are created through the same Database instance that executes the command.
            List<DbParameter> parameters = GetDbParameters(db, recordFields);
            if (trans != null)
            {
                // True when the INSERT reports at least one affected row.
                flag = db.ExecuteNonQuery(commandText, trans, parameters.ToArray()) > 0;
            }
            else
            {
                flag = db.ExecuteNonQuery(commandText, parameters.ToArray()) > 0;
            }
            return flag;
        }

        /// <summary>
        /// 插入记录，不需要关注Key的类型（int/GUID），服务端自动生成Key并且以object形式返回；通常用于主表插入并获得记录之后再做明细表的插入
        /// </summary>
        /// <param name="t">实体对象</param>
        /// <returns></returns>
        public virtual object InsertAddGetKey(T t)
        {
            return InsertAddGetKey(EntityToRecord(t), null);
        }
        /// <summary>
        /// 插入记录，不需要关注Key的类型（int/GUID），服务端自动生成Key并且以object形式返回；通常用于主表插入并获得记录之后再做明细表的插入
        /// </summary>
        /// <param name="t">实体对象</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual object InsertAddGetKey(T t, DbTransaction trans)
        {
            return InsertAddGetKey(EntityToRecord(t), trans);
        }
        /// <summary>
        /// 插入记录，不需要关注Key的类型（int/GUID），服务端自动生成Key并且以object形式返回；通常用于主表插入并获得记录之后再做明细表的插入
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual object InsertAddGetKey(Hashtable recordFields, DbTransaction trans)
        {
            object key = null;
            // A null or empty field set returns a null key without touching the database.
            if (recordFields == null || recordFields.Count < 1)
                return key;
            string filedName = "";
            string valNameHolder = "";
            foreach (var item in recordFields.Keys)
            {
                filedName += (GetSafeFileName(item.ToString()) + ",");
                valNameHolder += (GetParameterPlaceholder(item.ToString()) + ",");
            }
            filedName = filedName.Trim(new char[] { ',' });
            valNameHolder = valNameHolder.Trim(new char[] { ',' });
            // The INSERT is followed by a SELECT of LAST_INSERT_ROWID(), so the statement only
            // runs on an engine that provides that function, and ExecuteScalar returns the row id
            // it reports.
            string commandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2});Select LAST_INSERT_ROWID()", TableName, filedName, valNameHolder);
            Database db = CreateDatabase();
            List<DbParameter> lstParams = new List<DbParameter>();
            // Builds parameters inline instead of calling GetDbParameters: dates get the same
            // MinValue-to-NULL rule but no explicit DbType.
            foreach (string fieldName in recordFields.Keys)
            {
                object v = recordFields[fieldName];
                v = v ?? DBNull.Value;
                if (v is DateTime)
                {
                    if (Convert.ToDateTime(v) <= DateTime.MinValue)
                    {
                        v = DBNull.Value;
                    }
                }
                lstParams.Add(db.CreateParameter(fieldName, v));
            }
            if (trans != null)
            {
                // Returns the scalar untyped; its type depends on the provider, so callers must
                // convert it.
                key = db.ExecuteScalar(commandText, trans, lstParams.ToArray());
            }
            else
            {
                key = db.ExecuteScalar(commandText, lstParams.ToArray());
            }
            return key;
        }

        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="primaryKeyValue">主键值，由于T对象的主键与主键并不对应，所以需要传入主键</param>
        /// <returns></returns>
        public virtual Boolean Update(T obj, object primaryKeyValue)
        {
            // Primary key value is passed separately and bound through CreatePrimaryKeyParameter,
            // while the entity's properties become the SET list.
            string conditon = string.Format("{0} = {1}{0}", PrimaryKey, ParameterPrefix);
            return UpdateByCondition(EntityToRecord(obj), conditon, null, CreatePrimaryKeyParameter(primaryKeyValue));
        }
        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="primaryKeyValue">主键值，由于T对象的主键与主键并不对应，所以需要传入主键</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean Update(T obj, object primaryKeyValue, DbTransaction trans)
        {
            string conditon = string.Format("{0} = {1}{0}", PrimaryKey, ParameterPrefix);
            return UpdateByCondition(EntityToRecord(obj), conditon, trans, CreatePrimaryKeyParameter(primaryKeyValue));
        }
        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="primaryKeyValue">主键值</param>
        /// <returns></returns>
        public virtual Boolean Update(Hashtable recordFields, object primaryKeyValue)
        {
            string conditon = string.Format("{0} = {1}{0}", PrimaryKey, ParameterPrefix);
            // A caller-supplied Hashtable is handed on as is, so UpdateByCondition removes the
            // PrimaryKey entry from the caller's own table.
            return UpdateByCondition(recordFields, conditon, null, CreatePrimaryKeyParameter(primaryKeyValue));
        }
        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="primaryKeyValue">主键值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean Update(Hashtable recordFields, object primaryKeyValue, DbTransaction trans)
        {
            string conditon = string.Format("{0} = {1}{0}", PrimaryKey, ParameterPrefix);
            return UpdateByCondition(recordFields, conditon, trans, CreatePrimaryKeyParameter(primaryKeyValue));
        }

        /// <summary>
        /// 根据条件将实体对象更新到数据库
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="condition">查询条件，不需要WHERE关键字</param>
        /// <returns></returns>
        public virtual Boolean UpdateByCondition(T obj, string condition)
        {
            // No condition parameters are supplied, so the condition text can only contain
            // literals.
            return UpdateByCondition(obj, condition, null);
        }
        /// <summary>
        /// 根据条件将实体对象更新到数据库
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="condition">查询条件，不需要WHERE关键字</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean UpdateByCondition(T obj, string condition, DbTransaction trans)
        {
            // The entity is converted to a fresh Hashtable, so the key removal done next does not
            // affect the caller.
            return UpdateByCondition(EntityToRecord(obj), condition, trans);
        }
        /// <summary>
        /// 根据条件将实体对象更新到数据库
        /// use SQLHelper's method to encapsulate SQL Injection, but it may failed in DataEngine such as MS Access 
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="condition">查询条件，不需要WHERE关键字</param>
        /// <param name="trans">事务</param>
        /// <param name="conditionParameters">条件对应的SqlParameter参数值</param>
        /// <returns></returns>
        public virtual Boolean UpdateByCondition(Hashtable recordFields, string condition, DbTransaction trans, params DbParameter[] conditionParameters)
        {
            try
            {
                // A null or empty field set returns false before any SQL is built.
                if (recordFields == null || recordFields.Count < 1)
                    return false;
                // The key column is never written: it is removed from the fields so the SET list
                // cannot change it, and a table holding only the key then returns false.
                if (!string.IsNullOrWhiteSpace(PrimaryKey))
                {
                    recordFields.Remove(PrimaryKey);
                }
                if (recordFields.Count < 1)
                    return false;
                string filedAndValPlaceHolder = "";
                foreach (var key in recordFields.Keys)
                {
                    // Each field becomes "[Name] = @Name,", and Substring drops the last comma;
                    // e.g. Name and Age give "UPDATE T SET [Name] = @Name,[Age] = @Age WHERE Id =
                    // @Id".
                    filedAndValPlaceHolder += string.Format("{0} = {1},", GetSafeFileName(key.ToString()), GetParameterPlaceholder(key.ToString()));
                }
                // The condition is spliced in raw and is not passed through ValidateInput here.
                string commandText = string.Format("UPDATE {0} SET {1} WHERE {2} ", TableName, filedAndValPlaceHolder.Substring(0, filedAndValPlaceHolder.Length - 1), condition);
                Database db = CreateDatabase();
                Boolean flag = false;
                var parameters = GetDbParameters(db, recordFields);
                // Condition parameters such as the key are appended after the field parameters, so
                // a condition parameter must not share a name with a SET field.
                parameters.AddRange(conditionParameters.ToArray());
                if (trans != null)
                {
                    flag = db.ExecuteNonQuery(commandText, trans, parameters.ToArray()) > 0;
                }
                else
                {
                    // True when at least one row was updated; a condition matching nothing returns
                    // false.
                    flag = db.ExecuteNonQuery(commandText, parameters.ToArray()) > 0;
                }
                return flag;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
