/*
 * Builds trees of connected MEP elements by walking connectors outward from a start element,
 * sharing one list of visited element ids so each element is entered once. The raw walk yields
 * ElementTreeNode trees, optionally stopped at elements that meet an end condition and stripped of
 * branches that never reach one. CreateElementsTree then merges each unbranched run of nodes into
 * one ElementsTreeNode segment, and FindAllElements flattens a raw tree back into a list.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class ElementTreeNodeParse
    {
        /// <summary>
        /// Follows single-child links, adding each element to one segment, and stops at a leaf or
        /// at a node with two or more children; each of those children starts a child segment.
        /// Example: A→B→C where C has children D and E→F gives segment [A,B,C] with children [D]
        /// and [E,F].
        /// </summary>
        public static ElementsTreeNode CreateElementsTree(this ElementTreeNode treeNode)
        {
            var eletrNode = new ElementsTreeNode()
            {
                Current = new List<Element>()
            };
            eletrNode.Current.Add(treeNode.Current);
            eletrNode.StartLocation = treeNode.StartLocation;
            var tempNode = treeNode;
            while (tempNode.Nodes.Count == 1)
            {
                tempNode = tempNode.Nodes[0];
                eletrNode.Current.Add(tempNode.Current);
            }
            if (tempNode.Nodes.Count > 1)
            {
                foreach (var item in tempNode.Nodes)
                {
                    var elentree = CreateElementsTree(item);
                    elentree.Parent = eletrNode;
                    eletrNode.AddChild(elentree);
                }
            }
            return eletrNode;
        }

        public static ElementsTreeNode CreateElementsTree(this Element element, Func<Element, bool> endCondition, Connector connector = null)
        {
            var treeNode = new ElementTreeNode() { Current = element };
            // Seeding the visited list with the start element keeps the walk from re-entering it
            // through a neighbour's connector.
            var handleredIds = new List<int>() { element.Id.IntegerValue };
            treeNode.CreateElementTree(endCondition, handleredIds, connector, connector != null ? connector.Domain : Domain.DomainPiping);
            return treeNode.CreateElementsTree();
        }

        /// <summary>
        /// Returns a pruned copy and leaves the source unchanged: a node meeting the condition is
        /// kept as a leaf, a node with surviving descendants keeps only those, and any other node
        /// yields null; with a null condition the root copy comes back childless.
        /// </summary>
        public static ElementTreeNode CreateElementTree(this ElementTreeNode oriTreeNode, Func<Element, bool> endCondition)
        {
            var treeNode = new ElementTreeNode() { Current = oriTreeNode.Current, StartLocation = oriTreeNode.StartLocation, Parent = oriTreeNode.Parent, Tag = oriTreeNode.Tag };
            if (endCondition == null)
            {
                return treeNode;
            }
            var item = oriTreeNode.Current;
            if (endCondition(item))
            {
                return treeNode;
            }
            ElementTreeNode result = null;
            foreach (var et in oriTreeNode.Nodes)
            {
                var node = et.CreateElementTree(endCondition);
                if (node != null)
                {
                    if (result == null)
                    {
                        result = treeNode;
                    }

                    node.Parent = treeNode;
                    treeNode.Nodes.Add(node);
                }
            }
            return result;
        }

        public static ElementTreeNode CreateElementTree(this Element element, Func<Element, bool> endCondition, Connector connector = null, Domain domain = Domain.DomainPiping)
        {
            var treeNode = new ElementTreeNode() { Current = element };
            var handleredIds = new List<int>() { element.Id.IntegerValue };
            if (connector != null)
                domain = connector.Domain;
            treeNode.CreateElementTree(endCondition, handleredIds, connector, domain);
            return treeNode;
        }

        /// <summary>
        /// A node meeting endCondition is returned as a leaf without exploring its connectors, so
        /// the walk stops there; otherwise the node is returned only if some child subtree is kept,
        /// else null. With no endCondition every reached node is kept.
        /// </summary>
        public static ElementTreeNode CreateElementTree(this ElementTreeNode treeNode, Func<Element, bool> endCondition, List<int> handleredIds, Connector baseConnector = null, Domain domain = Domain.DomainPiping)
        {
            var element = treeNode.Current;
            ElementTreeNode result = null;
            if (endCondition != null)
            {
                if (endCondition(element))
                {
                    return treeNode;
                }
            }
            else
            {
                result = treeNode;
            }
            // A baseConnector limits the first step to one direction; recursive calls pass null,
            // so deeper nodes use every connector of the domain.
            var connectors = baseConnector != null ? new List<Connector>() { baseConnector } : treeNode.Current.GetConnectors(domain);
            foreach (var item in connectors)
            {
                if (item.ConnectorType == ConnectorType.Reference || !item.IsConnected) continue;
                foreach (var refConn in item.GetReferenceConnectors())
                {
                    var refElement = refConn.Owner;
                    // Ids are recorded before recursing and stay recorded even if the branch is
                    // later dropped, which cuts loops and places an element reachable by two
                    // routes only under the route reached first.
                    if (!handleredIds.Contains(refElement.Id.IntegerValue))
                    {
                        handleredIds.Add(refElement.Id.IntegerValue);
                        var node = new ElementTreeNode() { Parent = treeNode, Current = refElement };
                        // StartLocation is the origin of the connector through which the element
                        // was entered; it stays null when that is a reference connector.
                        if (refConn.ConnectorType != ConnectorType.Reference)
                        {
                            node.StartLocation = refConn.Origin;
                        }
                        var eleNode = node.CreateElementTree(endCondition, handleredIds, null, domain);
                        if (eleNode != null)
                        {
                            result = treeNode;
                            treeNode.Nodes.Add(eleNode);
                        }
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Breadth-first: children are appended to the list being iterated, so the index walks the
        /// growing list until it is exhausted; nodes with a null Current add nothing.
        /// </summary>
        public static List<Element> FindAllElements(this ElementTreeNode node)
        {
            var nodes = new List<ElementTreeNode>() { node };
            var elements = new List<Element>();
            for (var i = 0; i < nodes.Count; i++)
            {
                var node1 = nodes[i];
                if (node1.Current != null)
                {
                    elements.Add(node1.Current);
                }

                nodes.AddRange(node1.Nodes);
            }
            return elements;
        }
    }
}
