using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class ScheduleFieldExtend
    {
        /// <summary>
        /// 明细表字段显示合计: the field shows its total at the foot of the schedule.
        /// </summary>
        public static void SetHasTotals(this ScheduleField field)
        {
            field.DisplayType = ScheduleFieldDisplayType.Totals;
        }
    }
}
