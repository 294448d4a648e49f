// Stand-in for the host's API, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>An element's id: a wrapped int with value equality.</summary>
    public class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInCategory category) : this((int)category) { }

        public static ElementId InvalidElementId { get { return new ElementId(-1); } }

        public int IntegerValue { get; private set; }

        public bool Equals(ElementId other) { return !ReferenceEquals(other, null) && other.IntegerValue == IntegerValue; }
        public override bool Equals(object obj) { return Equals(obj as ElementId); }
        public override int GetHashCode() { return IntegerValue; }
        public int CompareTo(ElementId other) { return ReferenceEquals(other, null) ? 1 : IntegerValue.CompareTo(other.IntegerValue); }
        public override string ToString() { return IntegerValue.ToString(); }

        public static bool operator ==(ElementId a, ElementId b)
        {
            if (ReferenceEquals(a, null)) return ReferenceEquals(b, null);
            return a.Equals(b);
        }
        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
    }
}
