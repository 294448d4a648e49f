using System.Collections.Generic;
using System.Reflection;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 版本类型帮助
    /// </summary>
    public class ProductUtil
    {
        private static Dictionary<ProductEnum, string> m_listAttris;

        /// <summary>
        /// 获取版本模块的显示名
        /// </summary>
        public static string GetModuleName(ProductEnum featuresBit)
        {
            // The name table is built once, on the first call, and reused afterwards.
            if (m_listAttris == null)
            {
                FieldInfo[] fields = typeof(ProductEnum).GetFields();
                m_listAttris = new Dictionary<ProductEnum, string>();
                foreach (FieldInfo field in fields)
                {
                    object[] listAttris = field.GetCustomAttributes(typeof(FeatureDisplayAttribute), true);
                    // Only members with exactly one FeatureDisplayAttribute get a name; any other
                    // value returns an empty string.
                    if (listAttris != null && listAttris.Length == 1)
                    {
                        var attri = listAttris[0] as FeatureDisplayAttribute;
                        if (string.IsNullOrEmpty(attri.DisplayName))
                        {
                            // An empty display name is replaced by the member name on the
                            // attribute instance itself.
                            attri.DisplayName = field.Name;
                        }
                        // Attributed members must have distinct values, because Add rejects a
                        // repeated key.
                        m_listAttris.Add((ProductEnum)field.GetValue(null), attri.DisplayName);
                    }
                }
            }
            if (m_listAttris.ContainsKey(featuresBit))
            {
                return m_listAttris[featuresBit];
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
