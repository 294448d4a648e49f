using System.ComponentModel;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// The Chinese display text of an enum value. It is a Description, so EnumExtends.GetDescription
    /// reads it.
    /// </summary>
    public class CnTextAttribute : DescriptionAttribute
    {
        public CnTextAttribute(string text)
            : base(text)
        {
        }
    }
}
