namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// Unknown is zero, so any value left unset reads as Unknown.
    /// </summary>
    public enum SysLineStyles
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown=0,
        /// <summary>
        /// 线-远距离
        /// </summary>
        LinesBeyond,
        /// <summary>
        /// 线-架空
        /// </summary>
        OverheadLines,
        /// <summary>
        /// 线-拆除
        /// </summary>
        DemolishedLines,
        /// <summary>
        /// 线-隐藏线
        /// </summary>
        HiddenLines,
        /// <summary>
        /// 线-中心线
        /// </summary>
        CenterLines,
        /// <summary>
        /// 曲线-宽线
        /// </summary>
        CurvesWideLines,
        /// <summary>
        /// 曲线-窄线
        /// </summary>
        CurvesThinLines,
        /// <summary>
        /// 线-常规线
        /// </summary>
        GenericLines,
        /// <summary>
        /// 线-隐藏-线
        /// </summary>
        LinesHiddenLines,
        /// <summary>
        /// 曲线-中
        /// </summary>
        CurvesMediumLines,
    }
}
