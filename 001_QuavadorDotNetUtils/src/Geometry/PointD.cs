using QUAVADOR.DotNetUtils.Extend;

namespace Geometry2D
{
	/// <summary>
	/// 双精度二维点
	/// </summary>
	public struct PointD
	{
		public double X { get; set; }

		public double Y { get; set; }

		public PointD(double x, double y)
		{
			X = x;
			Y = y;
		}

		public double Dist(PointD other)
		{
			return DoubleExt.FindDistance(X, Y, other.X, other.Y);
		}
	}
}

namespace QUAVADOR.DotNetUtils.Geometry
{
	/// <summary>
	/// 二维点计算
	/// </summary>
	public static class Geometry2D
	{
		public static double Dist(global::Geometry2D.PointD a, global::Geometry2D.PointD b)
		{
			return a.Dist(b);
		}
	}
}
