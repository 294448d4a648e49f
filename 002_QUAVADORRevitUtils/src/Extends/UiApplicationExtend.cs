/*
 * Extension methods on UIApplication wrap interactive picking, selection and view display in the
 * active UI document. Most pick helpers catch the exception thrown when the user cancels and
 * return null instead, so callers check for null. Several overloads funnel into PickReference or
 * PickPointT. Selection helpers read the current ids, append new ones and write them back through
 * SetElementIds. SetShowElements shows elements, optionally clears the selection, then selects
 * them; the single-id path also zooms out around the current view through ZoomAndCenterCorners.
 * Every method reads ActiveUIDocument at call time, and no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using QUAVADOR.DotNetUtils.Extend;

namespace QUAVADOR.RevitUtils.Extends
{
    public static class UiApplicationExtend
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="uiapp"></param>
        public static void Initialize(this UIApplication uiapp)
        {
        }

        /// <summary>
        /// 提交Revit命令
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="command"><see cref="PostableCommand"/></param>
        public static void PostCommand(this UIApplication uiApp, PostableCommand command)
        {
            // LookupPostableCommandId maps the enum value to a RevitCommandId. Revit runs a posted
            // command only after the current API call returns, not inside this method.
            uiApp.PostCommand(RevitCommandId.LookupPostableCommandId(command));
        }

        /// <summary>
        /// 得到Revit选择器
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static Selection GetSelection(this UIApplication app)
        {
            UIDocument doc = app.ActiveUIDocument;
            // Returns null when no document is active; ClearSelectElement and the list
            // AddSelectElement overload rely on this to return early.
            return doc?.Selection;
        }

        /// <summary>
        /// 得到选中的Revit元素
        /// </summary>
        /// <param name="app">应用程序</param>
        /// <returns></returns>
        public static Element GetSelectedElement(this UIApplication app)
        {
            Element selectedElement = null;
            UIDocument uIDocument = app.ActiveUIDocument;
            Selection select = uIDocument.Selection;
            // Only a selection of exactly one id yields an element; zero or several selected ids
            // return null. ActiveUIDocument is not null-checked here.
            if (select.GetElementIds().Count == 1)
            {
                ElementId selectedGlobalId = select.GetElementIds().First();
                selectedElement = uIDocument.Document.GetElement(selectedGlobalId);
            }
            return selectedElement;
        }

        /// <summary>
        /// 得到拾取点
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <param name="listTraceLine"></param>
        /// <returns></returns>
        public static XYZ PickPointT(this UIApplication app, string strMessage, ref List<DetailCurve> listTraceLine)
        {
            return PickPointT(app, strMessage);
        }

        /// <summary>
        /// 得到拾取点
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public static XYZ PickPointT(this UIApplication app, string strMessage)
        {
            UIDocument uiDoc = app.ActiveUIDocument;
            Selection select = uiDoc.Selection;
            try
            {
                ObjectSnapTypes eObjectSnapTypes = ObjectSnapTypes.Endpoints | ObjectSnapTypes.Midpoints | ObjectSnapTypes.Nearest | ObjectSnapTypes.WorkPlaneGrid | ObjectSnapTypes.Intersections | ObjectSnapTypes.Centers | ObjectSnapTypes.Perpendicular | ObjectSnapTypes.Tangents | ObjectSnapTypes.Quadrants | ObjectSnapTypes.Points;
                return select.PickPoint(eObjectSnapTypes, strMessage);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 连续选择点
        /// </summary>
        /// <param name="app"></param>
        /// <param name="listMessages"></param>
        /// <returns></returns>
        public static XYZ[] PickPoints(this UIApplication app, string[] listMessages)
        {
            List<XYZ> listXyzValue = new List<XYZ>();
            // One pick is requested per message, in order.
            foreach (string strMessage in listMessages)
            {
                XYZ xyz = app.PickPointT(strMessage);
                // A cancelled pick is dropped, so positions can shift. With three messages and the
                // second cancelled, the array holds two points, from the first and third picks.
                if (xyz != null)
                {
                    listXyzValue.Add(xyz);
                }
            }
            // If every pick was cancelled, or listMessages is empty, the method returns null
            // rather than an empty array.
            if (!(listXyzValue.Count > 0)) return null;
            return listXyzValue.ToArray();
        }

        /// <summary>
        /// 拾取位置
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public static PickedBox PickBox(this UIApplication app, string strMessage)
        {
            UIDocument uiDoc = app.ActiveUIDocument;
            Selection select = uiDoc.Selection;
            try
            {
                PickedBox picked = select.PickBox(PickBoxStyle.Crossing, strMessage);
                // Views without a generating level, such as 3D views or sections, keep the picked
                // Z values.
                if (picked != null && uiDoc.ActiveView.GenLevel != null)
                {
                    // Both corners are rebuilt with NewZ at the generating level's elevation,
                    // which flattens the crossing box onto that level.
                    picked.Max = picked.Max.NewZ(uiDoc.ActiveView.GenLevel.Elevation);
                    picked.Min = picked.Min.NewZ(uiDoc.ActiveView.GenLevel.Elevation);
                }
                return picked;
            }
            catch (Exception)
            {
                // A cancel and any other failure both return null.
                return null;
            }
        }

        /// <summary>
        /// 得到拾取单个元素的拾取点
        /// </summary>
        /// <param name="app"></param>
        /// <param name="pSelFilter"></param>
        /// <param name="strMessage"></param>
        /// <returns></returns>
        public static XYZ PickElementPoint(this UIApplication app, ISelectionFilter pSelFilter, string strMessage)
        {
            XYZ point = null;
            UIDocument uidoc = app.ActiveUIDocument;
            // Picks a point on an element through PickReference with ObjectType.PointOnElement.
            // GlobalPoint is that point in model coordinates, and a cancelled pick leaves the
            // result null.
            Reference pickElement = app.PickPointReference(strMessage, pSelFilter);
            if (pickElement != null)
            {
                point = pickElement.GlobalPoint;
            }
            return point;
        }

        #region PickPointElement 拾取点位，得到点位下的元素

        /// <summary>
        /// 获取点附近的元素
        /// <remarks>根据视图计算点下建筑高度进行扫描，返回第一个元素</remarks>
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage">拾取的提示</param>
        /// <param name="filter">元素过滤器</param>
        /// <returns>点附近的第一个匹配的元素，未找到返回null</returns>
        public static Element PickPointElement(this UIApplication app, string strMessage, ElementFilter filter)
        {
            XYZ pt = null;
            // The picked point is thrown away; use the ref overload to get it back.
            return app.PickPointElement(strMessage, filter, ref pt);
        }

        /// <summary>
        /// 获取点附近的元素
        /// <remarks>根据视图计算点下建筑高度进行扫描，返回第一个元素</remarks>
        /// </summary>
        /// <param name="app">交互式应用程序</param>
        /// <param name="strMessage">拾取的提示</param>
        /// <param name="filter">元素过滤器</param>
        /// <param name="pt">拾取的点</param>
        /// <returns>点附近的第一个匹配的元素，未找到返回null</returns>
        public static Element PickPointElement(this UIApplication app, string strMessage, ElementFilter filter, ref XYZ pt, double dZ = 0, double tolerance = 0)
        {
            Element element = null;
            pt = app.PickPointT(strMessage);
            if (pt == null)
            {
                return null;
            }
            // The picked point's Z is replaced through NewZ with dZ before the lookup, and the
            // caller's pt receives the changed point.
            pt = pt.NewZ(dZ);
            // The document GetElements extension decides which elements match at this point. Only
            // the first match is returned.
            List<Element> elements = app.ActiveUIDocument.Document.GetElements(pt, filter);
            if (elements.Count > 0)
            {
                element = elements[0];
            }
            return element;
        }

        /// <summary>
        ///  获取点附近的元素
        /// <remarks>根据视图平面视图下的范围扫描</remarks>
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage">拾取的提示</param>
        /// <param name="filter">元素过滤器</param>
        /// <param name="pt">拾取的点</param>
        /// <returns>点附近的元素集合</returns>
        public static List<Element> PickPointElements(this UIApplication app, string strMessage, ElementFilter filter, ref XYZ pt)
        {
            // The active view and document come from ExternalDataWrapper.Current, not from
            // app.ActiveUIDocument.
            ExternalDataWrapper curData = ExternalDataWrapper.Current;
            List<Element> retLst = new List<Element>();
            //! 如果不是平面视图
            if (!(curData.ActiveView is ViewPlan))
            {
                // Non-plan views return an empty list before any prompt is shown, leaving pt
                // unchanged.
                return retLst;
            }
            PlanViewRange prang = ((curData.ActiveView as ViewPlan).GetViewRange());
            //! 得到当前平面的顶部限制偏移
            double dTopOffset = prang.GetOffset(PlanViewPlane.TopClipPlane);
            //! 得到当前平面的底部限制偏移
            double dBottomOffset = prang.GetOffset(PlanViewPlane.BottomClipPlane);
            //! 获取用户拾取的点
            pt = app.PickPointT(strMessage);
            if (pt == null)
            {
                return retLst;
            }
            //! 获取出来搜索用的空间
            XYZ zTop = pt + XYZ.BasisZ * dTopOffset;
            // The offsets are added to the picked point's own Z. Example: pt (5, 5, 0) with bottom
            // offset -1 and top offset 10 gives corners (5, 5, -1) and (5, 5, 10).
            XYZ zBottom = pt + XYZ.BasisZ * dBottomOffset;
            // The outline has no width in X or Y, so it is a vertical line through the picked
            // point. Only elements whose bounding boxes cross that line match.
            Outline outline = new Outline(zBottom, zTop);
            //搜索墙体范围的交集
            BoundingBoxIntersectsFilter boxFilter = new BoundingBoxIntersectsFilter(outline);
            // An element must pass both the box test and the caller's filter.
            LogicalAndFilter andFilter = new LogicalAndFilter(boxFilter, filter);
            //! 返回符合的图元集合
            return curData.Doc.GetElements(andFilter);
        }

        #endregion PickPointElement 拾取点位，得到点位下的元素

        /// <summary>
        /// 拾取点
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <param name="pSelFilter"></param>
        /// <returns></returns>
        public static Reference PickPointReference(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null)
        {
            return app.PickReference(strMessage, pSelFilter, ObjectType.PointOnElement);
        }

        /// <summary>
        /// 拾取边
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <param name="pSelFilter"></param>
        /// <returns></returns>
        public static Edge PickEdge(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null)
        {
            Edge edgeRef = null;
            UIDocument uiDoc = app.ActiveUIDocument;
            Reference pickElement = app.PickEdgeReference(strMessage, pSelFilter);
            if (pickElement == null) return null;

            // The reference is resolved to its element, and the geometry object it points to is
            // cast to Edge; any other kind of object gives null.
            edgeRef = uiDoc.Document.GetElement(pickElement).GetGeometryObjectFromReference(pickElement) as Edge;

            return edgeRef;
        }

        /// <summary>
        /// 拾取边
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <param name="pSelFilter"></param>
        /// <returns></returns>
        public static Reference PickEdgeReference(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null)
        {
            return app.PickReference(strMessage, pSelFilter, ObjectType.Edge);
        }

        /// <summary>
        /// 拾取面
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <param name="pSelFilter"></param>
        /// <returns></returns>
        public static Face PickFace(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null)
        {
            Face faceRef = null;
            UIDocument uiDoc = app.ActiveUIDocument;
            Reference pickElement = app.PickReference(strMessage, pSelFilter, ObjectType.Face);
            if (pickElement == null) return null;

            // Same lookup as PickEdge but cast to Face; any other geometry object gives null.
            faceRef = uiDoc.Document.GetElement(pickElement).GetGeometryObjectFromReference(pickElement) as Face;

            return faceRef;
        }

        /// <summary>
        /// 拾取面
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage"></param>
        /// <param name="pSelFilter"></param>
        /// <returns></returns>
        public static Reference PickFaceReference(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null)
        {
            return app.PickReference(strMessage, pSelFilter, ObjectType.Face);
        }

        /// <summary>
        /// 拾取
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage">提示</param>
        /// <param name="pSelFilter">过滤器</param>
        /// <returns></returns>
        public static Reference PickReference(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null, ObjectType objType = ObjectType.Element)
        {
            Reference pickElement = null;
            UIDocument uiDoc = app.ActiveUIDocument;
            Selection select = uiDoc.Selection;
            try
            {
                // PickObject has separate overloads with and without a filter, so a null filter
                // calls the one without it.
                if (pSelFilter == null)
                {
                    pickElement = select.PickObject(objType, strMessage);
                }
                else
                {
                    pickElement = select.PickObject(objType, pSelFilter, strMessage);
                }
            }
            catch { }
            // The empty catch turns a user cancel or any picking failure into a null reference.
            return pickElement;
        }

        /// <summary>
        /// 拾取类型元素
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage">提示</param>
        /// <param name="thisType">元素类型</param>
        /// <returns></returns>
        public static Element PickElement(this UIApplication app, string strMessage, Type thisType)
        {
            ISelectionFilter pSelFilter = new TypeSelectionFilter(thisType);
            return app.PickElement(strMessage, pSelFilter);
        }

        /// <summary>
        /// 拾取Reference类型元素
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage">提示</param>
        /// <param name="pSelFilter">过滤器</param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public static Element PickElement(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null, ObjectType objectType = ObjectType.Element)
        {
            UIDocument uiDoc = app.ActiveUIDocument;
            Element ele = null;
            try
            {
                // PickReference already returns null on cancel, so this try mainly guards the
                // GetElement lookup.
                Reference pickElement = app.PickReference(strMessage, pSelFilter, objectType);
                if (pickElement != null)
                {
                    Element pickedElement = uiDoc.Document.GetElement(pickElement);
                    ele = pickedElement;
                }
            }
            catch (Exception)
            {
                ele = null;
            }

            return ele;
        }

        /// <summary>
        /// 连续拾取
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage">提示</param>
        /// <returns></returns>
        public static List<Element> PickElements(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null)
        {
            UIDocument uiDoc = app.ActiveUIDocument;
            Selection select = uiDoc.Selection;
            // Stays null on cancel or failure, which is how callers tell that case apart from an
            // empty pick.
            List<Element> ele = null;
            try
            {
                IList<Reference> pickElements = null;
                if (pSelFilter == null)
                {
                    pickElements = select.PickObjects(ObjectType.Element, strMessage);
                }
                else
                {
                    pickElements = select.PickObjects(ObjectType.Element, pSelFilter, strMessage);
                }
                ele = new List<Element>();
                foreach (Reference pickElement in pickElements)
                {
                    // References whose element cannot be found are skipped rather than added as
                    // null.
                    Element pickedElement = uiDoc.Document.GetElement(pickElement);
                    if (pickedElement != null)
                    {
                        ele.Add(pickedElement);
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return ele;
        }

        /// <summary>
        /// 框选构件
        /// </summary>
        /// <param name="app"></param>
        /// <param name="strMessage">提示</param>
        /// <returns></returns>
        public static List<Element> WindowSelectElement(this UIApplication app, string strMessage, ISelectionFilter pSelFilter = null)
        {
            // A null or empty prompt is replaced with a default message asking the user to
            // box-select components.
            if (string.IsNullOrEmpty(strMessage)) strMessage = "请框选你要选择的构件……";

            UIDocument uiDoc = app.ActiveUIDocument;
            Selection select = uiDoc.Selection;
            List<Element> listElement = new List<Element>();
            try
            {
                // The filter overload of PickElementsByRectangle is used only when a filter is
                // given.
                listElement = pSelFilter != null ? select.PickElementsByRectangle(pSelFilter, strMessage).ToList() : select.PickElementsByRectangle(strMessage).ToList();

                if (listElement.Count == 0)
                {
                    // An empty rectangle prompts again by calling this method with the same
                    // arguments. This repeats until something is picked or the user cancels, and
                    // each retry adds a stack frame.
                    return app.WindowSelectElement(strMessage, pSelFilter);
                }

                return listElement;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Esc raises OperationCanceledException, which returns null. This catch must stay
                // ahead of the general Exception catch.
                return null;
            }
            catch (Exception)
            {
                // Any other exception returns the empty list created before the pick.
                return listElement;
            }
        }

        /// <summary>
        /// 同步模式，非异步模式
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="autoJoin"></param>
        public static void UpdateModel(this UIApplication uiApp, bool autoJoin)
        {
            UIDocument uIDoc = uiApp.ActiveUIDocument;
            Document doc = uIDoc.Document;
            // This must run inside an open transaction, since AutoJoinElements and Regenerate
            // modify the document.
            if (autoJoin)
            {
                doc.AutoJoinElements();//连接图元
            }
            doc.Regenerate();//更新视图
            // Regeneration comes before the refresh so the redraw shows the updated model.
            uiApp.ActiveUIDocument.RefreshActiveView();//刷新视图
        }

        #region ClearAndSelectElement

        /// <summary>
        /// 选中构件或构件列表(Autodesk.Revit.UI.Selection.Selection)
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="element"></param>
        public static void AddSelectElement(this UIApplication uiApp, Element element)
        {
            if (element == null) return;
            try
            {
                // The existing selection is kept and the new id appended. If no document is
                // active, the null selection throws and the empty catch ignores it.
                Selection selection = uiApp.GetSelection();
                List<ElementId> elementIdList = selection.GetElementIds().ToList();
                elementIdList.Add(element.Id);
                selection.SetElementIds(elementIdList);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 选中构件或构件列表(Autodesk.Revit.UI.Selection.Selection)
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="elementId"></param>
        public static void AddSelectElement(this UIApplication uiApp, ElementId elementId)
        {
            // GetElement returns null for an id with no element, and the Element overload then
            // does nothing.
            Element ele = uiApp.ActiveUIDocument.Document.GetElement(elementId);
            uiApp.AddSelectElement(ele);
        }

        /// <summary>
        /// 选中构件或构件列表(Autodesk.Revit.UI.Selection.Selection)
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="elementList"></param>
        public static void AddSelectElement(this UIApplication uiApp, List<Element> elementList)
        {
            Selection selection = uiApp.GetSelection();
            if (selection == null) return;
            var idList = selection.GetElementIds().ToList();
            // Ids are appended to the current selection; unlike the single-element overload, no
            // exceptions are caught here.
            elementList.ForEach(p => idList.Add(p.Id));
            selection.SetElementIds(idList);
        }

        /// <summary>
        /// 清除构件选中(Autodesk.Revit.UI.Selection.Selection)
        /// </summary>
        /// <param name="uiApp"></param>
        public static void ClearSelectElement(this UIApplication uiApp)
        {
            Selection selection = uiApp.GetSelection();
            if (selection == null) return;
            // Writing an empty id list clears the selection.
            selection.SetElementIds(new List<ElementId>());
        }

        #endregion ClearAndSelectElement

        #region Highlight

        /// <summary>
        /// 设置构件显示(Autodesk.Revit.UI.UIDocument)
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="elementList"></param>
        public static void SetShowElements(this UIApplication uiApp, List<Element> elementList, bool isClear = true)
        {
            // A null or empty list does nothing.
            if (elementList.IsNullOrEmptyExt()) return;
            ElementSet set = new ElementSet();
            elementList.ForEach(e => set.Insert(e));

            // ShowElements runs before the selection changes. With isClear false, the elements are
            // added to the current selection instead of replacing it.
            uiApp.ActiveUIDocument.ShowElements(set);
            if (isClear)
            {
                uiApp.ClearSelectElement();
            }
            // This path does not zoom; only the ElementId overload calls ZoomAndCenterCorners.
            uiApp.AddSelectElement(elementList);
        }

        /// <summary>
        /// 设置构件显示(Autodesk.Revit.UI.UIDocument)
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="listElementIds"></param>
        public static void SetShowElements(this UIApplication uiApp, List<ElementId> listElementIds, bool isClear = true)
        {
            // Ids are turned into elements through the document GetElements extension, then
            // handled by the list overload.
            List<Element> elementList = uiApp.ActiveUIDocument.Document.GetElements(listElementIds);
            uiApp.SetShowElements(elementList, isClear);
        }

        /// <summary>
        /// 设置构件显示(Autodesk.Revit.UI.UIDocument)
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="element"></param>
        public static void SetShowElements(this UIApplication uiApp, Element element, bool isClear = true)
        {
            if (element == null) { return; }
            // Routes to the ElementId overload, so a single element also gets the zoom-out step.
            uiApp.SetShowElements(element.Id, isClear);
        }

        /// <summary>
        /// 设置构件显示(Autodesk.Revit.UI.UIDocument)
        /// </summary>
        /// <param name="uiApp"></param>
        /// <param name="elemId"></param>
        public static void SetShowElements(this UIApplication uiApp, ElementId elemId, bool isClear = true)
        {

            // Null or invalid ids return before the selection is touched.
            if (elemId == null || elemId == ElementId.InvalidElementId)
            {
                return;
            }
            if (isClear)
            {
                uiApp.ClearSelectElement();
            }

            uiApp.ActiveUIDocument.ShowElements(elemId);
            uiApp.AddSelectElement(elemId);

            // A scale of 10 zooms well out around the current view center; ZoomAndCenterCorners
            // shows how the size is computed.
            uiApp.ZoomAndCenterCorners(10);

        }

        /// <summary>
        /// 设置构件显示(Autodesk.Revit.UI.UIDocument)
        /// </summary>
        /// <param name="uiApp"></param>
        public static void ZoomAndCenterCorners(this UIApplication uiApp, double scale)
        {
            View curView = uiApp.ActiveUIDocument.ActiveView;
            UIView actView = null;
            IList<UIView> uiViews = uiApp.ActiveUIDocument.GetOpenUIViews();
            foreach (UIView view in uiViews)
            {
                // Only the open UIView whose ViewId matches the active view is zoomed. If none
                // matches, the method returns without changes.
                if (view.ViewId.Equals(curView.Id))
                {
                    actView = view;
                    break;
                }
            }
            if (actView == null) { return; }

            // GetZoomCorners returns two opposite corners of the view's current visible rectangle.
            IList<XYZ> zoomCorners = actView.GetZoomCorners();

            XYZ corner = zoomCorners[0];
            XYZ otherCorner = zoomCorners[1];
            XYZ diff = otherCorner - corner;
            XYZ center = corner + 0.5 * diff;
            // After scaling, diff serves as a half-extent from the center, so the new rectangle is
            // 2 × scale times the old size. Example: corners (0,0,0) and (10,4,0) give center
            // (5,2,0). Scale 10 makes diff (100,40,0), so the corners become (-95,-38,0) and
            // (105,42,0): a 200 by 80 rectangle, 20 times the original 10 by 4. Scale 0.5 keeps
            // the size unchanged.
            diff *= scale;
            corner = center - diff;
            otherCorner = center + diff;
            actView.ZoomAndCenterRectangle(corner, otherCorner);
        }
        #endregion Highlight
    }
}
