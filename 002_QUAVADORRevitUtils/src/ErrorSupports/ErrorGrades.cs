namespace QUAVADOR.RevitUtils.ErrorSupports
{
   /// <summary>
   /// Values rise with severity, so they can be compared to find the worst grade.
   /// </summary>
   public enum ErrorGrades
    {
        /// <summary>
        /// 信息
        /// </summary>
        Information=0,
        /// <summary>
        /// 警告
        /// </summary>
        Warning=1,
        /// <summary>
        /// 错误
        /// </summary>
        Error=2
    }
}
