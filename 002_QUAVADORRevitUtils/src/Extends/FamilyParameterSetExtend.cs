using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitAPI;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// Name lookups for family parameter and type sets; both compare trimmed names and return null
    /// when nothing matches.
    /// </summary>
    public static class FamilyParameterSetExtend
    {
        public static FamilyParameter GetByName(this FamilyParameterSet ps, string strName)
        {
            foreach (FamilyParameter parameter in ps)
            {
                // Parameters without a definition or name are skipped; strName must not be null
                // because it is trimmed on every pass.
                if (parameter.Definition != null && parameter.Definition.Name != null &&
                    parameter.Definition.Name.Trim() == strName.Trim()) return parameter;
            }
            return null;
        }

        /// <summary>
        /// Returns the first type whose trimmed name equals the trimmed argument, so "A " matches
        /// "A".
        /// </summary>
        public static FamilyType GetByName(this FamilyTypeSet types, string strName)
        {
            foreach (FamilyType type in types)
            {
                if (type.Name != null && type.Name.Trim() == strName.Trim()) return type;
            }
            return null;
        }
    }
}
