using System;
using System.Linq;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using QUAVADOR.RevitUtils.Extends;
using DB = Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils
{
    public static class MBIDocExtension
    {
        /// <summary>
        /// Gets the use view.
        /// </summary>
        /// <param name="doc">The document.</param>
        /// <returns>Autodesk.Revit.DB.ViewPlan.</returns>
        public static Autodesk.Revit.DB.ViewPlan GetUseView(this Autodesk.Revit.DB.Document doc)
        {
            // Picks the first floor plan whose name contains "-quavador" (case-sensitive); returns
            // null when there is none.
            return doc.GetElements<Autodesk.Revit.DB.ViewPlan>().FirstOrDefault(
               t => t.Name?.IndexOf("-quavador") > -1 && t.ViewType == ViewType.FloorPlan
               );


        }

        /// <summary>
        /// 获取bim标识id
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>System.String.</returns>
        public static string GetBimId(this Autodesk.Revit.DB.Element element)
        {
            DB.Document doc = element.Document;
            // The result has the form "file:id" and comes from the document path; the outer Format
            // treats braces in the file name as format items.
            return string.Format(string.Format("{0}:{1}", doc.PathName.GetFileName(), element.Id.IntegerValue));
        }
    }

}
