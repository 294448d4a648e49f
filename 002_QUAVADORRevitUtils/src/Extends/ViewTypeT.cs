/*
 * View kinds with Chinese display labels in CnText attributes. Undefined is the zero default, and
 * the others are numbered 1 to 4 in declaration order.
 */
namespace QUAVADOR.RevitUtils.Extends
{
    public enum ViewTypeT
    {
        Undefined=0,
        [CnText("三维视图")]
        ThreeDimensional,
        [CnText("楼层平面")]
        FloorPlan,
        [CnText("天花板平面")]
        CeilingPlan,
        [CnText("结构平面")]
        StructuralPlan
    }
}
