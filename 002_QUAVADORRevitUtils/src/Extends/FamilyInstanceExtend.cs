using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class FamilyInstanceExtend
    {
        /// <summary>
        /// The solids that sit directly in the geometry, skipping empty ones (no faces). Solids
        /// nested in geometry instances are not included. Null geometry gives an empty list.
        /// </summary>
        public static List<Solid> GetSolids(this GeometryElement geoElement)
        {
            var result = new List<Solid>();
            if (geoElement == null) return result;
            foreach (var geoObject in geoElement)
            {
                var solid = geoObject as Solid;
                if (solid != null && solid.Faces != null && solid.Faces.Size > 0)
                {
                    result.Add(solid);
                }
            }
            return result;
        }

        /// <summary>
        /// The straight lines that sit directly in the geometry. Null geometry gives an empty list.
        /// </summary>
        public static List<Line> GetLines(this GeometryElement geoElement)
        {
            var result = new List<Line>();
            if (geoElement == null) return result;
            foreach (var geoObject in geoElement)
            {
                var line = geoObject as Line;
                if (line != null)
                {
                    result.Add(line);
                }
            }
            return result;
        }

        /// <summary>
        /// The boundary curves, in model coordinates, of the instance's first planar face whose
        /// normal is the given one. Solids of the family's symbol geometry are placed by the
        /// instance transform. Empty when no face has that normal.
        /// </summary>
        public static List<Curve> GetOriginalPlanarCurve(this FamilyInstance instance, XYZ normal)
        {
            var geoElement = instance.get_Geometry(new Options { ComputeReferences = true });
            if (geoElement == null) return new List<Curve>();

            var solids = new List<KeyValuePair<Solid, Transform>>();
            foreach (var geoObject in geoElement)
            {
                var geoInstance = geoObject as GeometryInstance;
                if (geoInstance != null)
                {
                    foreach (var solid in geoInstance.SymbolGeometry.GetSolids())
                        solids.Add(new KeyValuePair<Solid, Transform>(solid, instance.GetTransform()));
                }
            }
            foreach (var solid in geoElement.GetSolids())
                solids.Add(new KeyValuePair<Solid, Transform>(solid, null));

            foreach (var pair in solids)
            {
                foreach (Face face in pair.Key.Faces)
                {
                    var pf = face as PlanarFace;
                    if (pf == null) continue;
                    var faceNormal = pair.Value == null ? pf.FaceNormal : pair.Value.OfVector(pf.FaceNormal);
                    if (faceNormal.IsEqual(normal))
                        return pf.GetCurves(pair.Value);
                }
            }
            return new List<Curve>();
        }

        /// <summary>
        /// 底部标高: the base level of a column-like instance; null when it has none.
        /// </summary>
        public static Level GetBaseLevel(this FamilyInstance instance)
        {
            return instance.GetParameterElement(BuiltInParameter.FAMILY_BASE_LEVEL_PARAM) as Level;
        }

        /// <summary>
        /// 顶部标高: the top level of a column-like instance; null when it has none.
        /// </summary>
        public static Level GetTopLevel(this FamilyInstance instance)
        {
            return instance.GetParameterElement(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM) as Level;
        }
    }
}
