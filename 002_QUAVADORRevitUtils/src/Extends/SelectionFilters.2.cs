/*
 * Defines Revit pick filters as ISelectionFilter implementations: during a pick, Revit asks
 * AllowElement about each candidate element and, for face, edge or point picks, asks
 * AllowReference about the picked sub-object. Most filters test the element's runtime type, its
 * category, or a family-instance classification from extension methods such as IsBeam or
 * IsStFoundation. Filters whose AllowReference always returns false limit a pick to whole
 * elements. The two vertical-face filters resolve references through the document in
 * ExternalDataWrapper.Current, RoofHorEdgeFilter uses the document given to its constructor, and
 * PlanarFaceFilter uses the element from its most recent AllowElement call. FreeSelectionFilter
 * combines SelectionOption flags with an inverse mode and an optional veto callback.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using System;

namespace QUAVADOR.RevitUtils.Extends
{
    public class WallVerticalFaceSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            return elem is Wall;
        }

        /// <summary>
        /// Resolves the reference through the shared current document to its geometry object, so
        /// only faces are judged and edges or points yield false.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ pt)
        {
            var faceRef = ExternalDataWrapper.Current.Doc.GetElement(reference).GetGeometryObjectFromReference(reference) as Face;
            // Because && binds tighter than ||, a CylindricalFace passes outright; any other face
            // passes when the normal from GetPlane is neither +Z nor -Z. For example, a side face
            // with normal (1,0,0) is accepted and a top face with normal (0,0,1) is rejected.
            if (null != faceRef)
                return faceRef is CylindricalFace ||
                    !faceRef.GetPlane().Normal.IsEqual(XYZ.BasisZ)
                    && !faceRef.GetPlane().Normal.IsEqual(-XYZ.BasisZ);
            return false;
        }

        #endregion
    }

    public class FoundationSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            // Whole elements are accepted when the IsStFoundation extension holds for them, and
            // any reference on them is allowed.
            return elem.IsStFoundation();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    public class FoundationAndBeamSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            var catory = elem.Category;
            // Compares the element's category against structural foundation and structural framing
            // through the IsEqual extension.
            return (catory.IsEqual(BuiltInCategory.OST_StructuralFoundation) || catory.IsEqual(BuiltInCategory.OST_StructuralFraming));
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    public class RoofHorEdgeFilter : ISelectionFilter
    {
        private Document _mDoc = null;

        /// <summary>
        /// The document is fixed here and used for every later AllowReference call, so it has to be
        /// the document the pick runs in.
        /// </summary>
        public RoofHorEdgeFilter(Document doc)
        {
            _mDoc = doc;
        }

        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            return elem is RoofBase;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            // Only Edge geometry is judged, and it passes only when its curve satisfies
            // IsHorizontal3D; faces and other geometry are rejected.
            var edge = _mDoc.GetElement(reference).GetGeometryObjectFromReference(reference) as Edge;
            if (null != edge)
                return edge.AsCurve().IsHorizontal3D();
            return false;
        }

        #endregion
    }


    public class FootPrintRoofSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            return elem is FootPrintRoof;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    public class BeamWallSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        /// <summary>
        /// Walls pass directly, and family instances pass only when IsBeam holds. Because
        /// AllowReference returns false, only whole-element picks succeed.
        /// </summary>
        public bool AllowElement(Element element)
        {
            if (element is Wall)
            {
                return true;
            }
            else if (element is FamilyInstance)
            {
                return element.GetFamilyInstance().IsBeam();
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            return false;
        }

        #endregion
    }

    public class TextNoteSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element element)
        {
            // Only TextNote elements pass, and AllowReference below rejects every reference, so
            // only whole notes can be picked.
            if (element is TextNote)
                return true;
            else
                return false;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            return false;
        }

        #endregion
    }

    public class WallAndBeamSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element element)
        {
            // Uses the same element test as BeamWallSelectionFilter but allows references. IsBeam
            // is consulted only for family instances.
            bool IsBeam = false;
            if (element is FamilyInstance)
            {
                IsBeam = element.GetFamilyInstance().IsBeam();
            }
            return element is Wall || IsBeam;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    /// <summary>
    /// 轴网和参考平面过滤器
    /// </summary>
    public class GridAndReferenSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element element)
        {
            if (element is Grid || element is ReferencePlane)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    public class AllSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            // A family instance qualifies when its StructuralType is Beam or Column; any other
            // value, such as Brace, leaves the flag false. Walls, grids and reference planes are
            // accepted alongside these.
            bool columnOrBeam = false;
            if (elem is FamilyInstance)
            {
                FamilyInstance famIns = elem as FamilyInstance;
                switch (famIns.StructuralType)
                {
                    case StructuralType.Beam:
                    case StructuralType.Column:
                        columnOrBeam = true;
                        break;
                    default: break;
                }
            }
            return elem is Wall || columnOrBeam || elem is Grid || elem is ReferencePlane;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    public class ElementSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            bool door = false;
            bool isOpening = false;
            // A door is checked first, so the family-name test runs only for family instances that
            // are not doors. Opening elements pass whatever their family.
            if (elem is FamilyInstance)
            {
                FamilyInstance famIns = elem as FamilyInstance;
                if (famIns.IsDoor())
                {
                    door = true;
                }
                else if (famIns.Symbol.Family.Name.Contains("洞口"))
                {
                    isOpening = true;
                }
            }
            return elem is Opening || door || isOpening;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    /// <summary>
    /// 任意构建，重名监测时选择那些所有
    /// </summary>
    public class AllElementSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            // Accepts every element and every reference.
            return true;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }

        #endregion

    }

    /// <summary>
    /// Accepts elements of the stored element's category whose type differs from it. With a stored
    /// wall of type A, another type-A wall is rejected, a type-B wall is accepted and a floor is
    /// rejected; the stored element itself fails because its type is the same.
    /// </summary>
    public class AllTypeFilter : ISelectionFilter
    {
        private Element _mElement;
        public AllTypeFilter(Element elem)
        {
            _mElement = elem;
        }
        public bool AllowElement(Element elem)
        {
            return _mElement.Category.IsEqual(elem.Category) && !_mElement.GetTypeId().IsEqual(elem.GetTypeId());
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return false;
        }
    }

    /// <summary>
    /// 设备过滤器
    /// </summary>
    public class SpecialEquipmentSelectionFilter : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            // Accepts the specialty equipment category and a second category given only by its
            // numeric value.
            return elem.Category.IsEqual(BuiltInCategory.OST_SpecialityEquipment)
                || elem.Category.IsEqual((BuiltInCategory)(-2005014));
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }

        #endregion
    }

    public class SameCategory : ISelectionFilter
    {
        private Element _mElement;

        public SameCategory(Element elem)
        {
            _mElement = elem;
        }

        public bool AllowElement(Element elem)
        {
            // Any type of the stored element's category passes, including the stored element
            // itself.
            return _mElement.Category.IsEqual(elem.Category);
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    /// <summary>
    /// 类型选择器
    /// </summary>
    public class CanHaveTypeAssigned : ISelectionFilter
    {
        #region ISelectionFilter Members

        public bool AllowElement(Element elem)
        {
            // Defers to Element.CanHaveTypeAssigned; references are rejected, so only whole
            // elements can be picked.
            return elem.CanHaveTypeAssigned();
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return false;
        }

        #endregion
    }

    /// <summary>
    /// 可选择构建过滤器
    /// </summary>
    public class FreeSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Consulted only when no option flag matched; returning false rejects the element in both
        /// normal and inverse mode.
        /// </summary>
        public delegate bool FalseReturnFalse(Element elem);

        private SelectionOption _sOption;
        private bool _inverse;
        private FalseReturnFalse _fRf;
        public FreeSelectionFilter(SelectionOption _sOption)
        {
            this._sOption = _sOption;
            // Inverse is a bit inside the same option value, so Wall | Inverse selects everything
            // except walls.
            _inverse = ((long)this._sOption & (long)SelectionOption.Inverse) !=0;
        }

        public FreeSelectionFilter(SelectionOption _sOption,FalseReturnFalse fRf)
        {
            this._sOption = _sOption;
            _inverse = ((long)this._sOption & (long)SelectionOption.Inverse) != 0;
            _fRf = fRf;
        }

        #region ISelectionFilter Members

        /// <summary>
        /// The first enabled option that matches returns !_inverse. Otherwise the callback may
        /// veto, and then _inverse is returned. Trace with Wall | Beam: a wall or beam gives true
        /// and a door gives false. With Inverse added, a wall gives false and a door gives true
        /// unless the callback returns false for it.
        /// </summary>
        public bool AllowElement(Element elem)
        {
            if (((ulong)SelectionOption.Wall & (ulong)_sOption) > 0 && elem is Wall)
                return !_inverse;
            if (((ulong)SelectionOption.Floor & (ulong)_sOption) > 0 && elem is Floor)
                return !_inverse;
            FamilyInstance fam = elem as FamilyInstance;
            bool faminstance = fam != null;
            // The != and single & bind tighter than &&, so the flag test and the null check are
            // evaluated first. The && then short-circuits, and fam.IsAcColumn is called only for a
            // non-null family instance.
            if (((long)SelectionOption.Column & (long)_sOption) != 0 & faminstance && fam.IsAcColumn())
                return !_inverse;
            else if (((long)SelectionOption.StColumn & (long)_sOption) != 0 & faminstance && fam.IsStColumn())
                return !_inverse;
            else if (((long)SelectionOption.Beam & (long)_sOption) != 0 & faminstance && fam.IsBeam())
                return !_inverse;
            else if (((long)SelectionOption.Brace & (long)_sOption) != 0 & faminstance && fam.IsBrace())
                return !_inverse;
            else if (((long)SelectionOption.Door & (long)_sOption) != 0 & faminstance && fam.IsDoor())
                return !_inverse;
            else if (((long)SelectionOption.Window & (long)_sOption) != 0 & faminstance && fam.IsWindow())
                return !_inverse;
            else if (((long)SelectionOption.Foundation & (long)_sOption) != 0 & faminstance && fam.IsStFoundation())
                return !_inverse;
            else if (((long)SelectionOption.StructuralFraming & (long)_sOption) != 0 & faminstance && fam.IsStructuralFraming())
                return !_inverse;
            else if (_fRf != null && !_fRf(elem))
                return false;
            else return _inverse;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            return false;
        }

        #endregion
    }

    public class SelectionViewSection : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // An element passes only when its type is a ViewFamilyType whose ViewFamily is
            // Section; elements whose type is any other kind are rejected.
            ViewFamilyType viewFamilyType = elem.GetElementType() as ViewFamilyType;
            if (viewFamilyType != null && viewFamilyType.ViewFamily == ViewFamily.Section)
            {
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference reference, XYZ pt)
        {
            return true;
        }
    }

    public class CreateFilledRegionFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Walls and floors pass, and family instances pass when IsBeam or IsAllColumn holds.
            if (elem is Wall)
                return true;
            else
            {
                if (elem is FamilyInstance)
                {
                    if (elem.GetFamilyInstance().IsBeam() || elem.GetFamilyInstance().IsAllColumn())
                        return true;
                }
                if (elem is Floor)
                    return true;
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }

    public class WallBeamColumnSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            bool beam = false;
            bool column = false;
            if (element is FamilyInstance)
            {
                beam = element.GetFamilyInstance().IsBeam();
                // The column test is either IsAcColumn or IsStColumn holding on the element.
                column = element.IsAcColumn() || element.IsStColumn();
            }
            return element is Wall ||  beam || beam || column ;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            return true;
        }
    }

    public class WallBeamColumnVerticalFaceSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            bool beam = false;
            bool column = false;
            if (element is FamilyInstance)
            {
                beam = element.GetFamilyInstance().IsBeam();
                column = element.IsAcColumn() || element.IsStColumn();
            }
            return element is Wall || beam || beam || column;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            // Applies the same vertical-normal test as WallVerticalFaceSelectionFilter without the
            // CylindricalFace shortcut, so every face is judged only by its GetPlane normal.
            var faceRef = ExternalDataWrapper.Current.Doc.GetElement(refer).GetGeometryObjectFromReference(refer) as Face;
            if (null != faceRef)
                return !faceRef.GetPlane().Normal.IsEqual(XYZ.BasisZ)
                    && !faceRef.GetPlane().Normal.IsEqual(-XYZ.BasisZ);
            return false;
        }
    }

    /// <summary>
    /// 线选择过滤器
    /// </summary>
    public class LineSelectionFilter:ISelectionFilter
    {
        /// <summary>
        /// Optional extra test; when null, only the category check applies.
        /// </summary>
        private Predicate<Element> _mPredicate;
        public LineSelectionFilter()
        {
        }

        public LineSelectionFilter(Predicate<Element> predicate)
        {
            _mPredicate = predicate;
        }

        public bool AllowElement(Element element)
        {
            // The predicate runs before the category check, so it also receives elements that are
            // not lines and must handle any element.
            var pre = _mPredicate == null || _mPredicate(element);
            return element.Category.IsEqual(BuiltInCategory.OST_Lines) && pre;
        }

        public bool AllowReference(Reference refer, XYZ pt)
        {
            return true;
        }
    }

    public class PlanarFaceFilter : ISelectionFilter
    {
        /// <summary>
        /// Holds the last element tested by AllowElement, so AllowReference resolves references
        /// against that element.
        /// </summary>
        private Element _mElement;
        public bool AllowElement(Element elem)
        {
            bool flag = true;
            // The element is stored on every call, accepted or not, because AllowReference
            // resolves references against it.
            _mElement = elem;

            if (elem is Wall)
            {
                Wall temp = elem as Wall;
                // Elements other than walls always pass; walls pass unless their type's Kind is
                // Curtain.
                flag = !(temp.WallType.Kind == WallKind.Curtain);
            }
            return flag;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
           // Only PlanarFace geometry of the stored element is accepted; edges and curved faces
           // fail.
           return  _mElement.GetGeometryObjectFromReference(reference) is PlanarFace;
        }
    }

    /// <summary>
    /// 荷载选择过滤器
    /// </summary>
    public class LoadFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            // Accepts any element derived from LoadBase, which covers structural point, line and
            // area loads.
            return elem is Autodesk.Revit.DB.Structure.LoadBase ;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }

}
