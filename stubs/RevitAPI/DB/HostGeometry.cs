// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>Builds the geometry the stand-in's elements return from get_Geometry.</summary>
    internal static class HostGeometry
    {
        internal static Solid CreateBox(XYZ min, XYZ max) { return SolidFactory.CreateBox(min, max); }

        internal static GeometryElement CreateGeometryElement(IEnumerable<GeometryObject> objects) { return new GeometryElement(objects); }

        /// <summary>A wall's body: its footprint along the line, from baseZ up by height.</summary>
        internal static Solid WallBody(Line line, double width, double height)
        {
            XYZ a = line.GetEndPoint(0), b = line.GetEndPoint(1);
            XYZ side = XYZ.BasisZ.CrossProduct(line.Direction).Normalize() * (width / 2);
            var p = new[] { a - side, b - side, b + side, a + side };
            var loop = new List<Curve>();
            for (int i = 0; i < 4; i++) loop.Add(Line.CreateBound(p[i], p[(i + 1) % 4]));
            return SolidFactory.CreateExtrusion(new List<IList<Curve>> { loop }, XYZ.BasisZ, height);
        }

        /// <summary>A straight MEP curve's body: a centred rectangular section swept along the line.</summary>
        internal static Solid SweptSection(Line line, double width, double height)
        {
            XYZ d = line.Direction.Normalize();
            XYZ up = Math.Abs(d.Z) > 0.999 ? XYZ.BasisX : XYZ.BasisZ;
            XYZ side = up.CrossProduct(d).Normalize();
            up = d.CrossProduct(side).Normalize();
            XYZ a = line.GetEndPoint(0);
            XYZ s = side * (width / 2), u = up * (height / 2);
            var p = new[] { a - s - u, a + s - u, a + s + u, a - s + u };
            var loop = new List<Curve>();
            for (int i = 0; i < 4; i++) loop.Add(Line.CreateBound(p[i], p[(i + 1) % 4]));
            return SolidFactory.CreateExtrusion(new List<IList<Curve>> { loop }, d, line.Length);
        }

        /// <summary>The reflection in a plane.</summary>
        internal static Transform Reflection(Plane plane)
        {
            XYZ n = plane.Normal.Normalize();
            Func<XYZ, XYZ> reflect = v => v - n * (2 * v.DotProduct(n));
            var t = Transform.Identity;
            t.BasisX = reflect(XYZ.BasisX);
            t.BasisY = reflect(XYZ.BasisY);
            t.BasisZ = reflect(XYZ.BasisZ);
            t.Origin = n * (2 * plane.Origin.DotProduct(n));
            return t;
        }
    }
}
