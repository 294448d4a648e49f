// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Events
{
    /// <summary>The elements a committed transaction (or the host) added to a document.</summary>
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Document _document;
        private readonly ICollection<ElementId> _added;

        internal DocumentChangedEventArgs(Document document, ICollection<ElementId> added)
        {
            _document = document;
            _added = (added ?? new List<ElementId>()).ToList();
        }

        public Document GetDocument() { return _document; }
        public ICollection<ElementId> GetAddedElementIds() { return _added.ToList(); }
    }

    /// <summary>A document was saved.</summary>
    public class DocumentSavedEventArgs : EventArgs
    {
        public DocumentSavedEventArgs(Document document) { Document = document; }
        public Document Document { get; private set; }
    }
}
