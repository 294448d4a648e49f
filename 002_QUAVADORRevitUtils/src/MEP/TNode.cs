using System.Collections.Generic;

namespace QUAVADOR.RevitUtils.MEP
{
    /// <summary>
    /// Base of the MEP tree nodes: T is the concrete node type, so Parent and Nodes need no casts.
    /// Parent is set by the callers, which may point a copied node at a parent that does not list it.
    /// </summary>
    public class TNode<T> where T : TNode<T>
    {
        public T Parent { get; set; }

        public IList<T> Nodes { get; } = new List<T>();

        public object Tag { get; set; }

        public void AddChild(T node)
        {
            node.Parent = (T)this;
            Nodes.Add(node);
        }
    }
}
