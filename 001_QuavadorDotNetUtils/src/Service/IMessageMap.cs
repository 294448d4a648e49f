/*
 * Maps a message code to a string through one Map method.
 */
namespace QUAVADOR.DotNetUtils.Service
{
    public interface IMessageMap
    {
        string Map(string messageCode);
    }
}
