using System.Drawing;

namespace QUAVADOR.DotNetUtils.Hook.Shared
{
    /// <summary>
    /// 鼠标播放信息（扩展）
    /// </summary>
    public class MouseTrackInfoEx : MouseTrackInfo
    {
        public int CX = 0;         //C点位置坐标X
        public int CY = 0;         //C点位置坐标Y
        public int DX = 0;         //D点位置坐标X
        public int DY = 0;         //D点位置坐标Y
        public object PC = null;    //C点记录的元素
        public object PD = null;    //D点记录的的元素

        public MouseTrackInfoEx() : base()
        {
        }

        /// <summary>
        /// 设置/取得鼠标点CD的位置坐标X
        /// </summary>
        public PointF CPoint
        {
            get { return new PointF(CX, CY); }
            // Like the A and B points, the setter truncates toward zero, so fractions are lost on
            // a round trip.
            set { CX = (int)value.X; CY = (int)value.Y; }
        }

        public PointF DPoint
        {
            get { return new PointF(DX, DY); }
            set { DX = (int)value.X; DY = (int)value.Y; }
        }

        public string GetCPointMsg()
        {
            // C and D use the same start and end labels as A and B, so the text alone cannot tell
            // the pairs apart.
            return "起点( " + this.CX + "," + this.CY + " )";
        }

        public string GetDPointMsg()
        {
            return "终点( " + this.DX + "," + this.DY + " )";
        }
    }
}
