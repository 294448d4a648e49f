/*
 * Extension methods for finding, checking and duplicating Revit element types by built-in
 * category. The symbol lookup ties them together: it searches a category's types for one whose
 * given parameter points at a family symbol. If none does, it copies a type with DuplicateT and
 * points that parameter at the symbol.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class ElementTypeExtend
    {
        /// <summary>
        /// True only when the category resolves in this document and GetElements yields at least
        /// one ElementType for it.
        /// </summary>
        public static bool ExistElementType(this Document doc, BuiltInCategory cat)
        {
            bool exist = false;
            var category = doc.GetCategory(cat);
            if (category != null)
            {
                var elementTypes = doc.GetElements<ElementType>(cat);
                if (elementTypes.Count > 0)
                {
                    exist = true;
                }
            }
            return exist;
        }

        /// <summary>
        /// Stops at the first type whose parameter holds a valid element id; a missing category or
        /// no such type gives false.
        /// </summary>
        public static bool ExistElementType(this Document doc, BuiltInCategory cat, BuiltInParameter para)
        {
            bool exist = false;
            var category = doc.GetCategory(cat);
            if (category != null)
            {
                var elementTypes = doc.GetElements<ElementType>(cat);
                foreach (var et in elementTypes)
                {
                    ElementId eid = et.GetParameterElementId(para);
                    if (eid != ElementId.InvalidElementId)
                    {
                        exist = true;
                        break;
                    }
                }
            }
            return exist;
        }

        /// <summary>
        /// Gathers the type of each element matching the class, skipping null types and any already
        /// listed by IsEqual, so each type appears once in first-seen order.
        /// </summary>
        public static List<ElementType> GetElementType(this Document doc, Type type)
        {
            var result = new List<ElementType>();
            var elems = doc.FilterElements(type);
            foreach (var elem in elems)
            {
                var eleType = elem.GetElementType();
                if (eleType != null)
                {
                    bool bCheck = result.Exists(p => p.IsEqual(eleType));
                    if (!bCheck)
                    {
                        result.Add(eleType);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Needs at least one element type in the category, because the first one becomes the copy
        /// source when no type of the same family is found.
        /// </summary>
        public static ElementType GetElementType(this Document doc, FamilySymbol newSymbol, BuiltInCategory cat, BuiltInParameter para)
        {
            ElementType result = null;
            ElementType copyType = null;
            var elementTypes = doc.GetElements<ElementType>(cat);
            foreach (var et in elementTypes)
            {
                ElementId eid = et.GetParameterElementId(para);
                // An exact match ends the search; otherwise only the first type whose parameter
                // names another symbol of the same family is kept as copy source.
                if (eid.IsEqual(newSymbol.Id))
                {
                    result = et;
                    break;
                }
                else if (eid != ElementId.InvalidElementId && copyType == null)
                {
                    var symbol = doc.GetElementT<FamilySymbol>(eid);
                    if (symbol.Family.IsEqual(newSymbol.Family))
                    {
                        copyType = et;
                    }
                }
            }
            if (result == null)
            {
                if (copyType == null)
                {
                    copyType = elementTypes[0];
                }
                // The new name joins family and symbol names with a hyphen, e.g. family Door and
                // symbol 900 give Door-900.
                result = copyType.DuplicateT<ElementType>(newSymbol.Family.Name + "-" + newSymbol.Name);
                result.SetParameter(para, newSymbol.Id);
            }
            return result;
        }

        public static T DuplicateT<T>(this ElementType elementType, string strName) where T : ElementType
        {
            // Names over 128 characters are cut to their first 127; a 200-character name becomes
            // 127 long, while one of exactly 128 is kept.
            if (strName.Length > 128)
            {
                strName = strName.Substring(0, 127);
            }
            return elementType.Duplicate(strName) as T;
        }
    }
}
