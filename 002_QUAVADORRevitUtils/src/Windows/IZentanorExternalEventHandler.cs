/*
 * Contract for a handler that receives a key object, the UIApplication and event args, and reports
 * its name through GetName.
 */
using Autodesk.Revit.UI;
using System;

namespace QUAVADOR.RevitUtils.Windows
{
    public interface IZentanorExternalEventHandler
    {
        void Execute(object key, UIApplication app, EventArgs e);

        string GetName();
    }
}
