/*
 * Kinds of document change, with None, at 0, as the default value.
 */
namespace QUAVADOR.DotNetUtils.Logger
{
    /// <summary>
    /// 数据库操作类型
    /// </summary>
    public enum DocumentChangedOperator
    {
        None = 0,
        Add = 1,
        Delete = 2,
        Modified = 3,
        DeleteSaveDuty = 4
    }
}
