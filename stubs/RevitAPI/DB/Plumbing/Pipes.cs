// Stand-in for the host's API, written from the callers in 002.
using System;

namespace Autodesk.Revit.DB.Plumbing
{
    /// <summary>The kind of a piping system.</summary>
    public enum PipeSystemType
    {
        UndefinedSystemType = 0, DomesticHotWater = 11, DomesticColdWater = 12,
    }

    /// <summary>A pipe; its diameter is its RBS_PIPE_DIAMETER_PARAM.</summary>
    public class Pipe : MEPCurve
    {
        public Pipe() : base(Domain.DomainPiping)
        {
            Builtin(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, 0.0);
            Builtin(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM, ElementId.InvalidElementId);
            Builtin(BuiltInParameter.RBS_PIPE_MATERIAL_PARAM, ElementId.InvalidElementId, true);
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_PipeCurves; } }

        public override double Diameter
        {
            get { return get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble(); }
            set { get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).Set(value); }
        }
    }

    /// <summary>A pipe type.</summary>
    public class PipeType : MEPCurveType
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_PipeCurves; } }
    }

    /// <summary>A piping system; its kind follows its system type's classification.</summary>
    public class PipingSystem : MEPSystem
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_PipingSystem; } }

        public PipeSystemType SystemType
        {
            get
            {
                var type = Document != null ? Document.GetElement(GetTypeId()) as MEPSystemType : null;
                PipeSystemType result;
                return type != null && Enum.TryParse(type.SystemClassification.ToString(), out result) ? result : PipeSystemType.UndefinedSystemType;
            }
        }
    }

    /// <summary>A type of piping systems.</summary>
    public class PipingSystemType : MEPSystemType
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_PipingSystem; } }
    }
}
