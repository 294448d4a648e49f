/*
 * Groups eight relative positions into sides and tests whether two positions share one.
 * IsSameDirectionH puts LeftUp, LeftDown and Left on a left side and the matching Right trio on a
 * right side. IsSameDirectionV puts the Up trio and the Down trio together. Both are stateless
 * static checks: a pair matches only when both values fall in the same trio, and every other value
 * of a reaches default and returns false.
 */
namespace QUAVADOR.DotNetUtils.Geometry
{
    public class RelationOptionDirection
    {
        /// <summary>
        /// 水平方向4个相对方位是否是同一位置
        /// </summary>
        public static bool IsSameDirectionH(RelationOptions a, RelationOptions b)
        {
            switch (a)
            {
                // Example: a = LeftUp with b = Left returns true, but b = Up returns false because
                // Up belongs to no horizontal side.
                case RelationOptions.LeftUp:
                case RelationOptions.LeftDown:
                case RelationOptions.Left:
                    if (b == RelationOptions.LeftDown || b == RelationOptions.LeftUp || b == RelationOptions.Left)
                            return true;
                        break;
                case RelationOptions.RightUp:
                case RelationOptions.RightDown:
                case RelationOptions.Right:
                    if (b == RelationOptions.RightUp || b == RelationOptions.RightDown || b == RelationOptions.Right)
                        return true;
                    break;
                default: break;
            }
            return false;
        }

        /// <summary>
        /// 垂直方向4个相对方位是否是同一位置(左上右上及上为同一方位，左下右下及下为同一方位)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool IsSameDirectionV(RelationOptions a, RelationOptions b)
        {
            switch (a)
            {
                // Left and Right sit in no vertical trio, so either of them as a gives false here.
                case RelationOptions.RightUp:
                case RelationOptions.LeftUp:
                case RelationOptions.Up:
                    if (b == RelationOptions.LeftUp || b == RelationOptions.RightUp || b == RelationOptions.Up)
                        return true;
                    break;
                case RelationOptions.RightDown:
                case RelationOptions.LeftDown:
                case RelationOptions.Down:
                    if (b == RelationOptions.RightDown || b == RelationOptions.LeftDown || b == RelationOptions.Down)
                            return true;
                        break;
                default: break;
            }
            return false;
        }
    }
}
