#if RELEASE2016
using DB = Autodesk.Revit.DB;
#else
using DB = Autodesk.Revit.DB;
#endif

using System.Linq;
using QUAVADOR.RevitUtils.Extends;
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.MEP
{
    public static class MEPCurveTypeExtend
    {
        public static void AddFittingSet(this DB.Electrical.CableTrayConduitBase cableTrayConduit, DB.BuiltInParameter parameter, DB.ElementId elementId)
        {
            DB.ElementId typeId = cableTrayConduit.GetTypeId();
            DB.MEPCurveType mepCurveType = cableTrayConduit.Document.GetElement(typeId) as DB.MEPCurveType;
            if (mepCurveType != null)
            {
                mepCurveType.SetParameter(parameter, elementId);
            }
        }
        public static int AddRoutingRule(this DB.MEPCurveType mepCurveType, DB.RoutingPreferenceRuleGroupType groupType, DB.ElementId elementId, int index = 0)
        {
            DB.RoutingPreferenceManager routingPreferenceManager = mepCurveType.RoutingPreferenceManager;
            if (routingPreferenceManager != null)
            {
                DB.RoutingPreferenceRule routingPreferenceRule = new DB.RoutingPreferenceRule(elementId, string.Empty);
                routingPreferenceRule.AddCriterion(DB.PrimarySizeCriterion.All());
                routingPreferenceManager.AddRule(groupType, routingPreferenceRule, index);
            }
            return index;
        }
        public static DB.ElementId GetFittingSet(this DB.Electrical.CableTrayConduitBase cableTrayConduit, DB.BuiltInParameter parameter)
        {
            DB.ElementId typeId = cableTrayConduit.GetTypeId();
            DB.MEPCurveType mepCurveType = cableTrayConduit.Document.GetElement(typeId) as DB.MEPCurveType;
            DB.ElementId paraValue = null;
            if (mepCurveType != null)
            {
                paraValue = mepCurveType.GetParameterElementId(parameter);
            }
            return paraValue;
        }
        public static DB.RoutingPreferenceRule GetRoutingRule(this DB.MEPCurveType mepCurveType, DB.RoutingPreferenceRuleGroupType groupType, int index = 0)
        {
            DB.RoutingPreferenceManager routingPreferenceManager = mepCurveType.RoutingPreferenceManager;
            DB.RoutingPreferenceRule rule = null;
            if (routingPreferenceManager != null)
            {
                rule = routingPreferenceManager.GetRule(groupType, index);
            }
            return rule;
        }
        public static void RemoveFittingSet(this DB.Electrical.CableTrayConduitBase cableTrayConduit, DB.BuiltInParameter parameter)
        {
            DB.ElementId typeId = cableTrayConduit.GetTypeId();
            DB.MEPCurveType mepCurveType = cableTrayConduit.Document.GetElement(typeId) as DB.MEPCurveType;
            if (mepCurveType != null)
            {
                mepCurveType.SetParameter(parameter, DB.ElementId.InvalidElementId);
            }
        }
        public static int RemoveRoutingRule(this DB.MEPCurveType mepCurveType, DB.RoutingPreferenceRuleGroupType groupType, int index = 0)
        {
            DB.RoutingPreferenceManager routingPreferenceManager = mepCurveType.RoutingPreferenceManager;
            if (routingPreferenceManager != null)
            {
                routingPreferenceManager.RemoveRule(groupType, index);
            }
            return index;
        }
    }
}
