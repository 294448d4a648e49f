/*
 * Names sixteen direction sequences over the horizontal and vertical axes, with explicit values
 * covering 0 to 15 once each.
 */
namespace QUAVADOR.RevitUtils
{
    public enum DirectionEnum : uint
    {
        /// <summary>
        /// Members are declared alphabetically, so the explicit value, not the position, gives each
        /// member its number.
        /// </summary>
        BottomTop = 6,
        BottomTopLeftRight = 7,
        BottomTopRightLeft = 8,
        LeftBottomRightTop = 12,
        LeftRight = 0,
        LeftRightBottomTop = 1,
        LeftRightTopBottom = 2,
        LeftTopRightBottom = 13,
        RightBottomLeftTop = 14,
        RightLeft = 3,
        RightLeftBottomTop = 4,
        RightLeftTopBottom = 5,
        RightTopLeftBottom = 15,
        TopBottom = 9,
        TopBottomLeftRight = 10,
        TopBottomRightLeft = 11
    }
}
