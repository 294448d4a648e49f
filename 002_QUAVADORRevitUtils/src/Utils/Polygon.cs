/*
 * Stores a polygon's vertices projected onto a horizontal plane and lazily computes two derived
 * values: its convex pieces, from PolygonUtil, and its bounding box, from OutlineUtil. Each is
 * cached after the first read.
 */
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.Extends;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using REX = QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.Utils
{
    /// <summary>
    ///多边形
    /// </summary>
    public class Polygon : IEnumerable<XYZ>
    {
        public Polygon(List<XYZ> points)
        {
            if (points.Count < 3)
            {
                throw new ArgumentException(string.Format("{0}数量不能小于3", nameof(points)));
            }
            //线坐标转换为水平坐标
            m_Points = (points ?? new List<XYZ>()).Select(xyz => xyz.NewZ()).ToList();
            Points = new ReadOnlyCollection<XYZ>(this.m_Points);
        }

        /// <summary>
        /// 顶点集合
        /// </summary>
        public ReadOnlyCollection<XYZ> Points { get; private set; }

        public IEnumerator<XYZ> GetEnumerator()
        {
            // Enumerates the flattened vertices, which lets PolygonUtil call ToList and All on a
            // Polygon directly.
            return this.m_Points.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.m_Points.GetEnumerator();
        }

        List<XYZ> m_Points;
        /// <summary>
        /// 获取拆分以后的凸多边形集
        /// </summary>
        public ReadOnlyCollection<Polygon> ChildrenConvexPolygons
        {
            get
            {
                // Computed on first access and reused; the vertices cannot change after
                // construction, so the cached pieces stay valid.
                if (m_ChildrenConvexPolygons == null)
                {
                    var childList = PolygonUtil.SplitToConvexPolygons(this);
                    m_ChildrenConvexPolygons = new ReadOnlyCollection<Polygon>(childList);
                }
                return m_ChildrenConvexPolygons;
            }
        }

        ReadOnlyCollection<Polygon> m_ChildrenConvexPolygons;

        /// <summary>
        /// 包围盒
        /// </summary>
        public Outline Box
        {
            get
            {
                // Cached the same way as the convex pieces.
                if (this.m_Box == null)
                {
                    m_Box = OutlineUtil.CreateBox(this.m_Points);
                }
                return m_Box;
            }
        }

        Outline m_Box;
    }
}
