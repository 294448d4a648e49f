// Stand-in for the host's API: results of projecting a point and of intersecting curves, written from the callers in 002.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
        /// <summary>A point found by a projection or an intersection, and its distance from the projected point.</summary>
        internal IntersectionResult(XYZ point, double distance)
        {
            XYZPoint = point; Distance = distance;
        }

        public XYZ XYZPoint { get; }
        /// <summary>Distance from the projected point (0 for intersections).</summary>
        public double Distance { get; }
    }

    public class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();

        public IntersectionResultArray() { }

        internal void Append(IntersectionResult item) => _items.Add(item);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();
    }

    /// <summary>
    /// Outcome of Curve.Intersect: Disjoint = no common point, Overlap = isolated common points,
    /// Subset/Superset = one curve lies on the other, Equal = the same point set.
    /// </summary>
    public enum SetComparisonResult
    {
        Disjoint,
        Overlap,
        Subset,
        Superset,
        Equal,
    }
}
