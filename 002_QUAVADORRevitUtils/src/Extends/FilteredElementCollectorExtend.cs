using System.Collections.Generic;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class FilteredElementCollectorExtend
    {
        /// <summary>
        /// 克隆一个正确的实例对象
        /// </summary>
        /// <param name="collector"></param>
        /// <returns></returns>
        public static FilteredElementCollector Clone(this FilteredElementCollector collector)
        {
            // This narrows the passed collector in place, so the caller's collector loses element
            // types too.
            collector.WhereElementIsNotElementType();
            var element = collector.FirstElement();
            // With no elements the narrowed collector itself comes back, not a copy.
            if (element == null) return collector;
            // The copy is built from the ids, so it can be filtered further without changing the
            // original.
            return new FilteredElementCollector(element.Document, collector.ToElementIds());
        }
        /// <summary>
        /// 过滤指定类型的元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collector"></param>
        /// <returns></returns>
        public static List<T> FilterElements<T>(this FilteredElementCollector collector)
        {
            // OfClass needs a Revit element class; T is not constrained here, so a non-element
            // type fails at run time.
            return collector.OfClass(typeof(T)).ToList<T>();
        }
        /// <summary>
        /// 过滤指定类型的元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collector"></param>
        /// <returns></returns>
        public static List<T> FilterElements<T>(this FilteredElementCollector collector, ElementFilter filter) where T : Element
        {
            // Both filters narrow the same collector, so the caller's collector is changed too.
            collector = collector.OfClass(typeof(T));
            collector = collector.WherePasses(filter);
            return collector.ToList<T>();
        }
        /// <summary>
        /// 过滤指定类型的元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collector"></param>
        /// <returns></returns>
        public static List<T> FilterElements<T>(this FilteredElementCollector collector, BuiltInCategory bic) where T : Element
        {
            var filter = new ElementCategoryFilter(bic);
            return collector.FilterElements<T>(filter);
        }
    }
}
