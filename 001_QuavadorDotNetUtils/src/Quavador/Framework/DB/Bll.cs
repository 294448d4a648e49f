using System;
using System.Collections;
using System.Data.Common;
using System.Reflection;
using System.Collections.Generic;

namespace Quavador.Framework.DB
{
    /// <summary>
    /// This business-layer class forwards every call to a data layer created by reflection in Init.
    /// Each public method calls CheckDAL first, so a subclass that never called Init, or whose
    /// data-layer type was not found, gets a clear exception instead of a NullReferenceException.
    /// </summary>
    public class Bll<T> where T : new()
    {
        /// <summary>
        /// 程序集名称
        /// </summary>
        protected string m_DalAssemblyName;

        /// <summary>
        /// 数据层类型全名
        /// </summary>
        protected string m_DalName = "";

        /// <summary>
        /// 业务类名称后缀
        /// </summary>
        protected string m_BllSuffix = "Bll";

        /// <summary>
        /// 数据层对象
        /// </summary>
        protected IDal<T> m_BaseDal = null;

        /// <summary>
        /// 构造方法
        /// </summary>
        public Bll()
        {
        }

        /// <summary>
        /// 当被子类继承的时候，初始化DAL的各种参数，如类型名称和后缀技术等
        /// </summary>
        /// <param name="bllFullName">必须由子类传入带命名空间的类型名称</param>
        /// <param name="dalAssemblyName">与bllFullName一样必须由子类传入程序集名称</param>
        /// <param name="bllSuffix">默认不传递，使用Bll，子类如果命名为XXXBLL，则配置此参数为BLL</param>
        protected void Init(string bllFullName, string dalAssemblyName, string bllSuffix = "Bll")
        {
            // Both names are required: the data-layer type name is derived from bllFullName and
            // loaded from dalAssemblyName.
            if (string.IsNullOrEmpty(bllFullName))
            {
                throw new ArgumentNullException("子类未设置bllFullName业务类全名！");
            }
            if (string.IsNullOrEmpty(dalAssemblyName))
            {
                throw new ArgumentNullException("子类未设置dalAssemblyName程序集名称！");
            }
            m_DalAssemblyName = dalAssemblyName;
            m_BllSuffix = bllSuffix;
            // A subclass may set m_DalName before calling Init; only an empty value is derived.
            // Replace swaps every occurrence of the suffix, e.g. "Shop.Bll.UserBll" with suffix
            // "Bll" gives "Shop.Dal.UserDal".
            if (string.IsNullOrWhiteSpace(m_DalName))
            {
                m_DalName = bllFullName.Replace(m_BllSuffix, "Dal");
            }
            // CreateInstance uses the public parameterless constructor. It returns null when the
            // type is not in the assembly, which leaves m_BaseDal null for CheckDAL to report. A
            // type that is found but doesn't implement IDal<T> makes this cast throw.
            m_BaseDal = (IDal<T>)Assembly.Load(dalAssemblyName).CreateInstance(m_DalName);
        }

        /// <summary>
        /// Guard called by every forwarding method before it touches m_BaseDal.
        /// </summary>
        protected void CheckDAL()
        {
            if (m_BaseDal == null)
            {
                throw new ArgumentNullException("m_BaseDal", "初始化dal失败");
            }
        }

        #region 一些数据库BLL层的基础方法
        /// <summary>
        /// 由数据层创建Database
        /// </summary>
        /// <returns></returns>
        public virtual Database CreateDatabase()
        {
            CheckDAL();
            return m_BaseDal.CreateDatabase();
        }

        /// <summary>
        /// 根据主键验证是否存在
        /// </summary>
        /// <param name="key">主键值</param>
        /// <returns></returns>
        public virtual Boolean ExistByKey(object key)
        {
            CheckDAL();
            return m_BaseDal.ExistByKey(key);
        }
        /// <summary>
        /// 根据条件验证是否存在
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns></returns>
        public virtual Boolean ExistByCondition(string condition)
        {
            CheckDAL();
            return m_BaseDal.ExistByCondition(condition);
        }

        /// <summary>
        /// 根据主键查询实体对象
        /// </summary>
        /// <param name="key">主键值</param>
        /// <returns></returns>
        public virtual T FindByKey(object key)

        {
            CheckDAL();
            return m_BaseDal.FindByKey(key);
        }


        /// <summary>
        /// 按单个条件查询
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <returns>查到的记录</returns>
        public virtual T FindSingle(string condition)
        {
            CheckDAL();
            return m_BaseDal.FindSingle(condition);
        }

        /// <summary>
        /// 按单个条件查询，带Order By，由于涉及到SQL Injection问题，暂时不支持多个条件，子类可重写此方法
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns>查询记录</returns>
        public virtual T FindSingle(string condition, string orderBy)
        {
            CheckDAL();
            return m_BaseDal.FindSingle(condition, orderBy);
        }


        /// <summary>
        /// 高级查询时用到，具有良好的扩展性，可以传入筛选条件(不带WHERE)、排序字段（不带ORDER BY）以及SQL参数
        /// </summary>
        /// <param name="condition">筛选条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <param name="parameters">SQL参数</param>
        /// <returns>查询记录</returns>
        public virtual T FindSingle(string condition, string orderBy, params DbParameter[] parameters)
        {
            CheckDAL();
            return m_BaseDal.FindSingle(condition, orderBy, parameters);
        }



        /// <summary>
        /// 按条件查询满足条件的记录
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <returns>查询记录</returns>
        public virtual List<T> Find(string condition)
        {
            CheckDAL();
            return m_BaseDal.Find(condition);
        }

        /// <summary>
        /// 按条件查询记录，带Order By按排序方式输出
        /// </summary>
        /// <param name="condition">单个查询条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <returns>查询记录</returns>
        public virtual List<T> Find(string condition, string orderBy)
        {
            CheckDAL();
            return m_BaseDal.Find(condition, orderBy);
        }

        /// <summary>
        /// 高级查询时用到，具有良好的扩展性，可以传入筛选条件(不带WHERE)、排序字段（不带ORDER BY）以及SQL参数
        /// </summary>
        /// <param name="condition">筛选条件</param>
        /// <param name="orderBy">排序字段</param>
        /// <param name="parameters">SQL参数</param>
        /// <returns>查询记录</returns>
        public virtual List<T> Find(string condition, string orderBy, params DbParameter[] parameters)
        {
            CheckDAL();
            return m_BaseDal.Find(condition, orderBy, parameters);
        }

        /// <summary>
        /// 根据主键删除记录
        /// </summary>
        /// <param name="key">主键值</param>
        /// <returns></returns>
        public virtual Boolean DeleteByKey(object key)
        {
            CheckDAL();
            return m_BaseDal.DeleteByKey(key);
        }

        /// <summary>
        /// 根据条件删除记录
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <returns>bool:成功true，失败false</returns>
        public virtual Boolean DeleteByCondition(string condition)
        {
            CheckDAL();
            return m_BaseDal.DeleteByCondition(condition);
        }
        /// <summary>
        /// 根据主键删除记录
        /// </summary>
        /// <param name="key">主键值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean DeleteByKey(object key, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.DeleteByKey(key, trans);
        }
        /// <summary>
        /// 根据条件删除记录
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="trans">事务</param>
        /// <returns>bool:成功true，失败false</returns>
        public virtual Boolean DeleteByCondition(string condition, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.DeleteByCondition(condition, trans);
        }

        /// <summary>
        /// 插入一条记录，自动生成数据库副本，可以直接插入
        /// </summary>
        /// <param name="t">实体对象</param>
        /// <returns></returns>
        public virtual Boolean Insert(T t)
        {
            CheckDAL();
            return m_BaseDal.Insert(t);
        }
        /// <summary>
        /// 插入一条记录，自动生成数据库副本，可以直接插入
        /// </summary>
        /// <param name="t">实体对象</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean Insert(T t, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.Insert(t, trans);
        }
        /// <summary>
        /// 插入一条记录
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean Insert(Hashtable recordFields, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.Insert(recordFields, trans);
        }

        /// <summary>
        /// 插入记录，不需要关注Key的类型（int/GUID），服务端自动生成Key并且以object形式返回；通常用于主表插入并获得记录之后再做明细表的插入
        /// </summary>
        /// <param name="t">实体对象</param>
        /// <returns></returns>
        public virtual Object InsertAddGetKey(T t)
        {
            CheckDAL();
            return m_BaseDal.InsertAddGetKey(t);
        }
        /// <summary>
        /// 插入记录，不需要关注Key的类型（int/GUID），服务端自动生成Key并且以object形式返回；通常用于主表插入并获得记录之后再做明细表的插入
        /// </summary>
        /// <param name="t">实体对象</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Object InsertAddGetKey(T t, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.InsertAddGetKey(t, trans);
        }
        /// <summary>
        /// 插入记录，不需要关注Key的类型（int/GUID），服务端自动生成Key并且以object形式返回；通常用于主表插入并获得记录之后再做明细表的插入
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Object InsertAddGetKey(Hashtable recordFields, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.InsertAddGetKey(recordFields, trans);
        }

        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="primaryKeyValue">主键值，由于T对象的主键与主键并不对应，所以需要传入主键</param>
        /// <returns></returns>
        public virtual Boolean Update(T obj, Object primaryKeyValue)
        {
            CheckDAL();
            return m_BaseDal.Update(obj, primaryKeyValue);
        }

        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="primaryKeyValue">主键值，由于T对象的主键与主键并不对应，所以需要传入主键</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean Update(T obj, Object primaryKeyValue, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.Update(obj, primaryKeyValue, trans);
        }

        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="primaryKeyValue">主键值</param>
        /// <returns></returns>
        public virtual Boolean Update(Hashtable recordFields, Object primaryKeyValue)
        {
            CheckDAL();
            return m_BaseDal.Update(recordFields, primaryKeyValue);
        }

        /// <summary>
        /// 根据实体对象更新数据库
        /// </summary>
        /// <param name="recordFields">字段集合。key是字段名，value是该字段对应的值</param>
        /// <param name="primaryKeyValue">主键值</param>
        /// <param name="trans">事务</param>
        /// <returns></returns>
        public virtual Boolean Update(Hashtable recordFields, Object primaryKeyValue, DbTransaction trans)
        {
            CheckDAL();
            return m_BaseDal.Update(recordFields, primaryKeyValue, trans);
        }

        /// <summary>
        /// 根据条件将实体对象更新到数据库
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="condition">查询条件，不需要WHERE关键字</param>
        /// <returns></returns>
        public virtual Boolean UpdateByCondition(T obj, string condition)
        {
            CheckDAL();
            return m_BaseDal.UpdateByCondition(obj, condition);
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
            CheckDAL();
            return m_BaseDal.UpdateByCondition(obj, condition, trans);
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
            CheckDAL();
            // The data layer calls ToArray on conditionParameters, so a null array is replaced
            // with an empty one here.
            return m_BaseDal.UpdateByCondition(recordFields, condition, trans, conditionParameters ?? new DbParameter[0]);
        }

        #endregion
    }
}
