using QUAVADOR.RevitUtility;

namespace QUAVADOR.RevitAPI
{
    /// <summary>
    /// Facts about the host that is running.
    /// </summary>
    public static class RevitApiRevitBaseDll
    {
        /// <summary>
        /// The host release, read from the major version of its API assembly (16 is 2016, 17 is
        /// 2017, and so on).
        /// </summary>
        public static RevitVersionExt RevitApiVersion
        {
            get
            {
                int major = typeof(Autodesk.Revit.DB.XYZ).Assembly.GetName().Version.Major;
                return (RevitVersionExt)(2000 + major);
            }
        }
    }
}
