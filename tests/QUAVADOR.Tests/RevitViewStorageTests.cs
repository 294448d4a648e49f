using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using QUAVADOR.RevitUtils.Extends;
using QUAVADOR.RevitUtils.ExtensibleStorage;
using Xunit;

namespace QUAVADOR.Tests
{
    /// <summary>002 views, transactions without warnings, extensible storage.</summary>
    public class RevitViewStorageTests
    {
        #region views

        static RevitModel WithViewTypes()
        {
            var m = new RevitModel();
            foreach (var (vf, name) in new[] { (ViewFamily.FloorPlan, "楼层平面"), (ViewFamily.StructuralPlan, "结构平面"),
                (ViewFamily.ThreeDimensional, "三维视图"), (ViewFamily.Elevation, "立面"), (ViewFamily.Section, "剖面"), (ViewFamily.Drafting, "绘图视图") })
                m.Doc.AddElement(new ViewFamilyType(vf) { Name = name });
            return m;
        }

        [Fact]
        public void PlansAreMadePerDisciplineAndFoundByLevelTypeAndName()
        {
            var m = WithViewTypes();
            var doc = m.Doc;
            var arch = doc.CreateViewPlanVer("一层平面", m.L1, ViewDisciplineT.Architectural);
            var st = doc.CreateViewPlanVer("一层结构", m.L1, ViewDisciplineT.Structural);
            Assert.Equal("一层平面", arch.Name);
            Assert.True(arch.IsArchitectural() && st.IsStructural());
            Assert.Equal(ViewTypeT.StructuralPlan, st.GetViewTypeT());
            Assert.Same(st, doc.GetViewPlan(m.L1, ViewTypeT.StructuralPlan));
            Assert.Same(arch, doc.GetViewPlan("一层平面", ViewTypeT.FloorPlan));
            Assert.Null(doc.GetViewPlan(m.L1, ViewTypeT.CeilingPlan));
            Assert.Null(doc.GetViewPlans((Level)null));
            Assert.Equal(new[] { st }, doc.GetStructuralPlan());
            Assert.Null(doc.CreateViewPlanVer("x", m.L1, ViewDisciplineT.Mechanical));

            // A name taken by a plan of the same kind leaves the new plan its own name.
            var again = doc.CreateViewPlanVer("一层平面", m.L1, ViewDisciplineT.Architectural);
            Assert.NotEqual("一层平面", again.Name);
            // Under the structure product a structural plan is a floor plan.
            doc.Application.Product = ProductType.Structure;
            Assert.Equal(ViewTypeT.FloorPlan, doc.CreateViewPlanVer("二层结构", m.L2, ViewDisciplineT.Structural).GetViewTypeT());
            // A missing view family type name is made from the first type of the family, then reused.
            var typeId = doc.GetViewFamilyType("详细平面", ViewFamily.FloorPlan);
            Assert.Equal("详细平面", doc.GetElement(typeId).Name);
            Assert.Equal(typeId, doc.GetViewFamilyType("详细平面", ViewFamily.FloorPlan));
        }

        [Fact]
        public void ViewRangeRoundTrips_3DViewsAreNamedOnce_DetailLinesAreThin()
        {
            var m = WithViewTypes();
            var doc = m.Doc;
            var plan = doc.CreateViewPlanVer("一层平面", m.L1, ViewDisciplineT.Architectural);
            var config = plan.GetViewRangeConfig();
            var changed = (ViewRangeConfigs)config.Clone();
            changed.OffsetCutPlane = RevitModel.Mm(1500);
            changed.LevelIdTopClipPlane = m.L2.Id;
            Assert.True(plan.SetViewRangeConfig(changed, true));
            var back = plan.GetViewRangeConfig();
            Assert.Equal(RevitModel.Mm(1500), back.OffsetCutPlane, 9);
            Assert.Same(m.L2, back.LevelTopClipPlane);
            Assert.Equal(RevitModel.Mm(1200), config.OffsetCutPlane, 9);

            var view3D = doc.Get3DView();
            Assert.Equal("QUAVADOR", view3D.Name);
            Assert.Equal(ViewDisciplineT.Coordination, view3D.GetDiscipline());
            Assert.Same(view3D, doc.Get3DView());
            Assert.True(doc.Set3DView());
            Assert.Same(view3D, ExternalDataWrapper.Current.UiDoc.ActiveView);
            var box = new BoundingBoxXYZ { Min = RevitModel.P(0, 0), Max = RevitModel.P(6000, 4000, 3000) };
            Assert.Equal("Part", doc.GetPartThreeDView(box, "Part").Name);
            Assert.Equal("Part1", doc.GetPartThreeDView(box, "Part").Name);
            Assert.Null(doc.GetPartThreeDView(box, "Part", false));
            Assert.Equal(ViewType.Section, doc.NewViewSection(box).ViewType);

            // Three points make a closed outline of three lines, two points a single line.
            plan.DrawDetailCurve(PolyLine.Create(new[] { RevitModel.P(0, 0), RevitModel.P(1000, 0), RevitModel.P(0, 1000) }));
            plan.DrawDetailCurve(PolyLine.Create(new[] { RevitModel.P(0, 2000), RevitModel.P(1000, 2000) }));
            plan.DrawDetailCurve(m.Wall);
            var lines = doc.FilterElements<DetailCurve>();
            Assert.Equal(5, lines.Count);
            Assert.All(lines, l => Assert.Equal("Thin Lines", l.LineStyle.Name));
            var red = lines[0].SetLineStyle(new Color(255, 0, 0), 3);
            Assert.Equal("RGB 255-0-0", red.Name);
            Assert.Same(red, lines[1].SetLineStyle(new Color(255, 0, 0)));

            // The wall is hidden in every other plan, and walls are drawn as yellow outlines.
            var other = doc.CreateViewPlanVer("二层平面", m.L2, ViewDisciplineT.Architectural);
            plan.HideInverted(m.Wall);
            Assert.True(m.Wall.IsHidden(other));
            Assert.False(m.Wall.IsHidden(plan));
            plan.SetWallStyle();
            Assert.Equal(255, plan.GetCategoryOverrides(new ElementId(BuiltInCategory.OST_Walls)).ProjectionLineColor.Green);
        }

        #endregion

        #region transactions without warnings

        static readonly FailureDefinitionId Overlap = new FailureDefinitionId(new Guid("11111111-0000-0000-0000-000000000001"));
        static readonly FailureDefinitionId Join = new FailureDefinitionId(new Guid("11111111-0000-0000-0000-000000000002"));

        [Theory]
        [InlineData("all", "")]
        [InlineData("overlap", "join")]
        [InlineData("none", "overlap,join")]
        public void CommitDeletesTheChosenWarnings(string delete, string kept)
        {
            var m = new RevitModel();
            var t = new Transaction(m.Doc, "walls");
            t.Start();
            m.Wall.SetParameter(BuiltInParameter.WALL_BASE_OFFSET, 1.0);
            m.Doc.PostWarning(Overlap, "overlap");
            m.Doc.PostWarning(Join, "join");
            if (delete == "all") t.CommitTransaction(true);
            else if (delete == "none") t.CommitTransaction(false);
            else t.CommitTransaction(new List<FailureDefinitionId> { new FailureDefinitionId(Overlap.Guid) });
            Assert.Equal(TransactionStatus.Committed, t.GetStatus());
            Assert.Equal(1.0, m.Wall.GetParameterDouble(BuiltInParameter.WALL_BASE_OFFSET));
            Assert.Equal(kept, string.Join(",", m.Doc.GetWarnings().Select(w => w.GetDescriptionText())));
        }

        #endregion

        #region extensible storage

        [Fact]
        public void DataIsStoredOnElementsUnderTheEnumsSchemas()
        {
            var m = new RevitModel();
            m.Wall.SetElementData(ProjectInfo.Version, "2.1");
            m.Wall.SetElementData(ParaSet.Loss, 0.35);
            m.Wall.SetElementData(ParaSet.Supplier, new XYZ(1, 2, 3));
            m.Wall.SetElementData<int>(WireInfor.WireLine, new List<int> { 3, 1, 2 });
            var info = new ModelFileInformation { FileId = "F1", ProjectId = "P9" };
            m.Wall.SetElementData(ProjectInfo.Log, (IDictionary<string, string>)info.GetStorage());

            Assert.Equal("2.1", m.Wall.GetElementData<string>(ProjectInfo.Version));
            Assert.Equal(0.35, m.Wall.GetElementData<double>(ParaSet.Loss));
            Assert.True(new XYZ(1, 2, 3).IsAlmostEqualTo(m.Wall.GetElementData<XYZ>(ParaSet.Supplier)));
            Assert.Equal(new[] { 3, 1, 2 }, m.Wall.GetElement<int>(WireInfor.WireLine));
            var read = new ModelFileInformation();
            read.SetStorage(m.Wall.GetElementData<string, string>(ProjectInfo.Log));
            Assert.Equal("F1/P9/", read.FileId + "/" + read.ProjectId + "/" + read.Version);

            // Setting again replaces the value; another element, or a deleted entity, reads as nothing.
            m.Wall.SetElementData(ProjectInfo.Version, "2.2");
            Assert.Equal("2.2", m.Wall.GetElementData<string>(ProjectInfo.Version));
            Assert.Null(m.Floor.GetElementData<string>(ProjectInfo.Version));
            Assert.Empty(m.Floor.GetElementData<string, string>(ProjectInfo.Log));
            m.Wall.DeleteStorageData(ProjectInfo.Version);
            Assert.Null(m.Wall.GetElementData<string>(ProjectInfo.Version));
            Assert.Null(m.Wall.GetElementData<string>(ErrorMessage.Check));   // never stored: no schema
        }

        [Theory]
        [InlineData(typeof(List<XYZ>), "array XYZ")]
        [InlineData(typeof(IList<int>), "array Int32")]   // the type GetFileType gives an array field
        [InlineData(typeof(List<decimal>), "")]
        [InlineData(typeof(Dictionary<string, double>), "map String Double")]
        [InlineData(typeof(Dictionary<double, int>), "")]
        [InlineData(typeof(ModelFileInformation), "custom")]
        [InlineData(typeof(string), "content")]
        public void StorageTypesAreSortedIntoContentArraysMapsAndCustomClasses(Type type, string kind)
        {
            string found = "";
            if (ExtensibleStorageUtil.IsEffectiveContent(type)) found = "content";
            else if (ExtensibleStorageUtil.IsEffectiveArray(type, out Type item)) found = "array " + item.Name;
            else if (ExtensibleStorageUtil.IsEffectiveMap(type, out Type key, out Type value)) found = "map " + key.Name + " " + value.Name;
            else if (ExtensibleStorageUtil.IsCoustomStorage(type)) found = "custom";
            Assert.Equal(kind, found);
        }

        [Fact]
        public void TheGenericSetIsFoundAndFieldsGiveTheirDataTypes()
        {
            var set = ExtensibleStorageUtil.GetEntitySetMethod();
            Assert.True(set.IsGenericMethodDefinition);
            var m = new RevitModel();
            m.Wall.SetElementData<int>(WireInfor.Pvc, new List<int> { 1 });
            var schema = Schema.Lookup(WireInfor.Pvc.GetGuid());
            Assert.Equal(typeof(IList<int>), ExtensibleStorageUtil.GetFileType(schema.GetField("Pvc")));
            var entity = new Entity(schema);
            set.MakeGenericMethod(typeof(IList<int>)).Invoke(entity, new object[] { "Pvc", new List<int> { 7, 8 } });
            Assert.Equal(new[] { 7, 8 }, entity.Get<IList<int>>(schema.GetField("Pvc")));
        }

        #endregion
    }
}
