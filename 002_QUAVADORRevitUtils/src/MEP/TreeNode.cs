/*
 * Node types for trees built from MEP networks: ElementTreeNode holds one element per node,
 * ElementsTreeNode holds a run of elements merged from an unbranched chain, and SgElementTreeNode
 * carries AcWaterData records with two 3D points instead of Revit elements.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.MEP
{
    public class ElementsTreeNode : TNode<ElementsTreeNode>
    {
        public List<Element> Current { get; set; }

        public XYZ StartLocation { get; set; }
    }

    public class ElementTreeNode : TNode<ElementTreeNode>
    {
        /// <summary>
        /// Walks from this node up through Parent to the root, summing location curve lengths;
        /// elements whose GetLocationCurve returns null add nothing, so a 3-unit curve and a 5-unit
        /// curve with such an element between them sum to 8.
        /// </summary>
        public double GetLength()
        {
            var treeNode = this;
            var length = 0d;

            do
            {
                var curve = treeNode.Current.GetLocationCurve();
                if (curve != null)
                {
                    length += curve.Length;
                }

                treeNode = treeNode.Parent;
            } while (treeNode != null);

            return length;
        }

        public Element Current { get; set; }

        /// <summary>
        /// Set by the connector walk to the origin of the connector through which the element was
        /// entered; stays null on the root.
        /// </summary>
        public XYZ StartLocation { get; set; }

        public AcType ElementTypeName { get; set; } = AcType.Default;

        public string PipeSystemTypeName { get; set; }
    }

    public class SgElementTreeNode : TNode<SgElementTreeNode>
    {
        public AcWaterData Current { get; set; }

        public XYZ StartLocation { get; set; }

        public string PipeSystemTypeName { get; set; }
    }

    public class AcWaterData
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public AcType Type { get; set; }

        public System.Windows.Media.Media3D.Point3D UpPoint3D { get; set; }

        public System.Windows.Media.Media3D.Point3D DownPoint3D { get; set; }
    }
}
