// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    /// <summary>Which product of the family runs; the code tells only the structural one apart.</summary>
    public enum ProductType { Structure = 4 }

    /// <summary>
    /// The running host application. Host hooks: the public constructor, Product, Documents and
    /// ActiveDocument (the document the UI shows).
    /// </summary>
    public class Application
    {
        private Autodesk.Revit.Creation.Application _create;

        public Application()
        {
            Controlled = new ControlledApplication(this);
            SharedParametersFilename = string.Empty;
        }

        internal ControlledApplication Controlled { get; private set; }

        internal readonly List<Autodesk.Revit.UI.RevitCommandId> PostedCommands = new List<Autodesk.Revit.UI.RevitCommandId>();

        /// <summary>Host hook: which product this is.</summary>
        public ProductType Product { get; set; }

        /// <summary>Host hook: the open documents.</summary>
        public IList<Document> Documents { get; } = new List<Document>();

        /// <summary>Host hook: the document active in the UI (null when none is open).</summary>
        public Document ActiveDocument { get; set; }

        public Autodesk.Revit.Creation.Application Create
        {
            get { return _create ?? (_create = new Autodesk.Revit.Creation.Application()); }
        }

        /// <summary>The shortest curve the host accepts (the geometry's own tolerance).</summary>
        public double ShortCurveTolerance { get { return Line.ShortCurveTolerance; } }

        public string SharedParametersFilename { get; set; }

        /// <summary>Reads the shared parameter file; null when none is set, it is missing or it cannot be read.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename)) return null;
            return DefinitionFile.Read(SharedParametersFilename);
        }
    }

    /// <summary>The application as add-ins see it at start-up: the document events.</summary>
    public class ControlledApplication
    {
        private readonly Application _application;

        internal ControlledApplication(Application application) { _application = application; }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged;
        public event EventHandler<DocumentSavedEventArgs> DocumentSaved;

        internal void OnDocumentChanged(DocumentChangedEventArgs args)
        {
            var handler = DocumentChanged;
            if (handler != null) handler(_application, args);
        }

        internal void OnDocumentSaved(Document document)
        {
            var handler = DocumentSaved;
            if (handler != null) handler(_application, new DocumentSavedEventArgs(document));
        }
    }
}
