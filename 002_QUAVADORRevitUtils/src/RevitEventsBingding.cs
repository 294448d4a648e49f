using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using QUAVADOR.RevitUtils.ExtendInterface;

namespace QUAVADOR.RevitUtils
{
    /// <summary>
    /// Class RevitEventsBingding.
    /// </summary>
    public class RevitEventsBingding
    {
        private static RevitEventsSetting EventsSetting { get; set; }

        static RevitEventsBingding()
        {
            EventsSetting = new RevitEventsSetting();
        }
        /// <summary>
        /// Adds the events.
        /// </summary>
        /// <param name="application">The application.</param>
        public static void AddEvents(UIControlledApplication application)
        {
            // CurrentApp is stored before updaters and services load, so those can read it.
            CurrentApp = application;
            application.ControlledApplication.DocumentSaved += Application_DocumentSaved;
            AddUpdater();
            QUAVADOR.RevitUtils.ExtendInterface.ServiceSetting.LoadServices();
        }

        /// <summary>
        /// Removes the events.
        /// </summary>
        /// <param name="application">The application.</param>
        public static void RemoveEvents(UIControlledApplication application)
        {
            application.ControlledApplication.DocumentSaved -= Application_DocumentSaved;
            RemoveUpdater();
            CurrentApp = application;
        }
        /// <summary>
        /// Gets the current application.
        /// </summary>
        /// <value>The current application.</value>
        public static UIControlledApplication CurrentApp
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets or sets the document saved.
        /// </summary>
        /// <value>The document saved.</value>
        private static List<IDocumentSaved> DocumentSaved { get; set; }
        /// <summary>
        /// Handles the DocumentSaved event of the Application control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DocumentSavedEventArgs"/> instance containing the event data.</param>
        private static void Application_DocumentSaved(object sender, DocumentSavedEventArgs e)
        {

            // Handlers are loaded lazily on the first save and then cached; a null result becomes
            // an empty list so the loop is safe.
            if (DocumentSaved == null)
            {
                DocumentSaved = EventsSetting.GetEventObjects<IDocumentSaved>() ??
                    new List<IDocumentSaved>();
            }
            foreach (var item in DocumentSaved)
            {
                item.Handle(sender, e);
            }
        }

        /// <summary>
        /// Gets the updater register.
        /// </summary>
        /// <value>The updater register.</value>
        private static List<IUpdaterRegister> UpdaterRegister { get; set; }

        /// <summary>
        /// Adds the updater.
        /// </summary>
        public static void AddUpdater()
        {
            if (UpdaterRegister == null)
            {
                UpdaterRegister = EventsSetting.GetEventObjects<IUpdaterRegister>() ??
                   new List<IUpdaterRegister>();
            }
            foreach (var item in UpdaterRegister)
            {
                item.Register();
            }

        }

        /// <summary>
        /// Removes the updater.
        /// </summary>
        public static void RemoveUpdater()
        {
            // The list is loaded here too, so remove still works if AddUpdater never ran.
            if (UpdaterRegister == null)
            {
                UpdaterRegister = EventsSetting.GetEventObjects<IUpdaterRegister>() ??
                   new List<IUpdaterRegister>();
            }
            foreach (var item in UpdaterRegister)
            {
                item.UnRegist();
            }
        }

    }
}
