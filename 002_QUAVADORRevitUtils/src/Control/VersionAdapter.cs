/*
 * Chooses a window class name string according to the Revit API version reported by the shared
 * base library.
 */
namespace QUAVADOR.RevitUtils.Control
{
    public static class VersionAdapter
    {
        public static string JigStrWindowClass
        {
            get
            {
                // 2016 maps to one name, 2017 and 2018 share a second, and every other version,
                // older or newer, falls through to the third.
                if (QUAVADOR.RevitAPI.RevitApiRevitBaseDll.RevitApiVersion == RevitUtility.RevitVersionExt.V2016)
                {
                    return "AfxFrameOrView100u";
                }
                else if (QUAVADOR.RevitAPI.RevitApiRevitBaseDll.RevitApiVersion == RevitUtility.RevitVersionExt.V2017 ||
                    QUAVADOR.RevitAPI.RevitApiRevitBaseDll.RevitApiVersion == RevitUtility.RevitVersionExt.V2018)
                {
                    return "AfxFrameOrView110u";
                }
                else
                {
                    return "AfxFrameOrView140u";
                }
            }
        }
    }
}
