// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
namespace Autodesk.Revit.DB
{
    /// <summary>A point in the parameter space of a face.</summary>
    public partial class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }
    }

    /// <summary>A box in the parameter space of a face.</summary>
    public partial class BoundingBoxUV
    {
        internal BoundingBoxUV(double minU, double minV, double maxU, double maxV)
        {
            Min = new UV(minU, minV);
            Max = new UV(maxU, maxV);
        }

        public UV Min { get; }
        public UV Max { get; }
    }
}
