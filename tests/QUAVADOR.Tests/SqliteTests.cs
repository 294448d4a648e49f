using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using QUAVADOR.DotNetUtils.Data.Framework.Sqlite;
using QUAVADOR.DotNetUtils.DB;
using Quavador.Framework.DB;
using Quavador.Framework.DB.Sqlite;
using Xunit;

namespace QUAVADOR.Tests
{
    public class Part
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public double Length { get; set; }
    }

    public class PartDal : SqliteDal<Part>
    {
        public PartDal()
        {
            TableName = "Part";
            PrimaryKey = "Id";
            DefaultSortField = "Id";
        }
    }

    public class PartBll : Bll<Part>
    {
        public PartBll()
        {
            Init(typeof(PartBll).FullName, typeof(PartBll).Assembly.FullName);
        }
    }

    public class Note
    {
        public string Text { get; set; }
    }

    public class NoteDal : SqliteDal<Note>
    {
        public NoteDal()
        {
            TableName = "Note";
            PrimaryKey = "Id";
        }
    }

    public class SqliteTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "sqlite-" + Guid.NewGuid().ToString("N"));
        private readonly SqliteDatabase m_Db;

        public SqliteTests()
        {
            Directory.CreateDirectory(m_Dir);
            SQLiteHelper.ConnectionString = "Data Source=" + Path.Combine(m_Dir, "test.db");
            m_Db = new SqliteDatabase(SQLiteHelper.ConnectionString);
        }

        public void Dispose()
        {
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            try { Directory.Delete(m_Dir, true); } catch (IOException) { }
        }

        private static VersionItem Version(int num, params string[] sql)
        {
            var item = new VersionItem { Num = num };
            for (int i = 0; i < sql.Length; i++)
            {
                item.Statements.Add(new ExecutionStatement { Index = i, SqlText = sql[i] });
            }
            return item;
        }

        private static readonly VersionItem CreatePart = Version(1, "CREATE TABLE Part (Id INT PRIMARY KEY, Name TEXT, Length REAL)");

        private VersionManager SavedManager(params VersionItem[] versions)
        {
            string path = Path.Combine(m_Dir, "SqliteVersion.xml");
            VersionManager.SaveVersions(versions.ToList(), path);
            return new VersionManager(path);
        }

        [Fact]
        public void Bll_InsertsReadsUpdatesAndDeletesRows()
        {
            SavedManager(CreatePart).UpdateDatabaseVersion(m_Db);
            var bll = new PartBll();

            Assert.True(bll.Insert(new Part { Id = 1, Name = "beam", Length = 2.5 }));
            Assert.True(bll.Insert(new Part { Id = 2, Name = "column", Length = 3 }));
            Assert.True(bll.Insert(new Part { Id = 3, Name = "brace", Length = 0.5 }));

            Part read = bll.FindByKey(1);
            Assert.Equal("beam", read.Name);
            Assert.Equal(2.5, read.Length);
            Assert.Equal(new[] { "column", "beam" }, bll.Find("Length > 1", "Name DESC").Select(p => p.Name));
            Assert.Equal("brace", bll.FindSingle("Length < 1").Name);

            Assert.True(bll.Update(new Part { Id = 1, Name = "girder", Length = 4 }, 1));
            Assert.Equal("girder", bll.FindByKey(1).Name);

            Assert.True(bll.DeleteByKey(2));
            Assert.False(bll.ExistByKey(2));
            Assert.Equal(new[] { 1, 3 }, bll.Find(null).Select(p => p.Id));
        }

        [Fact]
        public void VersionManager_AppliesNewVersionsOnlyOnce()
        {
            SavedManager(CreatePart).UpdateDatabaseVersion(m_Db);
            Assert.Equal(1, m_Db.GetUserVersionNum());

            var manager = SavedManager(CreatePart, Version(2, "ALTER TABLE Part ADD COLUMN Grade TEXT"));
            manager.UpdateDatabaseVersion(m_Db);
            Assert.Equal(2, m_Db.GetUserVersionNum());
            Assert.Equal(1, m_Db.ExecuteNonQuery("INSERT INTO Part (Id, Grade) VALUES (@id, @grade)",
                m_Db.CreateParameter("id", 1), m_Db.CreateParameter("grade", "S355")));

            // Both versions are already applied: re-running CREATE or ALTER would throw.
            manager.UpdateDatabaseVersion(m_Db);
            Assert.Equal(2, m_Db.GetUserVersionNum());
        }

        [Fact]
        public void IntegerColumn_ReadsIntoAnIntProperty()
        {
            m_Db.ExecuteNonQuery("CREATE TABLE Part (Id INTEGER PRIMARY KEY, Name TEXT, Length REAL)");
            var dal = new PartDal();
            Assert.True(dal.Insert(new Part { Id = 7, Name = "beam", Length = 1 }));

            Assert.Equal(7, dal.FindByKey(7).Id);
        }

        [Fact]
        public void MissingRow_IsNotFoundUpdatedOrDeleted()
        {
            SavedManager(CreatePart).UpdateDatabaseVersion(m_Db);
            var dal = new PartDal();

            Assert.Null(dal.FindByKey(99));
            Assert.False(dal.ExistByKey(99));
            Assert.False(dal.Update(new Part { Id = 99, Name = "x" }, 99));
            Assert.False(dal.DeleteByKey(99));
            Assert.Empty(dal.Find("Name = 'x'"));
        }

        [Fact]
        public void InsertAddGetKey_InTransaction_ReturnsNewKeys()
        {
            m_Db.ExecuteNonQuery("CREATE TABLE Note (Id INTEGER PRIMARY KEY AUTOINCREMENT, Text TEXT)");
            var dal = new NoteDal();
            DbTransaction trans = m_Db.CreateTransaction();
            var keys = new List<long>
            {
                Convert.ToInt64(dal.InsertAddGetKey(new Note { Text = "a" }, trans)),
                Convert.ToInt64(dal.InsertAddGetKey(new Note { Text = "b" }, trans))
            };
            // Closing a reader read inside the transaction leaves its connection open for the commit.
            using (var reader = m_Db.ExecuteReader("SELECT Text FROM Note", trans))
            {
                Assert.True(reader.Read());
            }
            trans.Commit();
            trans.Connection?.Dispose();

            Assert.Equal(new long[] { 1, 2 }, keys);
            Assert.Equal(3L, Convert.ToInt64(dal.InsertAddGetKey(new Note { Text = "c" })));
            Assert.Equal(3, dal.Find(null).Count);
        }
    }
}
