/*
 * Immutable result of reading a control: a flag that marks the read as invalid, plus the value
 * that was obtained.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    /// <summary>
    /// 获取控件数据的结果
    /// </summary>
    public class CtrlDataResult
    {
        public CtrlDataResult(bool isInvalid, object value)
        {
            this.IsInvalid = isInvalid;
            this.Value = value;
        }

        /// <summary>
        /// 是否无效的
        /// </summary>
        public bool IsInvalid { get; private set; }

        /// <summary>
        /// 值
        /// </summary>
        public object Value { get; private set; }
    }
}
