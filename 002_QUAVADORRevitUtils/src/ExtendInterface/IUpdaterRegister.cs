/*
 * Contract for an object that registers and later unregisters itself, with no arguments in either
 * step.
 */
namespace QUAVADOR.RevitUtils.ExtendInterface
{
   public interface IUpdaterRegister
    {
        void Register();
        void UnRegist();
    }
}
