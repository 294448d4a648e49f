using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using QUAVADOR.RevitUtils.Extends;
using Xunit;

namespace QUAVADOR.Tests;

/// <summary>002 command base, picking, selection and zoom, units.</summary>
public class RevitCommandTests
{
    class ProbeCommand : ExternalCommand
    {
        public override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try { return base.Execute(commandData, ref message, elements); }
            // Off Windows the host's main window is looked up in vain (user32), after the context is made.
            catch (EntryPointNotFoundException) { return Result.Failed; }
            catch (DllNotFoundException) { return Result.Failed; }
        }

        public ExternalDataWrapper Context => Wrapper;
        public object[] Seen => new object[] { CommandData, UiApp, UiDoc?.Document, App, Doc, DocCreater };
    }

    [Fact]
    public void Command_RunsInTheContextOfItsCommandData_AvailableOnlyWithADocumentUnlessAsked()
    {
        var app = new Application();
        var ui = new UIApplication(app);
        var cmd = new ProbeCommand();
        Assert.False(cmd.IsCommandAvailable(ui, null));
        cmd.IsShowNoDocument = true;
        Assert.True(cmd.IsCommandAvailable(ui, null));
        Assert.All(cmd.Seen, Assert.Null);

        var doc = new Document(app, "Plant.rvt");
        cmd.IsShowNoDocument = false;
        Assert.True(cmd.IsCommandAvailable(ui, null));
        var data = new ExternalCommandData(ui);
        string message = "";
        cmd.Execute(data, ref message, new ElementSet());
        Assert.Equal(new object[] { data, ui, doc, app, doc, doc.Create }, cmd.Seen);
        Assert.Same(cmd.Context, ExternalDataWrapper.Current);
        // The context follows the document the UI shows.
        var other = new Document(app, "Other.rvt");
        app.ActiveDocument = other;
        Assert.Same(other, cmd.Seen[4]);
    }

    // The model shown in a plan of L2.
    static UIApplication Ui(RevitModel m)
    {
        var ui = new UIApplication(m.Doc.Application);
        var vft = m.Doc.AddElement(new ViewFamilyType(ViewFamily.FloorPlan) { Name = "Floor Plan" });
        ui.ActiveUIDocument.ActiveView = ViewPlan.Create(m.Doc, vft.Id, m.L2.Id);
        return ui;
    }

    [Fact]
    public void Picks_GiveWhatTheUserPicked_CancelGivesNull()
    {
        var m = new RevitModel();
        var ui = Ui(m);
        var picks = ui.ActiveUIDocument.Selection.Picks;
        XYZ p = RevitModel.P(100, 200);
        picks.Enqueue(p);
        Assert.Same(p, ui.PickPointT("point"));
        Assert.Null(ui.PickPointT("point"));
        // A cancelled prompt is left out; none picked gives null.
        picks.Enqueue(p);
        Assert.Equal(new[] { p }, ui.PickPoints(new[] { "first", "second" }));
        Assert.Null(ui.PickPoints(new[] { "first" }));

        picks.Enqueue(new Reference(m.Door));
        Assert.Same(m.Door, ui.PickElement("element"));
        picks.Enqueue(new Reference(m.Door));
        picks.Enqueue(new Reference(m.Wall));
        Assert.Same(m.Wall, ui.PickElement("wall", typeof(Wall)));
        Assert.Null(ui.PickElement("element"));
        picks.Enqueue(new List<Reference> { new Reference(m.Wall), new Reference(m.Beam) });
        Assert.Equal(new Element[] { m.Wall, m.Beam }, ui.PickElements("elements"));
        Assert.Null(ui.PickElements("elements"));

        // An empty rectangle asks again.
        picks.Enqueue(new List<Element>());
        picks.Enqueue(new List<Element> { m.Floor });
        Assert.Equal(new Element[] { m.Floor }, ui.WindowSelectElement(null));
        Assert.Null(ui.WindowSelectElement("box"));

        // A box picked in a plan lies on the plan's level.
        picks.Enqueue(new PickedBox(RevitModel.P(0, 0, 0), RevitModel.P(1000, 1000, 500)));
        var box = ui.PickBox("box");
        Assert.Equal(new[] { m.L2.Elevation, m.L2.Elevation }, new[] { box.Min.Z, box.Max.Z });
        Assert.Null(ui.PickBox("box"));
    }

    [Fact]
    public void Selection_AddsAndClears_ShowingAnElementSelectsItAndZoomsOutAroundIt()
    {
        var m = new RevitModel();
        var ui = Ui(m);
        ui.AddSelectElement(m.Wall);
        Assert.Same(m.Wall, ui.GetSelectedElement());
        ui.AddSelectElement(new List<Element> { m.Beam, m.Floor });
        Assert.Null(ui.GetSelectedElement());
        Assert.Equal(new[] { m.Wall.Id, m.Beam.Id, m.Floor.Id }, ui.GetSelection().GetElementIds());

        // Showing the door (900 mm wide, centred at x = 1500 mm) clears the selection to it, frames it, then makes the view 20 times wider.
        ui.SetShowElements(m.Door.Id);
        Assert.Equal(new[] { m.Door.Id }, ui.GetSelection().GetElementIds());
        var corners = ui.ActiveUIDocument.GetOpenUIViews().Single().GetZoomCorners();
        Assert.Equal(RevitModel.Mm(18000), corners[1].X - corners[0].X, 6);
        Assert.Equal(RevitModel.Mm(1500), (corners[0].X + corners[1].X) / 2, 6);
    }

    [Fact]
    public void Units_FollowTheDocumentsLengthUnit()
    {
        var doc = new Document(new Application());
        try
        {
            Configuration.SetUintType(doc);
            Assert.Equal(DisplayUnitType.DUT_MILLIMETERS, Configuration.DisplayUnitType);
            Assert.Equal(1.0, 304.8.ToApi(), 9);

            var units = doc.GetUnits();
            units.SetFormatOptions(UnitType.UT_Length, new FormatOptions(DisplayUnitType.DUT_METERS));
            doc.SetUnits(units);
            Configuration.SetUintType(doc);
            Assert.Equal(DisplayUnitType.DUT_METERS, Configuration.DisplayUnitType);
            Assert.Equal(8.2021, 2.5.ToApi(), 4);
            Assert.Equal(3.048, 10.0.FromApi(), 9);
        }
        finally
        {
            Configuration.CacheDisplayUnitType = DisplayUnitType.DUT_MILLIMETERS;
        }
    }
}
