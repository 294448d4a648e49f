/*
 * Extension helpers that copy, move, compare and inspect Revit conduits, and look up conduit
 * types. Copy duplicates a conduit in place and then hands the copy to UpdateLocation to move it.
 * The connector queries work through the connector helpers: GetReferrenceElement starts the
 * recursive connection walk, and the other queries read each connector's AllRefs.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Extends;

using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class ConduitExtend
    {
        public static Conduit Copy(this Conduit conduit, XYZ start, XYZ end)
        {

            // A zero-length target is refused before anything is copied, so no stray element is
            // left in the document.
            if (start.IsEqual(end))
            {
                return null;
            }

            Conduit conduit1 = null;
            Document doc = conduit.Document;
            // The copy is made at a zero offset and only positioned afterwards; regenerating first
            // lets the new element's location be read and changed.
            var elementIds = doc.CopyElement(conduit.Id, XYZ.Zero);
            doc.Regenerate();

            if (elementIds.Count > 0)
            {
                // Only the first returned id is used; if the cast fails, null is passed on to
                // UpdateLocation.
                conduit1 = doc.GetElement(elementIds.FirstOrDefault()) as Conduit;
                UpdateLocation(conduit1, start, end);
            }
            return conduit1;
        }


        public static Line GetConduitCenterBoundLine(this Conduit conduit)
        {
            // Returns a clone, so callers can change the line without touching the conduit's own
            // curve.
            return conduit.Location.GetLine().Clone() as Line;
        }

        public static List<ConduitType> GetConduits(Document doc)
        {
            return doc.FilterElementTypes<ConduitType>(BuiltInCategory.OST_Conduit);
        }

        public static ConduitType GetConduitType(Document doc, string conduitTypeName)
        {
            var list = doc.FilterElementTypes<ConduitType>(BuiltInCategory.OST_Conduit);

            if (list == null)
            {
                return null;
            }

            // Reuses the type with the exact name, otherwise duplicates the first conduit type and
            // gives the copy that name. An empty list that is not null reaches list[0].
            return list.FirstOrDefault(t => t.Name == conduitTypeName) ?? list[0].DuplicateT<ConduitType>(conduitTypeName);
        }


        public static Connector GetConnector(this Conduit conduit, XYZ point)
        {
            return conduit.ConnectorManager.Connectors.GetList().FirstOrDefault(t => t.Origin.IsEqual(point));
        }

        public static List<Connector> GetConnectors(this Conduit conduit)
        {
            return conduit.ConnectorManager.Connectors.GetList();
        }

        public static Conduit GetLargerDiameter(this Conduit baseConduit, Conduit conduit2)
        {
            // Returns the base conduit when IsThanEq holds for its diameter against conduit2's,
            // and conduit2 otherwise. GetSmallerDiameter does the same with IsLessEq.
            if (!baseConduit.Diameter.IsThanEq(conduit2.Diameter))
            {
                return conduit2;
            }
            return baseConduit;
        }

        public static Connector GetReferrenceConnector(this Conduit conduit, XYZ point)
        {
            Connector connector0 = conduit.GetConnector(point);

            if (connector0 != null && connector0.IsConnected)
            {
                foreach (Connector connector1 in connector0.AllRefs.GetList())
                {
                    // Owners are compared by integer id, so a connector on the same conduit is
                    // never returned. The first match in AllRefs order wins.
                    if (connector1.Owner.Id.IntegerValue != conduit.Id.IntegerValue && connector1.ConnectorType != ConnectorType.Reference)
                    {
                        return connector1;
                    }
                }
            }

            return null;
        }

        public static List<Connector> GetReferrenceConnectors(this Conduit conduit)
        {

            var list = new List<Connector>();

            foreach (var connector0 in conduit.GetConnectors())
            {
                if (connector0.IsConnected)
                {
                    foreach (var connector1 in connector0.AllRefs.GetList())
                    {
                        // Adds one entry for each foreign connection. If a connected element meets
                        // this conduit at two ends, it appears twice.
                        if (!connector1.Owner.Id.Equals(conduit.Id))
                        {
                            list.Add(connector1);
                        }
                    }
                }
            }
            return list;
        }

        public static List<Element> GetReferrenceElement(this Conduit conduit)
        {
            var reference = new List<Element>();
            // The walk adds the starting element first, so the conduit itself is always the list's
            // first entry.
            conduit.GetConnectorReferenceElement(reference);
            return reference;
        }

        public static Conduit GetSmallerDiameter(this Conduit baseConduit, Conduit conduit2)
        {

            if (!baseConduit.Diameter.IsLessEq(conduit2.Diameter))
            {
                return conduit2;
            }
            return baseConduit;
        }

        public static string GetSystemName(this List<Conduit> listConduit)
        {
            // Checks conduits in list order and returns the first non-blank value of the named
            // parameter. An empty list, or no value, gives an empty string.
            foreach (Conduit conduit in listConduit)
            {
                string systemName = conduit.GetParameterString("系统类型");
                if (!string.IsNullOrWhiteSpace(systemName))
                {
                    return systemName;
                }
            }
            return "";
        }

        public static System.Tuple<Conduit, Line> ToTuple(this Conduit conduit)
        {
            // A curve that is not a Line gives a null second item.
            return new System.Tuple<Conduit, Line>(conduit, conduit.GetCurve() as Autodesk.Revit.DB.Line);
        }

        public static void UpdateLocation(this Conduit conduit, XYZ start, XYZ end)
        {
            if (start.IsEqual(end)) {
                return;
            }
            var lc = conduit.Location as LocationCurve;
            Line line = start.NewLine(end);
            lc.Curve = line;
            // A full-turn rotation about the new line leaves the conduit facing the way it did.
            conduit.Document.RotateElement(conduit, line, 2 * System.Math.PI);
        }

    }
}
