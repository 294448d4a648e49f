namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 项目信息存储模式
    /// </summary>
    public enum ProjectInfo
    {
        /// <summary>
        /// 项目记录 
        /// </summary>
        Log,
        /// <summary>
        /// 项目版本
        /// </summary>
        Version
    }
}
