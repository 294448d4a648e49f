/*
 * Geometry helpers on Revit faces. They compare areas, find points from the face's UV bounds,
 * flatten edges into edge or curve lists, and project points. They also test flatness and
 * parallelism and build planes, optionally moving results through a Transform. Several helpers
 * build on others: curves and line cuts come from GetEdges, and the flatness and parallel tests
 * use GetPoints. IsInFace uses GetPlane.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitAPI;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class FaceExtend
    {
        /// <summary>
        /// Areas that IsEqual accepts under the tolerance give 0; otherwise the larger area wins,
        /// e.g. areas 5 and 3 give 1.
        /// </summary>
        public static int CompareTo(this Face face1, Face face2, double tolerance = 0)
        {
            if (face1.Area.IsEqual(face2.Area, tolerance))
            {
                return 0;
            }
            else return face1.Area > face2.Area ? 1 : -1;
        }


        /// <summary>
        /// Evaluates the surface at the maximum UV corner, so the result lies on the surface and
        /// need not be a vertex or the largest XYZ point.
        /// </summary>
        public static XYZ MaxPoint(this Face face)
        {
            var maxbox = face.GetBoundingBox();
            return face.Evaluate(maxbox.Max);
        }

        public static XYZ MinPoint(this Face face)
        {
            var uvBox = face.GetBoundingBox();
            return face.Evaluate(uvBox.Min);
        }

        /// <summary>
        /// Takes the midpoint of the UV bounding box, which for a non-rectangular face may fall
        /// outside its edges.
        /// </summary>
        public static XYZ MiddlePoint(this Face face)
        {
            var uvBox = face.GetBoundingBox();
            var uv = UvExtend.MiddlePoint(uvBox.Min, uvBox.Max);
            return face.Evaluate(uv);
        }

        /// <summary>
        /// Only planar faces get a line; any other face gives null.
        /// </summary>
        public static Line NormalLine(this Face face, Transform tf)
        {
            Line result = null;
            PlanarFace defFace = face as PlanarFace;
            if (defFace != null)
            {
                double length = 1000;
                length=length.ToApi();
                XYZ point = defFace.MiddlePoint();//获得几何面的中点
                // The midpoint is found in the face's own coordinates and then moved into the
                // transform's space.
                point = tf.OfPoint(point);
                XYZ normal = defFace.FaceNormal;//获得几何面的法向量
                result = point.PointToLine(normal, length, false);
            }
            return result;
        }

        /// <summary>
        /// Collects every non-null intersection between the face's edges and the line, from all
        /// edge loops.
        /// </summary>
        public static Line GetLine(this Face face, Line line)
        {
            Line result = null;
            var points = new List<XYZ>();
            var edges = face.GetEdges();
            foreach (var e in edges)
            {
                var curve = e.AsCurve();
                var crossPoint = curve.GetIntersection(line);
                if (crossPoint != null)
                {
                    points.Add(crossPoint);
                }
            }
            // A line is built only when exactly two points were found; one, three or none give
            // null.
            if (points.Count == 2)
            {
                result = Line.CreateBound(points[0], points[1]);
            }
            return result;
        }

        /// <summary>
        /// Flattens all edge loops, outer and inner, into one list in loop order.
        /// </summary>
        public static List<Edge> GetEdges(this Face face)
        {
            var result = new List<Edge>();
            foreach (EdgeArray edges in face.EdgeLoops)
            {
                foreach (Edge edge in edges)
                {
                    result.Add(edge);
                }
            }
            return result;
        }

        /// <summary>
        /// CreateTransformed makes new curves, so the face's own edge geometry is not changed.
        /// </summary>
        public static List<Curve> GetCurves(this Face face, Transform tf = null)
        {
            var result = new List<Curve>();
            var edges = face.GetEdges();
            foreach (var edge in edges)
            {
                if (tf != null)
                {
                    result.Add(edge.AsCurve().CreateTransformed(tf));
                }
                else
                {
                    result.Add(edge.AsCurve());
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the projecting point.
        /// </summary>
        /// <param name="face">The face to project onto.</param>
        /// <param name="xyz">The point to project.</param>
        /// <returns>点</returns>
		public static XYZ GetProject(this Face face, XYZ xyz)
        {
            XYZ result = null;
            // Project returns null when the point cannot be projected onto the face, and then null
            // is returned.
            var pro = face.Project(xyz);
            if (pro != null)
            {
                result = pro.XYZPoint;
            }
            return result;
        }


        //获取面的顶点
        public static List<XYZ> GetPoints(this Face face)
        {
            // Points are the vertices of the face's triangulation, not just its corners.
            var result = new List<XYZ>();
            var points = face.Triangulate().Vertices as List<XYZ>;
            foreach (var p in points)
            {
                result.Add(p);
            }
            return result;
        }

        /// <summary>
        /// 是否水平的平面
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static bool IsHorizontalFace(this Face face)
        {
            var points = face.GetPoints();
            double? high = null;
            bool bCheck = true;
            foreach (var p in points)
            {
                // high keeps the first vertex's Z, so each later vertex is compared with that one
                // value; an empty point list gives true.
                if (high == null || p.Z.IsEqual((double)high))
                    high = p.Z;
                else
                {
                    bCheck = false;
                    break;
                }
            }
            return bCheck;
        }

        /// <summary>
        /// Whether the face is parallel to the line.
        /// </summary>
        /// <param name="face"></param>
        /// <returns></returns>
        public static bool IsParallel(this Face face, Line line,double tolerance=0)
        {
            // Needs at least three triangulation vertices; the normal comes from the first three.
            var points = face.GetPoints();
            var a = points[0].Subtract(points[1]);
            var b = points[1].Subtract(points[2]);
            var c =line.StartPoint().Subtract(line.EndPoint());
            var normalVector = a.CrossProduct(b);
            // A dot product of the normal and the line direction that is zero within tolerance
            // means the line runs along the face's plane.
            var cross = normalVector.DotProduct(c);

            if(cross.IsEqual(0,tolerance))
            {
                return true;
            }
            else return false;
        }


        /// <summary>
		/// Returns the plane of the face.
		/// </summary>
		public static Plane GetPlane(this Face face,Transform tf=null)
        {
            // Non-planar faces give null; with a transform both the normal and the origin are
            // moved into its space.
            PlanarFace defFace = face as PlanarFace;
            if (defFace != null)
            {
                if (tf != null)
                {
                    return RevitApiBaseDll.NewPlane(tf.OfVector(defFace.FaceNormal),defFace.Origin.TransformPoint(tf));
                }
                else return RevitApiBaseDll.NewPlane(defFace.FaceNormal,defFace.Origin);
            }
            return null;
        }

         public static  bool IsInFace(this Face face, XYZ point, Transform tf = null)
        {
            // Only the distance to the face's plane is tested, so a point on that plane but
            // outside the face's edges also counts as in the face.
            if(face.GetPlane(tf).Distance(point).IsEqual(0))
            {
                return true;
            }
            return false;
        }
    }
}
