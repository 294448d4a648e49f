/*
 * Selection filters for picking ducts and pipes by their endpoint geometry; the duct filter also
 * requires a zero height value and, when given a reference duct, parallelism to it instead of the
 * endpoint test.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using QUAVADOR.RevitUtils.Extends;
using Autodesk.Revit.DB.Plumbing;

namespace QUAVADOR.RevitUtils.MEP
{
    public class HorDuctFilter : ISelectionFilter
    {
        Element _SelectedElement;
        Duct refDuct;

        public HorDuctFilter(Duct refDuct = null)
        {
            this.refDuct = refDuct;
        }

        public bool AllowElement(Element elem)
        {
            var allow = false;
            if (elem.GetCategory() != BuiltInCategory.OST_DuctCurves)
            {
                return allow;
            }

            if (!(elem is Duct duct))
            {
                return allow;
            }
            // Set before the height and geometry checks, so it holds the last duct AllowElement
            // examined even if that duct was rejected.
            SelectedElement = duct;
            var height = duct.GetParameterDoubleMm(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
            // Only ducts whose height value from GetParameterDoubleMm is exactly zero pass.
            if (!height.Equals(0))
            {
                return false;
            }
            var line = duct.Location.GetLine();
            if (refDuct == null)
            {
                // Without a reference duct, a duct is rejected when its endpoints compare equal
                // under IsEqual2 after NewZ(0) is applied to both, and accepted otherwise.
                return line.StartPoint().NewZ(0).IsEqual2(line.EndPoint().NewZ(0)) ? false : true;
            }
            // With a reference duct, the endpoint test is replaced by a parallelism test against
            // it.
            return line.IsParallel(refDuct.Location.GetLine(), 0);
        }

        /// <summary>
        /// Every reference passes, so filtering happens only in AllowElement.
        /// </summary>
        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }

        public Element SelectedElement
        {
            get
            {
                return this._SelectedElement;
            }

            set
            {
                this._SelectedElement = value;
            }
        }
    }

    public class HorPipeFilter : ISelectionFilter
    {
        public bool AllowElement(Element elem)
        {
            var allow = false;
            if (elem.GetCategory() != BuiltInCategory.OST_PipeCurves)
            {
                return allow;
            }

            if (!(elem is Pipe pipe))
            {
                return allow;
            }

            var line = pipe.Location.GetLine();
            // Same endpoint test as the duct filter, with no height or reference checks.
            return line.StartPoint().NewZ(0).IsEqual2(line.EndPoint().NewZ(0)) ? false : true;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return true;
        }
    }
}
