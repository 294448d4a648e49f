/*
 * Extension methods for Revit elements, categories and ids: id comparisons, family and type
 * lookup, geometry extraction, bounding-box measures, hosted sub-element handling, copying and
 * moving, shared-parameter and material access, and tag lookup. Most geometry helpers build on the
 * GetSolids overloads, whose solids feed the face, edge and planar-face queries. Hosted children
 * are found through Host or HostFace ids plus GetOpening. SubElementTo, SubElementDelete,
 * CopyWithSub, Copy, Delete, MoveWithSub, BindSharedParameter, IsOrder and the material setters
 * change the document, so they must run inside an open Revit transaction.
 */
using Autodesk.Revit.DB;
using QUAVADOR.DotNetUtils.Extend;
using System.Collections.Generic;
using System.Linq;

namespace QUAVADOR.RevitUtils.Extends
{
    public static partial class ElementExtend
    {

        #region Filter

        public static bool IsEqual(this Element elem1, Element elem2)
        {
            // Two elements count as equal when their ids carry the same integer value, not when
            // they are the same object.
            return elem1.Id.IsEqual(elem2.Id);
        }

        public static bool IsEqual(this Element elem, int intId)
        {
            return elem.Id.IntegerValue == intId;
        }

        public static bool IsEqual(this Category cat1, Category cat2)
        {
            return cat1.Id.IsEqual(cat2.Id);
        }

        public static bool IsEqual(this Category cat, BuiltInCategory bic)
        {
            // Compares the category id with the enum value as integers, which works because
            // built-in categories have negative ids matching their BuiltInCategory values.
            return cat.Id.IntegerValue == (int)bic;
        }

        public static bool IsEqual(this ElementId elemId1, ElementId elemId2)
        {
            return elemId1.IntegerValue == elemId2.IntegerValue;
        }

        #endregion

        #region Element

        public static BuiltInCategory GetCategory(this Element elem)
        {
            // Elements with no category, such as some internal elements, yield the out-of-range
            // value -1 instead of throwing, so callers can compare it against real categories.
            var result = (BuiltInCategory)(-1);
            if (elem.Category != null)
                result = (BuiltInCategory)elem.Category.Id.IntegerValue;
            return result;
        }

        public static FamilySymbol GetFamilySymbol(this Element elem)
        {
            FamilySymbol result = null;
            // A FamilySymbol is returned as is; otherwise only a FamilyInstance supplies a symbol,
            // and any other element gives null.
            if (elem is FamilySymbol) return elem as FamilySymbol;

            var fi = elem.GetFamilyInstance();
            if (fi != null)
                result = fi.Symbol;
            return result;
        }

        public static Family GetFamily(this Element elem)
        {
            Family result = null;
            var symb = elem.GetFamilySymbol();
            if (symb != null)
                result = symb.Family;
            return result;
        }

        public static Element GetFamilyOrType(this Element elem)
        {
            // For a FamilyInstance or FamilySymbol the Family is returned; for anything else the
            // element's type from GetElementType is the fallback, which can also be null.
            Element result = elem.GetFamily();
            if (result == null)
                result = elem.GetElementType();
            return result;
        }

        /// <summary>
        /// 专用于获取当前Element的FamilyInstance类
        /// </summary>
        public static FamilyInstance GetFamilyInstance(this Element elem) { return elem as FamilyInstance; }

        /// <summary>
        /// 专门用于判断当前Element是否属于FamilyInstance类
        /// </summary>
        public static bool IsFamilyInstance(this Element elem) { return elem.GetFamilyInstance() != null; }

        public static Wall GetWall(this Element elem) { return elem as Wall; }

        public static bool IsWall(this Element elem) { return elem.GetWall() != null; }

        public static Solid GetSolid(this Element elem)
        {
            // Returns the first solid of GetSolids, or null when the element yields none.
            Solid solid = null;
            var listSolid = elem.GetSolids();
            if (listSolid != null && listSolid.Count > 0)
            {
                solid = listSolid[0];
            }
            return solid;
        }

        public static List<Solid> GetSolids(this Element elem)
        {
            // ComputeReferences asks Revit to attach geometry references, so faces and edges taken
            // from these solids can be used for dimensions or hosting.
            var option = new Options() { ComputeReferences = true };
            if (elem == null) return new List<Solid>();
            return elem.GetSolids(option);
        }

        public static List<Solid> GetSolids(this Element elem, Options options)
        {
            if (elem == null) return new List<Solid>();
            GeometryElement geoElem = elem.get_Geometry(options);
            if (geoElem == null)
            {
                return new List<Solid>();
            }
            return geoElem.GetSolids();
        }

        public static List<Line> GetLines(this Element elem)
        {
            // Options come from the creation application held by ExternalDataWrapper.Current,
            // which must be set before this is called.
            var option = ExternalDataWrapper.Current.AppCreater.NewGeometryOptions();
            option.ComputeReferences = true;
            GeometryElement geoElem = elem.get_Geometry(option);
            if (geoElem == null)
            {
                return new List<Line>();
            }
            return geoElem.GetLines();
        }

        public static List<Face> GetFaces(this Element elem)
        {
            var faces = new List<Face>();
            var listSolid = elem.GetSolids();
            if (listSolid == null || listSolid.Count == 0)
            {
                return faces;
            }
            foreach (var solid in listSolid)
            {
                faces.AddRange(solid.Faces.ToList<Face>());
            }
            return faces;
        }

        /// <summary>
        /// Solids found inside GeometryInstance symbol geometry go to symbolSolids; solids directly on the
        /// element are returned. Symbol geometry is in the family's own coordinates, not the
        /// model's. Returns null, not an empty list, when geoElement is null.
        /// </summary>
        static List<Solid> GetSolids(this GeometryElement geoElement, out List<Solid> symbolSolids)
        {
            var listSolid = new List<Solid>();
            symbolSolids = new List<Solid>();
            // Callers that go through the Element overload never reach this null return because
            // they check the geometry first.
            if (geoElement == null)
            {
                return null;
            }
            Solid solid = null;
            foreach (var geoObj in geoElement)
            {
                GeometryObject geoObject = geoObj;
                if (geoObject is GeometryInstance)
                {
                    GeometryInstance geoInstance = geoObject as GeometryInstance;
                    var symbolGeoElement = geoInstance.SymbolGeometry;
                    if (symbolGeoElement != null)
                    {
                        foreach (var symbolSolid in symbolGeoElement)
                        {
                            // Only Solid objects directly inside the symbol geometry are taken;
                            // curves and nested instances at that level are passed over.
                            geoObject = symbolSolid;
                            solid = geoObject as Solid;
                            // Solids with no faces are skipped, since Revit geometry often
                            // contains empty solids that would add nothing to face lists.
                            if (solid != null && solid.Faces != null && solid.Faces.Size > 0)
                            {
                                symbolSolids.Add(solid);
                            }
                        }
                    }
                }
                else
                {
                    solid = geoObject as Solid;
                    if (solid != null && solid.Faces != null && solid.Faces.Size > 0)
                    {
                        listSolid.Add(solid);
                    }
                }
            }

            return listSolid;
        }

        static List<Solid> GetSolids(this Element elem, out List<Solid> listSoild, Options option)
        {
            // The out list is set before the null checks so callers can always iterate it, even
            // when no geometry is found.
            listSoild = new List<Solid>();
            if (elem == null) return new List<Solid>();
            GeometryElement geoElem = elem.get_Geometry(option);
            if (geoElem == null)
            {
                return new List<Solid>();
            }
            return geoElem.GetSolids(out listSoild);
        }

        public static List<Face> GetFaces(this Element elem, out List<Face> jubuFaces)
        {
            // Fine detail level is requested so the faces match the most detailed family
            // representation.
            var option = new Options() { ComputeReferences = true, DetailLevel = ViewDetailLevel.Fine };
            jubuFaces = new List<Face>();
            var faces = new List<Face>();
            // Direct solids go to the returned faces, solids from instance symbol geometry to
            // jubuFaces; the early return only happens when both lists are empty.
            var listSolid = elem.GetSolids(out List<Solid> listJubuSolid, option);
            if ((listSolid == null || listSolid.Count == 0) && (listJubuSolid == null || listJubuSolid.Count == 0))
            {
                return faces;
            }
            foreach (var solid in listSolid)
            {
                faces.AddRange(solid.Faces.ToList<Face>());
            }
            foreach (var solid in listJubuSolid)
            {
                jubuFaces.AddRange(solid.Faces.ToList<Face>());
            }
            return faces;
        }

        public static bool IsNeedConvert(this Element elem)
        {
            // Geometry is extracted again on every call; the result is true when any face comes
            // from instance symbol geometry.
            elem.GetFaces(out List<Face> jubuFaces);
            return jubuFaces.Count > 0;
        }

        public static PlanarFace GetPlanarFace(this Element elem, XYZ normal)
        {
            PlanarFace result = null;
            // findAll false makes the list overload stop at the first match, so this returns that
            // face or null.
            var pfs = elem.GetPlanarFace(normal, false);
            if (pfs.Count > 0)
            {
                result = pfs[0];
            }
            return result;
        }

        public static List<PlanarFace> GetPlanarFace(this Element elem, XYZ normal, bool findAll)
        {
            var listResult = new List<PlanarFace>();
            foreach (var face in elem.GetFaces())
            {
                var pf = face as PlanarFace;
                // The normal is compared with the XYZ IsEqual extension, so only faces facing the
                // given direction match; reversed faces do not.
                if (pf != null && null != pf && pf.FaceNormal.IsEqual(normal))
                {
                    listResult.Add(pf);
                    if (!findAll)
                    {
                        break;
                    }
                }
            }
            return listResult;
        }

        public static List<Edge> GetEdges(this Element elem)
        {
            var edges = new List<Edge>();
            var listSolid = elem.GetSolids();
            if (listSolid == null || listSolid.Count == 0)
            {
                return edges;
            }
            foreach (var solid in listSolid)
            {
                edges.AddRange(solid.Edges.ToList<Edge>());
            }
            return edges;
        }

        public static Curve GetAnalyticalCurve(this Element elem)
        {
            Curve result = null;
            var analyticalModel = elem.GetAnalyticalModel();
            // Only a single-curve analytical model gives a curve; multi-curve models return null.
            if (analyticalModel.IsSingleCurve())
            {
                result = analyticalModel.GetCurve();
            }
            return result;
        }

        public static List<Curve> GetPlanarFaceCurve(this Element elem, XYZ normal)
        {
            var result = new List<Curve>();
            // Family instances delegate to GetOriginalPlanarCurve with the given normal; other
            // elements use the first planar face whose normal equals +Z, and give an empty list
            // when none is found.
            if (elem.IsFamilyInstance())
            {
                result = elem.GetFamilyInstance().GetOriginalPlanarCurve(normal);
            }
            else
            {
                var face = elem.GetPlanarFace(XYZ.BasisZ);
                if (face != null)
                {
                    result = face.GetCurves();
                }
            }
            return result;
        }

        public static Curve GetCurve(this Element elem)
        {
            Curve result = null;
            // Grids expose their curve directly; other elements are read through their Location.
            if (elem is Grid)
            {
                result = (elem as Grid).Curve;
            }
            else
            {
                result = elem.Location.GetCurve();
            }
            return result;
        }

        public static CurveArray GetAnalyticalCurves(this Element elem)
        {
            var result = new CurveArray();
            var analyticalModel = elem.GetAnalyticalModel();
            // Unlike most helpers here, both the missing-model case and the no-active-curves case
            // return null, not an empty CurveArray.
            if (analyticalModel == null)
            {
                return null;
            }
            var curves = analyticalModel.GetCurves(Autodesk.Revit.DB.Structure.AnalyticalCurveType.ActiveCurves);
            if (curves.Count == 0)
            {
                return null;
            }
            foreach (var curve in curves)
            {
                result.Append(curve);
            }
            return result;
        }

        public static double GetHeight(this Element elem)
        {
            double jubuBottom = 0.0;
            return elem.GetHeight(out jubuBottom);
        }

        public static double GetHeight(this Element elem, out double dBottom)
        {
            double result = 0.0;
            dBottom = 0.0;
            // Passing null takes the model bounding box rather than one for a view. Example: Min.Z
            // 3 and Max.Z 13 give a height of 10 and dBottom 3; without a box both stay 0.
            BoundingBoxXYZ bbox = elem.get_BoundingBox(null);
            if (bbox != null)
            {
                dBottom = bbox.Min.Z;
                result = bbox.Max.Z - bbox.Min.Z;
            }
            return result;
        }

        public static double GetElementHeightMm(this Element elem)
        {
            // The height passes through FromApi and then Round, so the result is in the unit
            // FromApi produces, not in internal units.
            return elem.GetHeight().FromApi().Round();
        }

        public static double GetElementHeightMm(this Element elem, out double dBottom)
        {
            dBottom = 0.0;
            var topHeight = elem.GetHeight(out dBottom);
            // Bottom and height are converted and rounded separately, each from its own internal
            // value.
            dBottom = dBottom.FromApi().Round();
            return topHeight.FromApi().Round();
        }

        public static XYZ GetColumnLocationPoint(this FamilyInstance elem)
        {
            var xyz = new XYZ(0, 0, 0);
            if (elem != null)
            {
                // The X and Y come from the location point; only Z is replaced when a bounding box
                // exists, and a null instance gives the origin.
                xyz = elem.GetLocationPoint();
                var boundBox = elem.get_BoundingBox(null);
                if (boundBox != null)
                {
                    // Box bottom is converted with FromApi, rounded, then converted back with
                    // ToApi, so Z snaps to whatever Round keeps in the FromApi unit.
                    var bottomZM = boundBox.Min.Z.FromApi().Round();
                    var bottomZAPI = bottomZM.ToApi();
                    xyz = xyz.NewZ(bottomZAPI);
                }
            }
            return xyz;
        }

        public static XYZ GetColumnLocationTopPoint(this FamilyInstance elem)
        {
            var xyz = new XYZ(0, 0, 0);
            if (elem != null)
            {
                // Same as GetColumnLocationPoint but using the top of the bounding box.
                xyz = elem.GetLocationPoint();
                var boundBox = elem.get_BoundingBox(null);
                if (boundBox != null)
                {
                    var topZMm = boundBox.Max.Z.FromApi().Round();
                    var topZApi = topZMm.ToApi();
                    xyz = xyz.NewZ(topZApi);
                }
            }
            return xyz;
        }

        public static List<FamilyInstance> GetSubElement(this Element elem, BuiltInCategory bic)
        {
            // Only instances whose Host is this element are kept; instances attached only by
            // HostFace are not included here.
            return elem.Document.GetFamilyInstance(bic).Where(f => f.Host != null && f.Host.Id == elem.Id).ToList();
        }

        public static List<Element> GetSubElement(this Element elem)
        {
            var result = new List<Element>();
            List<FamilyInstance> listSubElement = null;
            // Instances hosted either directly or on one of this element's faces are collected,
            // then the element's openings from GetOpening are appended after them.
            listSubElement = elem.Document.FilterElements<FamilyInstance>().
                Where(f => (f.Host != null && f.Host.Id == elem.Id)
                    || (f.HostFace != null && f.HostFace.ElementId == elem.Id)).ToList();

            var listOpeing = elem.GetOpening();

            listSubElement.ForEach(p => result.Add(p));
            listOpeing.ForEach(p => result.Add(p));

            return result;
        }

        public static List<Element> GetIntersectElements(this Element elem)
        {
            List<Element> result = null;
            result = elem.Document.GetElements<Element>(elem);
            // The element itself is removed from the result, matched by id.
            result.RemoveAll(p => p.IsEqual(elem));
            return result;
        }

        public static List<Element> GetIntersectElements(this Element element, BuiltInCategory category, bool flag = false)
        {
            var collector = new FilteredElementCollector(element.Document);
            var efi = new ElementIntersectsElementFilter(element);
            var ecf = new ElementCategoryFilter(category);
            // The cheap category filter runs before the geometric ElementIntersectsElementFilter,
            // so the slow intersection test sees only elements of the category.
            collector.WherePasses(ecf);
            collector.WherePasses(efi);
            var result = collector.ToList();
            // With flag true the element itself stays in the result if it passes both filters.
            if (!flag)
            {
                result.RemoveAll(p => p.IsEqual(element));
            }
            return result;
        }

        public static void SubElementTo(this Element origin, Element target)
        {
            var doc = target.Document;
            var listOpening = origin.GetOpening();
            foreach (var opening in listOpening)
            {
                // Rectangular openings on a wall target are recreated from the two corner points
                // in BoundaryRect; all others use their boundary curves with the
                // perpendicular-to-face flag set true.
                if (opening.IsRectBoundary && target is Wall)
                {
                    doc.Create.NewOpening(target as Wall,
                                opening.BoundaryRect[0], opening.BoundaryRect[1]);
                }
                else
                {
                    doc.Create.NewOpening(target, opening.BoundaryCurves, true);
                }

            }

            var listSubElement = origin.GetSubElement();
            var listFI = new List<FamilyInstance>();
            foreach (var item in listSubElement)
            {
                // Openings and other non-FamilyInstance sub-elements are dropped here, since they
                // were already copied above.
                if (item is FamilyInstance) listFI.Add(item as FamilyInstance);
            }
            foreach (var item in listFI)
            {
                // Only instances whose Host is the origin are recreated; those found solely
                // through HostFace are not.
                if (item.Host != null && item.Host.Id == origin.Id)
                {
                    var xyz = item.GetLocationPoint();
                    // Each copy uses the original's location point, symbol and structural type
                    // with the target as host; instances without a location point are skipped.
                    if (xyz != null) doc.Create.NewFamilyInstance(xyz, item.Symbol, target, item.StructuralType);
                }
            }


        }

        public static List<ElementId> SubElementDelete(this Element origin, Curve subCurve)
        {
            var listId = new List<ElementId>();
            var listSub = origin.GetSubElement();
            foreach (var element in listSub)
            {
                // A null curve deletes every sub-element, which is how Delete removes hosted
                // children before the element itself.
                if (null == subCurve)
                {
                    listId.Add(element.Id);
                    origin.Document.Delete(element.Id);
                }
                else
                {
                    var bbox = element.get_BoundingBox(null);
                    var center = (bbox.Min + bbox.Max) / 2;

                    var sub = subCurve.Clone();
                    // The clone is made unbound so its distance to the center is the distance to
                    // the infinite line or full curve.
                    sub.MakeUnbound();

                    // The distances differ only when the center's nearest point lies beyond the
                    // bound curve's ends. Example: a line from (0,0,0) to (10,0,0) and a center at
                    // (15,2,0) give 2 unbound and about 5.39 bound, so the element is deleted; a
                    // center at (5,2,0) gives 2 for both and is kept.
                    if (!sub.Distance(center).IsEqual(subCurve.Distance(center)))
                    {
                        listId.Add(element.Id);
                        origin.Document.Delete(element.Id);
                    }
                }
            }
            // Only ids deleted directly by this loop are returned.
            return listId;
        }

        /// <summary>
        /// 复制当前元素及其附属构件
        /// </summary>
        /// <param name="elem">复制元素</param>
        /// <param name="offset">偏差</param>
        /// <returns>复制后的元素</returns>
        public static Element CopyWithSub(this Element elem, XYZ offset)
        {
            List<ElementId> lisCopyIds;
            // Discards the list of copied ids and returns only the main copy.
            return elem.CopyWithSub(offset, out lisCopyIds);
        }

        /// <summary>
        /// 复制当前元素及其附属构件
        /// </summary>
        /// <param name="elem">复制元素</param>
        /// <param name="offset">偏差</param>
        /// <returns>复制后的元素</returns>
        public static Element CopyWithSub(this Element elem, XYZ offset, out List<ElementId> listCopys)
        {
            Element copy = null;
            var doc = elem.Document;

            var listIds = new List<ElementId>();

            listIds.Add(elem.Id);

            var boundBox = elem.get_BoundingBox(null);

            // Candidates come from doc.GetElements for the element's bounding box; only family
            // instances hosted on one of this element's faces join the copy set.
            foreach (var eleAll in doc.GetElements(boundBox))
            {
                if (!(eleAll is FamilyInstance)) { continue; }

                var fi = eleAll as FamilyInstance;
                if (fi.HostFace != null && fi.HostFace.ElementId == elem.Id)
                {
                    listIds.Add(fi.Id);
                }
            }

            // Copying the host and its face-hosted instances in one call lets Revit copy them
            // together in a single operation.
            var collection = ElementTransformUtils.CopyElements(doc, listIds, offset);

            // Regeneration brings the new elements up to date before they are read below.
            doc.Regenerate();

            // The same list is reused to hold the ids of the new elements, which become the out
            // value.
            listIds.Clear();
            foreach (var eleId in collection)
            {
                listIds.Add(eleId);
                var ele = doc.GetElement(eleId);
                // The first new element whose category matches the original's is returned as the
                // copy; if none matches, the result is null.
                if (null == copy && ele.Category.Id.IntegerValue == elem.Category.Id.IntegerValue)
                {
                    copy = ele;
                }
            }
            listCopys = listIds;
            return copy;
        }

        public static Element Copy(this Element elem, XYZ offset)
        {
            if (elem == null) return null;
            var doc = elem.Document;
            var collection = ElementTransformUtils.CopyElement(doc, elem.Id, offset);
            Element copy = null;
            // Only the first id from CopyElement is used; an empty result leaves null.
            foreach (var eleId in collection)
            {
                copy = doc.GetElement(eleId);
                break;
            }
            return copy;
        }

        public static ICollection<ElementId> Delete(this Element elem)
        {
            if (elem == null) return null;
            //删除附属
            elem.SubElementDelete(null);
            return elem.Document.Delete(elem.Id);
        }

        /// <summary>
        /// 移动当前元素以及附属构件
        /// </summary>
        /// <param name="elem">移动元素</param>
        /// <param name="offset">偏差</param>
        public static void MoveWithSub(this Element elem, XYZ offset)
        {
            var doc = elem.Document;
            var listIds = new List<ElementId>();

            listIds.Add(elem.Id);

            var boundBox = elem.get_BoundingBox(null);

            // Uses the same face-hosted selection as CopyWithSub, so the element and those
            // instances move together in one call.
            foreach (var eleAll in doc.GetElements(boundBox))
            {
                if (!(eleAll is FamilyInstance)) { continue; }

                var fi = eleAll as FamilyInstance;
                if (fi.HostFace != null && fi.HostFace.ElementId == elem.Id)
                {
                    listIds.Add(fi.Id);
                }
            }

            ElementTransformUtils.MoveElements(elem.Document, listIds, offset);
        }

        #endregion

        #region Instance

        /// <summary>
        /// 解决同一坐标两个重复标注，文字相互遮挡的情况
        /// </summary>
        /// <param name="newDimension"></param>
        public static void DimensionDodeg(this Dimension newDimension)
        {
            // Acts only when the dimension has segments, and reads the first two of them.
            if (newDimension.NumberOfSegments > 0)
            {
                var firstSeg = newDimension.Segments[0];
                var secondSeg = newDimension.Segments[1];

                // The limit is 350 passed through ToApi; padding is applied when either segment's
                // value is below it and not equal to it by IsEqual.
                var valueMaxLen = 350.0.ToApi();

                if ((!firstSeg.Value.Value.IsEqual(valueMaxLen) &&
                    firstSeg.Value.Value < valueMaxLen) ||
                    (!secondSeg.Value.Value.IsEqual(valueMaxLen) &&
                    secondSeg.Value.Value < valueMaxLen))
                {
                    // Segments with the same origin X are ordered by Y, otherwise by X; the lower
                    // one gets a five-space suffix and the higher one a prefix, pushing the two
                    // texts apart.
                    if (firstSeg.Origin.X.IsEqual(secondSeg.Origin.X))
                    {
                        if (firstSeg.Origin.Y < secondSeg.Origin.Y)
                        {
                            firstSeg.Suffix = "     ";
                            secondSeg.Prefix = "     ";
                        }
                        else
                        {
                            firstSeg.Prefix = "     ";
                            secondSeg.Suffix = "     ";
                        }
                    }
                    else
                    {
                        if (firstSeg.Origin.X < secondSeg.Origin.X)
                        {
                            firstSeg.Suffix = "     ";
                            secondSeg.Prefix = "     ";
                        }
                        else
                        {
                            firstSeg.Prefix = "     ";
                            secondSeg.Suffix = "     ";
                        }
                    }
                }
            }
        }

        public static void BindSharedParameter(this Element elem, string paramName, string strValue)
        {
            // When the parameter is missing, a text shared parameter with this name is bound to
            // the element's category from the named group and shared parameter file, then the
            // value is written.
            if (!elem.ExsitsParameter(paramName))
            {
                ExternalDataWrapper.Current.UiApp.BindSharedParameter(paramName, (BuiltInCategory)elem.Category.Id.IntegerValue,
                     ParameterType.Text, "QUAVADORParameters", "QUAVADORSharedParameters.txt", false);
            }
            elem.SetParameter(paramName, strValue);
        }

        public static string GetConcreteGrade(this Element elem)
        {
            return elem.GetParameterString("砼等级");
        }

        public static void SetSign(this Element elem, string strValue, bool blnBindType = true)
        {
            if (!elem.ExsitsParameter("截面标识"))
            {
                ExternalDataWrapper.Current.UiApp.BindSharedParameter("截面标识", (BuiltInCategory)elem.Category.Id.IntegerValue,
                    ParameterType.Text, "QUAVADORParameters", "QUAVADORSharedParameters.txt", blnBindType);
            }
            // An empty or null value is replaced by the element's Name before it is written to the
            // "截面标识" parameter.
            if (string.IsNullOrEmpty(strValue))
            {
                strValue = elem.Name;
            }
            elem.SetParameter("截面标识", strValue);
        }

        public static void SetQUAVADORMaterial(this Element elem, string strValue)
        {
            // Same bind-then-set pattern as BindSharedParameter, for the parameter "材料".
            if (!elem.ExsitsParameter("材料"))
            {
                ExternalDataWrapper.Current.UiApp.BindSharedParameter("材料", (BuiltInCategory)elem.Category.Id.IntegerValue,
                    ParameterType.Text, "QUAVADORParameters", "QUAVADORSharedParameters.txt", false);
            }
            elem.SetParameter("材料", strValue);
        }

        public static string GetQUAVADORMaterial(this Element elem)
        {
            return elem.GetParameterString("材料");
        }

        public static Material GetStMaterial(this Element elem)
        {
            Material result = null;
            var eleId = elem.GetParameterElementId(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
            // A missing or invalid material id gives null; an id that points to a non-Material
            // element also gives null through the cast.
            if (null != eleId && eleId != ElementId.InvalidElementId)
            {
                result = elem.Document.GetElement(eleId) as Material;
            }
            return result;
        }

        public static void SetStMaterial(this Element elem, Material mat)
        {
            if (mat != null)
            {
                // A null material is ignored and leaves the parameter unchanged.
                elem.SetStMaterial(mat.Id);
            }
        }

        public static void SetStMaterial(this Element elem, ElementId eleId)
        {
            elem.SetParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, eleId);
        }

        public static void SetMaterial(this Element elem, ElementId eleId)
        {
            // Writes the same structural material parameter as SetStMaterial.
            elem.SetParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, eleId);
        }

        public static ElementType GetElementType(this Element element)
        {
            var paraTypeId = element.GetTypeId();
            // Elements without a type report InvalidElementId and return null; an element that is
            // not an ElementType also yields null.
            if (paraTypeId != null && paraTypeId != ElementId.InvalidElementId)
            {
                var elementType = element.Document.GetElement(paraTypeId);
                return elementType as ElementType;
            }
            return null;
        }

        public static Transform GetTransformToModel(this Element element)
        {
            var tranOrigon = Transform.Identity;
            if (element is Instance)
            {
                // The instance transform is used only when IsNeedConvert finds faces in symbol
                // geometry, which are in family coordinates; otherwise identity is returned.
                if (element.IsNeedConvert())
                    tranOrigon = (element as Instance).GetTransform();
            }
            return tranOrigon;
        }

        public static bool IsOrder(this Element fElem, Element sElem)
        {
            var doc = fElem.Document;
            try
            {
                // Joins the two elements if needed, which changes the document; any exception from
                // the join is swallowed, so a failed join just makes the result false.
                if (!JoinGeometryUtils.AreElementsJoined(doc, fElem, sElem))
                {
                    JoinGeometryUtils.JoinGeometry(doc, fElem, sElem);
                }
            }
            catch { }
            // True only when the elements are joined and fElem does not cut sElem, meaning sElem
            // is the cutting element.
            return JoinGeometryUtils.AreElementsJoined(doc, fElem, sElem) && !JoinGeometryUtils.IsCuttingElementInJoin(doc, fElem, sElem);
        }

        public static List<Material> GetMaterials(this Element instance)
        {
            // Passing false asks for non-paint materials; ids that do not resolve to a Material
            // become null entries in the list.
            var materialIds = instance.GetMaterialIds(false);
            return materialIds.Select(elementId => instance.Document.GetElement(elementId) as Material).ToList();
        }



        #endregion

        #region Floor

        public static List<Curve> GetBoundarys(this Element element, bool blnTran = false)
        {
            if (element is Autodesk.Revit.DB.Floor)
            {
                // The casts make the call bind to the Floor and RoofBase overloads instead of
                // calling this method again; other element types give null.
                return GetBoundarys((Floor)element, blnTran);
            }
            else if (element is RoofBase)
            {
                return GetBoundarys((RoofBase)element, blnTran);
            }
            return null;
        }

        #endregion

        #region Location

        public static Curve GetLocationCurve(this Element element)
        {
            return element.Location.GetCurve();
        }

        public static XYZ GetLocationPoint(this Element element)
        {
            return element.Location.GetPoint();
        }

        public static double GetRotation(this Element element)
        {
            return element.Location.GetRotation();
        }

        public static bool IsNotHadTag(this Element host, List<Element> fiTags, View view)
        {
            // Returns true when no tag in fiTags both tags this host and belongs to the given
            // view.
            return !fiTags.ToList<IndependentTag>().Exists(fi => fi.GetTaggedLocalElement().IsEqual(host) &&
                                fi.OwnerViewId.IsEqual(view.Id));
        }

        public static List<IndependentTag> GetIndependentTag(this Element element, View view, List<IndependentTag> listTag = null)
        {
            // With no list supplied, tags are collected from the view on each call; passing a
            // prepared list avoids repeating that collection when many elements are checked.
            if (listTag == null)
            {
                listTag = element.Document.FilterElements<IndependentTag>(view);
            }
            return listTag.FindAll(p => p.GetTaggedLocalElement().IsEqual(element) &&
                    p.OwnerViewId.IsEqual(view.Id));
        }

        #endregion

        #region Others

        public static double GetBoxLength(this Element element)
        {
            var length = 0.0;
            var boxXYZ = element.get_BoundingBox(null);
            // The measures use the model bounding box along world axes, so a rotated element
            // reports its axis-aligned extent; a missing box gives 0 after conversion.
            if (boxXYZ != null) length = boxXYZ.Max.X - boxXYZ.Min.X;
            return length.FromApi();
        }

        public static double GetBoxWidth(this Element element)
        {
            var width = 0.0;
            var boxXYZ = element.get_BoundingBox(null);
            if (boxXYZ != null) width = boxXYZ.Max.Y - boxXYZ.Min.Y;
            return width.FromApi();
        }

        public static double GetBoxHeight(this Element element)
        {
            var height = 0.0;
            var boxXYZ = element.get_BoundingBox(null);
            if (boxXYZ != null) height = boxXYZ.Max.Z - boxXYZ.Min.Z;
            return height.FromApi();
        }

        public static XYZ GetBoxCenter(this Element element)
        {
            XYZ center = null;
            var boxXYZ = element.get_BoundingBox(null);
            // Midpoint of the model bounding box, or null when the element has none.
            if (boxXYZ != null) center = (boxXYZ.Max + boxXYZ.Min) / 2;
            return center;
        }
        #endregion
    }
}
