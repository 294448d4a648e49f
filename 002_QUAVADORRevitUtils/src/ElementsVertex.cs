using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// A node that stands for a group of elements treated as one junction; the Name is the id of
    /// the first element.
    /// </summary>
    public class ElementsVertex : GraphNode<ElementsVertex>
    {
        protected List<Element> m_RefElelemts;


        public ElementsVertex(List<Element> elements)
        {
            if (elements == null) throw new ArgumentNullException("elements");
            // The list is copied so that ExtendRefElements can grow it while RefData exposes it
            // read-only.
            m_RefElelemts = new List<Element>(elements);
            RefData = new ReadOnlyCollection<Element>(m_RefElelemts);
            if (RefData.Any())
            {
                // An empty vertex is left with a null Name.
                Name = RefData.FirstOrDefault().Id.IntegerValue.ToString();
            }
        }
        public ElementsVertex(Element element) : this(new List<Element> { element })
        { }

        /// <summary>
        /// Creates the empty vertex.
        /// </summary>
        /// <returns>ElementsVertex.</returns>
        public static ElementsVertex CreateEmptyVertex()
        {
            return new ElementsVertex(new List<Element>() { });
        }
        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns><c>true</c> if this instance is empty; otherwise, <c>false</c>.</returns>
        public bool IsEmpty()
        {
            return RefData.Count == 0;
        }

        /// <summary>
        /// 引用构件
        /// </summary>
        /// <value>The reference element.</value>
        public ReadOnlyCollection<Element> RefData
        {
            get;
            private set;
        }


        /// <summary>
        /// Determines whether the specified elements match.
        /// </summary>
        /// <param name="elements">The elements.</param>
        /// <returns><c>true</c> if the specified elements match; otherwise, <c>false</c>.</returns>
        public bool IsMatch(List<Element> elements)
        {
            if (RefData == null || elements == null) return false;
            var comparer = new ElementEqualityComparer();
            // True when any element is shared under ElementEqualityComparer, so one common element
            // is enough for a match.
            return RefData.Intersect(elements, comparer).Any();
        }

        /// <summary>
        /// Determines whether the specified element is match.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns><c>true</c> if the specified element is match; otherwise, <c>false</c>.</returns>
        public bool IsMatch(Element element)
        {
            if (RefData == null || element == null) return false;
            return IsMatch(new List<Element> { element });
        }


        /// <summary>
        /// Determines whether the specified vertex is match.
        /// </summary>
        /// <param name="vertex">The vertex.</param>
        /// <returns><c>true</c> if the specified vertex is match; otherwise, <c>false</c>.</returns>
        public bool IsMatch(ElementsVertex vertex)
        {
            if (vertex == null) return false;
            return IsMatch(vertex.m_RefElelemts);
        }

        /// <summary>
        /// Extends the reference elements.
        /// </summary>
        /// <param name="vertex">The vertex.</param>
        public void ExtendRefElements(ElementsVertex vertex)
        {
            if (vertex == null) return;
            ExtendRefElements(vertex.m_RefElelemts);
        }

        /// <summary>
        /// Extends the reference elements.
        /// </summary>
        /// <param name="element">The element.</param>
        public void ExtendRefElements(Element element)
        {
            if (element == null) return;
            ExtendRefElements(new List<Element> { element });
        }

        /// <summary>
        /// Extends the reference elements.
        /// </summary>
        /// <param name="elements">The elements.</param>
        public void ExtendRefElements(List<Element> elements)
        {
            if (elements == null || !elements.Any()) return;
            elements.ForEach(
                e =>
                {
                    // Duplicates are skipped by integer element id, which keeps RefData free of
                    // repeats.
                    if (RefData.All(ori => e.Id.IntegerValue != ori.Id.IntegerValue))
                    {
                        m_RefElelemts.Add(e);
                    }
                }
                );
        }

        /// <summary>
        /// Gets or sets the equip location.
        /// </summary>
        /// <value>The equip location.</value>
        public XYZ EquipLocation { get; set; }
    }

}
