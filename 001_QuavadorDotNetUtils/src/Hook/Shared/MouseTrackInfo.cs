using System;
using System.Drawing;
using System.Windows.Forms;
using Geometry2D;
using QUAVADOR.DotNetUtils.Geometry;
using System.Collections.Generic;

namespace QUAVADOR.DotNetUtils.Hook.Shared
{
    /// <summary>
    /// 鼠标播放信息
    /// </summary>
    public class MouseTrackInfo
    {
        public int AX = 0;         //A点位置坐标X
        public int AY = 0;         //A点位置坐标Y
        public int BX = 0;         //B点位置坐标X
        public int BY = 0;         //B点位置坐标Y
        public object PA = null;    //A点记录的元素
        public object PB = null;    //B点记录的元素
		private PointF? insertPoint = null; //鼠标当命令拾取点时记录插入点
        public IntPtr CurrentHwnd = IntPtr.Zero; //鼠标所在的窗口句柄

        public MouseTrackInfo()
        {
            // 0 is the starting state of the 0/1/2 mouse movement process.
            Status = 0;
        }

        /// <summary>
        /// 设置鼠标移动过程状态(0/1/2)
        /// </summary>
        public int Status { get; set; }

        /// <summary>
        /// 设置/取得鼠标点AB的位置坐标X
        /// </summary>
        public PointF APoint
        {
            get { return new PointF(AX, AY); }
            // The cast truncates toward zero, so 3.9 stores 3 and -3.9 stores -3; reading back
            // gives whole numbers only.
            set { AX = (int)value.X; AY = (int)value.Y; }
        }

        public PointF BPoint
        {
            get { return new PointF(BX, BY); }
            set { BX = (int)value.X; BY = (int)value.Y; }
        }

		/// <summary>
		/// 获取鼠标拾取点鼠标所在的坐标位置信息
		/// 命令交互时用的
		/// </summary>
		public PointF? InsertPoint { get => insertPoint; set => insertPoint = value; }

		public string GetAPointMsg()
        {
            return "起点( " + this.AX + "," + this.AY + " )";
        }

        public string GetBPointMsg()
        {
            return "终点( " + this.BX + "," + this.BY + " )";
        }

        /// <summary>
        /// 获取当前最前面的文档窗口
        /// </summary>
        /// <returns></returns>
        public static IntPtr GetActiveDocumentHwnd()
        {
            var rect = Screen.PrimaryScreen.WorkingArea;
            // One sample per 5×5 pixel cell; for a 1920×1040 area that is 384 × 208 = 79872
            // probes, used only as the dictionary's starting capacity.
            int total = rect.Width / 5 * (rect.Height / 5);
            var map = new Dictionary<IntPtr, int>(total);
            // Sampling starts at 1, not 0, and coordinates are relative to the working area, not
            // its screen origin.
            for (int x = 1; x < rect.Width; x += 5)
            {
                for (int y = 1; y < rect.Height; y += 5)
                {
                    IntPtr h = Win32APIMethod.WindowFromPoint(x, y);
                    // Counts are per handle, so a child control covering a large area can win over
                    // its top-level window.
                    if (map.ContainsKey(h)) map[h] += 1; else map.Add(h, 1);
                }
            }
            var hwndMost = IntPtr.Zero;
            var max = 0;
            foreach (var kv in map)
            {
                // Strictly greater keeps the first handle met on a tie; an empty working area
                // returns Zero.
                if (kv.Value > max)
                {
                    max = kv.Value;
                    hwndMost = kv.Key;
                }
            }
            return hwndMost;
        }

    }
}
