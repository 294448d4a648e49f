namespace QUAVADOR.RevitUtils.Service
{
   /// <summary>
   /// Converts an input code into another code.
   /// </summary>
   public interface IInputService
    {
        /// <summary>
        /// 　转换代码
        /// </summary>
        /// <param name="originalCode"></param>
        /// <returns></returns>
        string GetInputCode(string originalCode);
    }
}
