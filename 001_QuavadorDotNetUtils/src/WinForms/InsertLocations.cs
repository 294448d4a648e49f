/*
 * Four corner positions, listed clockwise from the top left.
 */
namespace QUAVADOR.DotNetUtils.WinForms
{
    public enum InsertLocations
    {
        LeftTop,
        RightTop,
        RightBottom,
        LeftBottom
    }
}
