/*
 * Maps ProductEnum values to display names taken from FeatureDisplayAttribute on the enum's
 * fields. The map is built by reflection on the first call and reused afterwards, and values
 * without a name give an empty string.
 */
using System.Collections.Generic;
using System.Reflection;

namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 版本类型帮助
    /// </summary>
    public class ProductUtil
    {
        private static Dictionary<ProductEnum, string> m_DisplayNames;

        /// <summary>
        /// 获取版本模块的显示名
        /// </summary>
        public static string GetModuleName(ProductEnum featuresBit)
        {
            if (m_DisplayNames == null)
            {
                FieldInfo[] fields = typeof(ProductEnum).GetFields();
                m_DisplayNames = new Dictionary<ProductEnum, string>();
                foreach (FieldInfo field in fields)
                {
                    object[] listAttris = field.GetCustomAttributes(typeof(FeatureDisplayAttribute), true);
                    // Only fields carrying exactly one such attribute are mapped. A blank
                    // DisplayName is replaced with the field name on the attribute object itself.
                    if (listAttris != null && listAttris.Length == 1)
                    {
                        var attri = listAttris[0] as FeatureDisplayAttribute;
                        if (string.IsNullOrEmpty(attri.DisplayName))
                        {
                            attri.DisplayName = field.Name;
                        }
                        // Dictionary.Add throws if two attributed members share one underlying
                        // value.
                        m_DisplayNames.Add((ProductEnum)field.GetValue(null), attri.DisplayName);
                    }
                }
            }
            if (m_DisplayNames.ContainsKey(featuresBit))
            {
                return m_DisplayNames[featuresBit];
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
