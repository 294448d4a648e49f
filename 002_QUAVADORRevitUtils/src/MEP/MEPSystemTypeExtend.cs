/*
 * Lists the mechanical and piping system types in a document, selected by their system category
 * and optionally narrowed to one system classification.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class MEPSystemTypeExtend
    {
        public static List<MechanicalSystemType> GetMechanicalSystemTypes(this Document doc, MEPSystemClassification classification = MEPSystemClassification.UndefinedSystemClassification)
        {
            var categoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_DuctSystem);
            var mechanicalSystemTypes = doc.FilterElements<MechanicalSystemType>(categoryFilter);
            // UndefinedSystemClassification, the default, means no narrowing, so types whose
            // classification really is undefined cannot be requested on their own; any other value
            // keeps only exact matches.
            if (classification == MEPSystemClassification.UndefinedSystemClassification)
            {
                return mechanicalSystemTypes;
            }
            else
            {
                return mechanicalSystemTypes.Where(t => t.SystemClassification == classification).ToList();
            }
        }

        public static List<PipingSystemType> GetPipingSystemTypes(this Document doc, MEPSystemClassification classification = MEPSystemClassification.UndefinedSystemClassification)
        {
            var categoryFilter = new ElementCategoryFilter(BuiltInCategory.OST_PipingSystem);
            // Same scheme for piping: the OST_PipingSystem category, then the same optional
            // classification filter.
            var pipingSystemTypes = doc.FilterElements<PipingSystemType>(categoryFilter);
            if (classification == MEPSystemClassification.UndefinedSystemClassification)
            {
                return pipingSystemTypes;
            }
            else
            {
                return pipingSystemTypes.Where(t => t.SystemClassification == classification).ToList();
            }
        }
    }
}
