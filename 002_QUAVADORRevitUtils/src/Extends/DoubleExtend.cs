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
            return value / UnitsPerInternal(Configuration.DisplayUnitType);
        }

        /// <summary>
        /// Internal units to the cached display unit.
        /// </summary>
        public static double FromApi(this double value)
        {
            return value.FromApi(Configuration.DisplayUnitType);
        }

        /// <summary>
        /// Internal units to the given display unit; units with no factor here (feet, general
        /// numbers) keep the value.
        /// </summary>
        public static double FromApi(this double value, DisplayUnitType displayUnit)
        {
            return value * UnitsPerInternal(displayUnit);
        }

        /// <summary>
        /// How many display units make one internal unit.
        /// </summary>
        static double UnitsPerInternal(DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_MILLIMETERS:
                    return 304.8;
                case DisplayUnitType.DUT_SQUARE_METERS:
                    return 0.3048 * 0.3048;
                default:
                    return 1;
            }
        }
    }
}
