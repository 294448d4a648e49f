/*
 * Links Revit views to their native MDI child windows by rebuilding each view's window caption and
 * comparing it exactly with the captions of the main window's child windows. GetOpenTUIViews
 * collects the views from the document and matches windows through GetRevitOpenedViewWindows,
 * which records the matched view in each window's Tag. GetActiveViewHWND then picks the wrapped
 * window whose view id equals the active view's id. Caption text is built from a prefix chosen by
 * the view's class and ViewType, its name and the document title.
 */
namespace QUAVADOR.RevitUtils.Extends {
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using QUAVADOR.DotNetUtils;
    using QUAVADOR.DotNetUtils.Extend;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using View = Autodesk.Revit.DB.View;

    public static class UiDocumentExtend {
        /// <summary>
        /// Forwards to the Document overload, so both paths share one matching routine.
        /// </summary>
        public static IntPtr GetActiveViewHWND(this UIDocument uiDoc) {
            return uiDoc.Document.GetActiveViewHWND();
        }
        /// <summary>
        /// 获取当前View窗口的句柄
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetActiveViewHWND(this Document doc) {
            // Window matching starts from the main window, so zero is returned when no main window
            // handle is available.
            IntPtr hMainWnd = RevitProcess.GetMainWindowHandle();
            if (hMainWnd == IntPtr.Zero)
                return IntPtr.Zero;

            var listTViews = doc.GetOpenTUIViews(hMainWnd);
            View activeView = doc.ActiveView;
            // The first wrapped window whose view id equals the active view's id wins; zero means
            // the active view had no matching window.
            foreach (TuiView view in listTViews) {
                if (view.ViewId.IsEqual(activeView.Id))
                    return view.Hwnd;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Wraps every matched child window in a TuiView and orders the result by the Name of each
        /// TuiView's View.
        /// </summary>
        public static TuiView[] GetOpenTUIViews(this Document doc, IntPtr revitHwnd) {
            View[] viewList = doc.GetViews();
            //获取所有子窗体
            WindowInfo[] windows = UiDocumentExtend.GetRevitOpenedViewWindows(revitHwnd, viewList);
            List<TuiView> tempList = new List<TuiView>();

            foreach (WindowInfo window in windows) {
                tempList.Add(new TuiView(window));
            }

            return tempList.OrderBy(v => v.View.Name).ToArray();
        }
        public static TuiView[] GetOpenTUIViews(this UIDocument uiDoc, IntPtr revitHwnd) {
            return uiDoc.Document.GetOpenTUIViews(revitHwnd);
        }

        /// <summary>
        /// Keeps only child windows whose caption exactly equals the GetViewWindowTitle result for
        /// some view in listNormerViews.
        /// </summary>
        public static WindowInfo[] GetRevitOpenedViewWindows(IntPtr revitHwnd, View[] listNormerViews) {
            WindowInfo[] windows = Win32APIMethod.GetChildWindows(revitHwnd);

            List<WindowInfo> tempList = new List<WindowInfo>();

            foreach (WindowInfo window in windows) {
                // A window without a caption cannot equal any view title, so it is skipped.
                if (string.IsNullOrEmpty(window.Text))
                    continue;

                string captionTxt = window.Text;
                List<View> tempViewList = new List<View>();
                foreach (View v in listNormerViews) {
                    // A substring check on the view name and document title filters candidates
                    // before the full title is built.
                    if (captionTxt.IndexOf(v.Name) > -1 && captionTxt.IndexOf(v.Document.Title) > -1) {
                        string vCaption = GetViewWindowTitle(v);
                        if (captionTxt.Equals(vCaption))
                            tempViewList.Add(v);
                    }
                }
                // When several views produce the same caption, the first one in listNormerViews is
                // stored in Tag.
                if (tempViewList.Count > 0) {
                    View v = tempViewList[0];
                    window.Tag = v;
                    tempList.Add(window);
                }
            }

            return tempList.ToArray();
        }

        /// <summary>
        /// Builds "header name - document title"; for example, the header 剖面:, view A and document
        /// P give "剖面: A - P". A view with no known header gets an empty string, which never equals
        /// the non-empty captions the caller compares it with.
        /// </summary>
        public static string GetViewWindowTitle(View view) {
            string vTitle = string.Empty;
            string vName = view.Name;
            string docTitle = view.Document.Title;
            string vCaptionHeader = GetWindowTitleHeader(view);

            if (vCaptionHeader != string.Empty) {
                // A sheet's header already carries its number, so the SHEET_NAME parameter takes
                // the place of the view name. For example, sheet A101 named X in document P gives
                // "图纸: A101 - X - P".
                if (view is ViewSheet) {
                    vName = (view as ViewSheet).GetParameterString(BuiltInParameter.SHEET_NAME);
                }
                vTitle = string.Format("{0} {1} - {2}", vCaptionHeader, vName, docTitle);
            }

            return vTitle;
        }
        /// <summary>
        /// The prefix depends on both the view's class and its ViewType; any combination not
        /// handled here leaves the header empty, so that view never matches a window.
        /// </summary>
        public static string GetWindowTitleHeader(View view) {
            string vHeader = string.Empty;
            ViewType type = view.ViewType;
            ViewFamilyType viewFamilyType = view.GetElementType() as ViewFamilyType;

            if (view is ViewPlan) {
                switch (type) {
                    case ViewType.FloorPlan:
                        vHeader = "楼层平面:";
                        break;
                    case ViewType.CeilingPlan: {
                            // For ceiling plans, a Down plan direction on the family type selects
                            // the structural-plan prefix. Otherwise the choice depends on whether
                            // the type has exactly 9 parameters.
                            if (viewFamilyType.PlanViewDirection == PlanViewDirection.Down) {
                                vHeader = "结构平面:";
                            } else {
                                if (viewFamilyType.Parameters.GetCount() == 9)
                                    vHeader = "天花板投影平面:";
                                else
                                    vHeader = "结构平面:";
                            }
                            break;
                        }
                    case ViewType.EngineeringPlan:
                        vHeader = "结构平面:";
                        break;
                    case ViewType.AreaPlan:
                        // The family type name is embedded; a type named G gives "面积平面 (G):".
                        vHeader = "面积平面 (" + viewFamilyType.Name + "):";
                        break;
                }
            } else if (view is ViewSection) {
                switch (type) {
                    case ViewType.Elevation:
                        vHeader = "立面:";
                        break;
                    case ViewType.Detail:
                        vHeader = "详图视图:";
                        break;
                    case ViewType.Section:
                        vHeader = "剖面:";
                        break;
                }
            } else if (view is ViewDrafting && type == ViewType.DraftingView) {
                vHeader = "绘图视图:";
            } else if (view is ViewSchedule && type == ViewType.Schedule) {
                vHeader = "明细表:";
            } else if (view is ViewSheet && type == ViewType.DrawingSheet) {
                vHeader = "图纸: " + (view as ViewSheet).SheetNumber + " -";
            } else if (view is View3D && type == ViewType.ThreeD) {
                vHeader = "三维视图:";
            } else {
                // Legends and column schedules are recognized by ViewType alone, after every
                // class-specific test has failed.
                if (type == ViewType.Legend)
                    vHeader = "图例:";
                else if (type == ViewType.ColumnSchedule)
                    vHeader = "图形柱明细表:";
            }

            return vHeader;
        }

        /// <summary>
        /// Compares ids against Revit's open UI views rather than window captions; any exception
        /// from the query is treated as not opened.
        /// </summary>
        public static bool IsOpened(this UIDocument uiDoc, View view) {
            try {
                IList<UIView> uiViews = uiDoc.GetOpenUIViews();
                foreach (var uiv in uiViews) {
                    if (uiv.ViewId.IsEqual(view.Id))
                        return true;
                }
            } catch { }

            return false;
        }
    }
}
