using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace QUAVADOR.RevitUtils.Extends
{
    public static partial class ElementExtend
    {
        #region Category predicates

        /// <summary>
        /// True when the element is in the given built-in category; false for null or an element
        /// without a category.
        /// </summary>
        private static bool IsCategory(this Element elem, BuiltInCategory bic)
        {
            return elem != null && elem.GetCategory() == bic;
        }

        /// <summary>
        /// 结构框架（梁、支撑等）
        /// </summary>
        public static bool IsStructuralFraming(this Element elem)
        {
            return elem.IsCategory(BuiltInCategory.OST_StructuralFraming);
        }

        /// <summary>
        /// 梁: a structural framing instance placed as a beam.
        /// </summary>
        public static bool IsBeam(this Element elem)
        {
            var fi = elem as FamilyInstance;
            return fi != null && fi.IsStructuralFraming() && fi.StructuralType == StructuralType.Beam;
        }

        /// <summary>
        /// 支撑: a structural framing instance placed as a brace.
        /// </summary>
        public static bool IsBrace(this Element elem)
        {
            var fi = elem as FamilyInstance;
            return fi != null && fi.IsStructuralFraming() && fi.StructuralType == StructuralType.Brace;
        }

        /// <summary>
        /// 结构柱
        /// </summary>
        public static bool IsStColumn(this Element elem)
        {
            return elem.IsCategory(BuiltInCategory.OST_StructuralColumns);
        }

        /// <summary>
        /// 建筑柱
        /// </summary>
        public static bool IsAcColumn(this Element elem)
        {
            return elem.IsCategory(BuiltInCategory.OST_Columns);
        }

        /// <summary>
        /// 各类柱: architectural or structural.
        /// </summary>
        public static bool IsAllColumn(this Element elem)
        {
            return elem.IsAcColumn() || elem.IsStColumn();
        }

        public static bool IsDoor(this Element elem)
        {
            return elem.IsCategory(BuiltInCategory.OST_Doors);
        }

        public static bool IsWindow(this Element elem)
        {
            return elem.IsCategory(BuiltInCategory.OST_Windows);
        }

        /// <summary>
        /// 结构基础
        /// </summary>
        public static bool IsStFoundation(this Element elem)
        {
            return elem.IsCategory(BuiltInCategory.OST_StructuralFoundation);
        }

        #endregion

        /// <summary>
        /// The level the element is placed by as a reference (beams and braces); null when it has
        /// none.
        /// </summary>
        public static Level GetRefLevel(this Element elem)
        {
            return elem.GetParameterElement(BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM) as Level;
        }
    }
}
