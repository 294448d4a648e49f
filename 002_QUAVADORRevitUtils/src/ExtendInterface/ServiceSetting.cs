using System.Collections.Generic;
using Autodesk.Revit.DB.Events;

namespace QUAVADOR.RevitUtils.ExtendInterface
{
    /// <summary>
    /// Connects the IDocumentChanged handlers of the loaded add-ins to the host's DocumentChanged
    /// event of RevitEventsBingding.CurrentApp.
    /// </summary>
    public static class ServiceSetting
    {
        private static List<IDocumentChanged> DocumentChanged { get; set; }

        /// <summary>
        /// Loading again does not subscribe twice. As with the saved handlers, the handlers are
        /// found on the first change and then cached.
        /// </summary>
        public static void LoadServices()
        {
            var application = RevitEventsBingding.CurrentApp;
            if (application == null)
            {
                return;
            }
            application.ControlledApplication.DocumentChanged -= Application_DocumentChanged;
            application.ControlledApplication.DocumentChanged += Application_DocumentChanged;
        }

        private static void Application_DocumentChanged(object sender, DocumentChangedEventArgs e)
        {
            if (DocumentChanged == null)
            {
                DocumentChanged = new RevitEventsSetting().GetEventObjects<IDocumentChanged>();
            }
            foreach (var item in DocumentChanged)
            {
                item.Handle(sender, e);
            }
        }
    }
}
