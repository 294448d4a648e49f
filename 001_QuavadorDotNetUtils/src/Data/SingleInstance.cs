/*
 * Creates one T with its parameterless constructor on the first access to Instance and returns
 * that same object afterwards. Each closed type SingleInstance<T> holds its own instance.
 */
namespace QUAVADOR.DotNetUtils.Data
{
    #region


    #endregion

    /// <summary>
    ///     单件实体模式
    /// </summary>
    /// <typeparam name="T">标准类类型</typeparam>
    public class SingleInstance<T> where T : new()
    {
        private static T m_Instance;

        #region 实体对象实例

        /// <summary>
        ///     实体对象实例
        /// </summary>
        public static T Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                }
                return m_Instance;
            }
        }

        #endregion
    }
}
