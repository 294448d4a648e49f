using QUAVADOR.DotNetUtils;
using Autodesk.Revit.DB;
using System;

namespace QUAVADOR.RevitUtils.Extends
{
    /// <summary>
    /// Wraps a window entry whose Tag may hold a Revit View; View and ViewId are null when it does
    /// not.
    /// </summary>
    public class TuiView
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="viewWinInfo"></param>
        public TuiView(WindowInfo viewWinInfo) { _viewWinInfo = viewWinInfo; }

        /// <summary>
        /// 视图ElementId
        /// </summary>
        public ElementId ViewId { get { var view = _viewWinInfo.Tag as View; return view?.Id; } }
        /// <summary>
        /// 视图
        /// </summary>
        public View View { get { return _viewWinInfo.Tag as View;  } }
        /// <summary>
        /// 窗体句柄
        /// </summary>
        public IntPtr Hwnd { get { return _viewWinInfo.Hwnd; } }

        /// <summary>
        /// 窗体信息
        /// </summary>
        private WindowInfo _viewWinInfo;
    }

}
