/*
 * Extension methods on an MEP Space turn its boundary loops into vertex lists with no repeated
 * points, collect spaces from a document, and work out base and top heights from level and offset
 * parameters. Each vertex method calls GetBoundarySegments with default
 * SpatialElementBoundaryOptions. Before each Add it scans the list with Contains and an
 * XyzEqualComparer, so points keep the order in which the segments give them. The height methods
 * build on each other: a level getter and an offset getter feed a sum of Elevation plus offset.
 * Nothing is cached, and every call queries the space again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class SpaceExtend
    {
        /// <summary>
        /// 获取房间的边界线顶点列表，顶点不重复
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static List<XYZ> GetPlaneVertexes(this Space space)
        {
            // Points from every loop go into one flat list. Only the start and end of each curve
            // are kept, so an arc gives its two ends and none of its interior points.
            List<XYZ> listXyzs = new List<XYZ>();
            IList<IList<BoundarySegment>> listRegionBoundaryList = space.GetBoundarySegments(new SpatialElementBoundaryOptions());
            // A null result from GetBoundarySegments gives the empty list.
            if (listRegionBoundaryList != null)
            {
                foreach (IList<BoundarySegment> listBoundary in listRegionBoundaryList)
                {
                    foreach (BoundarySegment oBoundary in listBoundary)
                    {
                        XYZ ptStart = oBoundary.GetCurve().GetEndPoint(0);
                        XYZ ptEnd = oBoundary.GetCurve().GetEndPoint(1);
                        // Each Contains creates a new comparer and scans the whole list, so the
                        // cost grows with the square of the point count. A corner shared by two
                        // segments is stored once: a rectangle of 4 segments yields 8 endpoints
                        // but 4 vertices.
                        if (!listXyzs.Contains(ptStart, new XyzEqualComparer())) listXyzs.Add(ptStart);
                        if (!listXyzs.Contains(ptEnd, new XyzEqualComparer())) listXyzs.Add(ptEnd);
                    }
                }
            }
            return listXyzs;
        }

        /// <summary>
        /// 获取房间范围块的线顶点列表，顶点不重复
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static List<XYZ> GetPlaneOutVertexes(this Space space)
        {
            List<XYZ> listXyzs = new List<XYZ>();
            IList<IList<BoundarySegment>> listRegionBoundaryList = space.GetBoundarySegments(new SpatialElementBoundaryOptions());
            if (listRegionBoundaryList != null)
            {
                foreach (IList<BoundarySegment> listBoundary in listRegionBoundaryList)
                {
                    foreach (BoundarySegment oBoundary in listBoundary)
                    {
                        // Unlike GetPlaneVertexes, this takes every point the GetPoints extension
                        // returns for the curve, not only its two endpoints.
                        List<XYZ> listPtTemp = oBoundary.GetCurve().GetPoints();

                        foreach (XYZ xyz in listPtTemp)
                        {
                            if (!listXyzs.Contains(xyz, new XyzEqualComparer())) listXyzs.Add(xyz);
                        }
                    }
                    // This break ends the outer loop after the first loop, so only the first loop
                    // returned by GetBoundarySegments contributes and any further loops are
                    // ignored.
                    break;
                }
            }
            return listXyzs;
        }

        /// <summary>
        /// 获取线段的顶点列表
        /// </summary>
        /// <param name="sgements"></param>
        /// <returns></returns>
        public static List<XYZ> GetBoundaryVertexes(this IList<BoundarySegment> sgements)
        {
            List<XYZ> listXyzs = new List<XYZ>();
            foreach (BoundarySegment oBoundary in sgements)
            {
                List<XYZ> listPtTemp = oBoundary.GetCurve().GetPoints();
                foreach (XYZ xyz in listPtTemp)
                {
                    // Duplicate checks cover only the points gathered in this call, which here
                    // means a single loop.
                    if (!listXyzs.Contains(xyz, new XyzEqualComparer())) listXyzs.Add(xyz);
                }
            }
            return listXyzs;
        }

        /// <summary>
        ///  获取房间的边界顶点列表，顶点不重复
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static List<List<XYZ>> GetBoundaryVertexes(this Space space)
        {
            List<List<XYZ>> listList = new List<List<XYZ>>();
            IList<IList<BoundarySegment>> listRegionBoundaryList = space.GetBoundarySegments(new SpatialElementBoundaryOptions());
            if (listRegionBoundaryList != null)
            {
                foreach (IList<BoundarySegment> listBoundary in listRegionBoundaryList)
                {
                    // Each loop is converted on its own, so a point that lies on two loops appears
                    // once in each inner list. Loops stay in the order Revit returns them.
                    listList.Add(listBoundary.GetBoundaryVertexes());
                }
            }
            return listList;
        }

        /// <summary>
        /// 获取项目中的房间
        /// </summary>
        /// <returns></returns>
        public static List<Space> GetSpaces(this Document doc)
        {
            // SpatialElement also covers rooms and areas, so the type check narrows the results to
            // MEP spaces before the cast.
            return doc.GetElements(typeof(SpatialElement)).Where(t => t is Space).Cast<Space>().ToList();
        }

        /// <summary>
        /// 空间的底部标高
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static Level GetBaseLevel(this Space space)
        {
            // The as cast gives null when the parameter does not resolve to a Level.
            return (space.GetParameterElement(BuiltInParameter.ROOM_LEVEL_ID)) as Level;
        }
        /// <summary>
        /// 空间的底部偏移量
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static double GetBaseOffSet(this Space space)
        {
            return space.GetParameterDouble(BuiltInParameter.ROOM_LOWER_OFFSET);
        }
        /// <summary>
        /// 底部标高的高度 = 标高高度 + 底部偏移量
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static double GetBaseStaticHeight(this Space space)
        {
            // The base level is read with no null check. Example: level elevation 10.0 and offset
            // 1.5 give 11.5, in the model's internal length units.
            return space.GetBaseLevel().Elevation + space.GetBaseOffSet();
        }

        /// <summary>
        /// 空间的顶部标高
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static Level GetTopLevel(this Space space)
        {
            return (space.GetParameterElement(BuiltInParameter.ROOM_UPPER_LEVEL)) as Level;
        }
        /// <summary>
        /// 空间的顶部偏移量
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static double GetTopOffSet(this Space space)
        {
            return space.GetParameterDouble(BuiltInParameter.ROOM_UPPER_OFFSET);
        }

        /// <summary>
        /// 顶部标高的高度 = 标高高度 + 顶部偏移量
        /// </summary>
        /// <param name="space"></param>
        /// <returns></returns>
        public static double GetTopStaticHeight(this Space space)
        {
            // Same sum for the top. Example: upper level at 12.0 with offset -0.5 gives 11.5. A
            // null top level fails here just as in the base case.
            return space.GetTopLevel().Elevation + space.GetTopOffSet();
        }

        #region 找到所有非直墙拉取的房间

        /// <summary>
        /// 找到所有非直墙拉取的房间
        /// </summary>
        /// <returns></returns>
        public static bool IsDeleteSpace(this Space space)
        {
            // Returns true when Perimeter passes the IsZero extension test. A space with no
            // enclosing boundary has zero perimeter.
            return space.Perimeter.IsZero();
        }
        #endregion
    }
}
