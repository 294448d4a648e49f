// Stand-in for the host's API, written from the callers in 002.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameterGroup { INVALID = -1, PG_GEOMETRY = -5000107, PG_IFC = -5000200 }

    /// <summary>How a parameter stores its value.</summary>
    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }

    /// <summary>What a parameter's value means (this API generation's parameter kinds).</summary>
    public enum ParameterType { Invalid = 0, Text = 1, Integer = 2, Number = 3, Length = 4, Area = 5, Volume = 6, Angle = 7, Material = 9, YesNo = 10 }

    public enum UnitType { UT_Undefined = -2, UT_Length = 0, UT_Area = 1, UT_Angle = 3, UT_Number = 4 }

    public enum DisplayUnitType { DUT_METERS = 0, DUT_CENTIMETERS = 1, DUT_MILLIMETERS = 2, DUT_DECIMAL_FEET = 3, DUT_SQUARE_METERS = 12, DUT_DECIMAL_DEGREES = 15, DUT_GENERAL = 16 }

    public enum GraphicsStyleType { Projection = 0, Cut = 1 }

    public enum DimensionStyleType { Linear = 0 }

    public enum DisplayStyle { Wireframe = 1, RealisticWithEdges = 8 }

    public enum ViewFamily
    {
        Invalid = 0, ThreeDimensional = 102, Schedule = 106, Sheet = 108, FloorPlan = 111, CeilingPlan = 112,
        Elevation = 114, Section = 115, Drafting = 118, StructuralPlan = 119
    }

    public enum ViewType
    {
        Undefined = 0, FloorPlan = 1, EngineeringPlan = 115, AreaPlan = 116, CeilingPlan = 2, Elevation = 3, Section = 117,
        Detail = 118, ThreeD = 4, Schedule = 5, DraftingView = 10, DrawingSheet = 6, Legend = 11, Report = 8,
        ProjectBrowser = 7, SystemBrowser = 12, CostReport = 119, LoadsReport = 120, PresureLossReport = 121,
        ColumnSchedule = 122, PanelSchedule = 123, Walkthrough = 124, Rendering = 125, Internal = 214
    }

    public enum PlanViewDirection { Down = 0, Up = 1 }

    public enum PlanViewPlane { TopClipPlane = 0, CutPlane = 1, BottomClipPlane = 2, UnderlayBottom = 3, ViewDepthPlane = 4 }

    public enum SectionType { Header = 0 }

    public enum WallKind { Curtain = 1 }

    public enum ConnectorType { End = 1, Curve = 2, Physical = 19, Reference = 128, Logical = 256 }

    public enum Domain { DomainHvac = 1, DomainPiping = 3, DomainCableTrayConduit = 4 }

    public enum MEPSystemClassification { UndefinedSystemClassification = 0, SupplyAir = 1, DomesticHotWater = 11, DomesticColdWater = 12 }

    public enum RoutingPreferenceRuleGroupType { }

    public enum TransactionStatus { Uninitialized = 0, Started = 1, RolledBack = 2, Committed = 3 }

    /// <summary>Continue is 0: the code returns new FailureProcessingResult() to go on.</summary>
    public enum FailureProcessingResult { Continue = 0, ProceedWithRollBack = 3 }
}
