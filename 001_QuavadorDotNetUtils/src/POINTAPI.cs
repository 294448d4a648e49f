/*
 * Holds an integer X, Y point and converts it to a PointF with the same coordinates as floats.
 */
using System.Drawing;

namespace QUAVADOR.DotNetUtils
{
    public struct POINTAPI
    {
        public int X;
        public int Y;

        public POINTAPI(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public PointF ToPointF()
        {
            return new PointF(this.X, this.Y);
        }
    }
}
