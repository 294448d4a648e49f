/*
 * Callback signature that receives its values packed into one object array.
 */
namespace QUAVADOR.DotNetUtils
{
    public delegate void TimeoutCallbackHandler(object[] values);
}
