/*
 * Extension methods that read and assign the line style of a Revit curve element. The name and
 * system-style overloads search the element's own list of permitted line styles, assign the first
 * match, and return the element unchanged when nothing matches. The color overload instead finds
 * or creates a graphics style named after the color, sets its color and optional weight, then
 * assigns it. Assigning LineStyle or creating subcategories changes the document, so Revit
 * requires an open transaction around these calls.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils;
using QUAVADOR.DotNetUtils.Extend;
using BaseElementId = Autodesk.Revit.DB.ElementId;
namespace QUAVADOR.RevitUtils.Extends
{
    public static class CurveElementExtend
    {
        /// <summary>
        /// 获取当前文档中图元线的样式
        /// </summary>
        /// <param name="ce">当前图元线</param>
        /// <returns>当前文档中图元线的所有样式</returns>
        public static ElementArray GetLineStyles(this CurveElement ce)
        {
            ElementArray ea = new ElementArray();
            // GetLineStyleIds gives only the styles valid for this element; each id is resolved
            // through the element's document, so the array keeps that id order.
            var ids = ce.GetLineStyleIds();
            foreach (var item in ids)
            {
                ea.Append(ce.Document.GetElement(item));
            }
            return ea;
        }

        /// <summary>
        /// 给图元线设置样式
        /// </summary>
        /// <param name="ce">当前图元线</param>
        /// <param name="strName">图元线的样式名称</param>
        /// <returns>包含指定样式的图元线</returns>
        public static CurveElement SetLineStyle(this CurveElement ce, string strName)
        {
            ElementArray elementArray = ce.GetLineStyles();
            foreach (Element item in elementArray)
            {
                // Exact, case-sensitive name match; the first hit wins, and an unknown name leaves
                // the current style in place.
                if (item.Name == strName)
                {
                    ce.LineStyle = item;
                    return ce;
                }
            }
            return ce;
        }


        public static CurveElement SetLineStyle(this CurveElement ce, SysLineStyles sysLineStyle)
        {
            //Revit自带的样式类，有10种
            //Id -2000287仅显示的线，Id -2000284架空线，Id -2000285拆除的线，Id -2000286隐藏线，Id -2000288中心线，Id -2000044粗线样式，Id -2000042细线样式，Id -2000078通用线，Id -2009504线（隐藏线），Id -2000043中等线样式
            ElementArray elementArray = ce.GetLineStyles();
            // Matching uses the id of each style's GraphicsStyleCategory rather than the style
            // element's own id; the requested enum value decides which single id counts as a hit.
            foreach (GraphicsStyle item in elementArray)
            {
                int id = item.GraphicsStyleCategory.Id.IntegerValue;
                switch (sysLineStyle)
                {
                    case SysLineStyles.LinesBeyond:
                        if (id == -2000287) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.OverheadLines:
                        if (id == -2000284) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.DemolishedLines:
                        if (id == -2000285) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.HiddenLines:
                        if (id == -2000286) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.CenterLines:
                        if (id == -2000288) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.CurvesWideLines:
                        if (id == -2000044) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.CurvesThinLines:
                        if (id == -2000042) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.GenericLines:
                        if (id == -2000078) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.LinesHiddenLines:
                        if (id == -2009504) { ce.LineStyle = item; return ce; }
                        break;
                    case SysLineStyles.CurvesMediumLines:
                        if (id == -2000043) { ce.LineStyle = item; return ce; }
                        break;
                    // An enum value without a case lands here on every pass, so the loop finishes
                    // and the element comes back unchanged.
                    default:
                        break;
                }

            }
            return ce;
        }

        /// <summary>
        /// 利用颜色数值的名称来创建新的线样式设置线颜色
        /// 可以直接设置当前图元线的颜色
        /// </summary>
        /// <param name="ce">当前图元线</param>
        /// <param name="color">设置的颜色</param>
        /// <param name="intLineWeight">如果线宽不大于0则不改变默认线宽</param>
        /// <param name="strSytleName">如果线样式名称为空则以颜色名称“保存”</param>
        /// <returns>线样式的子类型</returns>
        public static GraphicsStyle SetLineStyle(this CurveElement ce, Color color, int intLineWeight = 0, string strSytleName = "")
        {
            if (strSytleName.IsNullOrEmpty())
            {
                // Example: red 255, green 0, blue 0 gives "RGB 255-0-0", so repeated calls with
                // one color reuse the same style instead of creating another.
                strSytleName = "RGB " + color.Red + "-" + color.Green + "-" + color.Blue;
            }
            // The lookup covers every graphics style in the document by exact name, not only those
            // under this element's category, so a same-named style elsewhere is reused.
            GraphicsStyle gs = ce.Document.GetElements<GraphicsStyle>().Find(p => p.Name.Equals(strSytleName));

            if (gs == null)
            {
                // The new subcategory sits under the element's own category, and its projection
                // graphics style is the one used.
                gs = ce.Document.Settings.Categories.NewSubcategory(ce.Category, strSytleName).GetGraphicsStyle(GraphicsStyleType.Projection);
            }
            // The color is written even when the style already existed, so every line already
            // using that style changes color too.
            gs.GraphicsStyleCategory.LineColor = color;
            // A weight of zero or below keeps the style's current weight.
            if (intLineWeight > 0)
            {
                gs.GraphicsStyleCategory.SetLineWeight(intLineWeight, GraphicsStyleType.Projection);
            }

            // Unlike the other overloads, this one returns the style rather than the element.
            ce.LineStyle = gs;
            return gs;
        }
    }
}
