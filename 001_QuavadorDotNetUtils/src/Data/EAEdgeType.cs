namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// EAEdge的边类型
    /// </summary>
    public enum EAEdgeType
    {
        /// <summary>
        /// 原始边
        /// </summary>
        [System.ComponentModel.Description("原始边")]
        Origin,
        /// <summary>
        /// 子边串联
        /// </summary>
        [System.ComponentModel.Description("子边串联")]
        Series,
        /// <summary>
        /// 子边并联
        /// </summary>
        [System.ComponentModel.Description("子边并联")]
        Parallel
    }
}
