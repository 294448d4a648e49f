/*
 * Contract for a class created by reflection that RegisterStructRebarCountApp calls with the
 * current document.
 */
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Commands
{
    public interface IRegisterStructRebarCountApp
    {
        void StructRebarCount(Document doc);
    }
}
