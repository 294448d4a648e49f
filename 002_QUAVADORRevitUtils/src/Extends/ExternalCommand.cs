/*
 * Base class for Revit external commands that shares a per-run context with derived commands.
 * Execute builds an ExternalDataWrapper from the command data and also grabs the Revit main window
 * handle. It then applies unit settings to the active document. The protected accessors all read
 * through that wrapper. Availability hides the command when no document is open unless a derived
 * class opts in.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using QUAVADOR.RevitAPI;
using QUAVADOR.RevitUtils.WinForm;
using View = Autodesk.Revit.DB.View;

namespace QUAVADOR.RevitUtils.Extends
{
    #region Classes Revit engine外部API程序调用类
    /// <summary>
    /// 外部程序命令抽象类
    /// </summary>
    public abstract class ExternalCommand : IExternalCommand, IExternalCommandAvailability
    {
        protected IntPtr ActiveHandle;
        protected Win32WindowImpl WinImpl;
        protected ExternalDataWrapper Wrapper;

        /// <summary>
        /// These accessors return null until Execute has created Wrapper, so derived commands call
        /// base.Execute before using them.
        /// </summary>
        protected ExternalCommandData CommandData
        {
            get
            {
                if (Wrapper == null) return null;
                else return Wrapper.CommandData;
            }
        }

        protected UIApplication UiApp
        {
            get
            {
                if (Wrapper == null) return null;
                else return Wrapper.UiApp;
            }
        }
        protected UIDocument UiDoc
        {
            get
            {
                if (Wrapper == null) return null;
                else return Wrapper.UiDoc;
            }
        }

        protected Autodesk.Revit.ApplicationServices.Application App
        {
            get
            {
                if (Wrapper == null) return null;
                else return Wrapper.App;
            }
        }
        protected Autodesk.Revit.DB.Document Doc
        {
            get
            {
                if (Wrapper == null) return null;
                else return Wrapper.Doc;
            }
        }
        protected Autodesk.Revit.Creation.Application AppCreater
        {
            get
            {
                if (Wrapper == null) return null;
                else return Wrapper.AppCreater;
            }
        }
        protected Autodesk.Revit.Creation.Document DocCreater
        {
            get
            {
                if (Wrapper == null) return null;
                else return Wrapper.DocCreater;
            }
        }

        private void RegisteModule()
        {
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        /// <param name="commandData"></param>
        /// <param name="message"></param>
        /// <param name="elements"></param>
        /// <returns></returns>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Constructing the wrapper also replaces ExternalDataWrapper.Current, so code reading
            // Current sees this command's context.
            Wrapper = new ExternalDataWrapper(commandData);
            ActiveHandle = RevitProcess.GetMainWindowHandle();
            // The main window handle is wrapped in Win32WindowImpl and kept for derived commands.
            WinImpl = new Win32WindowImpl(ActiveHandle);
            // Doc is null when Revit has no active UI document, and unit setup is then skipped.
            if (Doc != null)
            {
                Configuration.SetUintType(Doc);
            }
            return Result.Cancelled;
        }

        public virtual Result ExecuteWithoutCheck(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Result.Succeeded;
        }
        public bool IsShowNoDocument = false;

        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Without an active document the command is disabled, unless a derived command sets
            // IsShowNoDocument to true.
            if (applicationData.ActiveUIDocument == null && !IsShowNoDocument)
            {
                return false;
            }
            return true;
        }
    } 
    #endregion
}
