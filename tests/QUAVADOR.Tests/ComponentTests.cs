using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QUAVADOR.DotNetUtils.Component;
using Xunit;

namespace QUAVADOR.Tests
{
    public class ComponentTests
    {
        internal class Item : IAllowDisposable
        {
            public int Disposed;
            public bool Disposable { get; set; }
            public object Tag { get; set; }
            public void Dispose() { Disposed++; }
            public void DisposeCoerce() { Disposed += 10; }
        }

        internal static void WaitFor(Func<bool> done, int ms = 6000)
        {
            for (int i = 0; i < ms / 20 && !done(); i++) Thread.Sleep(20);
        }

        [Fact]
        public void Tree_BuildsLevelsPathsAndFinds()
        {
            var tree = new ZentanorTree();
            ZentanorTreeNode a = tree.Nodes.Add(1, "A");
            ZentanorTreeNode b = a.Nodes.Add(2, "B");
            ZentanorTreeNode c = a.Nodes.Add(3, "C");
            ZentanorTreeNode d = b.Nodes.Add(4, "D");
            ZentanorTreeNode e = tree.Nodes.Add(5, "E");

            Assert.Equal("ABDCE", string.Concat(tree.AllNodes.Select(n => n.Text)));
            Assert.Equal(2, tree.MaxLevel);
            Assert.Equal(new[] { b, c }, tree.LevelNodes(1));
            Assert.Same(c, tree[1, 1]);
            Assert.Null(tree[1, 2]);
            Assert.Equal(new[] { d, c, e }, tree.LeafNodes);
            Assert.Equal("A\\B\\D", d.Path);
            Assert.Equal(new[] { a, b, d }, d.PathNodes);
            Assert.Same(a, d.TopNode);
            Assert.Null(a.Parent);
            Assert.Same(tree, d.Tree);
            Assert.Same(d, tree.FindFirstNodeByValue(4));
            Assert.Same(c, b.NextNode);
            Assert.Null(c.NextNode);
            Assert.Same(b, c.PrevNode);
            Assert.Equal(1, e.Index);
            Assert.Equal(1, c.LevelIndex);
            Assert.Equal(4, d.GetValue<int>());
        }

        [Fact]
        public void Tree_RemoveDetachesAndCloneDropsLinks()
        {
            var tree = new ZentanorTree();
            ZentanorTreeNode a = tree.Nodes.Add(1, "A");
            ZentanorTreeNode b = a.Nodes.Add(2, "B");
            b.Nodes.Add(3, "C");

            var copy = (ZentanorTreeNode)b.Clone();
            Assert.Equal("B", copy.Text);
            Assert.Empty(copy.Nodes);
            Assert.Null(copy.Parent);

            Assert.True(a.Nodes.Remove(b));
            Assert.Null(b.Parent);
            Assert.Null(b.Tree);
            Assert.Equal(new[] { a }, tree.AllNodes);
            Assert.Equal(0, tree.MaxLevel);
        }

        [Fact]
        public void Tree_AddOverloadsAndLookups()
        {
            var tree = new ZentanorTree();
            object tag = new object();
            ZentanorTreeNode byTag = tree.Nodes.Add(1, tag);
            ZentanorTreeNode byText = tree.Nodes.Add("text");
            ZentanorTreeNode byValue = tree.Nodes.Add((object)7);

            Assert.Same(tag, byTag.Tag);
            Assert.Null(byTag.Text);
            Assert.Equal("text", byText.ToString());
            Assert.Equal("7", byValue.Path);
            Assert.Same(byTag, tree.FindFirstNodeByTag(tag));
            // Tags match by reference, so an equal boxed value is not found.
            Assert.Empty(tree.FindAllNodeByTag(1));
            Assert.Same(byText, tree.FindLastNodeByText("text"));
            Assert.Throws<InvalidCastException>(() => byValue.GetValue<long>());
        }

        [Fact]
        public void NotifyList_RaisesAfterEachChange()
        {
            var list = new NotifyList<string>(new[] { "a" });
            var seen = new List<string>();
            list.ItemChanged += (s, e) => seen.Add(e.ChangedAction + ":" + e.Data + ":" + list.Count);
            list.ItemOverrided += (s, e) => seen.Add("set:" + e.OldData + ">" + e.NewData);
            list.ItemCleared += (s, e) => seen.Add("clear:" + string.Join(",", e.Datas) + ":" + list.Count);

            list.Add("b");
            list[0] = "z";
            list.Remove("b");
            list.Add("c");
            list.Clear();

            Assert.Equal(new[] { "Add:b:2", "set:a>z", "Remove:b:1", "Add:c:2", "clear:z,c:0" }, seen);
        }

        [Fact]
        public void AllowDisposableSet_DisposesWhatItDrops()
        {
            Item a = new Item(), b = new Item(), c = new Item();
            var set = new AllowDisposableSet<Item> { a, b };

            set.RemoveAt(0);
            set[0] = c;
            Assert.Equal(1, a.Disposed);
            Assert.Equal(1, b.Disposed);
            Assert.Throws<ArgumentOutOfRangeException>(() => set.RemoveAt(5));

            set.Dispose();
            Assert.Equal(1, c.Disposed);
            Assert.Empty(set);
        }

        [Fact]
        public void ObjectManager_DisposesOnlyWhenDisposable()
        {
            Item ready = new Item { Disposable = true }, waiting = new Item();
            ObjectManager.Default.AddRang(new IAllowDisposable[] { ready, waiting });

            WaitFor(() => ready.Disposed > 0);

            Assert.Equal(1, ready.Disposed);
            Assert.Equal(0, waiting.Disposed);
            Assert.Contains(waiting, ObjectManager.Default.Objects);
            waiting.Disposable = true;
            WaitFor(() => waiting.Disposed > 0);
            Assert.Equal(1, waiting.Disposed);
        }

        [Fact]
        public void ObjectDisposeManager_DisposesAfterDelayOrOnDispose()
        {
            ObjectDisposeManager manager = ObjectDisposeManager.Create();
            Item soon = new Item(), late = new Item();
            manager.Add(soon, 1);
            manager.Add(late, 1000);

            WaitFor(() => soon.Disposed > 0);
            Assert.Equal(1, soon.Disposed);
            Assert.Equal(0, late.Disposed);
            Assert.Equal(1, manager.Count);

            manager.Dispose();
            Assert.Equal(1, late.Disposed);
            Assert.Equal(0, manager.Count);
        }
    }
}
