/*
 * Picks, from a list of connectors, the one whose origin lies nearest a point by scanning once and
 * keeping a running minimum; a null or empty list yields null, and a later connector replaces the
 * current one only when IsLess holds.
 */
using System.Collections.Generic;
using QUAVADOR.DotNetUtils.Extend;
using DB = Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class MEPExtend
    {
        public static DB.Connector GetNearConnector(this List<DB.Connector> conList, DB.XYZ point)
        {
            DB.Connector resCon = null;
            if (conList != null)
            {
                double minLength = double.MaxValue;
                foreach (DB.Connector con in conList)
                {
                    var len = con.Origin.DistanceTo(point);
                    if (len.IsLess(minLength))
                    {
                        minLength = len;
                        resCon = con;
                    }
                }
            }
            return resCon;
        }
    }
}
