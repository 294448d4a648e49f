using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using QUAVADOR.DotNetUtils.Configration;
using QUAVADOR.DotNetUtils.Data;
using QUAVADOR.DotNetUtils.Extend;
using Xunit;

namespace QUAVADOR.Tests
{
    public class SettingsTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "settings_" + Guid.NewGuid().ToString("N"));

        public SettingsTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

        // ConfigFile saves on a pool thread; a fresh instance reads the file once it is written.
        private static object ReadBack(string path, string key)
        {
            for (int i = 0; i < 50; i++)
            {
                var value = new ConfigFile(path).GetObject(key);
                if (value != null) return value;
                Thread.Sleep(100);
            }
            return null;
        }

        [Fact]
        public void ConfigFile_ValueSurvivesReloadFromFile()
        {
            string path = Path.Combine(dir, "sub", "cfg.dat");
            new ConfigFile(path).Add("sizes", new Dictionary<int, string> { { 1, "a" }, { 2, "b" } });
            var back = ReadBack(path, "sizes") as Dictionary<int, string>;
            Assert.NotNull(back);
            Assert.Equal("b", back[2]);
        }

        [Theory]
        [InlineData(null)]
        [InlineData("not a compressed dictionary")]
        public void ConfigFile_MissingOrBrokenFile_StartsEmpty(string content)
        {
            string path = Path.Combine(dir, "cfg.dat");
            if (content != null) File.WriteAllText(path, content);
            var cfg = new ConfigFile(path);
            Assert.Empty(cfg.Items);
            Assert.Null(cfg["any"]);
        }

        [Fact]
        public void AppConfig_ObjectSurvivesReloadFromFile()
        {
            string key = "test_" + Guid.NewGuid().ToString("N");
            Assert.True(AppConfig.Default.SetObjectT(key, new List<string> { "x", "y" }));
            try
            {
                var reloaded = (AppConfig)Activator.CreateInstance(typeof(AppConfig), true);
                Assert.Equal(new[] { "x", "y" }, reloaded.GetObjectT<List<string>>(key));
            }
            finally
            {
                AppConfig.Default.Remove(key);
            }
        }

        [Theory]
        [InlineData("size", "12")]
        [InlineData("none", null)]
        public void ConfigurationUtil_ReadsAppSettingOrNull(string key, string expected)
        {
            string path = Path.Combine(dir, "Base.config");
            File.WriteAllText(path, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"size\" value=\"12\" /></appSettings></configuration>");
            Assert.Equal(expected, ConfigurationUtil.CreateConfig(path).GetSettingValue(key));
        }

        [Fact]
        public void TConfigEntity_EmptyTextSurvivesItsStringForm()
        {
            Assert.Equal("", TConfigEntity.Parse(new TConfigEntity("").ToString()).Value);
        }

        [Theory]
        [InlineData(true, "disk full")]
        [InlineData(false, null)]
        public void MessageMap_LoadsSavedFile_MissingFileLeavesItEmpty(bool save, string expected)
        {
            string path = Path.Combine(dir, "msg", "map.xml");
            if (save) new MessageMap(path) { new MessageMapItem { MessageCode = "E01", MessageDescription = "disk full" } }.Save();
            var loaded = new MessageMap(path);
            loaded.Load();
            Assert.Equal(expected, loaded.Map("E01"));
            Assert.Null(loaded.Map("E02"));
            Assert.Null(loaded.Map("E02"));   // asked again, from the cache
        }

        [Fact]
        public void XMLFile_RoundTripsBothWays()
        {
            string path = Path.Combine(dir, "ver.xml");
            var saved = new ZENTANORVersion { Revit = false, RevitVer = 2018, ZentanorPro = "pro" };

            Assert.Equal(1, XMLFile.SaveXMLFile(path, saved));
            var opened = new ZENTANORVersion();
            Assert.Equal(1, XMLFile.OpenXMLFile(path, ref opened));
            Assert.Equal(new object[] { false, 2018, "pro" }, new object[] { opened.Revit, opened.RevitVer, opened.ZentanorPro });

            XMLFile.Write(path, saved);
            var read = new ZENTANORVersion { Revit = true };
            XMLFile.Read(path, ref read);
            Assert.Equal(new object[] { false, 2018, "pro" }, new object[] { read.Revit, read.RevitVer, read.ZentanorPro });
        }

        [Fact]
        public void XMLFile_MissingFile_ReadKeepsValue_OpenShowsErrorAndFails()
        {
            string path = Path.Combine(dir, "none.xml");
            var tv = new ZENTANORVersion { RevitVer = 7 };
            XMLFile.Read(path, ref tv);
            Assert.Equal(7, tv.RevitVer);

            int result = 0;
            string caption = Dialogs.AnswerNext(DialogResult.OK, () => result = XMLFile.OpenXMLFile(path, ref tv));
            Assert.NotNull(caption);
            Assert.Equal(-1, result);
            Assert.Equal(7, tv.RevitVer);
        }
    }

    /// <summary>Answers the next modal dialog (a message box) shown on this thread.</summary>
    internal static class Dialogs
    {
        public static string AnswerNext(DialogResult answer, Action show)
        {
            string caption = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms)
                    {
                        if (!form.Modal || form.InvokeRequired) continue;
                        timer.Stop();
                        caption = form.Text;
                        form.DialogResult = answer;
                        return;
                    }
                };
                timer.Start();
                show();
            }
            return caption;
        }
    }
}
