namespace QUAVADOR.RevitUtils.ExtensibleStorage
{
    /// <summary>
    /// 线路信息数据模式
    /// </summary>
    public enum WireInfor
    {
        /// <summary>
        /// 线路信息
        /// </summary>
        WireLine,
        /// <summary>
        /// PVC信息
        /// </summary>
        Pvc
    }
}
