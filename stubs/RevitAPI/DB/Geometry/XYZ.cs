// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>A point or a vector in 3D; lengths in feet, Revit's internal unit. Immutable.</summary>
    public partial class XYZ
    {
        public XYZ() { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator -(XYZ a) => new XYZ(-a.X, -a.Y, -a.Z);
        public static XYZ operator *(XYZ a, double s) => new XYZ(a.X * s, a.Y * s, a.Z * s);
        public static XYZ operator *(double s, XYZ a) => a * s;
        public static XYZ operator /(XYZ a, double s) => new XYZ(a.X / s, a.Y / s, a.Z / s);

        public XYZ Add(XYZ source) => this + source;
        public XYZ Multiply(double value) => this * value;
        public XYZ Negate() => -this;

        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;

        public XYZ CrossProduct(XYZ source) =>
            new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);

        public double GetLength() => Math.Sqrt(DotProduct(this));

        /// <summary>The unit vector; a zero-length vector gives the zero vector.</summary>
        public XYZ Normalize()
        {
            double length = GetLength();
            return length == 0 ? new XYZ(0, 0, 0) : this / length;
        }

        public double DistanceTo(XYZ source) => (this - source).GetLength();

        /// <summary>Revit's default tolerance for this comparison is 1e-9.</summary>
        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, 1.0e-9);

        /// <summary>
        /// This overload with an explicit tolerance is public in Revit, but internal in this stub.
        /// </summary>
        internal bool IsAlmostEqualTo(XYZ source, double tolerance) => DistanceTo(source) <= tolerance;

        public bool IsZeroLength() => X == 0 && Y == 0 && Z == 0;

        /// <summary>Angle between the two vectors, in [0, PI].</summary>
        public double AngleTo(XYZ source) => Math.Atan2(CrossProduct(source).GetLength(), DotProduct(source));

        /// <summary>Angle from this vector to <paramref name="right"/>, both projected on the plane of
        /// <paramref name="normal"/>, counter-clockwise about the normal, in [0, 2 PI).</summary>
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            XYZ n = normal.Normalize();
            XYZ a = this - n * DotProduct(n);
            XYZ b = right - n * right.DotProduct(n);
            double angle = Math.Atan2(a.CrossProduct(b).DotProduct(n), a.DotProduct(b));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:F9}, {1:F9}, {2:F9})", X, Y, Z);

        /// <summary>Newell's normal of a polygon (not normalized): it points to the side from which
        /// the points turn counter-clockwise; its length is twice the polygon's area.</summary>
        internal static XYZ PolygonNormal(IList<XYZ> points)
        {
            double x = 0, y = 0, z = 0;
            for (int i = 0; i < points.Count; i++)
            {
                XYZ a = points[i], b = points[(i + 1) % points.Count];
                x += (a.Y - b.Y) * (a.Z + b.Z);
                y += (a.Z - b.Z) * (a.X + b.X);
                z += (a.X - b.X) * (a.Y + b.Y);
            }
            return new XYZ(x, y, z);
        }
    }
}
