/*
 * Holds a Revit context and resolves application, document, view, selection and creation objects
 * from it on each access. It can be built from command data, a UIApplication or a bare Document.
 * Each property prefers the UIApplication and falls back to the stored document. Every constructor
 * overwrites the static Current, so the latest wrapper is the one ExternalApplication and
 * ExternalCommand code share. A static slot also keeps one ExternalEvent for all callers.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using QUAVADOR.RevitAPI;
using Autodesk.Revit.UI.Selection;

namespace QUAVADOR.RevitUtils.Extends
{
    #region Classes Helper
    public class ExternalDataWrapper
    {
        private UIApplication _uiApp;
        private ExternalCommandData _commandData;
        private Document _doc;
        public ExternalCommandData CommandData
        {
            get { return _commandData; }
        }
        private List<Level> _levels = null;
        private bool _mOwnerFormClosed = false;

        /// <summary>
        /// Keeps the command data and its UIApplication; no document is stored, so Doc follows
        /// whatever document is active when read.
        /// </summary>
        public ExternalDataWrapper(ExternalCommandData commandData)
        {
            _commandData = commandData;
            _uiApp = commandData.Application;
            _doc = null;
            _levels = null;
            MCurrent = this;
        }

        /// <summary>
        /// CommandData stays null for wrappers built this way, as ExternalApplication does on idle.
        /// </summary>
        public ExternalDataWrapper(UIApplication uiApp)
        {
            _commandData = null;
            _uiApp = uiApp;
            _doc = null;
            _levels = null;
            MCurrent = this;
        }
        /// <summary>
        /// With only a document stored, the UI properties below build new UIApplication or
        /// UIDocument objects on every access instead of reusing one.
        /// </summary>
        public ExternalDataWrapper(Document doc)
        {
            _commandData = null;
            _uiApp = null;
            _doc = doc;
            _levels = null;
            MCurrent = this;
        }
        /// <summary>
        /// Shared across all wrappers; the most recently constructed one wins.
        /// </summary>
        protected static ExternalDataWrapper MCurrent = null;

        public static ExternalDataWrapper Current
        {
            get
            {
                return MCurrent;
            }
        }
        /// <summary>
        /// One static ExternalEvent slot that any code can set or read, independent of which
        /// wrapper is Current.
        /// </summary>
        private static ExternalEvent m_RevitEvent = null;
        public static ExternalEvent RevitEvent
        {
            get
            {
                return m_RevitEvent;
            }
            set
            {
                m_RevitEvent = value;
            }
        }


        public UIApplication UiApp
        {
            get
            {
                if (_uiApp != null)
                {
                    return _uiApp;
                }
                else return new UIApplication(_doc.Application);
            }
        }
        /// <summary>
        /// Returns ActiveUIDocument as is, which is null when no document is open.
        /// </summary>
        public UIDocument UiDoc
        {
            get
            {
                if (_uiApp != null)
                {
                    return _uiApp.ActiveUIDocument;
                }
                else return new UIDocument(_doc);
            }
        }
        public Autodesk.Revit.ApplicationServices.Application App
        {
            get
            {
                if (_uiApp != null)
                {
                    return _uiApp.Application;
                }
                else return _doc.Application;
            }
        }
        public View ActiveView
        {
            get
            {
                if (_uiApp != null)
                {
                    if (_uiApp.ActiveUIDocument == null || _uiApp.ActiveUIDocument.Document == null)
                    {
                        return null;
                    }
                    else return _uiApp.ActiveUIDocument.Document.ActiveView;
                }
                else return _doc.ActiveView;
            }
        }
        /// <summary>
        /// Null when a UIApplication is held but no document is active; with only a document
        /// stored, that document is returned.
        /// </summary>
        public Document Doc
        {
            get
            {
                if (_uiApp != null)
                {
                    if (_uiApp.ActiveUIDocument == null)
                    {
                        return null;
                    }
                    else return _uiApp.ActiveUIDocument.Document;
                }
                else return _doc;
            }
        }
        public Autodesk.Revit.Creation.Application AppCreater
        {
            get
            {
                if (_uiApp != null)
                {
                    return _uiApp.Application.Create;
                }
                else return _doc.Application.Create;
            }
        }
        /// <summary>
        /// Null in the same cases as Doc, so callers check before creating elements.
        /// </summary>
        public Autodesk.Revit.Creation.Document DocCreater
        {
            get
            {
                if (_uiApp != null)
                {
                    if (_uiApp.ActiveUIDocument == null || _uiApp.ActiveUIDocument.Document == null)
                    {
                        return null;
                    }
                    else return _uiApp.ActiveUIDocument.Document.Create;
                }
                else return _doc.Create;
            }
        }
        public Selection Selection
        {
            get
            {
                if (_uiApp != null)
                {
                    if (_uiApp.ActiveUIDocument != null)
                    {
                        return _uiApp.ActiveUIDocument.Selection;
                    }
                    else return null;
                }
                else
                {
                    // Document-only wrappers get the selection of a freshly built UIDocument.
                    UIDocument uiDoc = new UIDocument(_doc);
                    return uiDoc.Selection;
                }
            }
        }
        public Autodesk.Revit.ApplicationServices.ProductType RevitType
        {
            get
            {
                if (_uiApp != null)
                {
                    return _uiApp.Application.Product;
                }
                else return _doc.Application.Product;
            }
        }
        /// <summary>
        /// A plain flag with no other logic here; the wrapper never sets it on its own.
        /// </summary>
        public bool OwnerFormClosed
        {
            get { return _mOwnerFormClosed; }
            set { _mOwnerFormClosed = value; }
        }
    } 
    #endregion
}
