using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Geometry
{
    public class VectorComparer : IComparer<ZentanorVector>
    {
        #region IComparer<ZentanorVector> 成员

        /// <summary>
        /// Sorts ascending by z, then y, then x. Values that ZentanorGeoUtil.IsEqual treats as equal
        /// fall through to the next axis. The result is 0 only when all three match. Null arguments
        /// throw.
        /// </summary>
        int IComparer<ZentanorVector>.Compare(ZentanorVector first, ZentanorVector second)
        {
            // 当Z坐标值相等，进一步比较Y坐标的值
            if (ZentanorGeoUtil.IsEqual(first.z, second.z))
            {
                if (ZentanorGeoUtil.IsEqual(first.y, second.y))
                {
                    // 当Z,Y坐标值均相等，比较X坐标的值
                    if (ZentanorGeoUtil.IsEqual(first.x, second.x))
                    {
                        return 0;
                    }
                    else
                    {
                        if (first.x > second.x)
                            return 1;
                        else
                            return -1;

                    }


                }
                else
                {
                    if (first.y > second.y)
                        return 1;
                    else
                        return -1;

                }
            }
            else
            {
                if (first.z > second.z)
                    return 1;
                else
                    return -1;

            }
        }

        #endregion
    }
}
