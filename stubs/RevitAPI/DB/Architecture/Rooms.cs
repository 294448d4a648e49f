// Stand-in for the host's API, written from the callers in 002.
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A room.</summary>
    public class Room : SpatialElement
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Rooms; } }
    }

    /// <summary>A room tag type.</summary>
    public class RoomTagType : FamilySymbol { }
}
