/*
 * Traces MEP connections between Revit elements. GetRouteElements walks depth-first from a start
 * element through its connectors. It keeps the current route on one shared stack list, pushing
 * each element on entry and popping it after its branch returns. It records a copy of the stack as
 * an ElementPath whenever a branch loops back, reaches an element the end predicate accepts, or
 * has no further neighbours. AppendElementPath drops a new path whose Ids match one already
 * stored, so a route found from either end is kept once. GetAllJoinElements instead spreads out to
 * every reachable joined element without recording routes.
 */
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.MEP;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class ConnectorSeachExtension
    {
        public static List<ElementPath> GetRouteElements(this Element element, Predicate<Element> endPedicate)
        {
            List<Element> eles = new List<Element>();
            List<ElementPath> results = new List<ElementPath>();
            // The results list is created here and stays non-null, so paths appended in deeper
            // calls, whose return values are ignored, land in this same list.
            results = GetRouteElements(element, null, endPedicate, results, ref eles);
            return results;
        }

        public static List<ElementPath> GetRouteElements(this Element element, Connector connectorSpecify, Predicate<Element> endPedicate)
        {
            List<Element> eles = new List<Element>();
            List<ElementPath> results = new List<ElementPath>();
            results = GetRouteElements(element, connectorSpecify, endPedicate, results, ref eles);
            return results;
        }
        private static List<ElementPath> AppendElementPath(List<ElementPath> source, List<Element> elements)
        {
            ElementPath path = new ElementPath();
            path.AddRange(elements);
            if (source == null)
            {
                source = new List<ElementPath>();
            }
            // IsMatch compares distinct Ids, so [A,B,C] and [C,B,A] have equal Count and a
            // three-Id intersection, and the second is treated as already present.
            if (!source.Any(rp => rp.Count == path.Count && rp.IsMatch(path)))
            {
                source.Add(path);
            }
            return source;
        }

        private static List<ElementPath> GetRouteElements(this Element element, Connector connectorSpecify, Predicate<Element> endPedicate, List<ElementPath> oldElementRoutes, ref List<Element> result)
        {
            var isRepeat = result.Contains(element, new ElementEqualityComparer());
            result.Add(element);

            // The Count check keeps the start element from being tested by the end predicate. A
            // repeated element ends the branch to stop cycles, and the repeat itself stays in the
            // recorded path.
            if (isRepeat || (result.Count > 1 && endPedicate != null && endPedicate(element)))
            {
                oldElementRoutes = AppendElementPath(oldElementRoutes, result);
                //循环内返回或直接返回
                return oldElementRoutes;
            }


            //剔除上级管件
            bool hasNext = false;//是否有下一个相连构件
            Element preElement = null;
            if (result.Count > 1)
            {
                preElement = result[result.Count - 2];
            }
            List<Connector> connectors = new List<Connector>();
            // A specified connector limits only the first step, because every recursive call
            // passes null and uses all connectors.
            if (connectorSpecify != null)
            {
                connectors.Add(connectorSpecify);
            }
            else
            {
                connectors.AddRange(element.GetAllConnectors());
            }

            foreach (var connector in connectors)
            {
                List<Element> eleInfos = MepJoinUtil.GetJoinElements(connector);
                foreach (var joinEle in eleInfos)
                {
                    if (joinEle.Id == element.Id)
                    {
                        continue;
                    }
                    // Skipping only the immediate predecessor stops the walk from going back along
                    // the connection it came through. Older elements on the route are caught by
                    // the repeat check instead.
                    if (preElement != null && joinEle.Id == preElement.Id)
                    {
                        continue;
                    }

                    if (!hasNext)
                    {
                        hasNext = true;
                    }
                    GetRouteElements(joinEle, null, endPedicate, oldElementRoutes, ref result);
                    // Pops the neighbour pushed by the recursive call, so the stack again ends
                    // with this element before the next neighbour is tried.
                    result.RemoveRange(result.Count - 1, 1);
                }
            }

            // Having no neighbour other than itself and the predecessor means a dead end, so the
            // route up to here is recorded.
            if (!hasNext)
            {
                oldElementRoutes = AppendElementPath(oldElementRoutes, result);
            }
            return oldElementRoutes;
        }


        /// <summary>
        /// 获取所有联接的进行
        /// </summary>
        public static List<Element> GetAllJoinElements(this Element element)
        {
            List<Element> result = new List<Element>();
            GetAllJoinElements(element, ref result, null);
            return result;
        }


        public static List<Element> GetAllJoinElements(this Element element, Predicate<Element> ignoredElement)
        {
            List<Element> result = new List<Element>();
            GetAllJoinElements(element, ref result, ignoredElement);
            return result;
        }
        private static void GetAllJoinElements(this Element sourceElement, ref List<Element> reference, Predicate<Element> ignoredElement)
        {
            // The source is added before its neighbours are visited, so the starting element is
            // always in the result even if the ignore predicate would match it.
            reference.Add(sourceElement);
            List<Element> joinInfos = sourceElement.GetJoinElements();

            foreach (var ele in joinInfos)
            {
                // Already collected elements are skipped, which keeps cycles in the network from
                // recursing forever.
                if (reference.Contains(ele, new ElementEqualityComparer()))
                {
                    continue;
                }

                // Ignored elements are neither collected nor walked through, so parts reachable
                // only through them are left out.
                if (ignoredElement != null && ignoredElement(ele))
                {
                    continue;
                }

                GetAllJoinElements(ele, ref reference, ignoredElement);
            }
        }
    }

    public class ElementPath : List<Element>
    {

        public bool FirstIsType<T>()
        {
            return FirstIsMath(e => e is T);
        }
        public bool FirstIsMath(Predicate<Element> predicate)
        {
            Element eleObj = this.FirstOrDefault();
            // An empty path returns false without calling the predicate.
            if (eleObj == null) return false;
            return predicate(eleObj);
        }
        public bool LastIsType<T>()
        {
            return LastIsMatch(e => e is T);
        }
        public bool LastIsMatch(Predicate<Element> predicate)
        {
            Element eleObj = this.LastOrDefault();
            if (eleObj == null) return false;
            return predicate(eleObj);
        }
        public bool IsMatch(ElementPath path)
        {
            // For paths with distinct Ids, this returns true when every Id of the given path also
            // appears here, in any order.
            return this.Select(e => e.Id.IntegerValue).Intersect(path.Select(e => e.Id.IntegerValue)).Count() == path.Count;
        }

        public override string ToString()
        {
            // Joins the element Ids with commas, for example "12,15,20".
            return string.Join(",", this.Select(e => e.Id));
        }
    }

}
