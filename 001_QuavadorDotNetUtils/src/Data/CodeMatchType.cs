namespace QUAVADOR.DotNetUtils.Data
{
    /// <summary>
    /// Starts at 1; the zero default is neither match type.
    /// </summary>
    public enum CodeMatchType
    {
        /// <summary>
        /// 精确匹配
        /// </summary>
        Exactness = 1,

        /// <summary>
        /// 模糊匹配
        /// </summary>
        Mistiness = 2
    }
}
