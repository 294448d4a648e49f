/*
 * Four HTTP request methods; GET is the default value, zero.
 */
namespace QUAVADOR.DotNetUtils.Http
{
    /// <summary>
    /// HTTP请求方式
    /// </summary>
    public enum HttpVerb
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
