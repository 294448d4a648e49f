/*
 * Loads an updater assembly by path and creates the named class by passing the application's
 * active add-in id to its constructor, then calls register or unregister on it. Both methods
 * repeat the same load-and-create steps. Each returns false only when an exception is thrown.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using System.Reflection;

namespace QUAVADOR.RevitUtils.Commands
{
    public class RegisterUpdaterTrigger
    {
        /// <summary>
        /// Shared by both methods and replaced on each call.
        /// </summary>
        private static Assembly _assembly;

        public static bool RegisterUpdater(UIControlledApplication application, string strDll, string strClass)
        {
            try
            {
                _assembly = Assembly.LoadFrom(strDll);
                // The single constructor argument. The target class needs a constructor that
                // accepts this add-in id, otherwise CreateInstance throws and the method returns
                // false.
                var param = new object[]
                {
                    application.ActiveAddInId
                };
                // The second argument, true, makes the class name match regardless of letter case.
                var obj = (IRegisterUpdaterTrigger)_assembly.CreateInstance(strClass,
                    true,
                    BindingFlags.CreateInstance,
                    null,
                    param,
                    null,
                    null);

                if (obj != null)
                {
                    obj.RegisterUpdater(application);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool UnRegisterUpdater(UIControlledApplication application, string strDll, string strClass)
        {
            try
            {
                _assembly = Assembly.LoadFrom(strDll);
                var param = new object[]
                {
                    application.ActiveAddInId
                };
                // A new instance is built here, so state held by the instance that registered is
                // not reachable from this one.
                var obj = (IRegisterUpdaterTrigger)_assembly.CreateInstance(strClass,
                    true,
                    BindingFlags.CreateInstance,
                    null,
                    param,
                    null,
                    null);

                if (obj != null)
                {
                    obj.UnRegisterUpdater(application);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
