/*
 * Keeps one process-wide object slot, FormData, which Dispose resets to null.
 */
namespace QUAVADOR.RevitUtils
{
    public static class GlobalStaticData
    {
        public static void Dispose()
        {
            if (FormData != null)
            {
                FormData = null;
            }
        }

        public static object FormData = null;
    }
}
