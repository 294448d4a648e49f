/*
 * Holds geometry and display helpers for Revit. SetColor gives one element a solid fill colour and
 * transparency in a view. CreateSphereAtPoint builds a sphere solid by spinning a half-circle
 * profile around a vertical axis.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using View = Autodesk.Revit.DB.View;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// Class SolidUtil.
    /// </summary>
    public static class SolidUtil
    {
        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="elem">The element.</param>
        /// <param name="color">The color.</param>
        /// <param name="view">The view.</param>
        /// <param name="transparency">The transparency.</param>
        public static void SetColor(Element elem,
           Color color,
           View view = null,
           int transparency = 0)
        {
            OverrideGraphicSettings ogs
              = new OverrideGraphicSettings();

            // The same colour is set for projection and cut fill, so the element shows it both in
            // elevation and where it is cut. SetElementOverrides changes the model, so Revit needs
            // an open transaction.
            ogs.SetProjectionFillPatternVisible(true);
            ogs.SetProjectionFillColor(color);
            ogs.SetSurfaceTransparency(transparency);
            ogs.SetCutFillPatternVisible(true);
            ogs.SetCutFillColor(color);


            if (view != null)
            {
                view.SetElementOverrides(elem.Id, ogs);
            }
            else
            {
                // When no view is given, the document's active view is used.
                elem.Document.ActiveView.SetElementOverrides(elem.Id, ogs);
            }
        }

        /// <summary>
        /// 创建球体
        /// </summary>
        /// <param name="center">The center.</param>
        /// <param name="radius">The radius.</param>
        /// <returns>Solid.</returns>
        public static Solid CreateSphereAtPoint(XYZ center, double radius)
        {
            Frame frame = new Frame(center, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
            // The half-circle runs from the bottom pole up to the top pole, bulging toward +X. For
            // center (0,0,0) and radius 1, it goes from (0,0,-1) through (1,0,0) to (0,0,1).
            Arc arc = Arc.Create(center - radius * XYZ.BasisZ,
                                    center + radius * XYZ.BasisZ,
                                    center + radius * XYZ.BasisX);
            // The straight segment along the Z axis closes the half-circle into a loop that lies
            // in the frame's XZ plane, as a revolve profile must.
            Line line = Line.CreateBound(arc.EndPoint(), arc.StartPoint());

            CurveLoop loop = new CurveLoop();
            loop.Append(arc);
            loop.Append(line);

            List<CurveLoop> loops = new List<CurveLoop>(1);
            loops.Add(loop);

            // A full turn of 0 to 2π around the frame's Z axis through the center sweeps the
            // half-disc into a whole sphere.
            return GeometryCreationUtilities.CreateRevolvedGeometry(
                                            frame, loops, 0, 2 * System.Math.PI);
        }
    }

}
