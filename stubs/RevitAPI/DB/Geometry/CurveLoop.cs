// Stand-in for the host's API (Revit): an ordered chain of curves, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveLoop : IEnumerable<Curve>
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public CurveLoop() { }

        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            foreach (Curve c in curves) loop.Append(c);
            return loop;
        }

        public void Append(Curve curve)
        {
            if (curve == null) throw new ArgumentNullException(nameof(curve));
            _curves.Add(curve.Clone());
        }

        public bool IsOpen() => throw new NotImplementedException();

        public bool IsCounterclockwise(XYZ normal) => throw new NotImplementedException();

        public Plane GetPlane() => throw new NotImplementedException();

        public void Flip() => throw new NotImplementedException();

        public IEnumerator<Curve> GetEnumerator() => _curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
