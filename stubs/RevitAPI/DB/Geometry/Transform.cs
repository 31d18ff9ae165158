// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.

namespace Autodesk.Revit.DB
{
    /// <summary>An affine transform: a point p maps to Origin + p.X BasisX + p.Y BasisY + p.Z BasisZ.</summary>
    public partial class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin;
            BasisX = source.BasisX;
            BasisY = source.BasisY;
            BasisZ = source.BasisZ;
        }

        private Transform() { }

        /// <summary>A new identity transform at each call (it may be changed afterwards).</summary>
        public static Transform Identity => new Transform
        {
            Origin = XYZ.Zero, BasisX = XYZ.BasisX, BasisY = XYZ.BasisY, BasisZ = XYZ.BasisZ
        };

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        /// <summary>A copy whose three basis vectors are multiplied by <paramref name="scale"/>.</summary>
        public Transform ScaleBasis(double scale) => new Transform(this)
        {
            BasisX = BasisX * scale, BasisY = BasisY * scale, BasisZ = BasisZ * scale
        };

        internal XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;

        internal XYZ OfPoint(XYZ p) => Origin + OfVector(p);

        /// <summary>This transform applied after <paramref name="right"/>.</summary>
        internal Transform Multiply(Transform right) => new Transform
        {
            Origin = OfPoint(right.Origin),
            BasisX = OfVector(right.BasisX),
            BasisY = OfVector(right.BasisY),
            BasisZ = OfVector(right.BasisZ)
        };

        internal double Determinant => BasisX.DotProduct(BasisY.CrossProduct(BasisZ));
    }
}
