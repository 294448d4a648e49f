/*
 * Rectangle placement codes 1 to 9: four diagonal quadrants, four sides, and Override; zero names
 * no member.
 */
namespace QUAVADOR.DotNetUtils.Geometry
{
    /// <summary>
    /// 矩形相对这位置
    /// </summary>
    public enum RelationOptions
    {
        RightUp=1,
        RightDown=2,
        LeftUp=3,
        LeftDown=4,
        Left=5,
        Right=6,
        Up=7,
        Down=8,
        Override=9
    }
}
