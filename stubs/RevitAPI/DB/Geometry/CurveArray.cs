// Stand-in for the host's API: a plain list of curves, written from the callers in 002.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : IEnumerable
    {
        private readonly List<Curve> _curves = new List<Curve>();

        public CurveArray() { }

        public int Size => _curves.Count;

        public Curve this[int index] => _curves[index];

        public void Append(Curve curve) => _curves.Add(curve);

        public IEnumerator GetEnumerator() => _curves.GetEnumerator();
    }
}
