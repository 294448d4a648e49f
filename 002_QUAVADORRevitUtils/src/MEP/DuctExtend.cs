/*
 * Extension methods for Revit ducts that read a duct's cross-section orientation from the
 * connector at its start point, look up its system type, test its axis for horizontal or vertical,
 * and rotate it about its own centerline to a target orientation. GetCurveNormal supplies the
 * current orientation that SetCurveNormal rotates away from, and GetVerAngle reads it as well.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class DuctExtend
    {
        #region 

        /// <summary>
        /// Taken from the start connector's frame by negating its BasisY; if GetConnector finds no
        /// connector at the start point, the null connector makes this throw.
        /// </summary>
        public static XYZ GetCurveNormal(this Duct duct)
        {
            var line = duct.GetCurve().GetLine();
            var connector = duct.GetConnector(line.StartPoint());
            var normal = connector.CoordinateSystem.BasisY.Negate();
            return normal;
        }

        public static MechanicalSystemType GetMechanicalSystemType(this Duct duct)
        {
            return duct.GetParameterElement(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM) as MechanicalSystemType;
        }

        /// <summary>
        /// Description:获取风管所在平面与 YOZ 平面的夹角
        /// </summary>    
        public static double GetVerAngle(this Duct duct)
        {
            if (duct == null)
            {
                return 0;
            }
            var angle = Math.PI / 2;
            var start = duct.GetCurve().StartPoint();
            var end = duct.GetCurve().EndPoint();
            // When IsEqual2 reports different endpoints the result is π/2 without reading the
            // normal; only otherwise is the angle from BasisX to the normal measured.
            if (!start.IsEqual2(end))
            {
                return angle;
            }
            var normal = duct.GetCurveNormal();
            return XYZ.BasisX.GetAngle2(normal);
        }

        public static bool IsHorizontal(this Duct duct)
        {
            var start = duct.Location.GetLine().StartPoint();
            var end = duct.Location.GetLine().EndPoint();
            // Exact comparison with no tolerance: Z values of 10.0 and 10.0000001 count as not
            // horizontal.
            return start.Z.Equals(end.Z);
        }

        public static bool IsVertical(this Duct duct)
        {
            var start = duct.Location.GetLine().StartPoint();
            var end = duct.Location.GetLine().EndPoint();
            // Either exact X and Y equality with differing Z, or a direction that IsParallel finds
            // parallel to BasisZ, marks the duct vertical.
            var isFirst = start.X.Equals(end.X) && start.Y.Equals(end.Y) && !start.Z.Equals(end.Z);
            var isSecond = duct.Location.GetLine().Direction.Normalize().IsParallel(XYZ.BasisZ.Normalize());
            return isFirst || isSecond;
        }

        public static void SetCurveNormal(this Duct duct, XYZ normal)
        {
            try
            {
                var srcNormal = duct.GetCurveNormal();
                var line = duct.GetCurve().GetLine();
                // AngleOnPlaneTo gives the angle from the current normal to the target measured
                // about the duct's direction, so rotating by it about the duct's own line swings
                // the connector frame onto the target; any exception is swallowed and the caller
                // gets no signal.
                var radians = srcNormal.AngleOnPlaneTo(normal, line.Direction.Normalize());
                duct.Document.RotateElement(duct.Id, line, radians);
            }
            catch
            {
            }
        }

        public static void SetCurveNormalX(this Duct duct, XYZ normal)
        {
            try
            {
                // Same rotation as SetCurveNormal, but it aligns the connector frame's BasisX, not
                // the negated BasisY, with the target.
                var srcNormal = duct.GetConnector(duct.GetCurve().GetLine().StartPoint()).CoordinateSystem.BasisX;
                var line = duct.GetCurve().GetLine();
                var radians = srcNormal.AngleOnPlaneTo(normal, line.Direction.Normalize());
                duct.Document.RotateElement(duct.Id, line, radians);
            }
            catch
            {
            }
        }
        #endregion
    }
}
