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

        public static Transform CreateTranslation(XYZ vector)
        {
            Transform t = Identity;
            t.Origin = vector;
            return t;
        }

        /// <summary>A rotation by <paramref name="angle"/> (counter-clockwise) about an axis through a point.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            XYZ Rotate(XYZ v) => v * System.Math.Cos(angle) + k.CrossProduct(v) * System.Math.Sin(angle) + k * (k.DotProduct(v) * (1 - System.Math.Cos(angle)));
            Transform t = new Transform { BasisX = Rotate(XYZ.BasisX), BasisY = Rotate(XYZ.BasisY), BasisZ = Rotate(XYZ.BasisZ) };
            t.Origin = origin - t.OfVector(origin);
            return t;
        }

        /// <summary>
        /// OfVector, OfPoint, Multiply and Determinant are internal in this stub, whereas Revit's
        /// Transform has them public.
        /// </summary>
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
