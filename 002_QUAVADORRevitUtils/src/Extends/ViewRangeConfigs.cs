/*
 * Holds the five planes of a view range, each stored as a level id plus an offset from that level.
 * The Level properties look up their level through the stored document on every read and return
 * null when the id is unset. Clone makes a new instance over the same document with all ten values
 * copied.
 */
using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Extends
{
    public class ViewRangeConfigs : System.ICloneable
    {
        /// <summary>
        /// Document used only to resolve the level ids into Level elements; a clone uses the same
        /// document.
        /// </summary>
        private Document _doc;

        public ViewRangeConfigs(Document doc)
        {
            _doc = doc;
        }

        public double OffsetCutPlane { get; set; }
        public double OffsetTopClipPlane { get; set; }
        public double OffsetBottomClipPlane { get; set; }
        public double OffsetViewDepthPlane { get; set; }
        public double OffsetUnderlayBottom { get; set; }

        public ElementId LevelIdCutPlane { get; set; }
        public ElementId LevelIdTopClipPlane { get; set; }
        public ElementId LevelIdBottomClipPlane { get; set; }
        public ElementId LevelIdViewDepthPlane { get; set; }
        public ElementId LevelIdUnderlayBottom { get; set; }

        /// <summary>
        /// Each of these five getters looks up the element again on every call, so a changed id is
        /// seen at once; a null id gives null without touching the document.
        /// </summary>
        public Level LevelCutPlane => LevelIdCutPlane == null ? null : _doc.GetElementT<Level>(LevelIdCutPlane);
        public Level LevelTopClipPlane => LevelIdTopClipPlane == null ? null : _doc.GetElementT<Level>(LevelIdTopClipPlane);
        public Level LevelBottomClipPlane => LevelIdBottomClipPlane == null ? null : _doc.GetElementT<Level>(LevelIdBottomClipPlane);
        public Level LevelViewDepthPlane => LevelIdViewDepthPlane == null ? null : _doc.GetElementT<Level>(LevelIdViewDepthPlane);
        public Level LevelUnderlayBottom => LevelIdUnderlayBottom == null ? null : _doc.GetElementT<Level>(LevelIdUnderlayBottom);

        /// <summary>
        /// Only ids and offsets are copied; ElementId is a reference type, so the clone holds the
        /// same ElementId objects, and its levels are resolved afresh.
        /// </summary>
        public object Clone()
        {
            return new ViewRangeConfigs(_doc)
            {
                OffsetCutPlane = OffsetCutPlane,
                OffsetTopClipPlane = OffsetTopClipPlane,
                OffsetBottomClipPlane = OffsetBottomClipPlane,
                OffsetViewDepthPlane = OffsetViewDepthPlane,
                OffsetUnderlayBottom = OffsetUnderlayBottom,
                LevelIdCutPlane = LevelIdCutPlane,
                LevelIdTopClipPlane = LevelIdTopClipPlane,
                LevelIdBottomClipPlane = LevelIdBottomClipPlane,
                LevelIdViewDepthPlane = LevelIdViewDepthPlane,
                LevelIdUnderlayBottom = LevelIdUnderlayBottom,
            };
        }
    }
}
