/*
 * Contract for a class created by reflection that RegisterUpdaterTrigger builds with the add-in id
 * and then asks to register or unregister.
 */
using Autodesk.Revit.UI;

namespace QUAVADOR.RevitUtils.Commands
{
    public interface IRegisterUpdaterTrigger
    {
        bool RegisterUpdater(UIControlledApplication application);

        bool UnRegisterUpdater(UIControlledApplication application);
    }
}
