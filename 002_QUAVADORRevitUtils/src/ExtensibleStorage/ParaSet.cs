namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 参数设置数据模式
    /// </summary>
    public enum ParaSet
    {
        /// <summary>
        /// 回路损耗
        /// </summary>
        Loss,
        /// <summary>
        /// 供电距离
        /// </summary>
        Supplier,
        /// <summary>
        /// 附加阻抗
        /// </summary>
        Addition,
    }
}
