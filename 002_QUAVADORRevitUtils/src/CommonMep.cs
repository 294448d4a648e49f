/*
 * Walks networks of connected Revit MEP elements through their connectors. GetConnectConnector
 * finds, for one connector, the connector on another element it is joined to. GetConnectedElements
 * uses that repeatedly and recursively to collect every element reachable from a start element.
 * Two lists carry state through the recursion: exElements is one shared list of elements already
 * collected in the whole walk, so each element is entered once. Excludes holds connectors, matched
 * by position, that must not be followed from the current element.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using QUAVADOR.RevitUtils.Extends;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

namespace QUAVADOR.RevitUtils
{
    public class CommonMep
    {
        /// <summary>
        /// 获取连接的桥接句柄
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        public static Connector GetConnectConnector(Connector connector)
        {
            // Returns null when the connector is unconnected or when every referenced connector
            // belongs to the same element or is of Reference type. Otherwise the first remaining
            // one wins.
            Connector connectedConnector = null;
            if (connector.IsConnected)
            {
                ConnectorSetIterator csi = connector.AllRefs.ForwardIterator();

                while (csi.MoveNext())
                {
                    Connector connectorRef = csi.Current as Connector;

                    if (null != connectorRef)
                    {

                        // Comparing owners by UniqueId drops the connector itself and any other
                        // connector on the same element from AllRefs.
                        if (connectorRef.Owner.UniqueId
                            != connector.Owner.UniqueId
                            && connectorRef.ConnectorType != ConnectorType.Reference)
                        {
                            connectedConnector = connectorRef;
                            break;
                        }
                    }
                }
            }

            return connectedConnector;
        }

        /// <summary>
        /// Pass first as true only at the top call: it puts the start element into both the result
        /// and the visited list. Recursive calls pass false because the caller has already added
        /// the owner. Example: pipe A joined to elbow B joined to pipe C, starting at A, yields [A,
        /// B, C] in depth-first order.
        /// </summary>
        public static List<Element> GetConnectedElements(Element element, List<Connector> excludes,
            List<Element> exElements, bool first)
        {
            if (excludes == null)
            {
                excludes = new List<Connector>();
            }

            if (exElements == null)
            {
                exElements = new List<Element>();
            }

            List<Element> connectElements = new List<Element>();
            if (first)
            {
                connectElements.Add(element);
                exElements.Add(element);
            }
            ConnectorSet cons = null;
            if (element is MEPCurve mepCurve)
            {
                cons = mepCurve.ConnectorManager.Connectors;
            }
            else if (element is FamilyInstance instance)
            {
                if (instance.MEPModel != null)
                {
                    cons = instance.MEPModel.ConnectorManager.Connectors;
                }
            }

            // Reached when the element is neither an MEPCurve nor a FamilyInstance with an
            // MEPModel. At the top call this returns null to the caller, and recursive callers
            // check for null.
            if (cons == null)
            {
                MessageBox.Show(@"选择图元不符合要求。");
                return null;
            }


            foreach (Connector con in cons)
            {
                if (null != con && con.IsConnected)
                {
                    // Connectors are matched by origin with IsAlmostEqualTo, not by identity. In a
                    // recursive call, excludes holds the connector the walk arrived through, so
                    // the owner's connector at that point is skipped and the walk does not turn
                    // back.
                    bool blnExcluded = excludes.Any(connector =>
                        connector != null && connector.Origin.IsAlmostEqualTo(con.Origin));
                    if (blnExcluded)
                    {
                        continue;
                    }
                    else
                    {
                        excludes.Add(con);
                    }

                    var connectedConnector = GetConnectConnector(con);
                    if (connectedConnector == null)
                    {
                        continue;
                    }
                    Element owner = connectedConnector.Owner;
                    // Elements are matched by Id value. An element that is already visited ends
                    // this branch, and that also stops loops in a closed network.
                    bool blnHave = exElements.Any(e => e.Id.IntegerValue.Equals(owner.Id.IntegerValue));
                    if (!blnHave)
                    {
                        exElements.Add(owner);
                    }
                    else
                    {
                        continue;
                    }

                    // The child call gets a fresh excludes list holding only the arrival
                    // connector, while exElements stays shared across all calls.
                    var tempeExcludes = new List<Connector> { connectedConnector };
                    connectElements.Add(owner);
                    var connectElements1 = GetConnectedElements(owner, tempeExcludes, exElements, false);
                    if (connectElements1 != null && connectElements1.Count > 0)
                    {
                        connectElements.AddRange(connectElements1);
                    }
                }
            }

            return connectElements;
        }
    }
}
