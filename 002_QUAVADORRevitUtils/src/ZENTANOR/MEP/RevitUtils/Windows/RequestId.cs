namespace ZENTANOR.MEP.RevitUtils.Windows
{
    /// <summary>
    /// 用于缓存请求类型
    /// </summary>
    public enum RequestId
    {
        /// <summary>
        /// None is zero, so it is the default request.
        /// </summary>
        None = 0,
        /// <summary>
        /// 请求当前命令结束时运行
        /// </summary>
        BeforeCommand = 1,
        /// <summary>
        /// 请求命令线程外执行
        /// </summary>
        Command = 2,
        /// <summary>
        /// 请求取消当前命令
        /// </summary>
        CancelCommand = 3

    }
}
