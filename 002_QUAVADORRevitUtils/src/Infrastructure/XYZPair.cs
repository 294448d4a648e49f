using Autodesk.Revit.DB;

namespace QUAVADOR.RevitUtils.Infrastructure
{
    /// <summary>
    /// Two points, such as the lower and upper corner of a box.
    /// </summary>
    public class XYZPair
    {
        public XYZPair(XYZ start, XYZ end)
        {
            Start = start;
            End = end;
        }

        public XYZ Start { get; private set; }

        public XYZ End { get; private set; }
    }
}
