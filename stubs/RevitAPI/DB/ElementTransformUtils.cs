// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Copies, moves, rotates and mirrors elements by transforming their locations and extents.</summary>
    public static class ElementTransformUtils
    {
        private static Element Get(Document document, ElementId id)
        {
            var e = document.GetElement(id);
            if (e == null) throw new ArgumentException("The element does not exist in the document.");
            return e;
        }

        private static bool Movable(Element e)
        {
            return !(e is ElementType) && !(e is View) && (e.Location != null || e.HasHostBox);
        }

        /// <summary>Applies a transform to the element and to the elements it hosts.</summary>
        private static void Apply(Document document, Element e, Transform transform)
        {
            if (!Movable(e)) throw new ArgumentException("The element cannot be moved.");
            var hosted = document.Elements.Where(x => x != e && x.IsHostedBy(e) && x.Location != null).ToList();
            if (e.Location != null) e.Location.Apply(transform);
            else e.TransformBox(transform);
            foreach (var h in hosted) h.Location.Apply(transform);
        }

        private static Element Copy(Document document, Element e, Transform transform)
        {
            if (!Movable(e)) throw new ArgumentException("The element cannot be copied.");
            var copy = e.CloneForCopy();
            document.AddElement(copy);
            if (copy.Location != null) copy.Location.Apply(transform);
            else copy.TransformBox(transform);
            return copy;
        }

        public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
        {
            var copy = Copy(document, Get(document, elementToCopy), Transform.CreateTranslation(translation));
            return new List<ElementId> { copy.Id };
        }

        public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
        {
            var t = Transform.CreateTranslation(translation);
            return elementsToCopy.Select(id => Get(document, id)).ToList().Select(e => Copy(document, e, t).Id).ToList();
        }

        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            Apply(document, Get(document, elementToMove), Transform.CreateTranslation(translation));
        }

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            var t = Transform.CreateTranslation(translation);
            foreach (var e in elementsToMove.Select(id => Get(document, id)).ToList()) Apply(document, e, t);
        }

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            Apply(document, Get(document, elementToRotate), Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
        }

        public static void RotateElements(Document document, ICollection<ElementId> elementsToRotate, Line axis, double angle)
        {
            var t = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            foreach (var e in elementsToRotate.Select(id => Get(document, id)).ToList()) Apply(document, e, t);
        }

        public static bool CanMirrorElement(Document document, ElementId elementId)
        {
            var e = document.GetElement(elementId);
            return e != null && Movable(e);
        }

        public static bool CanMirrorElements(Document document, ICollection<ElementId> elementIds)
        {
            return elementIds != null && elementIds.Count > 0 && elementIds.All(id => CanMirrorElement(document, id));
        }

        /// <summary>Makes a mirrored copy of the element.</summary>
        public static void MirrorElement(Document document, ElementId elementToMirror, Plane plane)
        {
            Copy(document, Get(document, elementToMirror), HostGeometry.Reflection(plane));
        }

        /// <summary>Mirrors the elements, as copies or in place; returns the ids of the copies.</summary>
        public static IList<ElementId> MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, bool mirrorCopies)
        {
            var t = HostGeometry.Reflection(plane);
            var elements = elementsToMirror.Select(id => Get(document, id)).ToList();
            if (mirrorCopies) return elements.Select(e => Copy(document, e, t).Id).ToList();
            foreach (var e in elements) Apply(document, e, t);
            return new List<ElementId>();
        }
    }

    /// <summary>Joins of element geometry: the first element of a join cuts the second.</summary>
    public static class JoinGeometryUtils
    {
        private static readonly Dictionary<Document, List<Tuple<ElementId, ElementId>>> Joins = new Dictionary<Document, List<Tuple<ElementId, ElementId>>>();

        private static List<Tuple<ElementId, ElementId>> Of(Document document)
        {
            List<Tuple<ElementId, ElementId>> list;
            if (!Joins.TryGetValue(document, out list)) Joins[document] = list = new List<Tuple<ElementId, ElementId>>();
            list.RemoveAll(j => document.GetElement(j.Item1) == null || document.GetElement(j.Item2) == null);
            return list;
        }

        private static Tuple<ElementId, ElementId> Find(Document document, Element first, Element second)
        {
            return Of(document).FirstOrDefault(j => (j.Item1 == first.Id && j.Item2 == second.Id) || (j.Item1 == second.Id && j.Item2 == first.Id));
        }

        public static bool AreElementsJoined(Document document, Element firstElement, Element secondElement)
        {
            return Find(document, firstElement, secondElement) != null;
        }

        public static bool IsCuttingElementInJoin(Document document, Element firstElement, Element secondElement)
        {
            var j = Find(document, firstElement, secondElement);
            if (j == null) throw new ArgumentException("The elements are not joined.");
            return j.Item1 == firstElement.Id;
        }

        /// <summary>Joins two elements whose extents meet; the first cuts the second.</summary>
        public static void JoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            if (firstElement == null || secondElement == null || firstElement.Id == secondElement.Id) throw new ArgumentException("Two different elements are needed.");
            if (Find(document, firstElement, secondElement) != null) throw new ArgumentException("The elements are already joined.");
            XYZ a0, a1, b0, b1;
            if (!firstElement.TryGetBox(out a0, out a1) || !secondElement.TryGetBox(out b0, out b1)
                || a0.X > b1.X || b0.X > a1.X || a0.Y > b1.Y || b0.Y > a1.Y || a0.Z > b1.Z || b0.Z > a1.Z)
                throw new ArgumentException("The elements do not meet.");
            var join = Tuple.Create(firstElement.Id, secondElement.Id);
            var list = Of(document);
            list.Add(join);
            document.RecordUndo(() => list.Remove(join));
        }
    }
}
