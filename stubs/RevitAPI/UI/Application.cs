// Stand-in for the host's API, written from the callers in 002.
using System;
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    /// <summary>What a command or an add-in start returns.</summary>
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    /// <summary>An add-in loaded at start-up.</summary>
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    /// <summary>A command the user runs.</summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>Whether a command can run now.</summary>
    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    /// <summary>
    /// The application as an add-in sees it at start-up. Host hooks: the constructor and
    /// RaiseIdling, which raises Idling (with the UI application as sender) and then runs the
    /// external events that were raised.
    /// </summary>
    public class UIControlledApplication
    {
        private readonly Application _application;

        public UIControlledApplication(Application application, AddInId activeAddInId = null)
        {
            _application = application;
            ActiveAddInId = activeAddInId ?? new AddInId(Guid.NewGuid());
        }

        public ControlledApplication ControlledApplication { get { return _application.Controlled; } }
        public AddInId ActiveAddInId { get; private set; }

        public event EventHandler<IdlingEventArgs> Idling;

        /// <summary>Host hook: one idle moment of the host.</summary>
        public void RaiseIdling()
        {
            var uiApp = new UIApplication(_application);
            var handler = Idling;
            if (handler != null) handler(uiApp, new IdlingEventArgs());
            ExternalEvent.RunPending(uiApp);
        }
    }

    /// <summary>The running UI: the application and its active document.</summary>
    public class UIApplication
    {
        public UIApplication(Application application)
        {
            if (application == null) throw new ArgumentNullException("application");
            Application = application;
        }

        public Application Application { get; private set; }

        /// <summary>The UI of the application's active document; null when none is open.</summary>
        public UIDocument ActiveUIDocument
        {
            get { return Application.ActiveDocument == null ? null : new UIDocument(Application.ActiveDocument); }
        }

        /// <summary>Queues a host command (the host runs it after the add-in returns).</summary>
        public void PostCommand(RevitCommandId commandId)
        {
            if (commandId == null) throw new ArgumentNullException("commandId");
            Application.PostedCommands.Add(commandId);
        }
    }

    /// <summary>Host commands an add-in can post.</summary>
    public enum PostableCommand { }

    /// <summary>The id of a host command.</summary>
    public class RevitCommandId
    {
        private RevitCommandId(string name) { Name = name; }

        public string Name { get; private set; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand)
        {
            return new RevitCommandId("ID_" + postableCommand.ToString().ToUpperInvariant());
        }
    }

    /// <summary>What a command gets from the host.</summary>
    public class ExternalCommandData
    {
        /// <summary>Host hook: the data a command is run with.</summary>
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; private set; }
    }

    /// <summary>Work a modeless window asks the host to do in its own context.</summary>
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    /// <summary>How the host took a raised external event.</summary>
    public enum ExternalEventRequest { Accepted = 0, Pending = 1, Denied = 2 }

    /// <summary>An event whose handler the host runs at its next idle moment after Raise.</summary>
    public class ExternalEvent : IDisposable
    {
        private static readonly List<ExternalEvent> Pending = new List<ExternalEvent>();
        private readonly IExternalEventHandler _handler;
        private bool _disposed;

        private ExternalEvent(IExternalEventHandler handler) { _handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            if (handler == null) throw new ArgumentNullException("handler");
            return new ExternalEvent(handler);
        }

        public ExternalEventRequest Raise()
        {
            if (_disposed) return ExternalEventRequest.Denied;
            lock (Pending)
            {
                if (Pending.Contains(this)) return ExternalEventRequest.Pending;
                Pending.Add(this);
            }
            return ExternalEventRequest.Accepted;
        }

        internal static void RunPending(UIApplication uiApp)
        {
            List<ExternalEvent> run;
            lock (Pending)
            {
                run = new List<ExternalEvent>(Pending);
                Pending.Clear();
            }
            foreach (var e in run) e._handler.Execute(uiApp);
        }

        public void Dispose()
        {
            _disposed = true;
            lock (Pending) Pending.Remove(this);
        }
    }

    /// <summary>The button a task dialog was closed with.</summary>
    public enum TaskDialogResult { Ok = 1, Close = 8 }

    /// <summary>A message box; Show prints the title and content to the console.</summary>
    public class TaskDialog
    {
        public TaskDialog(string title)
        {
            Title = title;
            TitleAutoPrefix = true;
        }

        public string Title { get; private set; }
        public string MainContent { get; set; }
        public bool TitleAutoPrefix { get; set; }

        /// <summary>Prints the dialog; with no buttons it is closed, so Close comes back.</summary>
        public TaskDialogResult Show()
        {
            var title = TitleAutoPrefix ? "Add-in - " + Title : Title;
            Console.WriteLine("[" + title + "] " + MainContent);
            return TaskDialogResult.Close;
        }
    }
}
