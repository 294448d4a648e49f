// Stand-in for the host's API (Revit): a parametric curve, bound to [start, end] or unbound, written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        /// <summary>Raw parameter range of a bound curve (length for a line, angle in radians for an arc).</summary>
        internal double StartParameter, EndParameter;
        internal bool Bound;

        public bool IsBound => Bound;

        public abstract double Length { get; }

        public XYZ GetEndPoint(int index)
        {
            if (!Bound) throw new InvalidOperationException("The curve is unbound.");
            return EvaluateRaw(GetEndParameter(index));
        }

        public double GetEndParameter(int index)
        {
            if (index != 0 && index != 1) throw new ArgumentOutOfRangeException(nameof(index));
            if (!Bound) throw new InvalidOperationException("The curve is unbound.");
            return index == 0 ? StartParameter : EndParameter;
        }

        /// <summary>Point at a parameter; a normalized one runs 0..1 over the bound range.</summary>
        public XYZ Evaluate(double parameter, bool normalized)
        {
            if (normalized)
            {
                if (!Bound) throw new InvalidOperationException("An unbound curve has no normalized parameter.");
                parameter = StartParameter + parameter * (EndParameter - StartParameter);
            }
            return EvaluateRaw(parameter);
        }

        public void MakeUnbound()
        {
            Bound = false;
        }

        public Curve Clone() => CloneCurve();

        public Curve CreateReversed() => throw new NotImplementedException();

        public Curve CreateTransformed(Transform transform) => throw new NotImplementedException();

        public Curve CreateOffset(double offsetDist, XYZ referenceVector) => throw new NotImplementedException();

        public double Distance(XYZ point) => throw new NotImplementedException();

        public IntersectionResult Project(XYZ point) => throw new NotImplementedException();

        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray) => throw new NotImplementedException();

        public IList<XYZ> Tessellate() => throw new NotImplementedException();

        internal abstract XYZ EvaluateRaw(double parameter);

        internal abstract Curve CloneCurve();
    }
}
