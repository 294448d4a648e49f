/*
 * Names a parameter by either an integer id or a string; each constructor sets one property and
 * leaves the other null, and neither can be changed from outside the class.
 */
namespace QUAVADOR.DotNetUtils
{
    /// <summary>
    /// 参数名
    /// </summary>
    public class ParameterName
    {
        public ParameterName(int intIdName)
        {
            this.IdName = intIdName;
            this.StringName = null;
        }

        public ParameterName(string strName)
        {
            this.StringName = strName;
            this.IdName = null;
        }

        public int? IdName { get; private set; }
        public string StringName { get; private set; }

    }
}
