/*
 * Wall and wall-type extensions that read and write a wall's base and top constraints through
 * built-in parameters, using the GetParameterDouble, GetParameterElementId and SetParameter
 * helpers. Level getters resolve the constraint ids into Level elements, and the static heights
 * add a level's elevation to the matching offset. SetMaterial edits the type's compound structure
 * and writes it back.
 */
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class WallExtend
    {
        public static Level GetBaseLevel(this Wall wall)
        {
            var levId = wall.GetBaseLevelId();
            // Returns null when the wall has no base level id.
            if (levId != ElementId.InvalidElementId && levId != null)
            {
                return wall.Document.GetElement(wall.GetBaseLevelId()) as Level;
            }
            return null;
        }
        public static double GetArea(this Wall wall)
        {
            // Reads the computed area parameter and converts it with FromApi to square meters.
            return wall.GetParameterDouble(BuiltInParameter.HOST_AREA_COMPUTED).FromApi(DisplayUnitType.DUT_SQUARE_METERS);
        }
        public static ElementId GetBaseLevelId(this Wall wall)
        {
            return wall.GetParameterElementId(BuiltInParameter.WALL_BASE_CONSTRAINT);
        }
        public static Level GetTopLevel(this Wall wall)
        {
            var levId = wall.GetTopLevelId();
            if (levId != ElementId.InvalidElementId && levId != null)
            {
                return wall.Document.GetElement(wall.GetTopLevelId()) as Level;
            }
            return null;
        }
        public static ElementId GetTopLevelId(this Wall wall)
        {
            // The top constraint level is held in the WALL_HEIGHT_TYPE parameter.
            return wall.GetParameterElementId(BuiltInParameter.WALL_HEIGHT_TYPE);
        }
        public static double GetBaseOffSet(this Wall wall)
        {
            return wall.GetParameterDouble(BuiltInParameter.WALL_BASE_OFFSET);
        }
        public static double GetBaseStaticHeight(this Wall wall)
        {
            // Absolute base height: e.g. a level at elevation 10.0 with offset 1.5 gives 11.5. The
            // wall must have a base level, or GetBaseLevel returns null and reading Elevation
            // throws.
            return wall.GetBaseLevel().Elevation + wall.GetBaseOffSet();
        }
        public static double GetTopStaticHeight(this Wall wall)
        {
            // Same sum for the top; a wall without a top constraint level gets null here and
            // throws when Elevation is read.
            return wall.GetTopLevel().Elevation + wall.GetTopOffSet();
        }
        public static double GetTopOffSet(this Wall wall)
        {
            return wall.GetParameterDouble(BuiltInParameter.WALL_TOP_OFFSET);
        }
        public static void SetBaseOffSet(this Wall wall, double offSet)
        {
            wall.SetParameter(BuiltInParameter.WALL_BASE_OFFSET, offSet);
        }
        public static void SetTopOffSet(this Wall wall, double offset)
        {
            wall.SetParameter(BuiltInParameter.WALL_TOP_OFFSET, offset);
        }

        /// <summary>
        /// Sets the material of the last core layer only. The structure returned is edited and must
        /// be passed back through SetCompoundStructure for the change to reach the type, which
        /// needs an open transaction.
        /// </summary>
        public static void SetMaterial(this WallType wallTyp, ElementId materialId)
        {
            CompoundStructure s = wallTyp.GetCompoundStructure();

            int index = s.GetLastCoreLayerIndex();
            s.SetMaterialId(index, materialId);

            wallTyp.SetCompoundStructure(s);
        }
    }
}
