using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using QUAVADOR.RevitUtils;
using QUAVADOR.RevitUtils.Extends;
using ZENTANOR.RevitBaseDll.Extends;
using Xunit;

namespace QUAVADOR.Tests
{
    /// <summary>A small project filled through the stand-in (lengths in millimetres).</summary>
    sealed class RevitModel
    {
        public readonly Document Doc;
        public readonly Level L1, L2, L3;
        public readonly WallType WallType;
        public readonly Wall Wall;
        public readonly Floor Floor;
        public readonly FamilyInstance StColumn, AcColumn, Beam, Brace, Footing, Door, Window, Hole;
        public readonly Grid Grid;
        /// <summary>The elements by a short name, in a fixed order.</summary>
        public readonly List<KeyValuePair<string, Element>> Named = new List<KeyValuePair<string, Element>>();

        public static double Mm(double mm) => mm / 304.8;
        public static XYZ P(double x, double y, double z = 0) => new XYZ(Mm(x), Mm(y), Mm(z));

        public RevitModel(string pathName = "Tower.rvt")
        {
            Configuration.CacheDisplayUnitType = DisplayUnitType.DUT_MILLIMETERS;
            Doc = new Document(new Application(), pathName);
            new ExternalDataWrapper(Doc);
            L1 = Level("L1", 0);
            L2 = Level("L2", 3000);
            L3 = Level("L3", 6000);

            WallType = Doc.AddElement(new WallType { Name = "W200" });
            WallType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
                { new CompoundStructureLayer(Mm(200), MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));
            Wall = new Wall { Location = new LocationCurve(Line.CreateBound(P(0, 0), P(6000, 0))) };
            Wall.WallType = WallType;
            Wall.LevelId = L1.Id;
            Doc.AddElement(Wall);
            Wall.AddParameter(BuiltInParameter.WALL_HEIGHT_TYPE, L2.Id);

            var floorType = Doc.AddElement(new FloorType { Name = "F120" });
            floorType.SetCompoundStructure(CompoundStructure.CreateSimpleCompoundStructure(new List<CompoundStructureLayer>
                { new CompoundStructureLayer(Mm(120), MaterialFunctionAssignment.Structure, ElementId.InvalidElementId) }));
            Floor = new Floor { FloorType = floorType };
            Floor.SetBoundingBox(P(0, 0, 2880), P(6000, 4000, 3000));
            Floor.LevelId = L2.Id;
            Doc.AddElement(Floor);
            Floor.FloorType = floorType;

            StColumn = Place(Symbol("C-Concrete", "400x400", BuiltInCategory.OST_StructuralColumns), P(0, 4000), L1, StructuralType.Column);
            StColumn.SetBoundingBox(P(-200, 3800, 0), P(200, 4200, 3000));
            StColumn.AddParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM, L2.Id);
            AcColumn = Place(Symbol("C-Deco", "300", BuiltInCategory.OST_Columns), P(6000, 4000), L1, StructuralType.NonStructural);
            AcColumn.SetBoundingBox(P(5850, 3850, 0), P(6150, 4150, 3000));
            var framing = Symbol("B-Concrete", "300x600", BuiltInCategory.OST_StructuralFraming);
            Beam = Place(framing, P(0, 4000, 3000), L2, StructuralType.Beam);
            Beam.Location = new LocationCurve(Line.CreateBound(P(0, 4000, 3000), P(6000, 4000, 3000)));
            Brace = Place(framing, P(0, 4000), L1, StructuralType.Brace);
            Brace.Location = new LocationCurve(Line.CreateBound(P(0, 4000), P(6000, 4000, 3000)));
            Footing = Place(Symbol("F-Pad", "1200", BuiltInCategory.OST_StructuralFoundation), P(0, 4000, -500), L1, StructuralType.Footing);
            Footing.SetBoundingBox(P(-600, 3400, -500), P(600, 4600, 0));
            Door = Place(Symbol("M_Door", "900x2100", BuiltInCategory.OST_Doors), P(1500, 0), Wall, StructuralType.NonStructural);
            Door.SetBoundingBox(P(1050, -100, 0), P(1950, 100, 2100));
            Window = Place(Symbol("M_Window", "1500x1500", BuiltInCategory.OST_Windows), P(4000, 0, 900), Wall, StructuralType.NonStructural);
            Window.SetBoundingBox(P(3250, -100, 900), P(4750, 100, 2400));
            Hole = Place(Symbol("矩形洞口", "600", BuiltInCategory.OST_GenericModel), P(3000, 2000, 3000), L2, StructuralType.NonStructural);
            Grid = Doc.AddElement(new Grid(Line.CreateBound(P(0, -1000), P(0, 5000))) { Name = "1" });

            foreach (var pair in new (string, Element)[] { ("wall", Wall), ("floor", Floor), ("stcol", StColumn), ("accol", AcColumn),
                ("beam", Beam), ("brace", Brace), ("footing", Footing), ("door", Door), ("window", Window), ("hole", Hole), ("grid", Grid) })
                Named.Add(new KeyValuePair<string, Element>(pair.Item1, pair.Item2));
        }

        public Level Level(string name, double elevationMm) => Doc.AddElement(new Level { Name = name, Elevation = Mm(elevationMm) });

        public FamilySymbol Symbol(string family, string type, BuiltInCategory bic)
        {
            var f = Doc.AddElement(new Family { Name = family, FamilyBuiltInCategory = bic });
            var s = Doc.AddElement(new FamilySymbol { Name = type });
            f.AddSymbol(s);
            return s;
        }

        public FamilyInstance Place(FamilySymbol symbol, XYZ point, Element host, StructuralType st)
        {
            symbol.ActivateVer();
            return Doc.Create.NewFamilyInstance(point, symbol, host, st);
        }

        /// <summary>The short names of the elements that pass, comma separated.</summary>
        public string Names(Func<Element, bool> pass) => string.Join(",", Named.Where(p => pass(p.Value)).Select(p => p.Key));

        public string Names(IEnumerable<Element> elements) => Names(e => elements.Any(x => x.Id == e.Id));
    }

    /// <summary>002 elements: selection filters, queries, editing and annotation, per-category helpers.</summary>
    public class RevitElementTests
    {
        #region selection filters

        [Fact]
        public void SelectionFiltersPassTheirCategories()
        {
            var m = new RevitModel();
            string Pass(ISelectionFilter f) => m.Names(f.AllowElement);

            Assert.Equal("beam", Pass(SelectionFilters.Beam));
            Assert.Equal("wall,beam", Pass(new WallAndBeamSelectionFilter()));
            Assert.Equal("door,hole", Pass(SelectionFilters.Element));
            Assert.Equal("wall,stcol,beam,grid", Pass(new AllSelectionFilter()));
            // The extra condition only narrows elements that are structural columns already.
            Assert.Equal("", Pass(new StColumnSelectionFilter(e => e.LevelId == m.L2.Id)));
            Assert.Equal("beam", Pass(new BeamSelectionFilter(e => e.LevelId == m.L2.Id)));
        }

        [Theory]
        [InlineData(SelectionOption.Column | SelectionOption.StColumn | SelectionOption.Foundation | SelectionOption.Door | SelectionOption.Window, "stcol,accol,footing,door,window")]
        [InlineData(SelectionOption.Beam | SelectionOption.Wall | SelectionOption.Floor, "wall,floor,beam")]
        [InlineData(SelectionOption.StructuralFraming, "beam,brace")]
        [InlineData(SelectionOption.Brace | SelectionOption.Inverse, "wall,floor,stcol,accol,beam,footing,door,window,hole,grid")]
        public void FreeSelectionFilterFollowsTheOptionBits(SelectionOption option, string expected)
        {
            var m = new RevitModel();
            Assert.Equal(expected, m.Names(new FreeSelectionFilter(option).AllowElement));
        }

        [Fact]
        public void CategoryFilterChecksTheFamilyBeforeTheCategory_VetoRejectsUnmatched()
        {
            var m = new RevitModel();
            var instances = new Element[] { m.Door, m.Window, m.Hole };
            string Pass(ISelectionFilter f) => m.Names(e => instances.Contains(e) && f.AllowElement(e));
            Assert.Equal("door", Pass(new CategorySelectionFilter(BuiltInCategory.OST_Doors)));
            Assert.Equal("door,window", Pass(new CategorySelectionFilter(new List<BuiltInCategory> { BuiltInCategory.OST_Doors, BuiltInCategory.OST_Windows })));
            // A family of the wrong category is turned away, and so is the right category under another family name.
            Assert.Equal("", Pass(new CategorySelectionFilter(BuiltInCategory.OST_Doors, "M_Window")));
            Assert.Equal("", Pass(new CategorySelectionFilter(BuiltInCategory.OST_Windows, "M_Door")));
            // With no bit matching, a false veto rejects; else the result is the Inverse bit.
            Assert.Equal("door,window", Pass(new FreeSelectionFilter(SelectionOption.Beam | SelectionOption.Inverse, e => e != m.Hole)));
        }

        #endregion

        #region element queries

        [Fact]
        public void QueriesFindElementsByClassCategoryLevelAndPoint()
        {
            var m = new RevitModel();
            var doc = m.Doc;
            var all = doc.GetAllElements();
            Assert.DoesNotContain(all, e => e is ElementType);
            Assert.True(doc.GetAllElements(true).Count > all.Count);

            Assert.Equal("beam,brace", m.Names(doc.GetElements<FamilyInstance>(BuiltInCategory.OST_StructuralFraming)));

            // Between L1 and L2 (each pulled in by 10 mm): the storey and the floor slab under L2,
            // not the beam on L2 nor the footing below L1.
            Assert.Equal("wall,floor,stcol,accol,brace,door,window", m.Names(doc.GetElements(m.L1, m.L2)));
            Assert.Equal("stcol,brace,footing", m.Names(doc.GetElements(RevitModel.P(0, 4000, 0))));
            Assert.Equal("door,window", m.Names(m.Wall.GetSubElement()));
            Assert.Equal("door", m.Names(m.Wall.GetSubElement(BuiltInCategory.OST_Doors)));

            // Ids that point nowhere or at an element of another class give nothing.
            Assert.Null(doc.GetElement(987654));
            Assert.Equal("wall", m.Names(doc.GetElementsT<Wall>(new[] { m.Wall.Id, m.Floor.Id, new ElementId(987654) })));

            // The collector's clone starts over the same instances and can be narrowed on its own.
            var collector = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_StructuralFraming);
            var clone = collector.Clone();
            Assert.Equal("beam", m.Names(clone.WherePasses(new ElementStructuralTypeFilter(StructuralType.Beam)).ToElements()));
            Assert.Equal("beam,brace", m.Names(collector.ToElements()));

            // The BIM id is the file name and the id; the use view is the plan marked "-quavador".
            Assert.Equal("Tower:" + m.Wall.Id.IntegerValue, m.Wall.GetBimId());
            Assert.Null(doc.GetUseView());
            var vft = doc.AddElement(new ViewFamilyType(ViewFamily.FloorPlan) { Name = "Floor Plan" });
            ViewPlan.Create(doc, vft.Id, m.L1.Id);
            var plan = ViewPlan.Create(doc, vft.Id, m.L2.Id);
            plan.Name = "L2-quavador";
            Assert.Same(plan, doc.GetUseView());
        }

        #endregion

        #region editing and annotation

        [Fact]
        public void CopyMoveRotateAndDeleteCarryHostedElements()
        {
            var m = new RevitModel();
            var doc = m.Doc;
            // An instance on the wall's face travels with CopyWithSub and MoveWithSub.
            var plate = m.Place(m.Symbol("Plate", "P1", BuiltInCategory.OST_GenericModel), RevitModel.P(3000, 0, 1000), m.L1, StructuralType.NonStructural);
            plate.HostFace = new Reference(m.Wall);
            plate.SetBoundingBox(RevitModel.P(2900, -100, 900), RevitModel.P(3100, 100, 1100));

            var copy = m.Wall.CopyWithSub(RevitModel.P(0, 8000), out var copied);
            Assert.IsType<Wall>(copy);
            Assert.Equal(2, copied.Count);
            Assert.True(RevitModel.P(0, 8000).IsAlmostEqualTo(copy.GetLocationCurve().GetEndPoint(0)));

            m.Wall.MoveWithSub(RevitModel.P(0, 1000));
            Assert.True(RevitModel.P(3000, 1000, 1000).IsAlmostEqualTo(plate.GetLocationPoint()));

            var column = m.StColumn.Copy(RevitModel.P(1000, 0));
            doc.RotateElement(column, RevitModel.P(1000, 4000), Math.PI / 2);
            Assert.True(Math.Abs(column.GetRotation() - Math.PI / 2) < 1e-9);

            // Deleting the wall deletes what it hosts first.
            var deleted = m.Wall.Delete();
            Assert.Contains(m.Wall.Id, deleted);
            Assert.False(m.Door.IsValidObject);
        }

        [Fact]
        public void DimensionsTextTypesAndSchedules()
        {
            var m = new RevitModel();
            var doc = m.Doc;
            var vft = doc.AddElement(new ViewFamilyType(ViewFamily.FloorPlan) { Name = "Floor Plan" });
            var plan = ViewPlan.Create(doc, vft.Id, m.L1.Id);

            // Spacings 300 and 2000 mm give three references and two segments; the short first one
            // is pushed aside by padding its text.
            var line = Line.CreateBound(RevitModel.P(0, -1000), RevitModel.P(6000, -1000));
            var dim = doc.CreateDimension(line, new List<double> { RevitModel.Mm(300), RevitModel.Mm(2000) }, plan);
            Assert.Equal(2, dim.NumberOfSegments);
            Assert.Equal(3, dim.References.Size);
            dim.DimensionDodeg();
            Assert.Equal("     ", dim.Segments[0].Suffix);
            Assert.Equal("     ", dim.Segments[1].Prefix);
            // One spacing gives one point more than none: a single point makes no dimension.
            Assert.Null(doc.CreateDimension(line, new List<double>(), plan));

            doc.AddElement(new TextNoteType { Name = "Standard" });
            var text = doc.GetTextNodeType("Arial", 3.5, 0.7);
            Assert.Equal("文字 3.5 mm * 0.7 Arial", text.Name);
            Assert.Equal("Arial", text.GetParameterString(BuiltInParameter.TEXT_FONT));
            Assert.Same(text, doc.GetTextNodeType("Arial", 3.5, 0.7));
            Assert.Equal("Standard", doc.GetTextNodeType("missing").Name);

            // A schedule of walls with a number field, which totals, and a name that matches nothing.
            m.Wall.AddParameter("Cost", 12.5, ParameterType.Number);
            var schedule = doc.CreateViewSchedule("Wall list", BuiltInCategory.OST_Walls, new[] { "Cost", "no such field" });
            Assert.Equal("Wall list", schedule.Name);
            Assert.Equal("Wall list", schedule.GetTableData().GetSectionData(SectionType.Header).GetCellText(0, 0));
            Assert.Equal(1, schedule.Definition.GetFieldCount());
            Assert.Equal(ScheduleFieldDisplayType.Totals, schedule.Definition.GetField(0).DisplayType);
            Assert.Same(schedule, doc.CreateViewSchedule("Wall list", BuiltInCategory.OST_Walls, new string[0]));
        }

        #endregion

        #region per-category helpers

        [Fact]
        public void LevelsOfWallsColumnsBeamsAndFloors()
        {
            var m = new RevitModel();
            Assert.Same(m.L1, m.Wall.GetBaseLevel());
            Assert.Same(m.L2, m.Wall.GetTopLevel());
            m.Wall.SetTopOffSet(RevitModel.Mm(-120));
            Assert.Equal(RevitModel.Mm(2880), m.Wall.GetTopStaticHeight(), 9);
            Assert.Equal(6 * 2.88, m.Wall.GetArea(), 6);

            Assert.Same(m.L2, m.Beam.GetLevel());
            Assert.Same(m.L2, m.Floor.GetLevel());
            Assert.Equal(RevitModel.Mm(120), m.Floor.GetFloorThick(), 9);
            Assert.Equal(24, m.Floor.GetArea(), 6);

            // A level is in use through an element's own level or a column's top level.
            var levels = DocumentExtend.GetLevels(m.Doc);
            Assert.Equal(new[] { "L1", "L2", "L3" }, levels.Select(l => l.Name));
            Assert.True(m.L1.IsUsed());
            Assert.False(m.L3.IsUsed());
            m.Doc.Delete(m.Beam.Id);
            m.Doc.Delete(m.Floor.Id);
            m.Doc.Delete(m.Hole.Id);
            Assert.True(m.L2.IsUsed());
        }

        [Theory]
        [InlineData(4000, "L2", 1000, "L3", "L2")]
        [InlineData(4500, "L3", -1500, "L3", "L2")]   // a tie goes to the level above
        [InlineData(-300, "L1", -300, "L1", "L1")]
        [InlineData(7000, "L3", 1000, "L3", "L3")]
        public void NearestLevelAndTheLevelsAroundAHeight(double z, string near, double offset, string top, string down)
        {
            var levels = DocumentExtend.GetLevels(new RevitModel().Doc);
            Assert.Equal(near, levels.GetNearLevel(RevitModel.Mm(z), out double dOffset).Name);
            Assert.Equal(RevitModel.Mm(offset), dOffset, 9);
            levels.GetTopDownLevel(RevitModel.Mm(z), out Level topLevel, out Level downLevel);
            Assert.Equal(top + "/" + down, topLevel.Name + "/" + downLevel.Name);
        }

        [Fact]
        public void GeometryOfElements_BoxesFacesAndLocations()
        {
            var m = new RevitModel();
            Assert.Equal(3000, m.StColumn.GetElementHeightMm(out double bottom), 6);
            Assert.Equal(0, bottom, 6);
            Assert.True(RevitModel.P(0, 4000, 1500).IsAlmostEqualTo(m.StColumn.GetBoxCenter()));
            Assert.True(RevitModel.P(0, 4000, 3000).IsAlmostEqualTo(m.StColumn.GetColumnLocationTopPoint()));
            Assert.Null(m.Grid.GetBoxCenter());

            // The top face of a column (a family instance) and of the floor (not one).
            var top = m.StColumn.GetPlanarFaceCurve(XYZ.BasisZ);
            Assert.Equal(4, top.Count);
            Assert.All(top, c => Assert.Equal(RevitModel.Mm(3000), c.GetEndPoint(0).Z, 9));
            Assert.Equal(4, m.Floor.GetPlanarFaceCurve(XYZ.BasisX).Count);
            Assert.Empty(m.StColumn.GetPlanarFaceCurve(new XYZ(1, 1, 0).Normalize()));
            Assert.Equal(4, m.Floor.GetBoundary().Count);
            Assert.Equal(6, m.StColumn.GetFaces().Count);

            // A wall moved out by its own length along its normal, and a point location's rotation.
            var lc = (LocationCurve)m.Wall.Location;
            Assert.True(lc.MoveLength(RevitModel.Mm(500), true));
            Assert.Equal(RevitModel.Mm(500), Math.Abs(m.Wall.GetLocationCurve().GetEndPoint(0).Y), 9);
            Assert.Equal(0, m.StColumn.GetRotation(), 9);
        }

        #endregion
    }
}
