using Geometry2D;
using System.Drawing;

namespace QUAVADOR.DotNetUtils.Geometry
{
	/// <summary>
	/// 数据类型扩展
	/// </summary>
	public static class Extends
	{
		public static PointD ToPointD(this PointF p)
		{
			return new PointD(p.X, p.Y);
		}

		public static PointF ToPointF(this PointD p)
		{
			// Narrowing to float loses precision for large or finely detailed coordinates.
			return new PointF((float)p.X, (float)p.Y);
		}
	}
}
