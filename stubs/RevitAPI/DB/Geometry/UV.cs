// Stand-in for the host's API: a 2D surface parameter pair, written from the callers in 002.
namespace Autodesk.Revit.DB
{
    public class UV
    {
        private readonly double _u, _v;

        public UV(double u, double v)
        {
            _u = u; _v = v;
        }

        public double U => _u;
        public double V => _v;

        public override string ToString() =>
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000})", _u, _v);
    }
}
