/*
 * Contract whose Handle method has the signature of a handler for a DocumentSavedEventArgs event.
 */
using Autodesk.Revit.DB.Events;
using System;

namespace QUAVADOR.RevitUtils.ExtendInterface
{
   public interface IDocumentSaved
    {
        void Handle(Object sender, DocumentSavedEventArgs e);
    }
}
