using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using QUAVADOR.DotNetUtils.Component;
using Xunit;

namespace QUAVADOR.Tests;

public class ComponentTests
{
    internal class Item : IAllowDisposable
    {
        public int Disposed;
        public bool Disposable { get; set; }
        public object Tag { get; set; }
        public void Dispose() { Disposed++; }
        public void DisposeCoerce() { }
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

        Assert.Equal("ABDCE", string.Concat(tree.AllNodes));
        Assert.Equal(2, tree.MaxLevel);
        Assert.Equal(new[] { b, c }, tree.LevelNodes(1));
        Assert.Null(tree[1, 2]);
        Assert.Equal(new[] { d, c, e }, tree.LeafNodes);
        Assert.Equal("A\\B\\D", d.Path);
        Assert.Same(a, d.TopNode);
        Assert.Same(d, tree.FindFirstNodeByValue(4));
        Assert.Same(c, b.NextNode);
        Assert.Same(b, c.PrevNode);
        Assert.Equal(1, e.Index);
        Assert.Equal(1, c.LevelIndex);
    }

    [Fact]
    public void Tree_RemoveDetachesCloneDropsLinksTagsMatchByReference()
    {
        var tree = new ZentanorTree();
        ZentanorTreeNode a = tree.Nodes.Add(1, "A");
        ZentanorTreeNode b = a.Nodes.Add((object)2);
        b.Nodes.Add("C");
        object tag = new object();
        ZentanorTreeNode byTag = tree.Nodes.Add(1, tag);

        Assert.Equal("A\\2", b.Path);
        var copy = (ZentanorTreeNode)b.Clone();
        Assert.Empty(copy.Nodes);
        Assert.Null(copy.Parent);

        Assert.True(a.Nodes.Remove(b));
        Assert.Null(b.Tree);
        Assert.Equal(new[] { a, byTag }, tree.AllNodes);
        Assert.Same(byTag, tree.FindFirstNodeByTag(tag));
        Assert.Empty(tree.FindAllNodeByTag(1));
        Assert.Throws<InvalidCastException>(() => a.GetValue<long>());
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

        set.Dispose();
        Assert.Equal(1, c.Disposed);
    }

    [Fact]
    public void ObjectManager_DisposesOnlyWhenDisposable()
    {
        Item ready = new Item { Disposable = true }, waiting = new Item();
        ObjectManager.Default.AddRang(new IAllowDisposable[] { ready, waiting });

        WaitFor(() => ready.Disposed > 0);
        Assert.Equal(0, waiting.Disposed);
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

        manager.Dispose();
        Assert.Equal(1, late.Disposed);
    }

    [Fact]
    public void ObjectDisposeManager_KeepsTheDelayWhenManyArePending()
    {
        ObjectDisposeManager manager = ObjectDisposeManager.Create();
        var pending = Enumerable.Range(0, 150).Select(i => new Item()).ToList();
        pending.ForEach(item => manager.Add(item, 30));

        Assert.All(pending, item => Assert.Equal(0, item.Disposed));
        manager.Dispose();
    }
}
