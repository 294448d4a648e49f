/*
 * Extension methods over Revit views and documents. They read and write plan view ranges, classify
 * views by type and discipline, draw detail lines, and find, create and activate plan, section,
 * 3D, drafting and sheet views. They also change view graphics. View lookups start from
 * doc.FilterElements<T>() and narrow the results with loops or LINQ, so when a lookup returns one
 * view and several match, the first in that returned order wins. Several methods take the
 * document, UI document or creation object from the shared ExternalDataWrapper.Current instead of
 * their arguments. Only SetViewRangeConfig (with autoTransaction) and Get3DView open their own
 * transactions; the other methods that create or change elements need the caller to have one open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using QUAVADOR;
using QUAVADOR.RevitAPI;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// Autodesk.Revit.DB.View 类的扩展
    /// </summary>
    public static class ViewExtend
    {
        #region ViewRange

        /// <summary>
        /// 获得平面范围配置
        /// </summary>
        /// <param name="viewPlan">平面视图</param>
        /// <returns>平面范围配置</returns>
        public static ViewRangeConfigs GetViewRangeConfig(this ViewPlan viewPlan)
        {
            // Builds a plain snapshot of the view range. For each of the five planes it keeps the
            // level the plane is measured from and the offset from that level, so
            // SetViewRangeConfig can write the same ten values back in the same pairing.
            ViewRangeConfigs config = new ViewRangeConfigs(viewPlan.Document);
            PlanViewRange viewRange = viewPlan.GetViewRange();

            config.LevelIdBottomClipPlane = viewRange.GetLevelId(PlanViewPlane.BottomClipPlane);
            config.LevelIdCutPlane = viewRange.GetLevelId(PlanViewPlane.CutPlane);
            config.LevelIdTopClipPlane = viewRange.GetLevelId(PlanViewPlane.TopClipPlane);
            config.LevelIdUnderlayBottom = viewRange.GetLevelId(PlanViewPlane.UnderlayBottom);
            config.LevelIdViewDepthPlane = viewRange.GetLevelId(PlanViewPlane.ViewDepthPlane);

            config.OffsetBottomClipPlane = viewRange.GetOffset(PlanViewPlane.BottomClipPlane);
            config.OffsetCutPlane = viewRange.GetOffset(PlanViewPlane.CutPlane);
            config.OffsetTopClipPlane = viewRange.GetOffset(PlanViewPlane.TopClipPlane);
            config.OffsetUnderlayBottom = viewRange.GetOffset(PlanViewPlane.UnderlayBottom);
            config.OffsetViewDepthPlane = viewRange.GetOffset(PlanViewPlane.ViewDepthPlane);

            return config;
        }

        /// <summary>
        /// 设置平面范围配置
        /// </summary>
        /// <param name="viewPlan">平面视图</param>
        /// <param name="config">平面范围配置</param>
        /// <param name="autoTransaction">是否自动开启事务</param>
        /// <returns>设置是否成功</returns>
        public static bool SetViewRangeConfig(this ViewPlan viewPlan,ViewRangeConfigs config,bool autoTransaction=false)
        {
            // When autoTransaction is false the caller must already have a transaction open,
            // because SetViewRange changes the view. When it is true, a transaction named by a
            // fresh GUID is opened and committed here.
            Transaction trans = null;
            if (autoTransaction) trans = new Transaction(viewPlan.Document, Guid.NewGuid().ToString());
            try
            {
                if (trans != null) trans.Start();
                // Level ids and offsets go into this PlanViewRange object first; the view itself
                // changes only when SetViewRange applies the whole object, so all five planes
                // change at once.
                PlanViewRange viewRange = viewPlan.GetViewRange();
                viewRange.SetLevelId(PlanViewPlane.BottomClipPlane, config.LevelIdBottomClipPlane);
                viewRange.SetLevelId(PlanViewPlane.CutPlane, config.LevelIdCutPlane);
                viewRange.SetLevelId(PlanViewPlane.TopClipPlane, config.LevelIdTopClipPlane);
                viewRange.SetLevelId(PlanViewPlane.UnderlayBottom, config.LevelIdUnderlayBottom);
                viewRange.SetLevelId(PlanViewPlane.ViewDepthPlane, config.LevelIdViewDepthPlane);

                viewRange.SetOffset(PlanViewPlane.BottomClipPlane, config.OffsetBottomClipPlane);
                viewRange.SetOffset(PlanViewPlane.CutPlane, config.OffsetCutPlane);
                viewRange.SetOffset(PlanViewPlane.TopClipPlane, config.OffsetTopClipPlane);
                viewRange.SetOffset(PlanViewPlane.UnderlayBottom, config.OffsetUnderlayBottom);
                viewRange.SetOffset(PlanViewPlane.ViewDepthPlane, config.OffsetViewDepthPlane);

                viewPlan.SetViewRange(viewRange);
                if (trans != null) trans.Commit();
            }
            catch
            {
                // Any exception from the setters or from SetViewRange lands here. A transaction
                // opened by this method is rolled back, and the caller sees only false, never the
                // exception.
                if (trans!=null)trans.RollBack();
                return false;
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Determine if the given view is a plan view,
        /// i.e. ViewType.FloorPlan, ViewType.EngineeringPlan,
        /// ViewType.CeilingPlan or ViewType.AreaPlan.
        /// </summary>
        public static bool IsPlan(this View view)
        {
            // Only these four ViewType values count as plans; sections, elevations, 3D views,
            // drafting views and sheets all return false. Example: a ceiling plan returns true at
            // the third test.
            if (view.ViewType == ViewType.EngineeringPlan)
            {
                return true;
            }
            else if (view.ViewType == ViewType.FloorPlan)
            {
                return true;
            }
            else if (view.ViewType == ViewType.CeilingPlan)
            {
                return true;
            }
            else if (view.ViewType == ViewType.AreaPlan)
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 是否除去模板和内部视图外的普通视图
        /// </summary>
        /// <param name="view">视图</param>
        /// <returns>True 除去模板和内部视图外的普通视图</returns>
        public static bool IsNormalView(this View view)
        {
            // Templates and Internal views are excluded; every other view, including sheets and
            // schedules, counts as normal.
            if (view.IsTemplate) return false;
            if (view.ViewType == ViewType.Internal)
                return false;
            return true;
        }

        #region ViewDisciplineT

        /// <summary>
        /// 获得视图专业标识
        /// </summary>
        /// <param name="view">目标视图</param>
        /// <returns>视图专业标识</returns>
        public static ViewDisciplineT GetDiscipline(this View view)
        {
            // A view without a VIEW_DISCIPLINE parameter reports Unkonw instead of throwing.
            // Otherwise the stored integer is cast straight to ViewDisciplineT, so the enum values
            // must equal the parameter's integer codes; an unmatched code becomes an unnamed enum
            // value, not Unkonw.
            if (!view.ExsitsParameter(BuiltInParameter.VIEW_DISCIPLINE))
                return ViewDisciplineT.Unkonw;
            return (ViewDisciplineT)view.GetParameterInteger(BuiltInParameter.VIEW_DISCIPLINE);
        }

        /// <summary>
        /// 设置视图专业标识
        /// </summary>
        /// <param name="view">目标视图</param>
        /// <param name="discipline">视图专业标识</param>
        public static void SetDiscipline(this View view,ViewDisciplineT discipline)
        {
            // Writes the enum's integer value into VIEW_DISCIPLINE. This changes the element, so a
            // transaction must be open.
            view.SetParameter(BuiltInParameter.VIEW_DISCIPLINE, (int)discipline);
        }

        /// <summary>
        /// 判断视图是否为 VIEW_DISCIPLINE_ARCHITECTURAL
        /// </summary>
        /// <param name="view">视图</param>
        /// <returns>BOOL</returns>
        public static bool IsArchitectural(this View view)
        {
            // Both discipline tests go through GetDiscipline, so a view lacking the parameter is
            // neither architectural nor structural.
            return view.GetDiscipline() == ViewDisciplineT.Architectural;
        }

        /// <summary>
        /// 判断视图是否为 VIEW_DISCIPLINE_STRUCTURAL
        /// </summary>
        /// <param name="view">视图</param>
        /// <returns>BOOL</returns>
        public static bool IsStructural(this View view)
        {
            return view.GetDiscipline() == ViewDisciplineT.Structural;
        }
        #endregion

        #region DrawDetailCurve

        /// <summary>
        /// 通过数组制图
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="elements">Element的数组</param>
        public static void DrawDetailCurve(this View view, Element[] elements)
        {
            // Draws one detail curve per element, in array order; elements without a location
            // curve add nothing.
            foreach (Element element in elements)
            {
                view.DrawDetailCurve(element);
            }
        }

        /// <summary>
        /// 通过单体绘制
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="element">单个Element</param>
        public static void DrawDetailCurve(this View view, Element element)
        {
            ExternalDataWrapper external = ExternalDataWrapper.Current;
            // Only elements placed by a curve, such as walls or beams, are drawn. Point-based
            // elements and elements whose curve comes back null are skipped silently.
            if (element.Location is LocationCurve)
            {
                Curve curve = element.Location.GetCurve();
                if (curve != null)
                {
                    DrawDetailCurve(view, curve);
                }
            }
        }

        /// <summary>
        /// 通过曲线数组绘制
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="curves">曲线数组</param>
        public static void DrawDetailCurve(this View view, Curve[] curves)
        {
            // Each curve becomes a separate detail curve in the given view, in array order.
            foreach (Curve curve in curves)
            {
                view.DrawDetailCurve(curve);
            }
        }

        /// <summary>
        /// 通过单个曲线(Curve)制图
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="curve">曲线</param>
        public static void DrawDetailCurve(this View view, Curve curve)
        {
            ExternalDataWrapper external = ExternalDataWrapper.Current;
            // The creation object comes from the shared ExternalDataWrapper.Current rather than
            // from view.Document. The new curve is then switched to the thin-lines style.
            DetailCurve detailCurve = external.DocCreater.NewDetailCurve(view, curve);
            detailCurve.SetLineStyle(SysLineStyles.CurvesThinLines);
        }

        /// <summary>
        /// 通过单个多段线(PolyLine)制图
        /// </summary>
        /// <param name="view">View</param>
        /// <param name="polyLine">多段线</param>
        public static void DrawDetailCurve(this View view, PolyLine polyLine)
        {
            ExternalDataWrapper external = ExternalDataWrapper.Current;
            IList<XYZ> coords = polyLine.GetCoordinates();
            // Fewer than two points cannot form a segment, so nothing is drawn.
            if (coords.Count < 2) return;
            // Each point is joined to the next, and the last point wraps back to the first,
            // closing the outline. Example: points A, B, C give A-B, B-C and C-A. With only A and
            // B, the wrap segment B-A would repeat A-B, so the second pass drops it and only A-B
            // is drawn.
            for (int i = 0; i < coords.Count; i++)
            {
                XYZ p1 = coords[i];
                XYZ p2 = coords[i + 1 < coords.Count ? i + 1 : 0];
                if (coords.Count == 2 && i == 1) p2 = null;
                if (p2 != null)
                {
                    // Line.CreateBound rejects points closer than Revit's short-curve tolerance.
                    // Repeated consecutive points, or a last point equal to the first, therefore
                    // raise an exception that ends the loop part way.
                    Curve curve = Line.CreateBound(p1, p2);
                    DetailCurve detailCurve = external.DocCreater.NewDetailCurve(view, curve);
                    detailCurve.SetLineStyle(SysLineStyles.CurvesThinLines);
                }
            }
        }

        #endregion

        /// <summary>
        /// 在其他平面视图中隐藏构件
        /// </summary>
        /// <param name="element">目标构件</param>
        public static void HideInverted(this View view,Element element)
        {
            // Hides the element in every ViewPlan of the wrapper's current document except plans
            // whose ViewName equals the given view's name. Matching is by name, so another plan
            // sharing that name also keeps the element visible. This needs an open transaction.
            ExternalDataWrapper external = ExternalDataWrapper.Current;
            List<ViewPlan> viewPlansList = external.Doc.FilterElements<ViewPlan>();
            // HideElements takes ids, so the single element passes through an ElementSet and
            // ToElementIds.
            ElementSet elements = new ElementSet();
            elements.Insert(element);
            foreach (ViewPlan item in viewPlansList)
            {
                if (!item.ViewName.Equals(view.ViewName))
                {
                    item.HideElements(elements.ToElementIds());
                }
            }
        }

        #region 视图查找

        /// <summary>
        /// 查找楼层平面视图
        /// </summary>
        /// <param name="level">楼层</param>
        public static void SetView(this Document doc, Level level)
        {
            // Walks all views in FilterElements order and activates the first whose generating
            // level equals the given level. When several views share a level, such as a floor plan
            // and a ceiling plan, that order decides which one opens. With no match, temp stays
            // null and null is what gets assigned.
            List<View> viewList = doc.FilterElements<View>();
            View temp = null;
            foreach (View view in viewList)
            {
                if (view.GenLevel != null && view.GenLevel.IsEqual(level))
                {
                    temp = view;
                    break;
                }
            }
            ExternalDataWrapper.Current.UiDoc.ActiveView = temp;
        }

        /// <summary>
        /// 获得文档中所有的视图
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <returns>视图数组</returns>
        public static View[] GetViews(this Document doc)
        {
            // Keeps only normal views, with no templates and no internal views.
            IList<View> viewsList = doc.FilterElements<View>();
            List<View> viewsTemp = new List<View>();
            foreach (View view in viewsList)
            {
                if (IsNormalView(view))
                {
                    viewsTemp.Add(view);
                }
            }
            // Sorting by Name with the default string comparer makes the result order independent
            // of document order.
            return viewsTemp.OrderBy(v => v.Name).ToArray();
        }

        /// <summary>
        /// 获得视图平面
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="level">标高</param>
        /// <param name="viewType">视图类型</param>
        /// <returns>视图平面</returns>
        public static ViewPlan GetViewPlan(this Document doc,Level level,ViewTypeT viewType)
        {
            ViewPlan viewPlan = null;
            // GetViewPlans returns null for a null level; the check below turns that into a null
            // result.
            List<ViewPlan> plans = doc.GetViewPlans(level);
            if (plans != null && plans.Count > 0)
            {
                // Maps the requested ViewTypeT to a ViewFamily. Any other ViewTypeT leaves
                // Invalid, which no family type matches, so the method returns null.
                ViewFamily vf= ViewFamily.Invalid;
                switch (viewType)
                {
                    case ViewTypeT.FloorPlan:
                        vf = ViewFamily.FloorPlan;
                        break;
                    case ViewTypeT.CeilingPlan:
                        vf = ViewFamily.CeilingPlan;
                        break;
                    case ViewTypeT.StructuralPlan:
                        vf = ViewFamily.StructuralPlan;
                        break;
                }
                // Picks the first plan whose family type has the mapped family. Example: for a
                // level with a floor plan and a ceiling plan, CeilingPlan returns the ceiling
                // plan, and StructuralPlan returns null when there is no structural plan.
                int index = plans.FindIndex(p => (p.GetElementType() as ViewFamilyType).ViewFamily == vf);
                if (index > -1)
                {
                    viewPlan = plans[index];
                }
            }
            return viewPlan;
        }

        /// <summary>
        /// 获得视图平面
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="strViewName">视图名</param>
        /// <param name="viewType">视图类型</param>
        /// <returns>视图平面</returns>
        public static ViewPlan GetViewPlan(this Document doc, string strViewName, ViewTypeT viewType)
        {
            ViewPlan viewPlan = null;
            // Works like the level overload, except the candidates are plans whose ViewName equals
            // strViewName exactly. Plans of different families can share a name, and the family
            // picks among them.
            List<ViewPlan> plans = doc.GetViewPlans(strViewName);
            if (plans != null && plans.Count > 0)
            {
                ViewFamily vf = ViewFamily.Invalid;
                switch (viewType)
                {
                    case ViewTypeT.FloorPlan:
                        vf = ViewFamily.FloorPlan;
                        break;
                    case ViewTypeT.CeilingPlan:
                        vf = ViewFamily.CeilingPlan;
                        break;
                    case ViewTypeT.StructuralPlan:
                        vf = ViewFamily.StructuralPlan;
                        break;
                }
                int index = plans.FindIndex(p => (p.GetElementType() as ViewFamilyType).ViewFamily == vf);
                if (index > -1)
                {
                    viewPlan = plans[index];
                }
            }
            return viewPlan;
        }

        /// <summary>
        /// 获得结构平面
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>结构平面</returns>
        public static List<ViewPlan> GetStructuralPlan(this Document doc)
        {
            // Keeps plans whose family type is named exactly "结构平面" and whose family is
            // StructuralPlan. A structural plan whose type has any other name is left out.
            List<ViewPlan> plans = doc.FilterElements<ViewPlan>();
            if (plans != null && plans.Count > 0)
            {
                return plans
                    .Where(v =>
                    {
                        ViewFamilyType vt = v.GetElementType() as ViewFamilyType;
                        if (vt != null && vt.Name == "结构平面")
                        {
                            return vt.ViewFamily == ViewFamily.StructuralPlan;
                        }
                        return false;
                    })
                    .ToList();
            }
            return new List<ViewPlan>();
        }

        /// <summary>
        /// 获取指定标高的平面视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="level">标高</param>
        /// <returns>目标平面视图</returns>
        public static List<ViewPlan> GetViewPlans(this Document doc, Level level)
        {
            // A null level gives null rather than an empty list, so callers must handle both.
            if (level == null) return null;
            List<ViewPlan> vps = doc.FilterElements<ViewPlan>();
            // Matching is by generating level, so views without one never match.
            return vps.FindAll(p => p.GenLevel != null && p.GenLevel.IsEqual(level));
        }

        /// <summary>
        /// 获取指定命名的平面视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="strViewName">视图名称</param>
        /// <returns>目标平面视图</returns>
        public static List<ViewPlan> GetViewPlans(this Document doc, string strViewName)
        {
            // Exact, case-sensitive name match. The result can hold several plans of different
            // types that share the name.
            List<ViewPlan> vps = doc.FilterElements<ViewPlan>();
            return vps.FindAll(p => p.ViewName == strViewName);
        }

        /// <summary>
        /// 获取平面视图的类型
        /// </summary>
        /// <param name="view">视图</param>
        /// <returns>平面视图类型</returns>
        public static ViewTypeT GetViewTypeT(this View view)
        {
            // Families other than the three plan families fall through the switch and stay
            // Undefined.
            ViewTypeT type = ViewTypeT.Undefined;
            switch ((view.GetElementType() as ViewFamilyType).ViewFamily)
            {
                case ViewFamily.FloorPlan:
                    type= ViewTypeT.FloorPlan;
                    break;
                case ViewFamily.CeilingPlan:
                    type= ViewTypeT.CeilingPlan;
                    break;
                case ViewFamily.StructuralPlan:
                    type = ViewTypeT.StructuralPlan;
                    break;
            }
            return type;
        }


        /// <summary>
        /// 设置至三维视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>Boolean</returns>
        public static bool Set3DView(this Document doc)
        {
            // Both parameterless overloads use this same default name, so they find or create the
            // same 3D view.
            string defaultName = "QUAVADOR";
            return doc.Set3DView(defaultName);
        }

        /// <summary>
        /// 设置至三维视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="strName">视图名称（可选）</param>
        /// <returns>Boolean</returns>
        public static bool Set3DView(this Document doc, string strName)
        {
            // Get3DView finds the view by name or creates it in its own transaction. False is
            // returned only when that yields null; otherwise the view is made active through the
            // shared UI document.
            View view = doc.Get3DView(strName);
            if (view == null)
            {
                return false;
            }
            ExternalDataWrapper.Current.UiDoc.ActiveView = view;
            return true;
        }

        /// <summary>
        /// 获得用户默认的三维视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>三维视图</returns>
        public static View3D Get3DView(this Document doc)
        {
            string defaultName = "QUAVADOR";
            return doc.Get3DView(defaultName);
        }

        /// <summary>
        /// 获得自定义命名的三维视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="strName">视图名称（可选）</param>
        /// <returns>三维视图</returns>
        public static View3D Get3DView(this Document doc, string strName)
        {
            // An exact name match is tried first; a new view is created and named only when none
            // exists.
            View3D view = doc.Find3DView(strName);
            if (view == null)
            {
                // One transaction named by a fresh GUID wraps creation and renaming, so both are
                // committed or rolled back together.
                Transaction trans = new Transaction(doc, Guid.NewGuid().ToString());
                trans.Start();
                try
                {
                    // Unit vector with each component ±1/√3 ≈ 0.577; CreateView3D ignores this
                    // argument and applies its own fixed orientation.
                    XYZ viewDirection = new XYZ(1 / Math.Sqrt(3), -1 / Math.Sqrt(3), 1 / Math.Sqrt(3));
                    view = doc.CreateView3D(viewDirection);
                    view.Name = strName;
                    trans.Commit();
                }
                catch (Exception e)
                {
                    // A failure is printed to the console, not rethrown, and the transaction is
                    // rolled back.
                    System.Console.WriteLine(e.Message);
                    trans.RollBack();
                }
            }
            return view;
        }

        /// <summary>
        /// 获取文档中的第一个视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>视图</returns>
        public static View GetView(this Document doc)
        {
            // Returns whichever view FilterElements lists first. Nothing is filtered, so this can
            // be a template or an internal view.
            List<View> views = doc.FilterElements<View>();
            if (views.Count > 0)
            {
                return views[0];
            }
            return null;
        }

        /// <summary>
        /// 通过名称查找视图
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static View GetView(this Document doc, string name)
        {
            List<View> views = doc.FilterElements<View>();
            foreach (View view in views)
            {
                // Case-sensitive match on Name. The first match in document order wins, and any
                // kind of view, including a template, can match.
                if (view.Name.Equals(name))
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// 查找用户定义的三维视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="strName">视图名称</param>
        /// <returns>三维视图</returns>
        public static View3D Find3DView(this Document doc, string strName)
        {
            List<View3D> views = doc.FilterElements<View3D>();
            foreach (View3D view in views)
            {
                // Uses the same exact-name rule, limited to View3D elements; null means no 3D view
                // has that name.
                if (strName == view.Name)
                {
                    return view;
                }
            }
            return null;
        }

        /// <summary>
        /// 获得文档中所有平面视图
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ViewPlan> GetViewPlan(this Document doc)
        {
            // Unlike GetViewSection, this list is not sorted; it keeps the order from
            // FilterElements.
            List<ViewPlan> list = new List<ViewPlan>();
            List<ViewPlan> views = doc.FilterElements<ViewPlan>();
            foreach (ViewPlan view in views)
            {
                if (view.IsNormalView())
                {
                    list.Add(view);
                }
            }
            return list;
        }

        /// <summary>
        /// 获得文档中所有剖面视图（包括立面视图）
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<ViewSection> GetViewSection(this Document doc)
        {
            List<ViewSection> list = new List<ViewSection>();
            // Elevations are ViewSection elements too, which is why they appear here. Templates
            // and internal views are dropped.
            List<ViewSection> views = doc.FilterElements<ViewSection>();
            foreach (ViewSection view in views)
            {
                if (view.IsNormalView())
                {
                    list.Add(view);
                }
            }
            // The sections are sorted by Name before they are returned.
            return list.OrderBy(v => v.Name).ToList();
        }

        /// <summary>
        /// 获得所有平面和剖面视图（包括立面视图）
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static List<View> GetViewPlanSection(this Document doc)
        {
            List<View> lstResult = new List<View>();
            // Plans come first in document order, then sections in name order. The two groups are
            // not merged or sorted again.
            lstResult.AddRange(doc.GetViewPlan());
            lstResult.AddRange(doc.GetViewSection());
            return lstResult;
        }
        #endregion

        /// <summary>
        /// 设置视图草图平面
        /// </summary>
        /// <param name="view">视图</param>
        public static void SetWorkPlane(this View view)
        {
            // Does nothing when the view already has a sketch plane.
            if (view.SketchPlane == null)
            {
                Boolean blnIsCreate = false;
                Document doc = view.Document;
                // The plane uses the view direction as its normal and the view origin as its
                // point, so it lies in the view's own plane. The sketch plane element is created
                // before the assignment is tried and stays in the document whichever branch runs,
                // so an open transaction is needed.
                Plane plane = RevitApiBaseDll.NewPlane(view.ViewDirection, view.Origin);
                SketchPlane sketchPlane = SketchPlane.Create(doc, plane);
                try
                {
                    // Some views reject a sketch plane and throw. The empty catch turns that into
                    // the fallback below.
                    view.SketchPlane = sketchPlane;
                    blnIsCreate = true;
                }
                catch
                {
                }
                if (!blnIsCreate)
                {
                    // In the fallback, the new sketch plane is attached to the document's active
                    // view instead, but only when that view has no sketch plane set yet; otherwise
                    // nothing is assigned.
                    ElementId activeViewSketchPlaneId = doc.ActiveView.GetParameterElementId(BuiltInParameter.SKETCH_PLANE_PARAM);
                    if (activeViewSketchPlaneId == ElementId.InvalidElementId)
                    {
                        doc.ActiveView.SetParameter(BuiltInParameter.SKETCH_PLANE_PARAM, sketchPlane.Id);
                    }
                }
            }
        }

        /// <summary>
        /// 中文显示视图类型
        /// </summary>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public static string ToStringChinese(this ViewType viewType)
        {
            // Several listed types and every unlisted type return the empty string, so callers
            // must treat "" as no label.
            string strResult = "";
            switch (viewType)
            {
                case ViewType.Undefined:
                    strResult = "未定义";
                    break;
                case ViewType.FloorPlan:
                    strResult = "楼层平面";
                    break;
                case ViewType.CeilingPlan:
                    strResult = "天花板平面";
                    break;
                case ViewType.Elevation:
                    strResult = "立面";
                    break;
                case ViewType.ThreeD:
                    strResult = "3D视图";
                    break;
                case ViewType.Schedule:
                    strResult = "";
                    break;
                case ViewType.DrawingSheet:
                    strResult = "图表";
                    break;
                case ViewType.Legend:
                    strResult = "";
                    break;
                case ViewType.EngineeringPlan:
                    strResult = "";
                    break;
                case ViewType.AreaPlan:
                    strResult = "面积平面";
                    break;
                case ViewType.Section:
                    strResult = "剖面图";
                    break;
                case ViewType.Detail:
                    strResult = "详图";
                    break;
                case ViewType.CostReport:
                    strResult = "";
                    break;
                case ViewType.LoadsReport:
                    strResult = "";
                    break;
                case ViewType.PresureLossReport:
                    strResult = "";
                    break;
                case ViewType.ColumnSchedule:
                    strResult = "";
                    break;
                case ViewType.PanelSchedule:
                    strResult = "";
                    break;
                case ViewType.Walkthrough:
                    strResult = "";
                    break;
                case ViewType.Rendering:
                    strResult = "";
                    break;
                case ViewType.Internal:
                    strResult = "";
                    break;
                case ViewType.ProjectBrowser:
                    break;
                case ViewType.Report:
                    break;
                case ViewType.SystemBrowser:
                    break;
                case ViewType.DraftingView:
                    break;
            }
            return strResult;
        }

        /// <summary>
        /// 設置視圖范圍
        /// </summary>
        /// <param name="view"></param>
        public static void SetViewOrientation(this View3D view)
        {
            // The eye and the center are opposite corners, so the view direction is (-1, 1, -1)
            // normalized, about (-0.577, 0.577, -0.577): looking down, toward -X and +Y.
            XYZ eye = new XYZ(100, -100, 100);
            XYZ center = new XYZ(-100, 100, -100);
            XYZ view_direction = center.Subtract(eye).Normalize();
            XYZ up = XYZ.BasisZ;
            // right = Z × forward = (-1, -1, 0)/√2. Recomputing up as forward × right gives (-1,
            // 1, 2)/√6, which still points upward but is exactly perpendicular to the forward
            // direction, as ViewOrientation3D requires.
            XYZ right = up.CrossProduct(view_direction).Normalize();
            up = view_direction.CrossProduct(right).Normalize();
            view.SetOrientation(new ViewOrientation3D(eye, up, view_direction));
        }

        /// <summary>
        /// 设置Category的显隐
        /// </summary>
        /// <param name="view"></param>
        /// <param name="cat"></param>
        /// <param name="blnVisible"></param>
        public static void SetVisible(this View view, Category cat, bool blnVisible)
        {
            // Setting category visibility can throw, for example for a category that cannot be
            // hidden in this view. The message is printed to the console, and the method returns
            // with no sign of failure.
            try
            {
                cat.set_Visible(view, blnVisible);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// 获得部分空间视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="box">空间边界</param>
        /// <param name="name">视图名称</param>
        /// <param name="isExistCreate">已存在是否新建</param>
        /// <returns>空间视图</returns>
        public static View3D GetPartThreeDView(this Document doc, BoundingBoxXYZ box, string name, bool isExistCreate = true)
        {
            View3D view = null;
            // CheckName may rewrite name to a free variant. When it did and isExistCreate is
            // false, nothing is created and null is returned; otherwise the view is created under
            // the possibly changed name.
            if (doc.CheckName(ref name))
            {
                if (!isExistCreate) return null;
            }
            // No transaction is opened here, so the caller must have one open for the creation and
            // all the settings below.
            view = doc.CreateView3D(new XYZ(0.6, 0.6, 0.5));
            if (view != null)
            {
                view.SetParameter(BuiltInParameter.VIEW_NAME, name);
                // VIEW_SUB_VIEW_MODEL is set to 1 only on views that have that parameter.
                if (view.GetParameter(BuiltInParameter.VIEW_SUB_VIEW_MODEL) != null)
                {
                    view.SetParameter(BuiltInParameter.VIEW_SUB_VIEW_MODEL, 1);
                }

                view.DisplayStyle = DisplayStyle.RealisticWithEdges;
                view.DetailLevel = ViewDetailLevel.Fine;

                List<AnalyticalModel> ams = doc.FilterElements<AnalyticalModel>();
                if (ams != null && ams.Count > 0)
                {
                    // Drops from the list the models that are already hidden or cannot be hidden,
                    // so HideElements receives only the rest.
                    ams.RemoveAll(p => (p.IsHidden(view) || (!p.CanBeHidden(view))));
                    ElementSet removeSet = new ElementSet();
                    ams.ForEach(p => removeSet.Insert(p));

                    // HideElements is skipped entirely when every analytical model was removed
                    // from the list.
                    if (removeSet.Size > 0)
                        view.HideElements(removeSet.ToElementIds());
                }
                // The orientation is set first; the section box then limits the view to the given
                // bounds.
                view.SetViewOrientation();
                view.SetSectionBox(box);
            }
            return view;
        }

        public static IList<ElementId> ToElementIds(this ElementSet set)
        {
            // Null entries in the set are skipped, so the result can be shorter than set.Size.
            List<ElementId> elementId = new List<ElementId>();
            foreach (Element item in set)
            {
                if (item == null) continue;
                elementId.Add(item.Id);
            }
            return elementId.ToArray();
        }

        /// <summary>
        /// 检查名称
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="name"></param>
        private static bool CheckName(this Document doc, ref string name)
        {
            // Returns true when the requested name was taken and has been replaced, and false when
            // it was free or no 3D views were found. The new name goes back to the caller through
            // ref.
            Boolean blnResult = false;
            List<View3D> srcViews = doc.FilterElements<View3D>();
            if (srcViews != null)
            {
                Int32 count = 0;
                StringBuilder tempName = new StringBuilder(name);
                while (true)
                {
                    // A collision is tested with IndexOf, a substring test, not equality. Example:
                    // for "Box" with existing views "Site Box" and "Box1", count 1 gives the
                    // candidate "Box1", which is also found, and count 2 gives "Box2", which is
                    // free. Each candidate is the original name plus the counter, so suffixes
                    // never stack.
                    List<View3D> newViews = srcViews.FindAll(p => p.Name.IndexOf(tempName.ToString()) != -1);
                    if (newViews != null && newViews.Count > 0)
                    {
                        count++;
                        tempName = new StringBuilder(name + count);
                    }
                    else
                    {
                        break;
                    }
                }
                name = tempName.ToString();
                blnResult = count > 0;
            }
            return blnResult;
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="xyz"></param>
        /// <returns></returns>
        public static View3D CreateView3D(this Document doc, XYZ xyz)
        {
            View3D view = null;
            // Takes the first ViewFamilyType of the three-dimensional family in filter order. With
            // none, InvalidElementId is passed on to CreateIsometric.
            List<ViewFamilyType> lstViewFamilyType = doc.FilterElements<ViewFamilyType>();
            ElementId threeDViewFamilyType = ElementId.InvalidElementId;
            foreach (ViewFamilyType item in lstViewFamilyType)
            {
                if (item.ViewFamily == ViewFamily.ThreeDimensional)
                {
                    threeDViewFamilyType = item.Id;
                    break;
                }
            }
            view = View3D.CreateIsometric(doc, threeDViewFamilyType);

            // The eye is at (1, 1, -1), up is +Z and forward is +Y; up and forward are
            // perpendicular, as required. SaveOrientation then stores this orientation on the
            // view, and the discipline is set to Coordination.
            ViewOrientation3D orientation = new ViewOrientation3D(new XYZ(1, 1, -1), new XYZ(0, 0, 1), new XYZ(0, 1, 0));
            view.SetOrientation(orientation);
            view.SaveOrientation();
            view.SetDiscipline(ViewDisciplineT.Coordination);
            return view;
        }

        /// <summary>
        /// 创建标高视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="pViewName">视图名</param>
        /// <param name="pLevel">标高</param>
        /// <param name="discipline">视图专业</param>
        /// <param name="strViewFamilyName">视图类型名称</param>
        /// <returns>自动转各专业视图类型的视图</returns>
        public static ViewPlan CreateViewPlanVer(this Document doc, string pViewName, Level pLevel, ViewDisciplineT discipline, string strViewFamilyName = null)
        {
            ViewPlan viewPlan = null;
            // Only Architectural and Structural are mapped: architectural gets a floor plan and
            // structural a structural plan. Every other discipline returns null without creating
            // anything.
            switch (discipline)
            {
                case ViewDisciplineT.Architectural:
                    viewPlan = doc.CreateViewPlanVer(pViewName, pLevel, discipline, ViewTypeT.FloorPlan, strViewFamilyName);
                    break;
                case ViewDisciplineT.Structural:
                    viewPlan = doc.CreateViewPlanVer(pViewName, pLevel, discipline, ViewTypeT.StructuralPlan, strViewFamilyName);
                    break;
            }
            return viewPlan;
        }

        /// <summary>
        /// 创建标高视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="pViewName">视图名</param>
        /// <param name="pLevel">标高</param>
        /// <param name="discipline">视图专业</param>
        /// <param name="strViewFamilyName">视图类型名称</param>
        /// <returns>自动转各专业视图类型的视图</returns>
        public static ViewPlan CreateViewPlanVer(this Document doc, string pViewName, Level pLevel, ViewDisciplineT discipline, ViewTypeT viewType, string strViewFamilyName = null)
        {
            ViewPlan viewPlan = null;
            // Any other viewType leaves ViewFamily.Invalid, for which GetViewFamilyType finds no
            // matching type.
            ViewFamily vf= ViewFamily.Invalid;
            switch (viewType)
            {
                case ViewTypeT.FloorPlan:
                    vf = ViewFamily.FloorPlan;
                    break;
                case ViewTypeT.CeilingPlan:
                    vf = ViewFamily.CeilingPlan;
                    break;
                case ViewTypeT.StructuralPlan:
                    vf = ViewFamily.StructuralPlan;
                    break;
            }
            ProductType product = doc.Application.Product;
            // When running in the Revit Structure product, a structural plan is created from a
            // floor plan family type instead. Other products keep the family mapped above.
            if (product == ProductType.Structure && discipline == ViewDisciplineT.Structural)
            {
                vf = ViewFamily.FloorPlan;
            }
            // This can duplicate a family type when strViewFamilyName names one that does not
            // exist yet, so the call may add a type as well as a view.
            ElementId viewFamily = doc.GetViewFamilyType(strViewFamilyName, vf);
            viewPlan = ViewPlan.Create(doc, viewFamily, pLevel.Id);
            // The new plan keeps Revit's generated name when pViewName is already used by a plan
            // of the same ViewType. Example: asking for "Level 1" when a floor plan named "Level
            // 1" exists leaves the new floor plan with its default name. The discipline is set
            // either way.
            if (!viewPlan.Name.Equals(pViewName)&&
                !IsExistsViewPlan(doc,viewPlan.ViewType,pViewName)) viewPlan.Name = pViewName;
            viewPlan.SetDiscipline(discipline);
            return viewPlan;
        }

        /// <summary>
        /// 判断文档中是否存在目标类型的平面视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="vt">视图类型</param>
        /// <param name="pViewName">视图名</param>
        /// <returns>存在返回True</returns>
        private static bool IsExistsViewPlan(Document doc,ViewType vt,string pViewName)
        {
            // GetViewPlans matches the exact name; removing plans of other view types leaves only
            // those that would clash.
            List<ViewPlan> viewPlans = doc.GetViewPlans(pViewName);
            viewPlans.RemoveAll(p => p.ViewType != vt);
            if (viewPlans.Count > 0) return true;
            return false;
        }

        public static ElementId GetViewFamilyType(this Document doc, string strViewFamilyName, ViewFamily vf)
        {
            ElementId vftId = ElementId.InvalidElementId;
            List<ViewFamilyType> vfts = doc.FilterElements<ViewFamilyType>();
            // Without a name, the first type of family vf is returned, or InvalidElementId when
            // there is none.
            ViewFamilyType vft = vfts.Find(p => p.ViewFamily == vf);
            if (!string.IsNullOrEmpty(strViewFamilyName))
            {
                // With a name, an existing type of that family and name is reused. Otherwise the
                // first type of the family is duplicated under that name, which adds an element
                // and needs an open transaction. Example: vf Section with "Detail A" absent gives
                // a new section type "Detail A" copied from the first section type.
                ViewFamilyType vftTemp = vfts.Find(p => (p.ViewFamily == vf && p.Name.Equals(strViewFamilyName)));
                if (vftTemp == null) vft = vft.Duplicate(strViewFamilyName) as ViewFamilyType;
                else vft = vftTemp;
            }
            if (vft != null) vftId = vft.Id;
            return vftId;
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="point1">点位</param>
        /// <param name="point2">点位</param>
        /// <param name="parentId">父视图</param>
        /// <param name="strViewFamilyName">视图类型名称</param>
        public static View NewViewCallout(this Document doc, XYZ point1, XYZ point2,ElementId parentId, string strViewFamilyName = null)
        {
            View view = null;
            try
            {
                // Uses a Section family type. A null parentId falls back to the document's active
                // view, and point1 and point2 are opposite corners of the callout.
                ElementId viewFamily = GetViewFamilyType(doc, strViewFamilyName, ViewFamily.Section);
                if (parentId == null) parentId = doc.ActiveView.Id;
                // Any exception from the type lookup or the creation is swallowed, and null is
                // returned.
                view = ViewSection.CreateCallout(doc, parentId, viewFamily, point1, point2);
            }
            catch (Exception)
            {
            }
            return view;
        }

        /// <summary>
        /// 创建制图视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <returns>创建的制图视图</returns>
        public static ViewDrafting NewViewDrafting(this Document doc)
        {
            // string.Empty skips the named lookup, so the first drafting family type is used.
            ElementId viewFamilyId = doc.GetViewFamilyType(string.Empty, ViewFamily.Drafting);
            return ViewDrafting.Create(doc, viewFamilyId);
        }

        /// <summary>
        /// 创建视图
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="box">范围</param>
        /// <param name="strViewFamilyName">视图类型名称</param>
        /// <returns>创建的视图</returns>
        public static ViewSection NewViewSection(this Document doc,BoundingBoxXYZ box, string strViewFamilyName = null)
        {
            ViewSection view = null;
            try
            {
                ElementId viewFamilyId = doc.GetViewFamilyType(strViewFamilyName, ViewFamily.Section);
                // The section is built from a Section family type. Any failure returns null.
                view = ViewSection.CreateSection(doc, viewFamilyId, box);
            }
            catch (Exception)
            {
            }
            return view;
        }

        public static ViewSheet NewViewSheet(this Document doc, FamilySymbol titleBlock)
        {
            ViewSheet view = null;
            try
            {
                // A null title block returns null without trying to create a sheet; exceptions
                // from creation also give null.
                if(titleBlock!=null)
                {
                    view=ViewSheet.Create(doc, titleBlock.Id);
                }
            }
            catch (Exception)
            {
            }
            return view;
        }

        /// <summary>
        /// 切换至墙体显示样式
        /// </summary>
        /// <param name="view">目标视图</param>
        public static void SetWallStyle(this View view)
        {
            ElementId wallCategoryId = new ElementId(BuiltInCategory.OST_Walls);
            // Starts from the wall category's current overrides, so settings not touched below are
            // kept. Projection and cut lines turn yellow (RGB 255, 255, 0), and both fill patterns
            // are hidden.
            OverrideGraphicSettings setting = new OverrideGraphicSettings(view.GetCategoryOverrides(wallCategoryId));
            Color color = new Color(255, 255, 0);
            setting.SetProjectionLineColor(color);
            setting.SetCutLineColor(color);
            setting.SetCutFillPatternVisible(false);
            setting.SetProjectionFillPatternVisible(false);
            view.SetCategoryOverrides(wallCategoryId, setting);
        }
    }
}
