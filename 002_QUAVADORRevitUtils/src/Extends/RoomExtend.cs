/*
 * Reads the boundary loops of rooms and MEP spaces with default boundary options and flattens them
 * into curves or, for rooms, into the walls that bound them. GetOutBoundaryCurves keeps only the
 * first loop that the API returns.
 */
using Autodesk.Revit.DB;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class RoomExtend
    {
        /// <summary>
        /// 获取房间边界边
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<Curve> GetBoundaryCurves(this Autodesk.Revit.DB.Architecture.Room room)
        {
            List<Curve> res = new List<Curve>();
            // Every loop is flattened into one list, so outer and inner boundaries can't be told
            // apart in the result.
            var bos = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (var bs in bos)
            {
                if (bos.Count > 0)
                {
                    foreach (var segment in bs)
                    {
                        res.Add(segment.GetCurve());
                    }
                }
            }
            return res;
        }

        public static List<Curve> GetBoundaryCurves(this Space room)
        {
            List<Curve> res = new List<Curve>();
            // Same flattening as the Room overload, applied to a Space.
            var bos = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (var bs in bos)
            {
                if (bos.Count > 0)
                {
                    foreach (var segment in bs)
                    {
                        res.Add(segment.GetCurve());
                    }
                }
            }
            return res;
        }

        public static List<Curve> GetOutBoundaryCurves(this Space room)
        {
            List<Curve> res = new List<Curve>();
            var bos = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            // Only the first loop is used; a space with no loops yields an empty list.
            var curves = bos.FirstOrDefault();
            if (curves != null && bos.Count > 0)
            {
                foreach (var segment in curves)
                {
                    res.Add(segment.GetCurve());
                }
            }
            return res;
        }

        /// <summary>
        /// 获取房间边界墙
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static List<Wall> GetBoundaryWalls(this Room room)
        {
            List<Wall> res = new List<Wall>();
            // Default options are used, so the boundary location is whatever
            // SpatialElementBoundaryOptions starts with.
            var bos = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
            foreach (var bs in bos)
            {
                if (bos.Count > 0)
                {
                    foreach (var segment in bs)
                    {
                        // Each segment is resolved to its bounding element; segments for which
                        // GetElement returns null are skipped.
                        Element e = room.Document.GetElement(segment.ElementId);
                        // A wall that bounds several segments is added once per segment, so the
                        // list can hold duplicates.
                        if (e != null && e.Category.IsEqual(BuiltInCategory.OST_Walls))
                        {
                            res.Add(e as Wall);
                        }
                    }
                }
            }
            return res;
        }
    }
}
