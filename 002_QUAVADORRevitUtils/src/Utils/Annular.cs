/*
 * Pairs one outer polygon with a list of inner polygons, a region with holes, which PolygonUtil
 * tests for overlap.
 */
using Autodesk.Revit.DB;
using QUAVADOR.RevitUtils.Extends;
using System.Collections.Generic;

namespace QUAVADOR.RevitUtils.Utils
{
    /// <summary>
    /// 环状区域
    /// </summary>
    public class Annular
    {
        public Annular(Polygon outPolygon)
        {
            this.OutPolygon = outPolygon;
            // Starts empty; the property has no public setter, but the list itself can be added
            // to.
            this.InPolygons = new List<Polygon>();
        }

        /// <summary>
        /// 外多边形
        /// </summary>
        public Polygon OutPolygon { get; private set; }
        /// <summary>
        /// 内嵌多边形
        /// </summary>
        public List<Polygon> InPolygons { get; private set; }
    }
}
