/*
 * Loads an assembly from the given path and creates the named class through its parameterless
 * constructor. When an instance comes back, it has that instance register itself with the
 * UI-controlled application.
 */
using Autodesk.Revit.UI;
using System.Reflection;
using DbTransaction = Autodesk.Revit.DB.Transaction;
using QUAVADOR.DotNetUtils;

namespace QUAVADOR.RevitUtils.Commands
{
    public class RegisterDockpaneApp
    {
        private static Assembly _assembly;

        public static bool RegisterApp(UIControlledApplication application, string strDll, string strClass)
        {
            try
            {
                _assembly = Assembly.LoadFrom(strDll);

                // CreateInstance returns null when the type name is not found. A type that does
                // not implement IRegisterDockpaneApp throws on the cast, and the catch turns that
                // into false.
                var obj = (IRegisterDockpaneApp)_assembly.CreateInstance(strClass);
                if (obj != null)
                {
                    obj.RegisterApp(application);
                }

                // True only means no exception escaped. A type name that resolved to nothing still
                // returns true.
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
