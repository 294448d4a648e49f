/*
 * Waiting-view contract with Start, Close, and an Update that takes an untyped argument.
 */
namespace QUAVADOR.DotNetUtils
{
    public interface IWaitingView
    {
        void Start();

        void Close();

        void Update(object args);
    }
}
