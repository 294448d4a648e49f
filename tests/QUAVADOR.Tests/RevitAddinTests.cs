using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DialogResult = System.Windows.Forms.DialogResult;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Microsoft.CSharp;
using QUAVADOR.DotNetUtils;
using QUAVADOR.RevitUtils;
using QUAVADOR.RevitUtils.Commands;
using QUAVADOR.RevitUtils.ErrorSupports;
using QUAVADOR.RevitUtils.ExtendInterface;
using QUAVADOR.RevitUtils.Extends;
using QUAVADOR.RevitUtils.Windows;
using Xunit;
using ZENTANOR.MEP.RevitUtils.Windows;

namespace QUAVADOR.Tests;

/// <summary>002 add-in start, modules by path (view activation included), saved/updater/changed handlers, external-event requests, messages.</summary>
public class RevitAddinTests
{
    // Handlers an add-in loaded in the host declares; the start-up finds them.
    public class SavedProbe : IDocumentSaved
    {
        public static readonly List<Document> Saved = new List<Document>();
        public void Handle(object sender, DocumentSavedEventArgs e) => Saved.Add(e.Document);
    }

    public class ChangedProbe : IDocumentChanged
    {
        public static readonly List<Document> Changed = new List<Document>();
        public void Handle(object sender, DocumentChangedEventArgs e) => Changed.Add(e.GetDocument());
    }

    public class UpdaterProbe : IUpdaterRegister
    {
        public static int Registered, Unregistered;
        public void Register() => Registered++;
        public void UnRegist() => Unregistered++;
    }

    class WrapperReset : ExternalDataWrapper
    {
        WrapperReset() : base((Document)null) { }
        public static void Clear() => MCurrent = null;
    }

    [Fact]
    public void StartUp_FirstIdleMakesWrapper_RelaysIdlingAndChanges_ShutdownUnbindsIdling()
    {
        WrapperReset.Clear();
        var app = new Application();
        var host = new UIControlledApplication(app);
        var doc = new Document(app, "Tower.rvt");
        var addin = new ExternalApplication();
        UIControlledApplication started = null;
        EventHandler<ApplicationStartEventArgs> onStart = (s, e) => started = e.Data;
        ExternalApplication.ZentanorAppStarting += onStart;
        try { Assert.Equal(Result.Succeeded, addin.OnStartup(host)); }
        finally { ExternalApplication.ZentanorAppStarting -= onStart; }
        Assert.Same(addin, ExternalApplication.Default);
        Assert.Same(host, started);

        int idles = 0;
        DocumentChangedEventArgs changed = null;
        addin.ZentanorIdling += (s, e) => idles++;
        addin.ZentanorDocChanged += (s, e) => changed = e;
        Assert.Null(ExternalDataWrapper.Current);
        host.RaiseIdling();
        var wrapper = ExternalDataWrapper.Current;
        Assert.Same(doc, wrapper.Doc);
        host.RaiseIdling();
        Assert.Same(wrapper, ExternalDataWrapper.Current);
        Assert.Equal(2, idles);

        var wall = doc.AddElement(new Wall());
        doc.RaiseDocumentChanged(new[] { wall.Id }, null, null);
        Assert.Equal(new[] { wall.Id }, changed.GetAddedElementIds());

        GlobalStaticData.FormData = new object();
        Assert.Equal(Result.Succeeded, addin.OnShutdown(host));
        Assert.Null(GlobalStaticData.FormData);
        host.RaiseIdling();
        Assert.Equal(2, idles);
    }

    [Fact]
    public void StartUp_BindsTheSavedUpdaterAndChangedHandlersOfLoadedAddins()
    {
        var app = new Application();
        var host = new UIControlledApplication(app);
        var doc = new Document(app);
        var addin = new ExternalApplication();
        int registered = UpdaterProbe.Registered, unregistered = UpdaterProbe.Unregistered;

        addin.OnStartup(host);
        Assert.Same(host, RevitEventsBingding.CurrentApp);
        Assert.Equal(registered + 1, UpdaterProbe.Registered);
        doc.Save();
        Assert.Same(doc, SavedProbe.Saved.Last());
        doc.RaiseDocumentChanged(null, null, null);
        Assert.Same(doc, ChangedProbe.Changed.Last());

        addin.OnShutdown(host);
        Assert.Equal(unregistered + 1, UpdaterProbe.Unregistered);
        int saves = SavedProbe.Saved.Count;
        doc.Save();
        Assert.Equal(saves, SavedProbe.Saved.Count);
    }

    const string ModuleSource = @"
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QUAVADOR.RevitUtils.Commands;
namespace Module
{
    public class Dock : IRegisterDockpaneApp
    {
        public bool RegisterApp(UIControlledApplication a) { AppDomain.CurrentDomain.SetData(""dock"", a); return true; }
    }
    public class Rebar : IRegisterStructRebarCountApp
    {
        public void StructRebarCount(Document d) { AppDomain.CurrentDomain.SetData(""rebar"", d); }
    }
    public class Updater : IRegisterUpdaterTrigger
    {
        private readonly AddInId _id;
        public Updater(AddInId id) { _id = id; }
        public bool RegisterUpdater(UIControlledApplication a) { AppDomain.CurrentDomain.SetData(""updater+"", _id); return true; }
        public bool UnRegisterUpdater(UIControlledApplication a) { AppDomain.CurrentDomain.SetData(""updater-"", _id); return true; }
    }
}";

    const string BeamModuleSource = @"
namespace ZENTANOR.StructRebarDesign.Beam
{
    public class BeamViewActivated : QUAVADOR.RevitUtils.Commands.RegisterViewActivated.IViewActivated
    {
        public void Open() { System.AppDomain.CurrentDomain.SetData(""beam"", ""open""); }
        public void ViewActivated() { System.AppDomain.CurrentDomain.SetData(""beam"", ""activated""); }
    }
}";

    static string BuildModule(string path = null, string source = ModuleSource)
    {
        path = path ?? Path.Combine(Path.GetTempPath(), "module-" + Guid.NewGuid().ToString("N") + ".dll");
        var options = new CompilerParameters(new[] { "System.dll", typeof(Document).Assembly.Location, typeof(RegisterDockpaneApp).Assembly.Location }, path);
        var result = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
        Assert.False(result.Errors.HasErrors, string.Join(Environment.NewLine, result.Errors.Cast<CompilerError>()));
        return path;
    }

    [Fact]
    public void Modules_LoadedByPath_RegisterWithTheHost_MissingFileGivesFalse()
    {
        var module = BuildModule();
        var app = new Application();
        var host = new UIControlledApplication(app);
        var doc = new Document(app);
        var domain = AppDomain.CurrentDomain;

        Assert.True(RegisterDockpaneApp.RegisterApp(host, module, "Module.Dock"));
        Assert.Same(host, domain.GetData("dock"));
        Assert.True(RegisterStructRebarCountApp.RegisterApp(doc, module, "Module.Rebar"));
        Assert.Same(doc, domain.GetData("rebar"));
        // The updater class is found whatever the case of its name and gets the add-in id.
        Assert.True(RegisterUpdaterTrigger.RegisterUpdater(host, module, "module.UPDATER"));
        Assert.Same(host.ActiveAddInId, domain.GetData("updater+"));
        Assert.True(RegisterUpdaterTrigger.UnRegisterUpdater(host, module, "Module.Updater"));
        Assert.Same(host.ActiveAddInId, domain.GetData("updater-"));

        var missing = Path.Combine(Path.GetTempPath(), "no-module-" + Guid.NewGuid().ToString("N") + ".dll");
        Assert.False(RegisterDockpaneApp.RegisterApp(host, missing, "Module.Dock"));
        Assert.False(RegisterStructRebarCountApp.RegisterApp(doc, missing, "Module.Rebar"));
        Assert.False(RegisterUpdaterTrigger.RegisterUpdater(host, missing, "Module.Updater"));
        Assert.False(RegisterUpdaterTrigger.UnRegisterUpdater(host, missing, "Module.Updater"));
    }

    [Fact]
    public void ViewActivated_ForwardsToTheRebarModuleOnceItIsThere()
    {
        var folder = Path.Combine(AppBaseInfo.AppRunPath, "DLL");
        var path = Path.Combine(folder, "ZENTANOR.StructRebarDesign.dll");
        if (File.Exists(path)) File.Delete(path);
        try
        {
            RegisterViewActivated.OnOpen();
            Assert.Null(AppDomain.CurrentDomain.GetData("beam"));
            Directory.CreateDirectory(folder);
            BuildModule(path, BeamModuleSource);
            RegisterViewActivated.OnOpen();
            Assert.Equal("open", AppDomain.CurrentDomain.GetData("beam"));
            RegisterViewActivated.OnViewActivated();
            Assert.Equal("activated", AppDomain.CurrentDomain.GetData("beam"));
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ExternalEvent_RunsTheLatestCommandRequestOnceAtTheNextIdle()
    {
        var host = new UIControlledApplication(new Application());
        var handler = new RquestHandler();
        int runs = 0;
        handler.m_ExecuteAction = () => runs++;
        var ev = ExternalEvent.Create(handler);

        handler.Request.Make(RequestId.Command);
        ev.Raise();
        host.RaiseIdling();
        Assert.Equal(1, runs);
        // The request was taken: raising again runs nothing.
        ev.Raise();
        host.RaiseIdling();
        Assert.Equal(1, runs);
        // A later request replaces an earlier one before it runs.
        handler.Request.Make(RequestId.Command);
        handler.Request.Make(RequestId.BeforeCommand);
        ev.Raise();
        host.RaiseIdling();
        Assert.Equal(1, runs);
        Assert.Equal(RequestId.None, handler.Request.Take());
    }

    static string Printed(Action show)
    {
        var old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { show(); }
        finally { Console.SetOut(old); }
        return writer.ToString();
    }

    [Fact]
    public void Messages_ShortTextIsWrappedInTaskDialog_UserTextExceptionShownAsInformation()
    {
        string nl = Environment.NewLine;
        var wrapped = Printed(() => Assert.Equal(TaskDialogResult.Close, MessageShow.Infomation(new string('a', 37) + "bcd")));
        Assert.Contains("[示例软件] " + new string('a', 37) + nl + "bcd", wrapped);
        // Text that has its own line breaks keeps them only.
        var own = Printed(() => MessageShow.Infomation(new string('a', 36) + nl + "bcdef"));
        Assert.Contains(new string('a', 36) + nl + "bcdef" + nl, own);
        var info = Printed(() => Assert.Equal(TaskDialogResult.Close, MessageShow.Show(new ShowInfoStringException("Nothing to number."))));
        Assert.Contains("[示例软件] Nothing to number.", info);
    }

    [Fact]
    public void Messages_DebugShowOnlyLogsTheException()
    {
        string mark = "mark-" + Guid.NewGuid().ToString("N");
        string shown = Printed(() => Assert.Equal(TaskDialogResult.Ok, MessageShow.Show(new InvalidOperationException(mark), true)));
        Assert.Equal("", shown);
        string log = "";
        for (int i = 0; i < 50 && !log.Contains(mark); i++)
        {
            System.Threading.Thread.Sleep(100);
            // Read under the logger's write lock: it opens the file unshared.
            lock (SystemLogger.Default.SyncWriteObject)
                log = File.Exists(SystemLogger.Default.LogFileName) ? File.ReadAllText(SystemLogger.Default.LogFileName) : "";
        }
        Assert.Contains("InvalidOperationException: " + mark, log);
    }

    static Pipe Pipe(Document doc, double x0, double x1)
    {
        var pipe = doc.AddElement(new Pipe());
        pipe.Location = new LocationCurve(Line.CreateBound(new XYZ(x0, 0, 0), new XYZ(x1, 0, 0)));
        return pipe;
    }

    static Connector End(MEPCurve curve, int i) => curve.ConnectorManager.Connectors.Cast<Connector>().ElementAt(i);

    [Fact]
    public void ConnectedElements_WalkTheRunOnce_ElementWithoutConnectorsIsRefusedWithAMessage()
    {
        var doc = new Document(new Application());
        Pipe a = Pipe(doc, 0, 1), b = Pipe(doc, 1, 2), c = Pipe(doc, 2, 3);
        End(a, 1).ConnectTo(End(b, 0));
        End(b, 1).ConnectTo(End(c, 0));
        Assert.Equal(new Element[] { a, b, c }, CommonMep.GetConnectedElements(a, null, null, true));
        Assert.Equal(new Element[] { b, a, c }, CommonMep.GetConnectedElements(b, null, null, true));
        Assert.Same(b, CommonMep.GetConnectConnector(End(a, 1)).Owner);
        Assert.Null(CommonMep.GetConnectConnector(End(a, 0)));

        List<Element> refused = new List<Element>();
        var wall = doc.AddElement(new Wall());
        Dialogs.AnswerNext(DialogResult.OK, () => refused = CommonMep.GetConnectedElements(wall, null, null, true));
        Assert.Null(refused);
    }
}
