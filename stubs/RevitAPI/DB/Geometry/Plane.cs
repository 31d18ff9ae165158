// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A plane: an origin and an orthonormal frame (XVec, YVec, Normal = XVec x YVec).</summary>
    public partial class Plane
    {
        private Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal)
        {
            Origin = origin;
            XVec = xVec;
            YVec = yVec;
            Normal = normal;
        }

        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        public XYZ Normal { get; }

        /// <summary>XVec is picked from the normal alone, as a horizontal direction when it can be
        /// (normal Z gives XVec X; a vertical plane gets YVec up).</summary>
        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            if (n.IsZeroLength())
                throw new ArgumentException("The normal has zero length."); // Revit: ArgumentException-derived
            bool nearZ = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64;
            XYZ xVec = (nearZ ? XYZ.BasisY : XYZ.BasisZ).CrossProduct(n).Normalize();
            return new Plane(origin, xVec, n.CrossProduct(xVec), n);
        }

        /// <summary>The two basis vectors must be perpendicular; they are normalized here.</summary>
        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize(), y = basisY.Normalize();
            if (x.IsZeroLength() || y.IsZeroLength() || Math.Abs(x.DotProduct(y)) > 1.0e-9)
                throw new ArgumentException("The basis vectors are not orthogonal."); // Revit: ArgumentException-derived
            return new Plane(origin, x, y, x.CrossProduct(y));
        }

        /// <summary>Signed distance of a point from the plane, positive on the side of the normal.</summary>
        internal double SignedDistance(XYZ point) => (point - Origin).DotProduct(Normal);
    }
}
