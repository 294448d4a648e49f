/*
 * Extension methods on pipes for copying and relocating them, finding their connectors and
 * connected fittings, and reading or setting system type, material and diameter. Copy duplicates a
 * pipe in place, regenerates, and hands the copy to UpdateLocation, which replaces its line and
 * rotates it a full turn about that line. Connector lookup goes from GetConnector's tolerance
 * match to GetNearestConnector's fallback on GetNearConnector. Methods that copy, set or relocate
 * change the model, so they run inside an open Revit transaction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Structure;
using QUAVADOR.RevitUtils.Extends;
using QUAVADOR.DotNetUtils.Extend;
using DB = Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class PipeExtend
    {
        public static DB.Plumbing.Pipe Copy(this DB.Plumbing.Pipe pipe, DB.XYZ start, DB.XYZ end)
        {
            // A zero-length span yields null without copying anything.
            if (start.IsEqual(end)) return null;
            DB.Plumbing.Pipe newPipe = null;
            DB.Document doc = pipe.Document;
            // CopyElement with XYZ.Zero leaves the duplicate over the original; the document is
            // regenerated before the copy is read and moved.
            ICollection<ElementId> collectorIds = doc.CopyElement(pipe.Id, XYZ.Zero);
            doc.Regenerate();
            if (collectorIds.Count > 0)
            {
                newPipe = doc.GetElement(collectorIds.FirstOrDefault()) as DB.Plumbing.Pipe;
                newPipe.UpdateLocation(start, end);
            }
            return newPipe;
        }

        public static DB.Plumbing.Pipe Copy(this DB.Plumbing.Pipe pipe, DB.XYZ start, DB.XYZ end, double diameter = 65)
        {
            // With two arguments this resolves to the overload above, since C# prefers the
            // candidate needing no default parameter, so there is no recursion; the diameter, 65
            // by default, goes through ToApi before being set.
            DB.Plumbing.Pipe newPipe = pipe.Copy(start, end);
            newPipe.SetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, diameter.ToApi());
            return newPipe;
        }

        public static PipingSystemType GePipingSystemType(this DB.Plumbing.Pipe pipe)
        {
            var mepSystem = pipe.MEPSystem;
            // A pipe with no MEPSystem gives null; otherwise the system element's type is looked
            // up, unlike GetPipingSystemType below, which reads the pipe's system-type parameter.
            if (mepSystem == null) return null;
            return pipe.Document.GetElement(mepSystem.GetTypeId()) as DB.Plumbing.PipingSystemType;
        }

        public static DB.Connector GetConnector(this DB.Plumbing.Pipe pipe, DB.XYZ point)
        {
            List<DB.Connector> conns = pipe.GetConnectors();
            // Only a match within the IsEqual tolerance (0.001) is returned; otherwise the result
            // is null.
            return conns.FirstOrDefault(t => t.Origin.IsEqual(point));
        }

        public static List<DB.Connector> GetConnectors(this DB.Plumbing.Pipe pipe)
        {
            return pipe.ConnectorManager.Connectors.GetList();
        }

        public static DB.Plumbing.Pipe GetLargerDiameter(this DB.Plumbing.Pipe basePipe, DB.Plumbing.Pipe pipe2)
        {
            // basePipe is kept whenever IsThanEq holds for its diameter against pipe2's; otherwise
            // pipe2 is returned.
            if (basePipe.Diameter.IsThanEq(pipe2.Diameter))
            {
                return basePipe;
            }
            else
            {
                return pipe2;
            }
        }

        public static string GetMaterial(this DB.Plumbing.Pipe pipe)
        {
            return pipe.GetParameterString(BuiltInParameter.RBS_PIPE_MATERIAL_PARAM);
        }

        /// <summary>
        /// Tries a match within the IsEqual tolerance (0.001) first, then falls back to the
        /// connector closest to the point.
        /// </summary>
        public static DB.Connector GetNearestConnector(this DB.Plumbing.Pipe pipe, DB.XYZ point)
        {
            DB.Connector conn = pipe.GetConnector(point);
            if (conn == null)
            {
                List<DB.Connector> conns = pipe.GetConnectors();
                conn = conns.GetNearConnector(point);
            }
            return conn;
        }

        public static DB.Plumbing.PipeSystemType GetPipeSystemType(this DB.Plumbing.Pipe pipe)
        {
            // Any MEPSystem that is not a PipingSystem, including none, yields UndefinedSystemType
            // rather than null.
            DB.Plumbing.PipingSystem system = pipe.MEPSystem as DB.Plumbing.PipingSystem;
            if (system != null)
            {
                return system.SystemType;
            }
            return DB.Plumbing.PipeSystemType.UndefinedSystemType;
        }

        public static DB.Plumbing.PipingSystemType GetPipingSystemType(this DB.Plumbing.Pipe pipe)
        {
            return pipe.GetParameterElement(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM) as DB.Plumbing.PipingSystemType;
        }

        public static List<DB.XYZ> GetPoints(this DB.Plumbing.Pipe pipe)
        {
            // Start point first, then end point, both read from the location line.
            return new List<DB.XYZ>{
                pipe.Location.GetLine().StartPoint(),
                pipe.Location.GetLine().EndPoint()
                };
        }

        /// <summary>
        /// Returns the first non-logical connector on another element joined at the point. The
        /// point must match a connector, or the result is null.
        /// </summary>
        public static DB.Connector GetReferrenceConnector(this DB.Plumbing.Pipe pipe, DB.XYZ point)
        {
            DB.Connector conn = pipe.GetConnector(point);
            if (conn != null && conn.IsConnected)
            {
                foreach (var item in conn.AllRefs.GetList())
                {
                    if (item.Owner.Id.IntegerValue != pipe.Id.IntegerValue && item.ConnectorType != DB.ConnectorType.Logical)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        public static List<DB.Connector> GetReferrenceConnectors(this DB.Plumbing.Pipe pipe)
        {
            // Gathers every connector on another element referenced by any connected connector of
            // the pipe, logical ones included; duplicates are not removed.
            List<DB.Connector> refs = new List<DB.Connector>();
            foreach (DB.Connector con in pipe.GetConnectors())
            {
                if (con.IsConnected)
                {
                    foreach (var item in con.AllRefs.GetList())
                    {
                        if (!item.Owner.Id.Equals(pipe.Id))
                        {
                            refs.Add(item);
                        }
                    }
                }
            }
            return refs;
        }

        public static List<DB.Element> GetReferrenceElement(this DB.Plumbing.Pipe pipe)
        {
            List<DB.Element> results = new List<DB.Element>();
            pipe.GetConnectorReferenceElement(results);
            return results;
        }

        /// <summary>
        ///从初始管道开始,收集所有相连的管件,不重复添加
        /// </summary>
        /// <param name="pipe">初始的管道</param>
        public static List<DB.Element> GetReferrenceFitting(this DB.Plumbing.Pipe pipe, DB.Connector connectorSpecify = null)
        {
            // collectors is both queue and result: only pipe fittings are appended and only
            // appended elements are expanded, so the walk goes fitting to fitting and never
            // through a pipe. Example: pipe P joined to elbow E, E to pipe Q, Q to tee T; from P,
            // E is added, E leads only to P and Q, so the result is [E] and T is not reached.
            var collectors = new List<DB.Element> { pipe };
            for (int i = 0; i < collectors.Count; i++)
            {
                List<DB.Connector> conns;
                if (connectorSpecify != null && i == 0)
                {
                    conns = new List<DB.Connector> { connectorSpecify };
                }
                else
                {
                    // Beyond the first element only piping-domain connectors are followed; with
                    // connectorSpecify the start pipe is searched through that connector alone.
                    conns = collectors[i].GetConnectors(Domain.DomainPiping).ToList();
                }
                foreach (DB.Connector con in conns)
                {
                    if (con.ConnectorType != ConnectorType.Logical && con.IsConnected)
                    {

                        foreach (var item in con.GetReferenceElements())
                        {
                            if (item is DB.FamilyInstance family && family.GetCategory() == DB.BuiltInCategory.OST_PipeFitting)
                            {
                                if (collectors.All(t => !t.IsEqual(item)))
                                {
                                    collectors.Add(item);
                                }
                            }
                        }
                    }
                }
            }
            // Drops the seed pipe held at index 0.
            collectors.RemoveAll(r => r.Id.IntegerValue == pipe.Id.IntegerValue);
            return collectors;
        }

        public static DB.Plumbing.Pipe GetSmallerDiameter(this DB.Plumbing.Pipe basePipe, DB.Plumbing.Pipe pipe2)
        {
            // Mirrors GetLargerDiameter: basePipe is kept whenever IsLessEq holds.
            if (basePipe.Diameter.IsLessEq(pipe2.Diameter))
            {
                return basePipe;
            }
            else
            {
                return pipe2;
            }
        }

        public static bool IsVerticalPipe(this DB.Plumbing.Pipe pipe)
        {
            var line = pipe.Location.GetLine();
            // Vertical means start and end coincide once Z is set to 0 and the height difference,
            // converted by FromApi, exceeds 20 by IsThan.
            return line.StartPoint().NewZ(0).IsEqual(line.EndPoint().NewZ(0)) && (Math.Abs(line.StartPoint().Z - line.EndPoint().Z)).FromApi().IsThan(20);
        }

        public static bool IsVerticalPipe(this DB.MEPCurve pipe)
        {
            var line = pipe.Location.GetLine();
            return line.StartPoint().NewZ(0).IsEqual(line.EndPoint().NewZ(0)) && (Math.Abs(line.StartPoint().Z - line.EndPoint().Z)).FromApi().IsThan(20);
        }

        public static void Refurbish(this DB.Plumbing.Pipe pipe)
        {
            DB.LocationCurve lc = pipe.Location as DB.LocationCurve;
            // A 360-degree rotation about the pipe's own line leaves its geometry where it was
            // while still applying a rotate operation to the element.
            pipe.Document.RotateElement(pipe, lc.GetLine(), 360 * Math.PI / 180);
        }

        public static void SetDia(this DB.Plumbing.Pipe pipe, double dia)
        {
            // dia is written as given, with no ToApi conversion, unlike the Copy overload.
            pipe.SetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, dia);
        }

        public static void SetSystemTypeC(this DB.Plumbing.Pipe pipe, ElementId elementID)
        {
            pipe.SetParameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM, elementID);
        }

        public static Tuple<DB.Plumbing.Pipe, DB.Line> ToTuple(this DB.Plumbing.Pipe pipe)
        {
            // The line is null when the pipe's curve is not a Line.
            return new Tuple<DB.Plumbing.Pipe, DB.Line>(pipe, pipe.GetCurve() as DB.Line);
        }

        public static void UpdateLocation(this DB.Plumbing.Pipe pipe, DB.XYZ start, DB.XYZ end)
        {
            // Equal points or a location that is not a LocationCurve leave the pipe unchanged.
            if (start.IsEqual(end)) return;
            DB.LocationCurve lc = pipe.Location as DB.LocationCurve;
            if (lc == null) return;
            var line = start.NewLine(end);
            // If SameDirection says the new line does not run the current curve's way, it is
            // reversed first, so the pipe keeps its orientation.
            if (!lc.Curve.SameDirection(line)) line = line.Reverse();
            lc.Curve = line;
            // Ends with the same full-turn rotation as Refurbish.
            pipe.Document.RotateElement(pipe, line, 360 * Math.PI / 180);
        }
    }
}
