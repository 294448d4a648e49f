/*
 * Element filters for interactive picking: each class implements ISelectionFilter, whose
 * AllowElement decides which elements the user may pick, while every AllowReference here returns
 * true, so picked references are never further limited. Most filters test element type, category
 * or family-instance traits through extension methods, and several take an optional predicate that
 * narrows the result. SelectionFilters hands out shared instances of these classes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// 通用构件选择过滤器工具
    /// 使用方法：
    /// 定义一个无类型过滤器 ：SelectionFilter x = new SelectionFilter() ；
    /// 定义有类型的过滤器：SelectionFilter x = new SelectionFilter&lt;Wall>() ;
    /// </summary>
    public class SelectionFilter<T> : ISelectionFilter
    {
        /// <summary>
        /// 按类型筛选
        /// </summary>

        public bool AllowElement(Element elem)
        {
            // Uses an is-test, so subclasses of T pass as well as T itself; T has no constraint,
            // so an interface may be given too.
            return (elem is T);
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 类型名称过滤器
    /// 过滤具有相同类型名称的构件
    /// </summary>
    public class TypeSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Null until the constructor sets it; AllowElement reads only its Name.
        /// </summary>
        private System.Type _mType = null;

        /// <summary>
        /// 使用方法:
        /// ISelectionFilter filter=new TypeSelectionFilter(typeof(类型));
        /// </summary>
        /// <param name="type"></param>
        public TypeSelectionFilter(System.Type type)
        {
            _mType = type;
        }

        public bool AllowElement(Element elem)
        {
            // Compares only the short class name, so a subclass of the given type fails while a
            // same-named type from another namespace passes; the type given to the constructor
            // must not be null.
            return (elem.GetType().Name == _mType.Name);
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 类别过滤器
    /// </summary>
    public class CategorySelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Empty means no family-name check is made.
        /// </summary>
        private string _mFamilyName = "";
        private System.Collections.Generic.List<BuiltInCategory> _listBic = new System.Collections.Generic.List<BuiltInCategory>();

        public CategorySelectionFilter(BuiltInCategory bic)
        {
            // The single-category constructors add to the field's own initial empty list.
            _listBic.Add(bic);
        }

        public CategorySelectionFilter(BuiltInCategory bic, string strFamilyName)
        {
            _listBic.Add(bic);
            _mFamilyName = strFamilyName;
        }

        public CategorySelectionFilter(System.Collections.Generic.List<BuiltInCategory> categotyList)
        {
            // Keeps the caller's list object rather than a copy, so later edits to that list
            // change what this filter accepts.
            _listBic = categotyList;
        }

        public bool AllowElement(Element elem)
        {
            // The family-name test runs first and only when a name was given; an element from
            // another family is rejected before its category is looked at.
            if (_mFamilyName.Length > 0 && elem.GetFamily().Name != _mFamilyName)
            {
                return false;
            }

            // BuiltInCategory values are compared as integers with the category id, so any
            // category in the list is enough.
            return _listBic.Exists(p => (int)p == elem.Category.Id.IntegerValue);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }

    /// <summary>
    /// 幕墙选择过滤器，过滤幕墙墙
    /// </summary>
    public class CurtainWallFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            var wall = elem as Wall;
            // Non-walls and walls without a type are rejected before the kind is read.
            if (wall == null) return false;
            if (wall.WallType == null) return false;
            if (!wall.WallType.Kind.Equals(WallKind.Curtain)) return false;
            return true;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    public class DoorSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Door detection is left entirely to the IsDoor extension; no category test is made
            // here.
            return elem.IsDoor();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    public class GroupSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Only elements in the detail-group category pass.
            return elem.Category.IsEqual(BuiltInCategory.OST_IOSDetailGroups);
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 根据Lambda表达式过滤Element元素
    /// </summary>
    public class ElectionFilter : ISelectionFilter
    {
        private BuiltInCategory _mCategory;
        private System.Predicate<Element> _mCondition;

        public ElectionFilter(BuiltInCategory category, System.Predicate<Element> condition)
        {
            _mCategory = category;
            _mCondition = condition;
        }

        public bool AllowElement(Element elem)
        {
            // The category must match first; a null condition lets the category decide alone,
            // otherwise the predicate must also return true.
            return (elem.Category.IsEqual(_mCategory) && (_mCondition == null || _mCondition(elem)));
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 梁过滤器
    /// </summary>
    public class BeamSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Optional extra test; null means every beam passes.
        /// </summary>
        private System.Predicate<Element> _exterPredicate;

        public BeamSelectionFilter()
        {
        }

        /// <summary>
        /// 根据类别及预言方法额外限定
        /// </summary>
        /// <param name="exterPredicate"></param>
        public BeamSelectionFilter(System.Predicate<Element> exterPredicate)
        {
            // Stored as given; the parameterless constructor leaves it null.
            _exterPredicate = exterPredicate;
        }

        public bool AllowElement(Element elem)
        {
            // Only family instances are considered; anything else fails before the predicate is
            // consulted.
            if (elem is FamilyInstance)
            {
                bool exterPredicate = true;
                // The predicate runs before the beam test, so it can be called with family
                // instances that turn out not to be beams.
                if (_exterPredicate != null)
                    exterPredicate = _exterPredicate(elem);

                return (elem.GetFamilyInstance().IsBeam() && exterPredicate);
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 同线梁过滤器
    /// </summary>
    public class BeamSameLineSelectionFilter : ISelectionFilter
    {
        private System.Predicate<Element> _exterPredicate;

        public BeamSameLineSelectionFilter()
        {
        }

        /// <summary>
        /// 根据类别及预言方法额外限定
        /// </summary>
        /// <param name="exterPredicate"></param>
        public BeamSameLineSelectionFilter(System.Predicate<Element> exterPredicate)
        {
            _exterPredicate = exterPredicate;
        }

        /// <summary>
        /// Same test as BeamSelectionFilter: family instances that are beams and pass the optional
        /// predicate; nothing here compares their lines.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                bool exterPredicate = true;
                if (_exterPredicate != null)
                    exterPredicate = _exterPredicate(elem);

                return (elem.GetFamilyInstance().IsBeam() && exterPredicate);
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 梁正筋过滤器
    /// </summary>
    public class PositiveSteelSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Elements that aren't family instances fail before GetFamilySymbol is called.
            if (elem is FamilyInstance)
            {
                // Accepts detail-component family instances whose type name contains this marker
                // text, matched as an ordinal substring.
                return (elem.Category.IsEqual(BuiltInCategory.OST_DetailComponents) && elem.GetFamilySymbol().Name.Contains("正筋"));
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 梁负筋过滤器
    /// </summary>
    public class NegativeSteelSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                // Same rule as the positive filter, with a different marker text in the type name.
                return (elem.Category.IsEqual(BuiltInCategory.OST_DetailComponents) && elem.GetFamilySymbol().Name.Contains("负筋"));
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 梁线选择过滤器 (带有Location的梁)
    /// </summary>
    public class BeamLineSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                if (elem.GetFamilyInstance().IsBeam())
                {
                    // Beams whose location gives no line are rejected, so only line-located beams
                    // can be picked.
                    Line line = elem.Location.GetLine();
                    if (line != null)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 结构柱选择过滤器
    /// </summary>
    public class StColumnSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Readonly, so it is fixed once construction ends; null when the parameterless constructor
        /// is used.
        /// </summary>
        private readonly System.Predicate<Element> _mOtherLimitFunc;

        public StColumnSelectionFilter()
        { }

        public StColumnSelectionFilter(System.Predicate<Element> otherLimitFunc)
            : this()
        {
            _mOtherLimitFunc = otherLimitFunc;
        }

        public bool AllowElement(Element elem)
        {
            // With a predicate, it is called only for structural columns, unlike the beam filters,
            // which call theirs before the beam test.
            if (_mOtherLimitFunc != null)
            {
                if (elem.IsStColumn())
                {
                    return _mOtherLimitFunc(elem);
                }
                return false;
            }
            return elem.IsStColumn();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 建筑工元
    /// </summary>
    public class AcColumnSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            return elem.IsAcColumn();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 各类柱
    /// </summary>
    public class AllColumnSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // IsAcColumn is checked first and short-circuits; either test is enough.
            return elem.IsAcColumn() || elem.IsStColumn();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 梁及墙选择器
    /// </summary>
    public class BeamAndWallSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Walls are matched by category, beams through the structural-framing test; either is
            // enough.
            return elem.Category.IsEqual(BuiltInCategory.OST_Walls) || elem.IsStructuralFraming();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 梁，柱选择
    /// </summary>
    public class BeamAndColumnSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Structural columns or structural framing; the column test runs first.
            return elem.IsStColumn() || elem.IsStructuralFraming();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }
}
