namespace QUAVADOR.RevitUtils.MEP
{
    /// <summary>
    /// 族的用途类型
    /// </summary>
    public enum AcType
    {
        /// <summary>
        /// 所有
        /// </summary>
        Default = 0,

        /// <summary>
        /// 阀门
        /// </summary>
        Valve=1,

        /// <summary>
        /// 标识立管
        /// </summary>
        MarkStandPipe = 2,

        /// <summary>
        /// 自采暖散热器与控制
        /// </summary>
        Terminal = 3
    }
}
