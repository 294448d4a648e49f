/*
 * Keeps a static cached display unit type, refreshed from a document by SetUintType and read
 * through DisplayUnitType, plus a fixed Precision constant.
 */
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class Configuration
    {
        /// <summary>
        /// 缓存的显示单位
        /// </summary>
        public static DisplayUnitType CacheDisplayUnitType = DisplayUnitType.DUT_MILLIMETERS;

        /// <summary>
        /// 精度
        /// </summary>
        public const double Precision = 0.1;

        /// <summary>
        /// 更新CacheDisplayUnitType
        /// </summary>
        /// <param name="document"></param>
        public static void SetUintType(Document document)
        {
            // Any failure while reading the document's unit is swallowed, keeping the earlier
            // value, millimeters until first set.
            try
            {
                CacheDisplayUnitType = document.GetDisplayUnitType();
            }
            catch { }
        }

        /// <summary>
        /// 显示单位
        /// </summary>
        public static DisplayUnitType DisplayUnitType { get { return CacheDisplayUnitType; } }
    }
}
