// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A view of the model; its name is its VIEW_NAME parameter.</summary>
    public class View : Element
    {
        internal readonly List<ElementId> HiddenIds = new List<ElementId>();
        internal readonly List<ElementId> HiddenCategories = new List<ElementId>();
        private readonly Dictionary<ElementId, OverrideGraphicSettings> _categoryOverrides = new Dictionary<ElementId, OverrideGraphicSettings>();
        private readonly Dictionary<ElementId, OverrideGraphicSettings> _elementOverrides = new Dictionary<ElementId, OverrideGraphicSettings>();
        private ViewType _viewType;

        /// <summary>Host hook: a view of the given kind (the Create methods are the code's way).</summary>
        public View(ViewType viewType)
        {
            _viewType = viewType;
            Builtin(BuiltInParameter.VIEW_NAME, string.Empty);
            Builtin(BuiltInParameter.VIEW_DISCIPLINE, 1);
            Scale = 100;
            DetailLevel = ViewDetailLevel.Coarse;
            DisplayStyle = DisplayStyle.Wireframe;
            Origin = XYZ.Zero;
            ViewDirection = XYZ.BasisZ;
            ActiveWorkPlaneVisible = true;
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Views; } }

        public override string Name
        {
            get { return get_Parameter(BuiltInParameter.VIEW_NAME).AsString() ?? string.Empty; }
            set
            {
                if (string.IsNullOrEmpty(value)) throw new ArgumentException("A view name cannot be empty.");
                if (Doc != null && Doc.Elements.OfType<View>().Any(v => v != this && v.GetType() == GetType() && v.Name == value))
                    throw new ArgumentException("The name is already in use.");
                get_Parameter(BuiltInParameter.VIEW_NAME).SetValue(value);
            }
        }

        public string ViewName { get { return Name; } }
        public ViewType ViewType { get { return _viewType; } }
        public Level GenLevel { get; internal set; }
        public bool IsTemplate { get; internal set; }
        public int Scale { get; set; }
        public ViewDetailLevel DetailLevel { get; set; }
        public DisplayStyle DisplayStyle { get; set; }
        public XYZ Origin { get; internal set; }
        public XYZ ViewDirection { get; internal set; }
        public SketchPlane SketchPlane { get; set; }
        internal bool ActiveWorkPlaneVisible { get; private set; }

        public void HideActiveWorkPlane() { ActiveWorkPlaneVisible = false; }

        public void HideElements(ICollection<ElementId> elementIds)
        {
            foreach (var id in elementIds)
            {
                var e = Doc != null ? Doc.GetElement(id) : null;
                if (e == null || !e.CanBeHidden(this)) throw new ArgumentException("An element cannot be hidden in this view.");
            }
            var old = HiddenIds.ToList();
            Modify(() => { HiddenIds.Clear(); HiddenIds.AddRange(old); });
            foreach (var id in elementIds) if (!HiddenIds.Contains(id)) HiddenIds.Add(id);
        }

        public OverrideGraphicSettings GetCategoryOverrides(ElementId categoryId)
        {
            OverrideGraphicSettings o;
            return _categoryOverrides.TryGetValue(categoryId, out o) ? new OverrideGraphicSettings(o) : new OverrideGraphicSettings();
        }

        public void SetCategoryOverrides(ElementId categoryId, OverrideGraphicSettings overrideGraphicSettings)
        {
            _categoryOverrides[categoryId] = new OverrideGraphicSettings(overrideGraphicSettings);
        }

        public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            _elementOverrides[elementId] = new OverrideGraphicSettings(overrideGraphicSettings);
        }

        /// <summary>Checks the view family type and gives a new view a free name.</summary>
        internal static ViewFamilyType FamilyType(Document document, ElementId viewFamilyTypeId, params ViewFamily[] families)
        {
            var vft = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
            if (vft == null || (families.Length > 0 && !families.Contains(vft.ViewFamily)))
                throw new ArgumentException("The id is not a view family type of a fitting kind.");
            return vft;
        }

        /// <summary>The document's view family type of a family that has one type only (sheets, schedules), made on first use.</summary>
        internal static ElementId BuiltInType(Document document, ViewFamily family)
        {
            var vft = document.Elements.OfType<ViewFamilyType>().FirstOrDefault(t => t.ViewFamily == family);
            return (vft ?? document.AddElement(new ViewFamilyType(family) { Name = family.ToString() })).Id;
        }

        internal T AddNamed<T>(Document document, ElementId typeId, string baseName) where T : View
        {
            ChangeTypeId(typeId);
            var name = baseName;
            for (int i = 1; document.Elements.OfType<View>().Any(v => v.GetType() == GetType() && v.Name == name); i++) name = baseName + " " + i;
            get_Parameter(BuiltInParameter.VIEW_NAME).SetValue(name);
            return (T)(object)document.AddElement(this);
        }
    }

    /// <summary>A plan view of a level, with its view range.</summary>
    public class ViewPlan : View
    {
        private PlanViewRange _range;

        internal ViewPlan(ViewType viewType) : base(viewType) { }

        public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
        {
            var vft = FamilyType(document, viewFamilyTypeId, ViewFamily.FloorPlan, ViewFamily.CeilingPlan, ViewFamily.StructuralPlan);
            var level = document.GetElement(levelId) as Level;
            if (level == null) throw new ArgumentException("The id is not a level.");
            var kind = vft.ViewFamily == ViewFamily.CeilingPlan ? ViewType.CeilingPlan
                : vft.ViewFamily == ViewFamily.StructuralPlan ? ViewType.EngineeringPlan : ViewType.FloorPlan;
            var plan = new ViewPlan(kind) { GenLevel = level, Origin = new XYZ(0, 0, level.Elevation) };
            if (kind == ViewType.CeilingPlan) plan.ViewDirection = -XYZ.BasisZ;
            plan._range = new PlanViewRange(levelId);
            return plan.AddNamed<ViewPlan>(document, viewFamilyTypeId, level.Name);
        }

        public PlanViewRange GetViewRange() { return _range == null ? null : _range.Copy(); }

        public void SetViewRange(PlanViewRange newViewRange)
        {
            if (newViewRange == null) throw new ArgumentNullException("newViewRange");
            var old = _range;
            Modify(() => _range = old);
            _range = newViewRange.Copy();
        }
    }

    /// <summary>The planes of a plan's view range: each a level and an offset from it.</summary>
    public class PlanViewRange
    {
        private readonly Dictionary<PlanViewPlane, ElementId> _levels = new Dictionary<PlanViewPlane, ElementId>();
        private readonly Dictionary<PlanViewPlane, double> _offsets = new Dictionary<PlanViewPlane, double>();

        internal PlanViewRange(ElementId levelId)
        {
            foreach (PlanViewPlane p in Enum.GetValues(typeof(PlanViewPlane)))
            {
                _levels[p] = levelId;
                _offsets[p] = 0;
            }
            _offsets[PlanViewPlane.TopClipPlane] = 2300 / 304.8;
            _offsets[PlanViewPlane.CutPlane] = 1200 / 304.8;
        }

        private PlanViewRange() { }

        internal PlanViewRange Copy()
        {
            var r = new PlanViewRange();
            foreach (var p in _levels) r._levels[p.Key] = p.Value;
            foreach (var p in _offsets) r._offsets[p.Key] = p.Value;
            return r;
        }

        public ElementId GetLevelId(PlanViewPlane planViewPlane) { return _levels[planViewPlane]; }
        public double GetOffset(PlanViewPlane planViewPlane) { return _offsets[planViewPlane]; }
        public void SetLevelId(PlanViewPlane planViewPlane, ElementId levelId) { _levels[planViewPlane] = levelId; }
        public void SetOffset(PlanViewPlane planViewPlane, double offset) { _offsets[planViewPlane] = offset; }
    }

    /// <summary>The camera of a 3D view.</summary>
    public class ViewOrientation3D
    {
        public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
        {
            if (Math.Abs(upDirection.Normalize().DotProduct(forwardDirection.Normalize())) > 1e-6)
                throw new ArgumentException("The up direction is not perpendicular to the forward direction.");
            EyePosition = eyePosition;
            ForwardDirection = forwardDirection;
        }

        internal XYZ EyePosition { get; private set; }
        internal XYZ ForwardDirection { get; private set; }
    }

    /// <summary>A 3D view with an orientation and a section box.</summary>
    public class View3D : View
    {
        private BoundingBoxXYZ _sectionBox;

        internal View3D() : base(ViewType.ThreeD) { }

        public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
        {
            FamilyType(document, viewFamilyTypeId, ViewFamily.ThreeDimensional);
            var view = new View3D();
            view.SetOrientation(new ViewOrientation3D(new XYZ(1, 1, 1), new XYZ(-1, -1, 2), new XYZ(-1, -1, -1)));
            return view.AddNamed<View3D>(document, viewFamilyTypeId, "3D View");
        }

        public void SetOrientation(ViewOrientation3D newViewOrientation3D)
        {
            ViewDirection = newViewOrientation3D.ForwardDirection.Negate().Normalize();
            Origin = newViewOrientation3D.EyePosition;
        }

        /// <summary>Marks the orientation as saved with the view (nothing else to do in memory).</summary>
        public void SaveOrientation() { }

        public void SetSectionBox(BoundingBoxXYZ boundingBoxXYZ)
        {
            _sectionBox = boundingBoxXYZ == null ? null : new BoundingBoxXYZ { Min = boundingBoxXYZ.Min, Max = boundingBoxXYZ.Max };
        }
    }

    /// <summary>A section, elevation or callout view.</summary>
    public class ViewSection : View
    {
        internal ViewSection(ViewType viewType) : base(viewType) { }

        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            FamilyType(document, viewFamilyTypeId, ViewFamily.Section);
            if (sectionBox == null) throw new ArgumentNullException("sectionBox");
            var view = new ViewSection(ViewType.Section) { Origin = (sectionBox.Min + sectionBox.Max) / 2, ViewDirection = -XYZ.BasisY };
            return view.AddNamed<ViewSection>(document, viewFamilyTypeId, "Section");
        }

        /// <summary>A callout of a parent view over the rectangle between two points.</summary>
        public static View CreateCallout(Document document, ElementId parentViewId, ElementId viewFamilyTypeId, XYZ point1, XYZ point2)
        {
            var parent = document.GetElement(parentViewId) as View;
            if (parent == null) throw new ArgumentException("The parent id is not a view.");
            var vft = FamilyType(document, viewFamilyTypeId);
            if (vft.ViewFamily == ViewFamily.FloorPlan || vft.ViewFamily == ViewFamily.CeilingPlan || vft.ViewFamily == ViewFamily.StructuralPlan)
            {
                var plan = new ViewPlan(ViewType.Detail) { GenLevel = parent.GenLevel, Origin = (point1 + point2) / 2 };
                return plan.AddNamed<ViewPlan>(document, viewFamilyTypeId, "Callout of " + parent.Name);
            }
            var view = new ViewSection(ViewType.Detail) { GenLevel = parent.GenLevel, Origin = (point1 + point2) / 2, ViewDirection = parent.ViewDirection };
            return view.AddNamed<ViewSection>(document, viewFamilyTypeId, "Callout of " + parent.Name);
        }
    }

    /// <summary>A drafting view.</summary>
    public class ViewDrafting : View
    {
        internal ViewDrafting() : base(ViewType.DraftingView) { }

        public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId)
        {
            FamilyType(document, viewFamilyTypeId, ViewFamily.Drafting);
            return new ViewDrafting().AddNamed<ViewDrafting>(document, viewFamilyTypeId, "Drafting View");
        }
    }

    /// <summary>A sheet with a number.</summary>
    public class ViewSheet : View
    {
        internal ViewSheet() : base(ViewType.DrawingSheet)
        {
            Builtin(BuiltInParameter.SHEET_NAME, "Unnamed");
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Sheets; } }

        /// <summary>A new sheet with the next free number; titleBlockTypeId may be invalid for none.</summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            if (titleBlockTypeId != ElementId.InvalidElementId && !(document.GetElement(titleBlockTypeId) is FamilySymbol))
                throw new ArgumentException("The id is not a title block type.");
            int n = 101;
            while (document.Elements.OfType<ViewSheet>().Any(s => s.SheetNumber == "A" + n)) n++;
            var sheet = new ViewSheet { SheetNumber = "A" + n };
            return sheet.AddNamed<ViewSheet>(document, BuiltInType(document, ViewFamily.Sheet), "A" + n + " - Unnamed");
        }

        public string SheetNumber { get; set; }
    }

    /// <summary>A view shown as a table.</summary>
    public class TableView : View
    {
        internal TableView(ViewType viewType) : base(viewType) { }

        internal readonly TableData Table = new TableData();

        public TableData GetTableData() { return Table; }
    }

    /// <summary>A schedule of the elements of a category.</summary>
    public class ViewSchedule : TableView
    {
        internal ViewSchedule(ElementId categoryId) : base(ViewType.Schedule)
        {
            Definition = new ScheduleDefinition(this, categoryId);
            Table.Schedule = this;
        }

        internal override BuiltInCategory DefaultCategory { get { return BuiltInCategory.OST_Schedules; } }

        public ScheduleDefinition Definition { get; private set; }

        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId, ElementId areaSchemeId)
        {
            if (categoryId != ElementId.InvalidElementId && document.Settings.Categories.Find(categoryId) == null)
                throw new ArgumentException("The id is not a category.");
            var schedule = new ViewSchedule(categoryId);
            var name = categoryId == ElementId.InvalidElementId ? "Multi-Category Schedule" : document.Settings.Categories.Find(categoryId).Name + " Schedule";
            return schedule.AddNamed<ViewSchedule>(document, BuiltInType(document, ViewFamily.Schedule), name);
        }
    }

    /// <summary>The fields and totals of a schedule.</summary>
    public class ScheduleDefinition
    {
        private readonly ViewSchedule _schedule;
        private readonly List<ScheduleField> _fields = new List<ScheduleField>();

        internal ScheduleDefinition(ViewSchedule schedule, ElementId categoryId)
        {
            _schedule = schedule;
            CategoryId = categoryId;
        }

        internal ElementId CategoryId { get; private set; }
        public bool ShowGrandTotal { get; set; }
        public bool ShowGrandTotalTitle { get; set; }
        public int GetFieldCount() { return _fields.Count; }

        public ScheduleField GetField(int index) { return _fields[index]; }

        /// <summary>The parameters that elements of the schedule's category carry, one field each.</summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            var doc = _schedule.Document;
            var result = new List<SchedulableField>();
            if (doc == null) return result;
            foreach (var e in doc.Elements)
            {
                if (CategoryId != ElementId.InvalidElementId && (e.Category == null || e.Category.Id != CategoryId)) continue;
                if (e is ElementType || e is View) continue;
                foreach (var p in e.AllParameters())
                    if (!result.Any(f => f.Definition.Name == p.Definition.Name)) result.Add(new SchedulableField(p.Definition, p.StorageType));
            }
            foreach (var pair in doc.ParameterBindings.Pairs())
            {
                var b = pair.Value as InstanceBinding;
                if (b == null || result.Any(f => f.Definition.Name == pair.Key.Name)) continue;
                if (CategoryId == ElementId.InvalidElementId || b.Categories.Cast<Category>().Any(c => c.Id == CategoryId))
                    result.Add(new SchedulableField(pair.Key, Element.StorageTypeOf(pair.Key.ParameterType)));
            }
            return result;
        }

        public ScheduleField AddField(SchedulableField schedulableField)
        {
            if (schedulableField == null) throw new ArgumentNullException("schedulableField");
            var field = new ScheduleField(schedulableField);
            _fields.Add(field);
            return field;
        }
    }

    /// <summary>A parameter a schedule can show.</summary>
    public class SchedulableField
    {
        internal SchedulableField(Definition definition, StorageType storageType)
        {
            Definition = definition;
            StorageType = storageType;
        }

        internal Definition Definition { get; private set; }
        internal StorageType StorageType { get; private set; }

        public string GetName(Document document) { return Definition.Name; }
    }

    /// <summary>How a schedule field shows totals.</summary>
    public enum ScheduleFieldDisplayType { Totals = 1 }

    /// <summary>A column of a schedule.</summary>
    public class ScheduleField
    {
        private readonly SchedulableField _source;

        internal ScheduleField(SchedulableField source)
        {
            _source = source;
            ColumnHeading = source.Definition.Name;
        }

        public string ColumnHeading { get; set; }
        public ScheduleFieldDisplayType DisplayType { get; set; }

        /// <summary>Numeric fields can show totals.</summary>
        public bool CanTotal() { return _source.StorageType == StorageType.Double || _source.StorageType == StorageType.Integer; }
    }

    /// <summary>The table of a table view: its sections.</summary>
    public class TableData
    {
        private readonly Dictionary<SectionType, TableSectionData> _sections = new Dictionary<SectionType, TableSectionData>();
        internal ViewSchedule Schedule;

        internal TableData() { }

        /// <summary>The width of the body: one inch per schedule field.</summary>
        public double Width
        {
            get { return Schedule != null ? Schedule.Definition.GetFieldCount() / 12.0 : 0; }
        }

        public TableSectionData GetSectionData(SectionType sectionType)
        {
            TableSectionData s;
            if (!_sections.TryGetValue(sectionType, out s)) _sections[sectionType] = s = new TableSectionData();
            return s;
        }
    }

    /// <summary>One section of a table: rows and columns of text cells.</summary>
    public class TableSectionData
    {
        private readonly List<List<string>> _rows = new List<List<string>>();
        private readonly List<double> _widths = new List<double>();

        internal TableSectionData() { }

        public int NumberOfRows { get { return _rows.Count; } }
        public int NumberOfColumns { get { return _widths.Count; } }

        public void InsertColumn(int index)
        {
            if (index < 0 || index > _widths.Count) throw new ArgumentOutOfRangeException("index");
            _widths.Insert(index, 1 / 12.0);
            foreach (var r in _rows) r.Insert(index, string.Empty);
        }

        public void InsertRow(int index)
        {
            if (index < 0 || index > _rows.Count) throw new ArgumentOutOfRangeException("index");
            _rows.Insert(index, Enumerable.Repeat(string.Empty, _widths.Count).ToList());
        }

        public void SetColumnWidth(int column, double width) { _widths[column] = width; }
        public void SetCellText(int row, int column, string text) { _rows[row][column] = text; }
        public string GetCellText(int row, int column) { return _rows[row][column]; }
    }

    /// <summary>How elements or categories are drawn in a view.</summary>
    public class OverrideGraphicSettings
    {
        public OverrideGraphicSettings() { Transparency = 0; }

        public OverrideGraphicSettings(OverrideGraphicSettings other)
        {
            ProjectionLineColor = other.ProjectionLineColor;
            CutLineColor = other.CutLineColor;
            ProjectionFillColor = other.ProjectionFillColor;
            CutFillColor = other.CutFillColor;
            IsProjectionFillPatternVisible = other.IsProjectionFillPatternVisible;
            IsCutFillPatternVisible = other.IsCutFillPatternVisible;
            Transparency = other.Transparency;
        }

        public Color ProjectionLineColor { get; private set; }
        public Color CutLineColor { get; private set; }
        public Color ProjectionFillColor { get; private set; }
        public Color CutFillColor { get; private set; }
        public bool IsProjectionFillPatternVisible { get; private set; }
        public bool IsCutFillPatternVisible { get; private set; }
        public int Transparency { get; private set; }

        public OverrideGraphicSettings SetProjectionLineColor(Color color) { ProjectionLineColor = color; return this; }
        public OverrideGraphicSettings SetCutLineColor(Color color) { CutLineColor = color; return this; }
        public OverrideGraphicSettings SetProjectionFillColor(Color color) { ProjectionFillColor = color; return this; }
        public OverrideGraphicSettings SetCutFillColor(Color color) { CutFillColor = color; return this; }
        public OverrideGraphicSettings SetProjectionFillPatternVisible(bool fillPatternVisible) { IsProjectionFillPatternVisible = fillPatternVisible; return this; }
        public OverrideGraphicSettings SetCutFillPatternVisible(bool fillPatternVisible) { IsCutFillPatternVisible = fillPatternVisible; return this; }

        public OverrideGraphicSettings SetSurfaceTransparency(int transparency)
        {
            if (transparency < 0 || transparency > 100) throw new ArgumentOutOfRangeException("transparency");
            Transparency = transparency;
            return this;
        }
    }

    /// <summary>A type of views: which family of views it makes.</summary>
    public class ViewFamilyType : ElementType
    {
        private ViewFamilyType() { }

        /// <summary>Host hook: a view family type of the given family.</summary>
        public ViewFamilyType(ViewFamily viewFamily)
        {
            ViewFamily = viewFamily;
            PlanViewDirection = viewFamily == ViewFamily.CeilingPlan ? PlanViewDirection.Up : PlanViewDirection.Down;
        }

        public ViewFamily ViewFamily { get; private set; }
        public PlanViewDirection PlanViewDirection { get; set; }

        internal override void CopyTo(ElementType copy)
        {
            base.CopyTo(copy);
            ((ViewFamilyType)copy).ViewFamily = ViewFamily;
            ((ViewFamilyType)copy).PlanViewDirection = PlanViewDirection;
        }
    }
}
