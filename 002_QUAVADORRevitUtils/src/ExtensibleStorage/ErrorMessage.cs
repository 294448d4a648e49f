namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 错误
    /// </summary>
    public enum ErrorMessage
    {
        /// <summary>
        /// 构件检查数据库 
        /// </summary>
        Check
    }
}
