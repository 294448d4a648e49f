/*
 * Forwards two view events to a beam handler in a separately shipped rebar assembly. It loads that
 * assembly from the DLL folder under the application's run path and creates the handler on first
 * use. The assembly and the handler are cached in static fields shared by OnOpen and
 * OnViewActivated, so whichever runs first does the loading and later calls reuse the same
 * instance. A missing file makes the call return quietly and check again next time, and any other
 * failure is swallowed.
 */
using QUAVADOR.DotNetUtils;
using System.IO;
using System.Reflection;

namespace QUAVADOR.RevitUtils.Commands
{
    public static class RegisterViewActivated
    {
        private static Assembly _assembly;

        private static IViewActivated _iViewActivated;

        public static void OnOpen()
        {
            try
            {
                if (_assembly == null)
                {
                    //拼接钢筋产生的程序集路径
                    var dllPath = AppBaseInfo.AppRunPath + @"\DLL\ZENTANOR.StructRebarDesign.dll";
                    if (!File.Exists(dllPath))
                        return;
                    _assembly = Assembly.LoadFrom(dllPath);
                }

                //判断有无实例化
                if (_iViewActivated == null && _assembly != null)
                {
                    // CreateInstance yields null when the type is absent, which leaves the field
                    // null so creation is tried again on the next call. A type that does not
                    // implement IViewActivated throws on the cast, and the catch ignores it.
                    _iViewActivated =
                        (IViewActivated)_assembly.CreateInstance("ZENTANOR.StructRebarDesign.Beam.BeamViewActivated");
                }

                if (_iViewActivated != null)
                    _iViewActivated.Open();
            }
            catch
            {
                // ignored
            }
        }
        public static void OnViewActivated()
        {
            try
            {
                if (_assembly == null)
                {
                    //拼接钢筋产生的程序集路径
                    var dllPath = AppBaseInfo.AppRunPath + @"\DLL\ZENTANOR.StructRebarDesign.dll";
                    if (!File.Exists(dllPath))
                        return;
                    _assembly = Assembly.LoadFrom(dllPath);
                }

                //判断有无实例化
                if (_iViewActivated == null && _assembly != null)
                {
                    _iViewActivated =
                        (IViewActivated)_assembly.CreateInstance("ZENTANOR.StructRebarDesign.Beam.BeamViewActivated");
                }

                if (_iViewActivated != null)
                    _iViewActivated.ViewActivated();
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The loaded handler type must implement this exact nested interface, or the casts in both
        /// methods fail.
        /// </summary>
        public interface IViewActivated
        {
            /// <summary>
            /// 打开
            /// </summary>
            void Open();
            /// <summary>
            /// 视图打开时
            /// </summary>
            void ViewActivated();
        }
    }
}
