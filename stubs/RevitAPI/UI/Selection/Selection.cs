// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>What a pick takes.</summary>
    public enum ObjectType { Element = 1, PointOnElement = 2, Edge = 3, Face = 4 }

    /// <summary>What a point pick snaps to (flags).</summary>
    [Flags]
    public enum ObjectSnapTypes
    {
        Endpoints = 1, Midpoints = 2, Nearest = 4, WorkPlaneGrid = 8, Intersections = 16, Centers = 32,
        Perpendicular = 64, Tangents = 128, Quadrants = 256, Points = 512,
    }

    /// <summary>How a box pick selects.</summary>
    public enum PickBoxStyle { Crossing = 0 }

    /// <summary>Decides which elements and references a pick accepts.</summary>
    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>A picked rectangle.</summary>
    public class PickedBox
    {
        /// <summary>Host hook: a box the user "picks".</summary>
        public PickedBox(XYZ min, XYZ max)
        {
            Min = min;
            Max = max;
        }

        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    /// <summary>
    /// The selection of a document and the user's picks. Host hook: Picks, the answers the user
    /// gives to the next Pick* calls, in order: a Reference (PickObject), a list of References
    /// (PickObjects), a list of Elements (PickElementsByRectangle), an XYZ (PickPoint) or a
    /// PickedBox (PickBox). A pick the filter refuses is passed over, as the user could not pick
    /// it; when no fitting answer is left the pick throws OperationCanceledException, as when the
    /// user presses Escape.
    /// </summary>
    public class Selection
    {
        private readonly Document _doc;
        private readonly List<ElementId> _selected = new List<ElementId>();

        internal Selection(Document doc) { _doc = doc; }

        /// <summary>Host hook: the answers to the coming picks.</summary>
        public Queue<object> Picks { get; } = new Queue<object>();

        public ICollection<ElementId> GetElementIds()
        {
            _selected.RemoveAll(id => _doc.GetElement(id) == null);
            return _selected.ToList();
        }

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            _selected.Clear();
            _selected.AddRange(elementIds.Distinct());
        }

        private T Next<T>(Func<T, bool> accept) where T : class
        {
            while (Picks.Count > 0)
            {
                var answer = Picks.Peek() as T;
                if (answer == null) break;
                Picks.Dequeue();
                if (accept(answer)) return answer;
            }
            throw new Autodesk.Revit.Exceptions.OperationCanceledException();
        }

        private bool Allowed(Reference reference, ObjectType objectType, ISelectionFilter filter)
        {
            var element = _doc.GetElement(reference);
            if (element == null) return false;
            if (objectType != ObjectType.Element && reference.GeometryObject == null && reference.GlobalPoint == null) return false;
            if (filter == null) return true;
            if (!filter.AllowElement(element)) return false;
            return objectType == ObjectType.Element || filter.AllowReference(reference, reference.GlobalPoint);
        }

        public Reference PickObject(ObjectType objectType, string statusPrompt)
        {
            return PickObject(objectType, null, statusPrompt);
        }

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            return Next<Reference>(r => Allowed(r, objectType, selectionFilter));
        }

        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt)
        {
            return PickObjects(objectType, null, statusPrompt);
        }

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            var picked = Next<IEnumerable<Reference>>(r => true);
            return picked.Where(r => Allowed(r, objectType, selectionFilter)).ToList();
        }

        public IList<Element> PickElementsByRectangle(string statusPrompt)
        {
            return PickElementsByRectangle(null, statusPrompt);
        }

        public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt)
        {
            var picked = Next<IEnumerable<Element>>(r => true);
            return picked.Where(e => e != null && e.Document == _doc && (selectionFilter == null || selectionFilter.AllowElement(e))).ToList();
        }

        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt)
        {
            return Next<XYZ>(p => true);
        }

        public PickedBox PickBox(PickBoxStyle style, string statusPrompt)
        {
            var box = Next<PickedBox>(b => true);
            return new PickedBox(box.Min, box.Max);
        }
    }
}
