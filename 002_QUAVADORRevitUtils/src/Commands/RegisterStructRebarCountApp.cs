/*
 * Loads an assembly by path, creates the named class and runs its rebar-count routine on the given
 * document, reporting only whether an exception escaped.
 */
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Commands
{
    public class RegisterStructRebarCountApp
    {
        /// <summary>
        /// Replaced on every call, so it holds the assembly loaded most recently.
        /// </summary>
        private static System.Reflection.Assembly assembly;

        public static bool RegisterApp(Document doc, string strDll, string strClass)
        {
            try
            {
                assembly = System.Reflection.Assembly.LoadFrom(strDll);

                var obj = (IRegisterStructRebarCountApp)assembly.CreateInstance(strClass);
                if (obj != null)
                {
                    obj.StructRebarCount(doc);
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
