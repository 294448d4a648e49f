using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using QUAVADOR.DotNetUtils;
using QUAVADOR.RevitUtils.Extends;

namespace QUAVADOR.Example
{
    /// <summary>
    /// Example program: uses 001 once (zips a folder it made and reads it back), then plays the
    /// host for 002's add-in start and one command (on the host stand-in in stubs/).
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            // Windows-style separators as the library expects; under Mono run with MONO_IOMAP=all.
            string work = Path.Combine(Path.GetTempPath(), "quavador-example");
            if (Directory.Exists(work))
            {
                Directory.Delete(work, true);
            }
            string folder = work + "\\data";
            Directory.CreateDirectory(folder + "\\sub");
            File.WriteAllText(folder + "\\hello.txt", "hello from 001");
            File.WriteAllText(folder + "\\sub\\note.txt", "a file in a subfolder");

            string zip = work + "\\data.zip";
            CompressHelper.CompressFiles(folder, zip);
            CompressHelper.DeCompressFiles(zip, work + "\\unzipped");

            Console.WriteLine("001 zipped " + folder + " to " + zip + " and read it back:");
            string back = work + "\\unzipped\\data";
            foreach (string name in new[] { "hello.txt", "sub\\note.txt" })
            {
                Console.WriteLine("  " + name + ": " + File.ReadAllText(back + "\\" + name));
            }

            RunHost();
            return 0;
        }

        /// <summary>The host's part: start the add-in, open a document, idle, change it, run a command, shut down.</summary>
        private static void RunHost()
        {
            var app = new Application();
            var host = new UIControlledApplication(app);
            var addin = new ExternalApplication();
            Console.WriteLine("002 OnStartup: " + addin.OnStartup(host));

            var doc = new Document(app, "Example.rvt");
            addin.ZentanorDocChanged += (s, e) =>
                Console.WriteLine("002 relayed DocumentChanged: " + e.GetAddedElementIds().Count + " element(s) added to " + e.GetDocument().Title);
            host.RaiseIdling();
            var context = ExternalDataWrapper.Current;
            Console.WriteLine("002 first Idling made the context: " + (context == null ? "none" : context.Doc.Title));

            var wall = doc.AddElement(new Wall { Location = new LocationCurve(Line.CreateBound(new XYZ(0, 0, 0), new XYZ(10, 0, 0))) });
            doc.RaiseDocumentChanged(new[] { wall.Id }, null, null);

            var uiApp = new UIApplication(app);
            var command = new CountWallsCommand();
            Console.WriteLine("002 IsCommandAvailable: " + command.IsCommandAvailable(uiApp, app.Create.NewCategorySet()));
            string message = string.Empty;
            var result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            Console.WriteLine("002 Execute: " + result + ", " + message);

            Console.WriteLine("002 OnShutdown: " + addin.OnShutdown(host));
        }
    }

    /// <summary>A command of an add-in: counts the walls of the active document.</summary>
    internal class CountWallsCommand : ExternalCommand
    {
        public override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                base.Execute(commandData, ref message, elements);
            }
            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
            {
                // The base looks up the host's main window through the Windows API, which is not there
                // off Windows; the command's context is made before that.
                message = "(no host window: " + ex.GetType().Name + ") ";
            }
            int walls = new FilteredElementCollector(Doc).OfClass(typeof(Wall)).ToElements().Count;
            message += Doc.Title + " has " + walls + " wall(s)";
            return Result.Succeeded;
        }
    }
}
