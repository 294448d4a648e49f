using System.Collections.ObjectModel;

namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// 按Id查找的顶点集合
    /// </summary>
    public class VCollection<V, VD> : KeyedCollection<string, V> where V : EAVertex<VD>
    {
        protected override string GetKeyForItem(V item)
        {
            return item.Id;
        }
    }
}
