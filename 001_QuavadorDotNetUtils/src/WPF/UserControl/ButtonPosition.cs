/*
 * Two positions, Start or End, where Start is the default.
 */
namespace QUAVADOR.DotNetUtils.WPF.UserControl
{
    public enum ButtonPosition
    {
        Start,
        End
    }
}
