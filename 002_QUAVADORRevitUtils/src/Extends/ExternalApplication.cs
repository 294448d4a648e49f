/*
 * Revit startup class that publishes its instance through Default and relays Revit's idling and
 * document-changed notifications as its own events. On startup it hooks Revit events, then raises
 * the static starting event. On shutdown it unhooks them, raises the static shutdown event, then
 * disposes the global static data. The idling handler also makes sure an ExternalDataWrapper is
 * Current, which is the state ExternalCommand and other code read.
 */
using System;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using QUAVADOR.DotNetUtils.Extend;
using IExternalApplication = Autodesk.Revit.UI.IExternalApplication;


namespace QUAVADOR.RevitUtils.Extends
{
    #region Classes Revit engine自启动类
    /// <summary>
    /// Starting and shutdown events are static; ZentanorDocChanged and ZentanorIdling belong to the
    /// instance, so subscribers reach them through Default.
    /// </summary>
    public class ExternalApplication : IExternalApplication
    {
        private DateTime? _lastCheckTime = null;
        #region IExternalApplication 成员

        private static ExternalApplication _default;

        public static event EventHandler<ApplicationStartEventArgs> ZentanorAppStarting;
        public static event EventHandler<ApplicationStartEventArgs> ZentanorAppShutdowning;

        public static ExternalApplication Default
        {
            get { return _default; }
            private set { _default = value; }
        }
        /// <summary>
        /// Default is set before subscribing, binding the saved/updater/changed handlers and raising
        /// ZentanorAppStarting, so handlers can already reach it.
        /// </summary>
        public virtual Result OnStartup(UIControlledApplication application)
        {
            Default = this;
            application.Idling += application_Idling;
            application.ControlledApplication.DocumentChanged += ControlledApplication_DocumentChanged;
            RevitEventsBingding.AddEvents(application);
            if (ZentanorAppStarting != null)
            {
                ZentanorAppStarting(this, new ApplicationStartEventArgs(application));
            }
            return Result.Succeeded;
        }
        public event EventHandler<DocumentChangedEventArgs> ZentanorDocChanged;
        /// <summary>
        /// Forwards Revit's DocumentChanged with the original sender and arguments.
        /// </summary>
        private void ControlledApplication_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            if (ZentanorDocChanged != null)
            {
                ZentanorDocChanged(sender, e);
            }
        }
        public event EventHandler<IdlingEventArgs> ZentanorIdling;
        private void application_Idling(object sender, IdlingEventArgs e)
        {
            // The wrapper constructor makes itself Current, so the unassigned new is enough; after
            // the first idle a wrapper exists even if no command has run.
            if (ExternalDataWrapper.Current == null)
            {
                new ExternalDataWrapper((UIApplication)sender);
            }
            if (ZentanorIdling != null)
            {
                ZentanorIdling(sender, e);
            }
        }
        /// <summary>
        /// Only Idling and the saved/updater handlers are unbound here; DocumentChanged stays attached.
        /// Shutdown handlers run before the shared static data is disposed.
        /// </summary>
        public virtual Result OnShutdown(UIControlledApplication application)
        {
            application.Idling -= application_Idling;
            RevitEventsBingding.RemoveEvents(application);
            if (ZentanorAppShutdowning != null)
            {
                ZentanorAppShutdowning(this, new ApplicationStartEventArgs(application));
            }
            GlobalStaticData.Dispose();
            return Result.Succeeded;
        }

        #endregion
    }
    /// <summary>
    /// Carries the UIControlledApplication; the shutdown event reuses this type too.
    /// </summary>
    public class ApplicationStartEventArgs : EventArgs
    {
        public ApplicationStartEventArgs(UIControlledApplication data)
        {
            Data = data;
        }

        public UIControlledApplication Data
        {
            get;
            private set;
        }
    } 
    #endregion
}
