// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>The UI of a document: its active view, open views and selection (kept with the document).</summary>
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            if (document == null) throw new ArgumentNullException("document");
            Document = document;
        }

        public Document Document { get; private set; }

        public Selection.Selection Selection { get { return Document.Selection; } }

        /// <summary>The active view; setting it opens the view in the UI.</summary>
        public View ActiveView
        {
            get { return Document.ActiveView; }
            set
            {
                if (value == null || value.Document != Document) throw new ArgumentException("The view is not a view of this document.");
                Document.ActiveView = value;
                if (!Document.OpenUIViews.Any(v => v.ViewId == value.Id)) Document.OpenUIViews.Add(new UIView(Document, value.Id));
            }
        }

        public IList<UIView> GetOpenUIViews()
        {
            Document.OpenUIViews.RemoveAll(v => Document.GetElement(v.ViewId) == null);
            return Document.OpenUIViews.ToList();
        }

        /// <summary>Redraws the active view (nothing to do in memory).</summary>
        public void RefreshActiveView() { }

        public void ShowElements(ElementId elementId)
        {
            ShowElements(new List<ElementId> { elementId });
        }

        public void ShowElements(ElementSet elements)
        {
            ShowElements(elements.Cast<Element>().Select(e => e.Id).ToList());
        }

        /// <summary>Zooms the active view to the elements' extents.</summary>
        public void ShowElements(ICollection<ElementId> elementIds)
        {
            var elements = elementIds.Select(id => Document.GetElement(id)).ToList();
            if (elements.Count == 0 || elements.Any(e => e == null)) throw new ArgumentException("An element does not exist in the document.");
            var view = Document.ActiveView == null ? null : GetOpenUIViews().FirstOrDefault(v => v.ViewId == Document.ActiveView.Id);
            if (view == null) return;
            XYZ min = null, max = null;
            foreach (var e in elements)
            {
                XYZ a, b;
                if (!e.TryGetBox(out a, out b)) continue;
                min = min == null ? a : new XYZ(Math.Min(min.X, a.X), Math.Min(min.Y, a.Y), Math.Min(min.Z, a.Z));
                max = max == null ? b : new XYZ(Math.Max(max.X, b.X), Math.Max(max.Y, b.Y), Math.Max(max.Z, b.Z));
            }
            if (min != null) view.ZoomAndCenterRectangle(min, max);
        }
    }

    /// <summary>An open view window: the part of the model it shows.</summary>
    public class UIView
    {
        private readonly Document _doc;
        private XYZ _corner1, _corner2;

        internal UIView(Document doc, ElementId viewId)
        {
            _doc = doc;
            ViewId = viewId;
        }

        public ElementId ViewId { get; private set; }

        /// <summary>The two corners of the shown rectangle; at first, the extent of the model.</summary>
        public IList<XYZ> GetZoomCorners()
        {
            if (_corner1 == null)
            {
                XYZ min = null, max = null;
                foreach (var e in _doc.Elements)
                {
                    XYZ a, b;
                    if (e is ElementType || e is View || !e.TryGetBox(out a, out b)) continue;
                    min = min == null ? a : new XYZ(Math.Min(min.X, a.X), Math.Min(min.Y, a.Y), Math.Min(min.Z, a.Z));
                    max = max == null ? b : new XYZ(Math.Max(max.X, b.X), Math.Max(max.Y, b.Y), Math.Max(max.Z, b.Z));
                }
                return new List<XYZ> { min ?? new XYZ(-50, -50, 0), max ?? new XYZ(50, 50, 0) };
            }
            return new List<XYZ> { _corner1, _corner2 };
        }

        public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2)
        {
            if (viewCorner1 == null || viewCorner2 == null) throw new ArgumentNullException();
            _corner1 = viewCorner1;
            _corner2 = viewCorner2;
        }
    }
}
