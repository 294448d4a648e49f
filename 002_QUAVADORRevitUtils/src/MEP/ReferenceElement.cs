using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.MEP
{
    /// <summary>
    /// A node of the tree of connected elements: the element, the node it was reached from and the
    /// nodes reached from it.
    /// </summary>
    public class ReferenceElement
    {
        public ReferenceElement(Element current)
        {
            Current = current;
        }

        public Element Current { get; set; }

        public ReferenceElement ParentElement { get; set; }

        public List<ReferenceElement> Children { get; } = new List<ReferenceElement>();
    }
}
