// Stand-in for the host's API, written from the callers in 002.
namespace Autodesk.Revit.DB.Mechanical
{
    /// <summary>A duct.</summary>
    public class Duct : MEPCurve
    {
        public Duct() : base(Domain.DomainHvac)
        {
            Builtin(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM, 0.0);
            Builtin(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM, ElementId.InvalidElementId);
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_DuctCurves; } }
    }

    /// <summary>A duct type.</summary>
    public class DuctType : MEPCurveType
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_DuctCurves; } }
    }

    /// <summary>A duct system.</summary>
    public class MechanicalSystem : MEPSystem
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_DuctSystem; } }
    }

    /// <summary>A type of duct systems.</summary>
    public class MechanicalSystemType : MEPSystemType
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_DuctSystem; } }
    }

    /// <summary>An MEP space.</summary>
    public class Space : SpatialElement
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_MEPSpaces; } }
    }
}
