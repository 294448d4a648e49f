/*
 * Keeps sets of points compared with a tolerant equality, and merges any groups that share a point
 * with a newly added group.
 */
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.Extends;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Utils
{
    public class PointGroup : List<XYZ>
    {
        public PointGroup() { }

        public PointGroup(IEnumerable<XYZ> points) : base(points) { }

        /// <summary>
        /// 点是否在分组中
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool Contains(XYZ point)
        {
            // Hides List<XYZ>.Contains when called through PointGroup, comparing with IsEqual
            // rather than reference or exact equality.
            return this.Any(p => p.IsEqual(point));
        }

        /// <summary>
        /// 新增一个点分组，如果存在相交的情况，则在原分组的基础上，添加点（-1）
        /// </summary>
        /// <param name="newGroup"></param>
        public static List<PointGroup> AddGroup(List<PointGroup> groups, PointGroup newGroup)
        {
            var mergedGroups = new List<List<XYZ>>();
            //如果新分组中存在某个分组中的点则说明两者相交
            foreach (var p in newGroup)
            {
                // For each point in the new group, at most one existing group holding it is moved
                // out. Example: groups {A,B} and {C,D} with new group {B,C,E} end as a single
                // group {A,B,C,D,E}, appended last.
                for (var i = 0; i < groups.Count; i++)
                {
                    var group = groups[i];
                    if (group.Contains(p))
                    {
                        mergedGroups.Add(group);
                        groups.RemoveAt(i);
                        break;
                    }
                }
            }
            mergedGroups.Add(newGroup);
            //判断点是否重复
            var set = new PointGroup((mergedGroups.SelectMany(g => g)).Distinct(new XyzEqualComparer()));
            groups.Add(set);
            // The input list is changed in place and also returned.
            return groups;
        }
    }
}
