/*
 * Builds a tree from a flat sequence by grouping it recursively, with one GroupCondition per tree
 * level. At each level the first condition groups items by a string key and turns each group into
 * a node with GroupSelect. If GroupContinue approves the group, its items are grouped again with
 * the remaining conditions, and the resulting child nodes are handed to treeAdd.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// 对先被集合进行输出管控的迭代
        /// </summary>
        /// <param name="inputSource"></param>
        /// <param name="treeAdd"></param>
        /// <param name="groupConditions"></param>
        /// <typeparam name="IN"></typeparam>
        /// <typeparam name="TREE"></typeparam>
        /// <returns></returns>
        public static List<TREE> GroupTree<IN, TREE>(
            this IEnumerable<IN> inputSource,
            Action<TREE, List<TREE>> treeAdd,
            List<GroupCondition<IN, TREE>> groupConditions)
        {
            var re = new List<TREE>();
            var condi = groupConditions.FirstOrDefault();
            // Running out of conditions ends the recursion with an empty list, so at the deepest
            // level treeAdd receives an empty list for each group that GroupContinue approves.
            if (condi == null) return re;

            // GroupBy keeps groups in the order their keys first appear in the input.
            var group = inputSource.GroupBy(condi.GroupKeySelect);

            foreach (var d in group)
            {
                var treeNode = condi.GroupSelect(d);
                re.Add(treeNode);
                if (!condi.GroupContinue(d)) continue;
                // GetRange drops the condition just used, so three conditions produce at most
                // three levels of nodes.
                var tree = GroupTree(d.ToList(), treeAdd, groupConditions.GetRange(1, groupConditions.Count - 1));
                treeAdd(treeNode, tree);
            }

            return re;
        }
    }

    /// <summary>
    /// Holds the delegates for one level of GroupTree. GroupTree calls each of them, so all three
    /// must be set.
    /// </summary>
    public class GroupCondition<IN, TREE>
    {
        public Func<IN, string> GroupKeySelect { get; set; }
        public Func<IGrouping<string, IN>, bool> GroupContinue { get; set; }
        public Func<IGrouping<string, IN>, TREE> GroupSelect { get; set; }
    }
}
