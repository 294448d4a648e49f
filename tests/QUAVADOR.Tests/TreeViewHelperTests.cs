using System.Windows.Forms;
using QUAVADOR.DotNetUtils;
using Xunit;

namespace QUAVADOR.Tests
{
    /// <summary>
    /// ComMethod's TreeView helpers (its registry parts are Windows only).
    /// </summary>
    public class TreeViewHelperTests
    {
        [Theory]
        [InlineData(false, new[] { "New(1)" }, "New")]
        [InlineData(false, new[] { "New", "New(1)", "New(x)", "Other" }, "New(2)")]
        [InlineData(true, new[] { "New", "New(2)" }, "New(1)")]
        public void GetNewNodeText_PicksFirstFreeNumber(bool underParent, string[] existing, string expected)
        {
            using (var tree = new TreeView())
            {
                TreeNode parent = underParent ? tree.Nodes.Add("New") : null;
                TreeNodeCollection nodes = underParent ? parent.Nodes : tree.Nodes;
                foreach (string text in existing) nodes.Add(text);
                Assert.Equal(expected, ComMethod.GetNewNodeText(tree, parent, "New"));
            }
        }
    }
}
