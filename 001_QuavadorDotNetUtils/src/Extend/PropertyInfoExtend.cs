/*
 * Returns the text of a property's DescriptionAttribute, or the empty string when the property has
 * none; unlike EnumExtends.GetDescription, it does not throw.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class PropertyInfoExtend
    {
        public static string GetDescriptionValue(this PropertyInfo propertyInfo)
        {
            var str = "";
            var attrAbribute = propertyInfo.GetCustomAttributes(typeof(DescriptionAttribute));
            if (!(attrAbribute.FirstOrDefault() is DescriptionAttribute desAtt)) return str;
            str = desAtt.Description;//获得节点值

            return str;
        }
    }
}
