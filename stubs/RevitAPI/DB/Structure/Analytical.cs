// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>What a family instance carries in the structure.</summary>
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4 }

    /// <summary>Which analytical curves to read.</summary>
    public enum AnalyticalCurveType { ActiveCurves = 2 }

    /// <summary>The analytical model of a structural element: its curves.</summary>
    public class AnalyticalModel : Element
    {
        private readonly List<Curve> _curves;

        internal AnalyticalModel(IList<Curve> curves)
        {
            _curves = curves.ToList();
        }

        public bool IsSingleCurve() { return _curves.Count == 1; }

        public Curve GetCurve()
        {
            if (_curves.Count != 1) throw new InvalidOperationException("The model is not a single curve.");
            return _curves[0];
        }

        public IList<Curve> GetCurves(AnalyticalCurveType curveType) { return _curves.ToList(); }
    }

    /// <summary>A structural load.</summary>
    public class LoadBase : Element { }
}
