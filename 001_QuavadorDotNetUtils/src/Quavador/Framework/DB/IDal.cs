/*
 * Generic data-access contract for an entity type T that must have a parameterless constructor,
 * covering existence checks, lookups, deletes, inserts and updates against a database created by
 * CreateDatabase. Filters and sort order are passed as strings, and some overloads add DbParameter
 * values. Most write methods come in pairs, with and without a DbTransaction, so that several
 * writes can share one transaction. Hashtable overloads take field values as a table instead of a
 * T.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Collections;


namespace Quavador.Framework.DB
{
    public interface IDal<T> where T : new()
    {
        #region Common
        Database CreateDatabase();
        #endregion

        #region exist
        bool ExistByKey(object key);

        bool ExistByCondition(String condition);
        #endregion

        #region find
        T FindByKey(object key);

        T FindSingle(String condition);

        T FindSingle(String condition, String orderBy);

        T FindSingle(String condition, String orderBy, params DbParameter[] parameters);

        List<T> Find(String condition);

        List<T> Find(String condition, String orderBy);

        List<T> Find(String condition, String orderBy, params DbParameter[] parameters);
        #endregion

        #region Delete
        bool DeleteByKey(object key);

        bool DeleteByCondition(String condition);

        bool DeleteByKey(object key, DbTransaction trans);

        bool DeleteByCondition(String condition, DbTransaction trans);
        #endregion

        #region Insert
        bool Insert(T t);

        bool Insert(T t, DbTransaction tran);

        bool Insert(Hashtable recordFields, DbTransaction trans);

        //插入新增并返回key值
        object InsertAddGetKey(T t);

        /// <summary>
        /// Same as the overload above, but runs inside the given transaction.
        /// </summary>
        object InsertAddGetKey(T t,DbTransaction tran);

        object InsertAddGetKey(Hashtable recordFields, DbTransaction trans);
        #endregion

        #region Update
        bool Update(T obj, object primaryKeyValue);

        bool Update(T obj, object primaryKeyValue, DbTransaction trans);

        bool Update(Hashtable recordFields, object primaryKeyValue);

        bool Update(Hashtable recordFields, object primaryKeyValue, DbTransaction trans);

        bool UpdateByCondition(T obj, string condition);

        bool UpdateByCondition(T obj, string condition, DbTransaction trans);

        /// <summary>
        /// The only UpdateByCondition overload that accepts DbParameter values for the condition
        /// string.
        /// </summary>
        bool UpdateByCondition(Hashtable recordFields, string condition, DbTransaction trans, params DbParameter[] conditionParameters);
        #endregion

	}
}
