using Autodesk.Revit.DB.Plumbing;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using QUAVADOR.RevitUtils.MEP;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// One physical connection between a base element's connector and another element's connector.
    /// </summary>
    public class JoinItem
    {
        public JoinItem(Connector baseConnector, Connector refConnector)
        {
            // Only the base connector is required; a null reference connector is allowed.
            if (baseConnector == null) throw new ArgumentException("传入参数不能为null");
            BaseConnector = baseConnector;
            RefConnector = refConnector;
        }
        public Connector BaseConnector { get; private set; }
        public Connector RefConnector { get; private set; }

        /// <summary>
        /// Gets the base element.
        /// </summary>
        /// <value>The base element.</value>
        public Element BaseElement
        {
            get
            {
                return BaseConnector?.Owner;
            }
        }
        /// <summary>
        /// Gets the reference element.
        /// </summary>
        /// <value>The reference element.</value>
        public Element RefElement
        {
            get
            {
                return RefConnector?.Owner;
            }
        }
        public override bool Equals(object obj)
        {
            JoinItem joinItem = obj as JoinItem;
            if (joinItem == null) return false;
            if (RefElement == null && joinItem.RefElement != null) return false;
            if (RefElement != null && joinItem.RefElement == null) return false;
            // When neither item has a reference element, equality falls back to the same instance.
            if (RefElement == null && joinItem.RefElement == null) return joinItem == this;
            // Order does not matter: A to B equals B to A, so a pair found from both sides counts
            // as one link.
            return
                 ((BaseElement.Id == joinItem.BaseElement.Id && RefElement.Id == joinItem.RefElement.Id) ||
                   (BaseElement.Id == joinItem.RefElement.Id && RefElement.Id == joinItem.BaseElement.Id));
        }
        public override int GetHashCode()
        {
            // Every JoinItem shares one hash code, which keeps it consistent with the order-free
            // Equals; hashed sets then compare all items pairwise.
            return GetType().GetHashCode();
        }


        /// <summary>
        /// Determines whether the specified elment contians.
        /// </summary>
        /// <param name="elment">The elment.</param>
        /// <returns><c>true</c> if the specified elment contians; otherwise, <c>false</c>.</returns>
        public bool Contains(Element elment)
        {
            if (elment == null || !elment.IsValidObject) return false;
            return BaseElement.Id == elment.Id || RefElement.Id == elment.Id;
        }

        /// <summary>
        /// Reverses this instance.
        /// </summary>
        /// <returns>JoinItem.</returns>
        public JoinItem Reverse()
        {
            return new JoinItem(RefConnector, BaseConnector);
        }

        /// <summary>
        /// 获取元素关系
        /// </summary>
        /// <param name="baseElement">The base element.</param>
        /// <param name="ignoreBaseConnector">The ignore base connector.</param>
        /// <param name="ignoreRefConnector">The ignore reference connector.</param>
        /// <returns>List&lt;JoinItem&gt;.</returns>
        public static List<JoinItem> GetJoinItems(Element baseElement, Predicate<Connector> ignoreBaseConnector, Predicate<Connector> ignoreRefConnector)
        {
            List<JoinItem> result = new List<JoinItem>();

            var baseConnectors = baseElement.GetAllConnectors();

            foreach (Connector baseConnector in baseConnectors)
            {
                // Connectors that MepJoinUtil.Searchable rejects are skipped before their refs are
                // read.
                if (!MepJoinUtil.Searchable(baseConnector)) continue;

                if (ignoreBaseConnector != null && ignoreBaseConnector(baseConnector))
                {
                    continue;
                }
                var refConnectors = baseConnector.AllRefs;
                foreach (Connector refConnector in refConnectors)
                {
                    if (!MepJoinUtil.IsPhysical(refConnector)) continue;
                    // Refs that lead back to the element itself are dropped, so only links to
                    // other elements are kept.
                    if (refConnector.Owner.Id == baseElement.Id) continue;
                    if (ignoreRefConnector != null && ignoreRefConnector(refConnector))
                    {
                        continue;
                    }
                    result.Add(new JoinItem(baseConnector, refConnector));

                }
            }
            return result;
        }

        /// <summary>
        /// Gets the join items.
        /// </summary>
        /// <param name="baseElement">The base element.</param>
        /// <param name="widthOutIds">The width out ids.</param>
        /// <returns>List&lt;JoinItem&gt;.</returns>
        public static List<JoinItem> GetJoinItems(Element baseElement, List<int> widthOutIds)
        {
            // widthOutIds must not be null, since the predicate reads it for each connector.
            return GetJoinItems(baseElement, null, (c) => widthOutIds.Any(e => e == c.Owner.Id.IntegerValue));
        }


        /// <summary>
        /// Gets the join items.
        /// </summary>
        /// <param name="baseElement">The base element.</param>
        /// <param name="ignoreBaseConnector">The ignore base connector.</param>
        /// <param name="widthOutIds">The width out ids.</param>
        /// <returns>List&lt;JoinItem&gt;.</returns>
        public static List<JoinItem> GetJoinItems(Element baseElement, Predicate<Connector> ignoreBaseConnector, List<int> widthOutIds)
        {
            return GetJoinItems(baseElement, ignoreBaseConnector, (c) => widthOutIds.Any(e => e == c.Owner.Id.IntegerValue));
        }

        /// <summary>
        /// 获取元素关系
        /// </summary>
        /// <param name="baseElement">The base element.</param>
        /// <param name="ignoreBaseConnector">The ignore base connector.</param>
        /// <returns>List&lt;JoinItem&gt;.</returns>
        public static List<JoinItem> GetJoinItems(Element baseElement, Predicate<Connector> ignoreBaseConnector)
        {
            return GetJoinItems(baseElement, ignoreBaseConnector, (Predicate<Connector>)null);
        }

        /// <summary>
        /// 获取元素关系
        /// </summary>
        /// <param name="baseElement">The base element.</param>
        /// <returns>List&lt;JoinItem&gt;.</returns>
        public static List<JoinItem> GetJoinItems(Element baseElement)
        {
            return GetJoinItems(baseElement, null, (Predicate<Connector>)null);
        }
    }

}
