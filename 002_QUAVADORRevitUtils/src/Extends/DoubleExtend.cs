using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// Converts values between the display unit cached in Configuration and the host's internal
    /// units (feet for lengths, square feet for areas).
    /// </summary>
    public static class DoubleExtend
    {
        /// <summary>
        /// Display units to internal units; 1000 millimetres give 1000 / 304.8 feet.
        /// </summary>
        public static double ToApi(this double value)
        {
            return UnitUtils.ConvertToInternalUnits(value, Configuration.DisplayUnitType);
        }

        /// <summary>
        /// Internal units to the cached display unit.
        /// </summary>
        public static double FromApi(this double value)
        {
            return value.FromApi(Configuration.DisplayUnitType);
        }

        /// <summary>
        /// Internal units to the given display unit, converted by the host's UnitUtils.
        /// </summary>
        public static double FromApi(this double value, DisplayUnitType displayUnit)
        {
            return UnitUtils.ConvertFromInternalUnits(value, displayUnit);
        }
    }
}
