// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An in-memory project document: an element store keyed by id. Host hooks: the public
    /// constructor, AddElement, RaiseDocumentChanged, PostWarning and GetWarnings.
    /// </summary>
    public class Document
    {
        private readonly SortedDictionary<int, Element> _elements = new SortedDictionary<int, Element>();
        private int _nextId = 1;
        private Autodesk.Revit.Creation.Document _create;
        private Units _units = new Units();
        private readonly List<FailureMessageAccessor> _warnings = new List<FailureMessageAccessor>();

        // The open transaction's change log.
        internal List<Action> UndoLog;
        internal List<FailureMessageAccessor> PendingFailures;
        internal readonly List<ElementId> Added = new List<ElementId>();
        internal Transaction OpenTransaction;

        /// <summary>
        /// Host hook: a new empty project document of the application, with the built-in
        /// categories and line styles. It becomes the application's active document if there is none.
        /// </summary>
        public Document(Application application, string pathName = "")
        {
            Application = application;
            PathName = pathName ?? string.Empty;
            Title = PathName.Length > 0 ? BaseName(PathName) : "Project1";
            Settings = new Settings(this);
            ParameterBindings = new BindingMap(this);
            Selection = new Autodesk.Revit.UI.Selection.Selection(this);
            if (application != null)
            {
                application.Documents.Add(this);
                if (application.ActiveDocument == null) application.ActiveDocument = this;
            }
            Settings.Categories.CreateLineStyles();
        }

        public Application Application { get; private set; }
        public string PathName { get; private set; }
        public string Title { get; private set; }
        public Settings Settings { get; private set; }
        public BindingMap ParameterBindings { get; private set; }

        public View ActiveView { get; internal set; }

        internal Autodesk.Revit.UI.Selection.Selection Selection { get; private set; }
        internal readonly List<Autodesk.Revit.UI.UIView> OpenUIViews = new List<Autodesk.Revit.UI.UIView>();

        public Autodesk.Revit.Creation.Document Create
        {
            get { return _create ?? (_create = new Autodesk.Revit.Creation.Document(this)); }
        }

        internal IEnumerable<Element> Elements { get { return _elements.Values; } }

        internal ElementId NewId() { return new ElementId(_nextId++); }

        /// <summary>Host hook: adds an element to the document and gives it its id.</summary>
        public T AddElement<T>(T element) where T : Element
        {
            if (element == null) throw new ArgumentNullException("element");
            if (element.Document != null) throw new InvalidOperationException("The element is already in a document.");
            var id = NewId();
            element.AttachTo(this, id);
            _elements.Add(id.IntegerValue, element);
            Added.Add(id);
            RecordUndo(() => { _elements.Remove(id.IntegerValue); element.Detach(); Added.Remove(id); });
            element.OnAdded();
            return element;
        }

        /// <summary>A file's name without folder or extension, for paths written with either separator.</summary>
        private static string BaseName(string path)
        {
            return Path.GetFileNameWithoutExtension(path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1));
        }

        public Element GetElement(ElementId id)
        {
            Element e;
            if (id == null || !_elements.TryGetValue(id.IntegerValue, out e)) return null;
            return e;
        }

        public Element GetElement(Reference reference)
        {
            return reference == null ? null : GetElement(reference.ElementId);
        }

        public Element GetElement(string uniqueId)
        {
            return _elements.Values.FirstOrDefault(e => e.UniqueId == uniqueId);
        }

        /// <summary>
        /// Deletes the element and the elements that depend on it (its instances if it is a type,
        /// the elements it hosts, the elements owned by it as a view). Returns every deleted id.
        /// </summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            var first = GetElement(elementId);
            if (first == null) throw new ArgumentException("The element does not exist in the document.");
            var doomed = new List<Element> { first };
            bool grew = true;
            while (grew)
            {
                grew = false;
                foreach (var e in _elements.Values)
                {
                    if (doomed.Contains(e)) continue;
                    if (doomed.Any(d => d.Id == e.GetTypeId() || d.Id == e.OwnerViewId || e.DependsOn(d)))
                    {
                        doomed.Add(e);
                        grew = true;
                    }
                }
            }
            foreach (var e in doomed)
            {
                var id = e.Id;
                var element = e;
                element.OnDeleting();
                _elements.Remove(id.IntegerValue);
                element.Detach();
                RecordUndo(() => { element.AttachTo(this, id); _elements[id.IntegerValue] = element; });
            }
            return doomed.Select(e => e.Id).ToList();
        }

        public Units GetUnits() { return _units.Copy(); }

        public void SetUnits(Units units)
        {
            var old = _units;
            RecordUndo(() => _units = old);
            _units = units.Copy();
        }

        /// <summary>
        /// Loads one type of a family file: the family is named after the file and the type after
        /// symbolName. False when the file is missing or the type is already loaded.
        /// </summary>
        public bool LoadFamilySymbol(string filename, string symbolName, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
        {
            symbol = null;
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return false;
            var familyName = BaseName(filename);
            var family = Elements.OfType<Family>().FirstOrDefault(f => f.Name == familyName);
            if (family != null)
            {
                var existing = family.Symbols.FirstOrDefault(s => s.Name == symbolName);
                if (existing != null)
                {
                    bool overwrite = false;
                    if (familyLoadOptions == null || !familyLoadOptions.OnFamilyFound(true, out overwrite)) return false;
                    symbol = existing;
                    return true;
                }
            }
            else
            {
                family = AddElement(new Family { Name = familyName });
            }
            symbol = new FamilySymbol { Name = symbolName };
            AddElement(symbol);
            family.AddSymbol(symbol);
            return true;
        }

        /// <summary>
        /// Loads a family file: the family is named after the file and has one type of that name.
        /// False when the file is missing, or the family is already loaded and the options do not reload it.
        /// </summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            family = null;
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename)) return false;
            var familyName = BaseName(filename);
            var existing = Elements.OfType<Family>().FirstOrDefault(f => f.Name == familyName);
            if (existing != null)
            {
                bool overwrite;
                if (familyLoadOptions == null || !familyLoadOptions.OnFamilyFound(true, out overwrite)) return false;
                family = existing;
                return true;
            }
            family = AddElement(new Family { Name = familyName });
            family.AddSymbol(AddElement(new FamilySymbol { Name = familyName }));
            return true;
        }

        public void Regenerate() { }

        public void AutoJoinElements() { }

        /// <summary>Saves the document (nothing is written) and raises DocumentSaved.</summary>
        public bool Save()
        {
            if (Application != null) Application.Controlled.OnDocumentSaved(this);
            return true;
        }

        /// <summary>Host hook: raises DocumentChanged for the given changes (only the added ids are read).</summary>
        public void RaiseDocumentChanged(ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            if (Application != null)
                Application.Controlled.OnDocumentChanged(new DocumentChangedEventArgs(this, added));
        }

        /// <summary>Host hook: posts a warning in the open transaction; commit hands it to the failure preprocessor.</summary>
        public void PostWarning(FailureDefinitionId id, string description)
        {
            var message = new FailureMessageAccessor(id, description);
            if (PendingFailures != null) PendingFailures.Add(message);
            else _warnings.Add(message);
        }

        /// <summary>Host hook: the warnings left in the document after commits.</summary>
        public IList<FailureMessageAccessor> GetWarnings() { return _warnings.ToList(); }

        internal void KeepWarnings(IEnumerable<FailureMessageAccessor> warnings) { _warnings.AddRange(warnings); }

        internal void RecordUndo(Action undo)
        {
            if (UndoLog != null && undo != null) UndoLog.Add(undo);
        }

        internal void ClearChanges()
        {
            Added.Clear();
        }
    }

    /// <summary>The settings of a document.</summary>
    public class Settings
    {
        internal Settings(Document doc) { Categories = new Categories(doc); }
        public Categories Categories { get; private set; }
    }

    /// <summary>The categories of a document: every built-in category, and subcategories added to them.</summary>
    public class Categories : IEnumerable
    {
        private readonly Document _doc;
        private readonly Dictionary<int, Category> _builtIn = new Dictionary<int, Category>();

        internal Categories(Document doc)
        {
            _doc = doc;
            foreach (BuiltInCategory bic in Enum.GetValues(typeof(BuiltInCategory)))
            {
                if (bic == BuiltInCategory.INVALID || _builtIn.ContainsKey((int)bic)) continue;
                _builtIn[(int)bic] = new Category(doc, bic, bic.ToString().Substring(4));
            }
        }

        /// <summary>The built-in line styles under Lines, with the host's category ids.</summary>
        internal void CreateLineStyles()
        {
            var lines = get_Item(BuiltInCategory.OST_Lines);
            var styles = new[]
            {
                Tuple.Create(-2000078, "Lines"), Tuple.Create(-2000042, "Thin Lines"), Tuple.Create(-2000043, "Medium Lines"),
                Tuple.Create(-2000044, "Wide Lines"), Tuple.Create(-2000284, "<Overhead>"), Tuple.Create(-2000285, "<Demolished>"),
                Tuple.Create(-2000286, "<Hidden>"), Tuple.Create(-2000287, "<Beyond>"), Tuple.Create(-2000288, "<Centerline>"),
                Tuple.Create(-2009504, "Hidden Lines"),
            };
            foreach (var s in styles)
            {
                lines.AddSubcategory(new Category(_doc, new ElementId(s.Item1), s.Item2));
            }
        }

        public Category get_Item(BuiltInCategory categoryId)
        {
            Category c;
            return _builtIn.TryGetValue((int)categoryId, out c) ? c : null;
        }

        internal Category Find(ElementId id)
        {
            foreach (var c in _builtIn.Values)
            {
                if (c.Id == id) return c;
                var sub = c.SubCategories.FirstOrDefault(s => s.Id == id);
                if (sub != null) return sub;
            }
            return null;
        }

        /// <summary>Adds a subcategory (with its graphics styles) under a category.</summary>
        public Category NewSubcategory(Category parentCategory, string name)
        {
            if (parentCategory == null) throw new ArgumentNullException("parentCategory");
            if (string.IsNullOrEmpty(name) || parentCategory.SubCategories.Any(c => c.Name == name))
                throw new ArgumentException("The name is empty or already used.");
            var sub = new Category(_doc, _doc.NewId(), name);
            parentCategory.AddSubcategory(sub);
            _doc.RecordUndo(() => parentCategory.RemoveSubcategory(sub));
            return sub;
        }

        public IEnumerator GetEnumerator() { return _builtIn.Values.GetEnumerator(); }
    }

    /// <summary>A category or subcategory.</summary>
    public class Category
    {
        private readonly Document _doc;
        private readonly List<Category> _subCategories = new List<Category>();
        private readonly Dictionary<GraphicsStyleType, GraphicsStyle> _styles = new Dictionary<GraphicsStyleType, GraphicsStyle>();
        private readonly Dictionary<GraphicsStyleType, int> _lineWeights = new Dictionary<GraphicsStyleType, int>();

        internal Category(Document doc, BuiltInCategory bic, string name) : this(doc, new ElementId(bic), name) { }

        internal Category(Document doc, ElementId id, string name)
        {
            _doc = doc;
            Id = id;
            Name = name;
            LineColor = new Color(0, 0, 0);
        }

        public ElementId Id { get; private set; }
        public string Name { get; private set; }
        public Color LineColor { get; set; }
        internal IList<Category> SubCategories { get { return _subCategories; } }

        internal void AddSubcategory(Category sub)
        {
            _subCategories.Add(sub);
            if (_doc != null)
            {
                sub.GetGraphicsStyle(GraphicsStyleType.Projection);
                sub.GetGraphicsStyle(GraphicsStyleType.Cut);
            }
        }

        internal void RemoveSubcategory(Category sub)
        {
            _subCategories.Remove(sub);
            foreach (var style in sub._styles.Values)
                if (style.Document != null) _doc.Delete(style.Id);
        }

        /// <summary>The category's graphics style element of the given kind.</summary>
        public GraphicsStyle GetGraphicsStyle(GraphicsStyleType graphicsStyleType)
        {
            GraphicsStyle style;
            if (!_styles.TryGetValue(graphicsStyleType, out style) || style.Document == null)
            {
                if (_doc == null) return null;
                var saved = _doc.UndoLog;
                _doc.UndoLog = null;
                style = _doc.AddElement(new GraphicsStyle(this));
                _doc.UndoLog = saved;
                _styles[graphicsStyleType] = style;
            }
            return style;
        }

        public void SetLineWeight(int lineWeight, GraphicsStyleType graphicsStyleType)
        {
            if (lineWeight < 1 || lineWeight > 16) throw new ArgumentOutOfRangeException("lineWeight");
            _lineWeights[graphicsStyleType] = lineWeight;
        }

        public void set_Visible(View view, bool visible)
        {
            if (view == null) return;
            if (visible) view.HiddenCategories.Remove(Id);
            else if (!view.HiddenCategories.Contains(Id)) view.HiddenCategories.Add(Id);
        }
    }

    /// <summary>A set of categories.</summary>
    public class CategorySet : IEnumerable
    {
        private readonly List<Category> _items = new List<Category>();
        internal CategorySet() { }

        public bool Contains(Category category) { return category != null && _items.Any(c => c.Id == category.Id); }

        public bool Insert(Category category)
        {
            if (category == null || Contains(category)) return false;
            _items.Add(category);
            return true;
        }

        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>A document's unit settings.</summary>
    public class Units
    {
        private readonly Dictionary<UnitType, FormatOptions> _options = new Dictionary<UnitType, FormatOptions>();

        internal Units() { }

        internal Units Copy()
        {
            var u = new Units();
            foreach (var pair in _options) u._options[pair.Key] = new FormatOptions(pair.Value.DisplayUnits);
            return u;
        }

        public FormatOptions GetFormatOptions(UnitType unitType)
        {
            FormatOptions f;
            return _options.TryGetValue(unitType, out f) ? new FormatOptions(f.DisplayUnits) : new FormatOptions(UnitUtils.DefaultDisplayUnits(unitType));
        }

        public void SetFormatOptions(UnitType unitType, FormatOptions options)
        {
            _options[unitType] = new FormatOptions(options.DisplayUnits);
        }
    }

    /// <summary>How values of one unit type are shown.</summary>
    public class FormatOptions
    {
        public FormatOptions(DisplayUnitType displayUnits) { DisplayUnits = displayUnits; }
        public DisplayUnitType DisplayUnits { get; set; }
    }

    /// <summary>Converts between the internal units (feet, square feet, radians) and display units.</summary>
    public static class UnitUtils
    {
        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value * Factor(displayUnit);
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value / Factor(displayUnit);
        }

        private static double Factor(DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_METERS: return 0.3048;
                case DisplayUnitType.DUT_CENTIMETERS: return 30.48;
                case DisplayUnitType.DUT_MILLIMETERS: return 304.8;
                case DisplayUnitType.DUT_SQUARE_METERS: return 0.09290304;
                case DisplayUnitType.DUT_DECIMAL_DEGREES: return 180.0 / Math.PI;
                case DisplayUnitType.DUT_DECIMAL_FEET:
                case DisplayUnitType.DUT_GENERAL: return 1.0;
                default: throw new ArgumentException("The display unit cannot be converted.");
            }
        }

        internal static UnitType UnitTypeOf(ParameterType parameterType)
        {
            switch (parameterType)
            {
                case ParameterType.Length: return UnitType.UT_Length;
                case ParameterType.Area: return UnitType.UT_Area;
                case ParameterType.Angle: return UnitType.UT_Angle;
                case ParameterType.Number: return UnitType.UT_Number;
                default: return UnitType.UT_Undefined;
            }
        }

        /// <summary>A new document shows lengths in millimetres and areas in square metres.</summary>
        internal static DisplayUnitType DefaultDisplayUnits(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.UT_Length: return DisplayUnitType.DUT_MILLIMETERS;
                case UnitType.UT_Area: return DisplayUnitType.DUT_SQUARE_METERS;
                case UnitType.UT_Angle: return DisplayUnitType.DUT_DECIMAL_DEGREES;
                default: return DisplayUnitType.DUT_GENERAL;
            }
        }
    }
}
