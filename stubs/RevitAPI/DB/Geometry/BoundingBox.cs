// Stand-in for the host's API: axis-aligned boxes and outlines, written from the callers in 002.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ
    {
        public BoundingBoxXYZ() { }

        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
    }

    public class BoundingBoxUV
    {
        public BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; set; } = new UV(0, 0);
        public UV Max { get; set; } = new UV(0, 0);
    }

    public class Outline
    {
        /// <summary>Box from two corners; each coordinate of the minimum point is taken as given (the host keeps the corners as passed).</summary>
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public XYZ MinimumPoint { get; set; }
        public XYZ MaximumPoint { get; set; }

        /// <summary>True when the boxes overlap or lie within the tolerance of each other on every axis.</summary>
        public bool Intersects(Outline outline, double tolerance)
        {
            XYZ a0 = MinimumPoint, a1 = MaximumPoint, b0 = outline.MinimumPoint, b1 = outline.MaximumPoint;
            return a0.X <= b1.X + tolerance && b0.X <= a1.X + tolerance
                && a0.Y <= b1.Y + tolerance && b0.Y <= a1.Y + tolerance
                && a0.Z <= b1.Z + tolerance && b0.Z <= a1.Z + tolerance;
        }
    }
}
