// Stand-in for the host's API, written from the callers in 002.
namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>The common base of cable trays and conduits.</summary>
    public class CableTrayConduitBase : MEPCurve
    {
        internal CableTrayConduitBase() : base(Domain.DomainCableTrayConduit) { }
    }

    /// <summary>A conduit.</summary>
    public class Conduit : CableTrayConduitBase
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Conduit; } }
    }

    /// <summary>The common base of cable tray and conduit types.</summary>
    public class CableTrayConduitTypeBase : MEPCurveType { }

    /// <summary>A conduit type.</summary>
    public class ConduitType : CableTrayConduitTypeBase
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Conduit; } }
    }
}
