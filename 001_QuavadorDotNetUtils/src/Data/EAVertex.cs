using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// 图的顶点，VD为顶点数据类型
    /// </summary>
    public class EAVertex<VD>
    {
        public string Id { get; set; }

        public VD Data { get; set; }

        /// <summary>
        /// 上级顶点，为null时是根顶点
        /// </summary>
        public EAVertex<VD> Parent { get; set; }

        /// <summary>
        /// Id已设置
        /// </summary>
        public bool ValidId
        {
            get { return !string.IsNullOrWhiteSpace(Id); }
        }

        /// <summary>
        /// 合并同一顶点：本顶点没有数据时取v的数据
        /// </summary>
        public virtual void Merge(EAVertex<VD> v)
        {
            if (v == null || ReferenceEquals(v, this))
                return;
            if (EqualityComparer<VD>.Default.Equals(Data, default(VD)))
            {
                Data = v.Data;
            }
        }

        /// <summary>
        /// 数据相同视为同一顶点
        /// </summary>
        public virtual bool IsMatch(EAVertex<VD> v)
        {
            return v != null && EqualityComparer<VD>.Default.Equals(Data, v.Data);
        }

        public EAVertex<VD> GetRoot()
        {
            var root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            return root;
        }
    }
}
