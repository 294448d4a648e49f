/*
 * Helpers for reading MEP connectors and walking the connection graph in Revit. GetConnectorSet
 * finds the connector set for a family instance, an MEP system or an MEP curve. GetAllConnectors,
 * GetConnectors and GetList turn that set into lists of connectors, leaving out Reference
 * connectors. The reference queries follow each connector's AllRefs to the elements on the other
 * side. The two GetConnectorReferenceElement overloads repeat this recursively. One gathers every
 * reachable element into a flat list. The other builds a parent/child tree of ReferenceElement
 * nodes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Extends;

using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class ConnectorExtend
    {
        public static bool IsEqual(this Connector con0,Connector con1)
        {
            // Both the position and the facing direction must match. Two connectors at one point
            // but facing opposite ways are not equal.
            return con0.Origin.IsEqual(con1.Origin) && con0.CoordinateSystem.BasisZ.IsEqual(con1.CoordinateSystem.BasisZ);
        }

        public static void GetConnectorReferenceElement(this Element element, System.Collections.Generic.List<Element> reference)
        {
            // The list is both the result and the visited set. Each element is added before its
            // neighbours are visited, so loops in the network end the recursion. Each Contains
            // check scans the whole list.
            if (!reference.Contains(element, new ElementEqualComparer()))
            {

                reference.Add(element);
                var connectors = GetAllConnectors(element);

                foreach (var connector0 in connectors)
                {
                    if (connector0.ConnectorType != ConnectorType.Reference && connector0.IsConnected)
                    {
                        foreach (var connector1 in connector0.AllRefs.GetList())
                        {
                            if (!reference.Contains(connector1.Owner, new ElementEqualComparer()))
                            {
                                GetConnectorReferenceElement(connector1.Owner, reference);
                            }
                        }
                    }
                }
            }
        }

        public static void GetConnectorReferenceElement(this ReferenceElement element, System.Collections.Generic.List<ReferenceElement> reference, Connector baseConnector = null)
        {

            // Nodes count as visited when their Current elements compare equal by IsEqual, not
            // when the wrapper objects match.
            if (!reference.Contains(element, new CommonEqualComparer<ReferenceElement>((a, b) => a.Current.IsEqual(b.Current))))
            {
                reference.Add(element);

                // A given baseConnector limits only this first level to that one connector. The
                // recursive calls below do not pass it, so deeper elements use all their
                // connectors.
                var connectors = baseConnector != null ? new List<Connector>() { baseConnector } : element.Current.GetAllConnectors();

                foreach (var connector0 in connectors)
                {
                    if (connector0.ConnectorType != ConnectorType.Reference && connector0.IsConnected)
                    {
                        foreach (var connector1 in connector0.AllRefs.GetList())
                        {
                            var ele = connector1.Owner;
                            // Skips the element itself and the node's parent, so the tree does not
                            // point back up. Only pipes and family instances become children.
                            if (!ele.Id.IsEqual(element.Current.Id) && (element.ParentElement == null || !ele.Id.IsEqual(element.ParentElement.Current.Id)) && (ele is Pipe || ele is FamilyInstance))
                            {
                                ReferenceElement ele2 = new ReferenceElement(ele) { ParentElement = element };
                                // The child is attached before the recursive call. If its element
                                // was already visited, the call returns at once and the child
                                // stays a leaf.
                                element.Children.Add(ele2);
                                GetConnectorReferenceElement(ele2, reference);
                            }
                        }
                    }
                }
            }
        }

        public static List<Connector> GetConnectors(this Element element, Domain domain)
        {
            var list = new List<Connector>();
            var connectorSet = element.GetConnectorSet();

            if (connectorSet != null)
            {
                var iterator = connectorSet.ForwardIterator();

                while (iterator.MoveNext())
                {
                    var connector = iterator.Current as Connector;

                    // Same filter as GetAllConnectors, plus a match on the given domain.
                    if (connector != null && connector.ConnectorType != ConnectorType.Reference && domain == connector.Domain)
                    {
                        list.Add(connector);
                    }
                }
            }
            return list;
        }

        public static List<Connector> GetAllConnectors(this Element element)
        {
            var list = new List<Connector>();
            var connectorSet = element.GetConnectorSet();

            if (connectorSet != null)
            {
                var iterator = connectorSet.ForwardIterator();

                while (iterator.MoveNext())
                {
                    var connector = iterator.Current as Connector;

                    if (connector != null && connector.ConnectorType != ConnectorType.Reference)
                    {
                        list.Add(connector);
                    }
                }
            }
            return list;
        }

        private static ConnectorSet GetConnectorSet(this Element element)
        {

            if (element != null)
            {
                // Family instances without an MEP model or connector manager fall through and give
                // null. Elements of other kinds give null too, and callers then return empty
                // lists.
                if (element is FamilyInstance instance && instance.MEPModel?.ConnectorManager != null)
                {
                    return instance.MEPModel.ConnectorManager.Connectors;
                }
                else if (element is MEPSystem system)
                {
                    return system.ConnectorManager.Connectors;
                }
                else if (element is MEPCurve curve)
                {
                    return curve.ConnectorManager.Connectors;
                }
            }
            return null;
        }

        // 将ConnectorSet转换成列表
        public static List<Connector> GetList(this ConnectorSet connectorSet)
        {
            var list = new List<Connector>();

            try
            {
                if (connectorSet != null)
                {
                    var iterator = connectorSet.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        Connector curConnector = iterator.Current as Connector;

                        // Only Reference connectors are dropped. The Curve test never adds one the
                        // first test did not already accept.
                        if (curConnector.ConnectorType != ConnectorType.Reference ||
                            curConnector.ConnectorType == ConnectorType.Curve)
                        {
                            list.Add(curConnector);
                        }
                    }
                }
                return list;
            }
            catch { }

            return list;
        }

        public static List<Element> GetJoinElements(this Element element)
        {
            var list = new List<Element>();
            var cons = element.GetAllConnectors();

            for (int i = 0; i < cons.Count; i++)
            {
                // An element joined through several connectors is collected more than once here.
                // The Distinct below keeps one per element id.
                list.AddRange(cons[i].GetReferenceElements());
            }
            return list.Distinct(new CommonEqualComparer<Element>((a, b) => a.Id.IsEqual(b.Id))).ToList();
        }

        public static Element GetReferenceElement(this Connector connector)
        {
            return connector.GetReferenceElements().FirstOrDefault();
        }

        public static List<Element> GetReferenceElements(this Connector connector)
        {
            var list = new List<Element>();
            var owner = connector.Owner;

            if (connector.ConnectorType != ConnectorType.Reference && connector.IsConnected)
            {
                foreach (var con in connector.AllRefs.GetList())
                {
                    // Owners are compared by integer id, so only other elements are listed. One
                    // entry is made for each such connection.
                    if (con.Owner.Id.IntegerValue != owner.Id.IntegerValue)
                    {
                        list.Add(con.Owner);
                    }
                }
            }
            return list;
        }

        public static Connector GetReferenceConnector(this Connector connector)
        {
            return connector.GetReferenceConnectors().FirstOrDefault();
        }

        public static List<Connector> GetReferenceConnectors(this Connector connector)
        {
            var list = new List<Connector>();

            if (connector.IsConnected && connector.AllRefs != null)
            {
                var cons = connector.AllRefs.GetList();
                // Connectors whose owner compares equal to this connector's owner are left out.
                // What remains are the connectors on connected elements.
                return cons.Where(t => !(t.Owner.IsEqual(connector.Owner))).ToList();
            }
            return list;
        }
    }
}
