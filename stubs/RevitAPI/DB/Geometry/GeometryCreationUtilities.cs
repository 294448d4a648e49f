// Stand-in for the host's API (Revit): solid construction from profiles, written from the callers in 002.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class GeometryCreationUtilities
    {
        public static Solid CreateRevolvedGeometry(Frame coordinateFrame, IList<CurveLoop> profileLoops, double startAngle, double endAngle)
        {
            throw new NotImplementedException();
        }
    }
}
