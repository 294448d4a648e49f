/*
 * Finds the openings or family instances hosted by an element, rebuilds an opening's boundary into
 * grouped curve arrays, and reads or writes its levels, offsets and height through built-in wall
 * parameters. Element-based queries first collect candidates from the whole document, then keep
 * those whose Host matches the element. The rectangular helpers work only for wall-hosted openings
 * with IsRectBoundary, and they read the first two BoundaryRect corners.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Infrastructure;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class OpeningExtend
    {
        public static List<Opening> GetOpening(this Document doc)
        {
            return doc.FilterElements<Opening>();
        }

        /// <summary>
        /// Scans a supplied list rather than the document; unlike GetOpening(elem, list), unhosted
        /// openings are kept, so the result mixes this element's openings with every unhosted one.
        /// </summary>
        public static List<Opening> GetElementOpening(this Element elem,List<Element> listElement)
        {
            var listOpening = new List<Opening>();
            foreach (var item in listElement)
            {
                if (item is Opening)
                {
                    var opening = item as Opening;
                    if (opening.Host != null)
                    {
                        if (opening.Host.IsEqual(elem))
                        {
                            listOpening.Add(opening);
                        }
                    }
                    else
                    {
                        listOpening.Add(opening);
                    }
                }
            }
            return listOpening;
        }

        /// <summary>
        /// Collects the document's openings on each call; when querying many elements, collect once
        /// and use the list overload.
        /// </summary>
        public static List<Opening> GetOpening(this Element elem)
        {
         
            var listOpening = elem.Document.GetOpening();
            return elem.GetOpening(listOpening);
        }

        public static List<Opening> GetOpening(this Element elem, List<Opening> listOpening)
        {
            var listReturn = new List<Opening>();
            foreach (var item in listOpening)
            {
                // Unhosted openings are skipped here, whereas GetElementOpening keeps them.
                if (item.Host == null)
                {
                    continue;
               }
                if (item.Host.IsEqual(elem))
                {
                    listReturn.Add(item);
                }
            }
            return listReturn;
        }

        /// <summary>
        /// Candidates come from GetWallOpening and are filtered only by host, so any family
        /// instance hosted by elem qualifies.
        /// </summary>
        public static List<FamilyInstance> GetFamilyInstanceOpening(this Element elem)
        {
            var listOpening = elem.Document.GetWallOpening();
            return elem.GetOpening(listOpening);
        }

        public static List<FamilyInstance> GetOpening(this Element elem, List<FamilyInstance> listOpening)
        {
            var listReturn = new List<FamilyInstance>();
            foreach (var item in listOpening)
            {
                if (item.Host == null)
                {
                    continue;
                }
                if (item.Host.IsEqual(elem))
                {
                    listReturn.Add(item);
                }
            }
            return listReturn;
        }

        public static List<FamilyInstance> GetWallOpening(this Document doc)
        {
            return doc.FilterElements<FamilyInstance>();
        }

        /// <summary>
        /// Uses the active view when it is a 3D view; otherwise it reads the box in the view from
        /// Get3DView and then calls HideActiveWorkPlane on that view. get_BoundingBox can return
        /// null.
        /// </summary>
        public static BoundingBoxXYZ BoundingBox3D(this Opening instance)
        {
            Document revitDoc = instance.Document;
            var viewd = revitDoc.ActiveView as View3D;
            BoundingBoxXYZ box = null;
            if (viewd == null)
            {
                viewd = revitDoc.Get3DView();
                box = instance.get_BoundingBox(viewd);
                viewd.HideActiveWorkPlane();
            }
            else
                box = instance.get_BoundingBox(viewd);

            return box;
        }
        /// <summary>
        /// Thin wrapper over Arc.Create; the angles are in radians.
        /// </summary>
        public static Arc NewArc(Plane plane, double radius, double startAngle, double endAngle)
        {
            return Arc.Create(plane, radius, startAngle, endAngle);
        }

        /// <summary>
        /// Each unbound boundary curve, such as a full circle, becomes its own array through
        /// CircleToArcs; bound curves are collected for grouping below.
        /// </summary>
        public static List<CurveArray> GetOpeningBorder(this Opening open)
        {
            List<CurveArray> listCurveArr = new List<CurveArray>();
            CurveArray boundary = open.BoundaryCurves;
            var curves = new List<Curve>();
            foreach (Curve c in boundary)
            {
                if (!c.IsBound)
                {
                    listCurveArr.Add(c.GetArc().CircleToArcs().ToCurveArray());
                    continue;
                }

                curves.Add(c);
            }

            var usedCurves = new List<Curve>();

            // Greedy grouping: the first unused curve seeds a group, then each later unused curve
            // is tested once, in index order, with IsLinked against the group as it stands at that
            // moment.
            for (int i = 0; i < curves.Count; i++)
            {
                List<Curve> listCurve = new List<Curve>();
                var c = curves[i];
                bool flag = c.ExsitsInlist(usedCurves);
                if (flag)
                {
                    continue;
                }
                listCurve.Add(c);
                for (int j = i + 1; j < curves.Count; j++)
                {
                    var ck = curves[j];
                    flag = ck.ExsitsInlist(usedCurves);
                    if (flag)
                    {
                        continue;
                    }
                    flag = ck.IsLinked(listCurve);
                    if (flag)
                        listCurve.Add(ck);
                }
                // Marking the group's curves as used stops them from seeding or joining a later
                // group; a lone curve still becomes its own array.
                usedCurves.AddRange(listCurve);
                listCurveArr.Add(listCurve.ToCurveArray());
            }
            return listCurveArr;
        }

         /// <summary>
         /// A null or empty list gives false; otherwise membership is the list's Contains equality
         /// check, not a geometric comparison.
         /// </summary>
         public static bool ExsitsInlist(this Curve curve, IList<Curve> listCurves , double tolerance = 0)
        {
            if(listCurves == null || !(listCurves.Count > 0))
            {
                return false;
            }
             return listCurves.Contains(curve);
        }

         /// <summary>
         /// Drops both corners to the lower of their Z values; for example, Z 3 and 10 give two
         /// points at Z 3 with their X and Y unchanged.
         /// </summary>
         public static List<XYZ> GetBottomPoints(this Opening open)
        {
            var facePoints = open.BoundaryRect;
            var pt1 = facePoints[0];
            var pt2 = facePoints[1];
            var baseZ = pt1.Z > pt2.Z ? pt2.Z : pt1.Z;
            pt1 = pt1.NewZ(baseZ);
            pt2 = pt2.NewZ(baseZ);
            return new List<XYZ> { pt1, pt2 };
        }

        /// <summary>
        /// Returns null when the parameter id is invalid or does not resolve to a Level.
        /// </summary>
        public static Level GetBaseLevel(this Opening open)
        {
            Level returnValue = null;
            var id = open.GetParameterElementId(BuiltInParameter.WALL_BASE_CONSTRAINT);
            if (id != ElementId.InvalidElementId)
            {
                returnValue = open.Document.GetElement(id) as Level;
            }
            return returnValue;
        }

        /// <summary>
        /// A null level is ignored silently, while the ElementId overload writes whatever id it is
        /// given.
        /// </summary>
        public static void SetBaseLevel(this Opening open, Level level)
        {
            if (level != null)
            {
                open.SetBaseLevel(level.Id);
            }
        }

        public static void SetBaseLevel(this Opening open,ElementId levelId)
        {
            open.SetParameter(BuiltInParameter.WALL_BASE_CONSTRAINT, levelId);
        }

        /// <summary>
        /// The top level is read from WALL_HEIGHT_TYPE; the result is null when the id is invalid
        /// or not a Level.
        /// </summary>
        public static Level GetTopLevel(this Opening open)
        {
            Level returnValue = null;
            var id = open.GetParameterElementId(BuiltInParameter.WALL_HEIGHT_TYPE);
            if (id != ElementId.InvalidElementId)
            {
                returnValue = open.Document.GetElement(id) as Level;
            }
            return returnValue;
        }

        public static void SetTopLevel(this Opening open, Level level)
        {
            if (level != null)
            {
                open.SetTopLevel(level.Id);
            }
        }

        public static void SetTopLevel(this Opening open, ElementId levelId)
        {
            open.SetParameter(BuiltInParameter.WALL_HEIGHT_TYPE, levelId);
        }

        /// <summary>
        /// Offsets and height pass straight through the built-in parameter helpers with no
        /// conversion here.
        /// </summary>
        public static double GetBaseOffset(this Opening open)
        {
            return open.GetParameterDouble(BuiltInParameter.WALL_BASE_OFFSET);
        }

        public static void SetBaseOffset(this Opening open, double dVlaue)
        {
            open.SetParameter(BuiltInParameter.WALL_BASE_OFFSET, dVlaue);
        }

        public static double GetTopOffset(this Opening open)
        {
            return open.GetParameterDouble(BuiltInParameter.WALL_TOP_OFFSET);
        }

        public static void SetTopOffset(this Opening open, double dVlaue)
        {
            open.SetParameter(BuiltInParameter.WALL_TOP_OFFSET, dVlaue);
        }

        public static double GetHeight(this Opening open)
        {
            return open.GetParameterDouble(BuiltInParameter.WALL_USER_HEIGHT_PARAM);
        }

        public static void SetHeight(this Opening open, double dVlaue)
        {
            open.SetParameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM, dVlaue);
        }

        #region 二维矩形洞口

        /// <summary>
        /// Height is the absolute Z difference of the two corners; for example, Z 2 and 9 give 7.
        /// Openings that are not rectangular or not hosted by a wall give 0.
        /// </summary>
        public static double GetWallOpeningHeight(this Opening open)
        {
            double height = 0;
           
            if(!open.IsRectBoundary)
            {
                return 0;
            }

            if (!(open.Host is Wall))
            {
                return 0;
            }
            height = open.BoundaryRect[0].Z - open.BoundaryRect[1].Z;
            height = System.Math.Abs(height);
            return height;
        }

        /// <summary>
        /// Width is the FindDistance2 value between the two corners, made non-negative; the guards
        /// match GetWallOpeningHeight and give 0.
        /// </summary>
        public static double GetWallOpeningWidth(this Opening open)
        {
            double width = 0;
            
            if (!open.IsRectBoundary)
            {
                return 0;
            }
            
            if (!(open.Host is Wall))
            {
                return 0;
            }
            var pt1 = open.BoundaryRect[0];
            var pt2 = open.BoundaryRect[1];

            width = pt1.FindDistance2(pt2) ;
            width = System.Math.Abs(width);
            return width;
        }

        /// <summary>
        /// 矩形洞口放置中点
        /// </summary>
        public static XYZ GetWallOpeningLocation(this Opening open)
        {
            // Returns null rather than a point for non-rectangular or non-wall openings, so
            // callers must check.
            if (!open.IsRectBoundary)
            {
                return null;
            }
            if (!(open.Host is Wall))
            {
                return null;
            }

            var pts = open.BoundaryRect.ToList();
            // After sorting with XyzComparer(false), pt3 takes pt2's X and Y at pt1's Z; for
            // example, pt1 (0,0,2) and pt2 (4,0,9) give pt3 (4,0,2), which is passed with pt1 to
            // MiddlePoint.
            pts.Sort(new XyzComparer(false));

            var pt1 = pts[0];
            var pt2 = pts[1];

            var pt3 = new XYZ(pt2.X, pt2.Y,pt1.Z);

            return pt1.MiddlePoint(pt3);
        }
        #endregion
    }
}
