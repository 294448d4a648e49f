// Stand-in for the host's API: B-rep edges and their arrays, written from the callers in 002.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;

        /// <summary>An edge along the given bound curve.</summary>
        internal Edge(Curve curve)
        {
            _curve = curve;
        }

        /// <summary>The edge's curve (a copy).</summary>
        public Curve AsCurve() => _curve.Clone();

        /// <summary>One edge per curve, in order.</summary>
        internal static EdgeArray ArrayOf(IEnumerable<Curve> curves)
        {
            var edges = new EdgeArray();
            foreach (Curve c in curves) edges.Append(new Edge(c));
            return edges;
        }
    }

    public class EdgeArray : IEnumerable
    {
        private readonly List<Edge> _edges = new List<Edge>();

        public EdgeArray() { }

        public int Size => _edges.Count;

        public Edge this[int index] => _edges[index];

        internal void Append(Edge edge) => _edges.Add(edge);

        public IEnumerator GetEnumerator() => _edges.GetEnumerator();
    }

    public class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> _loops = new List<EdgeArray>();

        public EdgeArrayArray() { }

        internal void Append(EdgeArray loop) => _loops.Add(loop);

        public IEnumerator GetEnumerator() => _loops.GetEnumerator();
    }
}
