using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using QUAVADOR.RevitUtils.Extends;
using Xunit;

namespace QUAVADOR.Tests
{
    /// <summary>002 parameters and shared parameters, families and types.</summary>
    public class RevitParameterTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "params-" + Guid.NewGuid().ToString("N"));

        public RevitParameterTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        #region parameters and shared parameters

        [Fact]
        public void ParametersAreSetByNameAndIdAndReadBackInMillimetres()
        {
            var m = new RevitModel();
            var wall = m.Wall;
            wall.AddParameter("Width", 0.0, ParameterType.Length, false, BuiltInParameterGroup.PG_GEOMETRY);
            wall.AddParameter("Count", 0);
            wall.AddParameter("Mark", "");
            wall.AddParameter("Code", "W-1", ParameterType.Text, true);

            Assert.True(wall.SetParameterMm("width", 250));   // a double falls back to any case
            Assert.Equal(250, wall.GetParameterDoubleMm("Width"));
            Assert.True(wall.SetParameter("Count", 3));
            Assert.True(wall.SetParameter("Mark", "A"));
            Assert.Equal(3, wall.GetParameterObject("Count"));
            Assert.Equal("A", wall.GetParameterString("Mark"));
            Assert.True(wall.SetParameterValue("Mark", "B"));
            Assert.Equal("B", wall.GetParameterString("Mark"));
            Assert.True(wall.SetParameterMm(BuiltInParameter.WALL_BASE_OFFSET, -50));
            Assert.Equal(-50, wall.GetParameterDoubleMm(BuiltInParameter.WALL_BASE_OFFSET));
            Assert.Equal(new Dictionary<string, double> { { "Width", 250 } }, wall.GetGeometryParameters());

            // A missing name, a read-only parameter and a value of the wrong kind.
            Assert.False(wall.SetParameter("count", 4));
            Assert.False(wall.SetParameter("Code", "W-2"));
            Assert.Equal("W-1", wall.GetParameterString("Code"));
            Assert.Throws<Exception>(() => wall.SetParameter("Mark", 4));
            Assert.Equal("", wall.GetParameterString("no such"));
            Assert.False(wall.ExsitsParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM));
            Assert.Equal(StorageType.None, wall.GetParameterStorageType(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM));

            // An instance without the name falls back to its type's parameter.
            m.Door.Symbol.AddParameter("Fire rating", "EI60");
            Assert.Equal("EI60", m.Door.GetParameterObject("Fire rating"));
            // Level parameters per category: both of a wall's, none unset on a column.
            var levels = wall.GetBuiltInParameterLevelDatas();
            Assert.Same(m.L1, levels[BuiltInParameter.WALL_BASE_CONSTRAINT]);
            Assert.Same(m.L2, levels[BuiltInParameter.WALL_HEIGHT_TYPE]);
            Assert.True(wall.IsBaseLevelParameter(BuiltInParameter.WALL_BASE_CONSTRAINT));
            Assert.True(m.StColumn.IsTopLevelParameter(BuiltInParameter.FAMILY_TOP_LEVEL_PARAM));
            Assert.False(m.Floor.IsTopLevelParameter(BuiltInParameter.LEVEL_PARAM));
        }

        [Fact]
        public void SharedParametersAreWrittenToTheFileAndBoundToCategories()
        {
            var m = new RevitModel();
            var uiApp = ExternalDataWrapper.Current.UiApp;
            string file = _dir + "\\shared.txt";   // a name with a folder is used as given

            uiApp.BindSharedParameter("Zone", BuiltInCategory.OST_Walls, ParameterType.Text, "Project", file);
            Assert.True(m.Wall.ExsitsParameter("Zone"));
            Assert.False(m.Floor.ExsitsParameter("Zone"));
            // Binding again to floors keeps walls bound; the definition is read back from the file.
            uiApp.BindSharedParameter("Zone", BuiltInCategory.OST_Floors, ParameterType.Text, "Project", file);
            Assert.True(m.Wall.ExsitsParameter("Zone") && m.Floor.ExsitsParameter("Zone"));
            Assert.True(m.Floor.SetParameter("Zone", "B2"));
            Assert.Equal(1, File.ReadAllLines(file.Replace('\\', Path.DirectorySeparatorChar)).Count(l => l.StartsWith("PARAM")));

            var zone = uiApp.GetSharedParameter("Zone", ParameterType.Text, "Project", file);
            uiApp.RemoveSharedParameter(new List<Definition> { zone }, new List<BuiltInCategory>());
            Assert.False(m.Wall.ExsitsParameter("Zone"));

            var fps = new FamilyParameterSet(new[] { new FamilyParameter("Width ", ParameterType.Length) });
            Assert.NotNull(fps.GetByName(" Width"));
            Assert.Null(new FamilyTypeSet(new[] { new FamilyType("A") }).GetByName("B"));
        }

        [Fact]
        public void SignAndMaterialBindTheirSharedParameterOnFirstUse()
        {
            var m = new RevitModel();
            // These use the shared parameter file beside the application.
            string file = Path.Combine(QUAVADOR.DotNetUtils.AppBaseInfo.AppRunPath, "QUAVADORSharedParameters.txt");
            File.Delete(file);
            try
            {
                // The sign is a type parameter by default; an empty one falls back to the type's name.
                m.StColumn.Symbol.SetSign("");
                Assert.Equal("400x400", m.StColumn.Symbol.GetParameterString("截面标识"));
                Assert.False(m.StColumn.ExsitsParameter("截面标识"));
                m.StColumn.SetQUAVADORMaterial("C30");
                Assert.Equal("C30", m.StColumn.GetQUAVADORMaterial());
                Assert.Same(m.StColumn.GetParameter("材料"), m.StColumn.GetSharedParameter("材料"));
                Assert.Null(m.StColumn.GetSharedParameter("no such"));
            }
            finally
            {
                File.Delete(file);
            }
        }

        #endregion

        #region families and types

        private string FamilyFile(string name)
        {
            string file = Path.Combine(_dir, name + ".rfa");
            File.WriteAllText(file, "family");
            return file;
        }

        [Fact]
        public void FamiliesLoadOnceAndTypesAreFoundOrMade()
        {
            var m = new RevitModel();
            var doc = m.Doc;
            string doorFile = FamilyFile("Door-Single");

            // The whole file: its default type, active.
            var fs = doc.LoadFamilySymbolExt(doorFile);
            Assert.Equal("Door-Single", fs.Name);
            Assert.True(fs.IsActive);
            fs.Family.FamilyBuiltInCategory = BuiltInCategory.OST_Doors;

            // One type of the file, then lookups by category, family and type name.
            var wide = doc.LoadFamilySymbolExt(doorFile, "1200x2100");
            Assert.Same(wide, doc.GetFamilySymbol(BuiltInCategory.OST_Doors, "Door-Single", "1200x2100"));
            Assert.Same(fs, doc.GetFamilySymbol(doorFile, BuiltInCategory.OST_Doors));
            Assert.Same(wide, doc.GetFamilySymbol(BuiltInCategory.OST_Doors, "Door-Single", new[] { "900", "1200x2100" }));
            Assert.Same(wide, doc.GetFamilySymbol("Doors", "Door-Single", new[] { "900", "1200x2100" }));
            Assert.Null(doc.GetFamilySymbol(BuiltInCategory.OST_Windows, "Door-Single", "1200x2100"));
            Assert.Null(doc.GetFamilySymbol(BuiltInCategory.OST_Doors, "Door-Single", new[] { "600" }));
            Assert.Null(doc.LoadFamilySymbolExt(Path.Combine(_dir, "missing.rfa")));

            // Only types that have instances, each once.
            m.Place(wide, RevitModel.P(500, 0), m.Wall, StructuralType.NonStructural);
            m.Place(wide, RevitModel.P(5000, 0), m.Wall, StructuralType.NonStructural);
            Assert.Equal(new[] { "900x2100", "1200x2100" }, doc.GetFamilySymbols(BuiltInCategory.OST_Doors).Select(s => s.Name));
            Assert.Equal(new[] { "900x2100" }, doc.GetDoorSymbol().Where(s => s.Family.Name == "M_Door").Select(s => s.Name));
        }

        [Fact]
        public void NewTypesAreDuplicatedWithTheirParameters()
        {
            var m = new RevitModel();
            var beam = m.Beam.Symbol;
            beam.AddParameter("b", RevitModel.Mm(300), ParameterType.Length);
            beam.AddParameter("Angle", 0.0, ParameterType.Angle);
            beam.AddParameter("Note", "");

            var para = new Dictionary<string, object> { { "b", 250.0 }, { "Angle", 90 }, { "Note", "new" }, { "missing", 1 } };
            var made = beam.GetFamilySymbol("250x500", para);
            Assert.Equal(250, made.GetParameterDoubleMm("b"));
            Assert.Equal(Math.PI / 2, made.GetParameterDouble("Angle"), 9);
            Assert.Equal("new", made.GetParameterString("Note"));
            Assert.True(made.IsActive);
            // An existing name is returned as it is.
            Assert.Same(made, beam.GetFamilySymbol("250x500", new Dictionary<string, object> { { "b", 1.0 } }));
            Assert.Equal(250, made.GetParameterDoubleMm("b"));
            // Without a name, the values make one.
            Assert.Equal("200x90", beam.GetFamilySymbol(new Dictionary<string, object> { { "b", 200.0 }, { "Angle", 90.0 } }).Name);

            // A type that points at a family type: found when one points at it, else copied from
            // one of the same family and named after it.
            var profiles = m.Symbol("Edge", "E1", BuiltInCategory.OST_GenericModel);
            var e2 = m.Doc.AddElement(new FamilySymbol { Name = "E2" });
            profiles.Family.AddSymbol(e2);
            var edge = m.Doc.AddElement(new SlabEdgeType { Name = "Edge E1" });
            edge.AddParameter(BuiltInParameter.SLAB_EDGE_PROFILE_PARAM, profiles.Id);
            Assert.True(m.Doc.ExistElementType(BuiltInCategory.OST_Floors, BuiltInParameter.SLAB_EDGE_PROFILE_PARAM));
            Assert.Same(edge, m.Doc.GetElementType(profiles, BuiltInCategory.OST_Floors, BuiltInParameter.SLAB_EDGE_PROFILE_PARAM));
            var copy = m.Doc.GetElementType(e2, BuiltInCategory.OST_Floors, BuiltInParameter.SLAB_EDGE_PROFILE_PARAM);
            Assert.Equal("Edge-E2", copy.Name);
            Assert.Equal(e2.Id, copy.GetParameterElementId(BuiltInParameter.SLAB_EDGE_PROFILE_PARAM));
            Assert.Same(edge, m.Doc.GetSlabEdgeType("Edge E1", profiles.Id));
            Assert.Equal(127, edge.DuplicateT<SlabEdgeType>(new string('x', 130)).Name.Length);
            Assert.False(m.Doc.ExistElementType(BuiltInCategory.OST_Walls, BuiltInParameter.SLAB_EDGE_PROFILE_PARAM));
        }

        #endregion
    }
}
