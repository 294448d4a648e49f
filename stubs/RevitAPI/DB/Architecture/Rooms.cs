// Stand-in for the host's API (Revit), written from the callers in 002_QUAVADORRevitUtils.
namespace Autodesk.Revit.DB.Architecture
{
    /// <summary>A room.</summary>
    public class Room : SpatialElement
    {
        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Rooms; } }
    }

    /// <summary>A room tag type.</summary>
    public class RoomTagType : FamilySymbol
    {
        public RoomTagType() { SetCategory(BuiltInCategory.OST_RoomTags); }
    }
}
