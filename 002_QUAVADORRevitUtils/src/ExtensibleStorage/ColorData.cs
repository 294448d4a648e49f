namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 颜色数据
    /// </summary>
    public enum ColorData
    {
        /// <summary>
        /// The only mode defined so far.
        /// </summary>
        ColorNum
    }
}
