using System.Collections.ObjectModel;

namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// 按Id查找的边集合
    /// </summary>
    public class ECollection<E, ED> : KeyedCollection<string, E> where E : EAEdge<ED>
    {
        protected override string GetKeyForItem(E item)
        {
            return item.Id;
        }
    }
}
