/*
 * Contract that a class in a separately loaded assembly implements so that RegisterDockpaneApp can
 * hand it the UI-controlled application.
 */
using Autodesk.Revit.UI;

namespace QUAVADOR.RevitUtils.Commands
{
    public interface IRegisterDockpaneApp
    {
        bool RegisterApp(UIControlledApplication application);
    }
}
