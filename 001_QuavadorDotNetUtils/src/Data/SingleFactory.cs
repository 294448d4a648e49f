/*
 * Gives one cached instance of T per closed generic type. It creates the instance by loading T's
 * assembly and calling CreateInstance with T's full name, under double-checked locking. Clear
 * drops the cached instance so the next access builds a new one.
 */
namespace QUAVADOR.DotNetUtils.Data
{
    #region

    using System.Collections;
    using System.Reflection;

    #endregion

    public class SingleFactory<T> where T : class
    {
        /// <summary>
        /// This field is static per closed generic type, so each T has its own table holding at
        /// most one entry.
        /// </summary>
        private static Hashtable m_ObjCache = new Hashtable();
        private static object m_SyncRoot = new object();

        #region 实体对象实例

        /// <summary>
        ///     实体对象实例
        /// </summary>
        public static T Instance
        {
            get
            {
                string typepath = typeof (T).FullName;
                var obj = (T) m_ObjCache[typepath];
                if (obj == null)
                {
                    // The cache is checked again inside the lock, so threads that were waiting on
                    // the lock do not create a second instance.
                    lock (m_SyncRoot)
                    {
                        obj = (T) m_ObjCache[typepath];
                        if (obj == null)
                        {
                            Assembly ass = Assembly.Load(typeof (T).Assembly.GetName().Name);
                            // CreateInstance needs a public parameterless constructor. If it
                            // returns null, null is stored and the next access tries again.
                            obj = ass.CreateInstance(typepath) as T;
                            m_ObjCache[typepath] = obj;
                        }
                    }
                }
                return obj;
            }
        }

        #endregion

        /// <summary>
        /// The next access to Instance creates a new object. References already handed out are not
        /// affected.
        /// </summary>
        public static void Clear()
        {
            string typepath = typeof (T).FullName;
            m_ObjCache.Remove(typepath);
        }
    }
}
