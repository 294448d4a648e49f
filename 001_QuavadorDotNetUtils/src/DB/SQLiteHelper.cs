namespace QUAVADOR.DotNetUtils.DB
{
    /// <summary>
    /// 应用程序共用的SQLite设置
    /// </summary>
    public static class SQLiteHelper
    {
        /// <summary>
        /// 默认连接字符串，新建的SqliteDal从此值开始
        /// </summary>
        public static string ConnectionString { get; set; }
    }
}
