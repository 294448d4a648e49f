/*
 * Connector and element helpers that walk the connectivity of an MEP network. GetJoinElements
 * turns one connector into the owners of the connectors it references, and Searchable decides
 * which connectors may be followed. Both GetFirstElements searches spread breadth-first from a
 * start element, expanding through ordinary elements and stopping at those of type T or matching a
 * predicate, which form the result. GetPathElements follows a single run one neighbour at a time
 * and ends at the first branch, open end, ignored or break element, or element without exactly two
 * connectors.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DB = Autodesk.Revit.DB;
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.MEP
{

    public static class MepJoinUtil
    {
        public static bool IsConnected(this DB.Element element, DB.Element inputElement)
        {
            // Membership is decided by comparing Ids with the elements the element-level
            // GetJoinElements returns, not by reference.
            var refrences = element.GetJoinElements();
            return refrences.Any(e => e.Id == inputElement.Id);
        }

        /// <summary>
        /// 逻辑连接器
        /// </summary>
        public static bool IsLogical(this DB.Connector connector)
        {
            // HasFlag is called on Physical with the connector's type as argument, so it asks
            // whether all bits of that type lie within Physical; this is the exact negation of
            // IsPhysical.
            return !DB.ConnectorType.Physical.HasFlag(connector.ConnectorType);
        }

        /// <summary>
        /// 物理接头（管道/风管等末端 具备物理属性，格栅、风口 UnitaryHalfSize 设备）
        /// </summary>
        public static bool IsPhysical(this DB.Connector connector)
        {
            return DB.ConnectorType.Physical.HasFlag(connector.ConnectorType);
        }

        public static bool Searchable(this DB.Connector connector)
        {
            // A connector is followed only if it is physical, connected and has a non-null AllRefs
            // set; the searches below check this before every expansion.
            return connector.IsPhysical() && connector.IsConnected && connector.AllRefs != null;
        }

        public static bool IsWaterComponment(this DB.Element element)
        {
            // Only pipes, pipe fittings, ducts and duct fittings count; the element's category id
            // is compared as an integer.
            List<int> categoryIds = new List<int> { (int)DB.BuiltInCategory.OST_PipeCurves, (int)DB.BuiltInCategory.OST_PipeFitting, (int)DB.BuiltInCategory.OST_DuctCurves, (int)DB.BuiltInCategory.OST_DuctFitting };
            return categoryIds.Any(c => c == element.Category.Id.IntegerValue);
        }

        public static List<DB.Element> GetJoinElements(this DB.Connector connector)
        {
            List<DB.Element> resultCollector = new List<DB.Element>();
            DB.Element self = connector.Owner;
            if (connector.Searchable())
            {
                DB.ConnectorSet conSet = connector.AllRefs;
                foreach (DB.Connector item in conSet.GetList())
                {
                    // References back to the connector's own owner are skipped so only neighbours
                    // are returned; owners are not de-duplicated, so an element reached through
                    // two references appears twice.
                    if (item.Owner.Id.IntegerValue == self.Id.IntegerValue)
                    {
                        continue;
                    }
                    resultCollector.Add(item.Owner);
                }
            }
            return resultCollector;
        }

        public static List<T> GetFirstElements<T>(this DB.Element startElement, DB.Connector connectorSpecify = null) where T : DB.Element
        {
            // tempCollector is both queue and visited list: i walks forward while elements are
            // appended, giving breadth-first order, and the Id checks stop any element being
            // queued twice. Elements of type T are collected but never expanded.
            List<T> resultCollector = new List<T>();
            List<DB.Element> tempCollector = new List<DB.Element>();
            tempCollector.Add(startElement);
            for (int i = 0; i < tempCollector.Count; i++)
            {
                List<DB.Connector> conns;
                // With a connector given, the start element is searched only through that
                // connector, which limits the search to one side of it.
                if (connectorSpecify != null && i == 0)
                {
                    conns = new List<DB.Connector> { connectorSpecify };
                }
                else
                {
                    conns = tempCollector[i].GetAllConnectors().ToList();
                }
                foreach (var conn in conns)
                {
                    if (conn.Searchable())
                    {
                        List<DB.Element> joinElements = conn.GetJoinElements();
                        foreach (DB.Element element in joinElements)
                        {
                            var targetElement = element as T;
                            if (targetElement == null)
                            {
                                if (tempCollector.All(e => e.Id.IntegerValue != element.Id.IntegerValue))
                                {
                                    tempCollector.Add(element);
                                }
                            }
                            else
                            {
                                if (resultCollector.All(e => e.Id.IntegerValue != element.Id.IntegerValue))
                                {
                                    resultCollector.Add(targetElement);
                                }
                            }
                        }
                    }
                }
            }
            // The start element is removed because, if it is a T, a neighbour leads back to it.
            // Example with T as Pipe: pipe A joined to fitting F joined to pipe B; from A, F is
            // queued, F yields A and B, and removing A leaves [B].
            resultCollector.RemoveAll(r => r.Id.IntegerValue == startElement.Id.IntegerValue);
            return resultCollector;
        }

        public static List<DB.Element> GetFirstElements(this DB.Element startElement, DB.Connector connectorSpecify, Predicate<DB.Element> endPredicate)
        {
            // Same search as the generic overload, but an element matching endPredicate is
            // collected and not expanded while every other element is queued; a null predicate
            // throws before anything is read.
            if (endPredicate == null) throw new ArgumentNullException(nameof(endPredicate));
            List<DB.Element> resultCollector = new List<DB.Element>();
            List<DB.Element> tempCollector = new List<DB.Element> { startElement };
            for (int i = 0; i < tempCollector.Count; i++)
            {
                var element = tempCollector[i];
                List<DB.Connector> conns;
                if (connectorSpecify != null && i == 0)
                {
                    conns = new List<DB.Connector> { connectorSpecify };
                }
                else
                {
                    conns = element.GetAllConnectors().ToList();
                }
                foreach (var conn in conns)
                {
                    if (conn.Searchable())
                    {
                        List<DB.Element> joinElements = conn.GetJoinElements();
                        foreach (DB.Element item in joinElements)
                        {
                            if (endPredicate(item))
                            {
                                if (resultCollector.All(e => e.Id.IntegerValue != item.Id.IntegerValue))
                                {
                                    resultCollector.Add(item);
                                }
                            }
                            else
                            {
                                if (tempCollector.All(e => e.Id.IntegerValue != item.Id.IntegerValue))
                                {
                                    tempCollector.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            // Strips the start element in case it matched endPredicate when reached back through a
            // neighbour.
            resultCollector.RemoveAll(r => r.Id.IntegerValue == startElement.Id.IntegerValue);
            return resultCollector;
        }

        public static List<DB.Element> GetPathElements(this DB.Element startElement, DB.Connector startConnector, Predicate<DB.Element> breakCondition)
        {
            return startElement.GetPathElements(startConnector, null, breakCondition);
        }

        /// <summary>
        /// 通过次连接点深度优先检索直到查不到为止
        /// </summary>
        /// <param name="startElement">起始构建</param>
        /// <param name="startConnector">起始链接</param>
        /// <param name="breakCondition">构建终止条件</param>
        /// <returns>获取线上的所有构建</returns>
        public static List<DB.Element> GetPathElements(this DB.Element startElement, DB.Connector startConnector, Predicate<DB.Element> ignoredElement, Predicate<DB.Element> breakCondition)
        {
            // The result starts with startElement and grows in walk order; only the current
            // connector is tracked, with no visited set.
            var pipes = new List<DB.Element> { startElement };
            DB.Connector conntor = startConnector;
            while (conntor != null)
            {
                var elements = conntor.GetJoinElements();
                // Zero neighbours is an open end and more than one is a branch; either way the
                // walk stops without adding anything.
                if (elements.Count != 1)
                {
                    break;
                }
                DB.Element othreElementTemp = elements[0];
                // An ignored element is not added, whereas an element matching breakCondition
                // below is added before the walk stops.
                if (ignoredElement != null && ignoredElement(othreElementTemp))
                {
                    break;
                }
                pipes.Add(othreElementTemp);
                // Reaching startElement again means the run closed into a loop; startElement then
                // appears both first and last in the result.
                if (startElement.Id == othreElementTemp.Id)
                {
                    break;
                }
                if (breakCondition != null && breakCondition(othreElementTemp))
                {
                    break;
                }
                // 拿到连接点
                var othreConnectors = othreElementTemp.GetAllConnectors();
                // 弯头 丁字 四通 接头 
                if (othreConnectors.Count != 2)
                {
                    break;
                }
                var thisOwner = conntor.Owner;
                // 寻找与自己连接的点
                conntor = null;
                // Of the neighbour's two connectors, the one whose reference connector belongs to
                // an element other than the one just left becomes the next step; if none
                // qualifies, the connector stays null and the loop ends.
                for (int i = 0; i < othreConnectors.Count; i++)
                {
                    var refEle = othreConnectors[i].GetReferenceConnector()?.Owner;
                    if (refEle != null && refEle.Id != thisOwner.Id)
                    {
                        conntor = othreConnectors[i];
                        break;
                    }
                }
            }
            return pipes;
        }
    }
}
