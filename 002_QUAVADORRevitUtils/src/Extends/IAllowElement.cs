/*
 * Predicate contract that decides whether a given Revit element is accepted.
 */
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    public interface IAllowElement
    {
        bool IsAllow(Element element);
    }
}
