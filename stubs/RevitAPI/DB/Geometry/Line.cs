// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A straight line: Origin + t Direction, t being the raw parameter (feet along the
    /// unit Direction). A bound line made from two points has its origin on the first, t in [0, length].</summary>
    public partial class Line : Curve
    {
        /// <summary>Revit's short-curve tolerance (Application.ShortCurveTolerance), in feet.</summary>
        internal const double ShortCurveTolerance = 0.00256026455729167;

        private XYZ start, end;

        private Line(XYZ origin, XYZ direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public XYZ Origin { get; }

        /// <summary>Unit vector.</summary>
        public XYZ Direction { get; }

        /// <summary>Revit throws ArgumentsInconsistentException (an ArgumentException) for a line
        /// shorter than the short-curve tolerance; this stand-in throws System.ArgumentException.</summary>
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1.DistanceTo(endpoint2) < ShortCurveTolerance)
                throw new ArgumentException("Curve length is too small for Revit's tolerance.");
            return Segment(endpoint1, endpoint2);
        }

        /// <summary>Revit throws an ArgumentException-derived exception for a zero direction.</summary>
        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.IsZeroLength())
                throw new ArgumentException("The direction has zero length.");
            return new Line(origin, direction.Normalize()) { Bound = false };
        }

        /// <summary>A bound line without the length check (pieces of tessellations, faces).</summary>
        internal static Line Segment(XYZ a, XYZ b)
        {
            double length = a.DistanceTo(b);
            return new Line(a, (b - a).Normalize()) { start = a, end = b, StartParameter = 0, EndParameter = length };
        }

        internal override XYZ PointAt(double parameter) => Origin + Direction * parameter;

        internal override XYZ EndPoint(int index) => index == 0 ? start : end;

        internal override double ComputeLength() => EndParameter - StartParameter;

        internal override int Segments() => 1;

        internal override Curve Transformed(Transform transform) => Bound
            ? Segment(transform.OfPoint(start), transform.OfPoint(end))
            : CreateUnbound(transform.OfPoint(Origin), transform.OfVector(Direction));

        internal override Curve Offset(double distance, XYZ unitReference)
        {
            XYZ shift = Direction.CrossProduct(unitReference).Normalize() * distance;
            return Bound ? Segment(start + shift, end + shift) : CreateUnbound(Origin + shift, Direction);
        }

        /// <summary>Raw parameter of the foot of the perpendicular from the point, clamped when bound.</summary>
        internal double Clamp(double t) => Bound ? Math.Max(StartParameter, Math.Min(EndParameter, t)) : t;

        internal override double DistanceTo(XYZ point) =>
            PointAt(Clamp((point - Origin).DotProduct(Direction))).DistanceTo(point);

        /// <summary>Line against line: a crossing point gives Overlap; collinear lines give Equal,
        /// Subset (this inside the other), Superset, or Overlap with the ends of the shared part.</summary>
        internal SetComparisonResult IntersectLine(Line other, out IntersectionResultArray results)
        {
            results = null;
            XYZ w = Origin - other.Origin;
            double b = Direction.DotProduct(other.Direction);
            if (Direction.CrossProduct(other.Direction).GetLength() < Tolerance)
                return w.CrossProduct(Direction).GetLength() > Tolerance ? SetComparisonResult.Disjoint : Collinear(other, out results);
            double d = Direction.DotProduct(w), e = other.Direction.DotProduct(w);
            double s = (b * e - d) / (1 - b * b), t = (e - b * d) / (1 - b * b);
            XYZ p = PointAt(s);
            if (p.DistanceTo(other.PointAt(t)) > 1.0e-6 || !Within(s) || !other.Within(t))
                return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.AddDistinct(p);
            return SetComparisonResult.Overlap;
        }

        private bool Within(double t) => !Bound || (t >= StartParameter - 1.0e-6 && t <= EndParameter + 1.0e-6);

        private SetComparisonResult Collinear(Line other, out IntersectionResultArray results)
        {
            results = null;
            double lo = Bound ? StartParameter : double.NegativeInfinity, hi = Bound ? EndParameter : double.PositiveInfinity;
            double olo = double.NegativeInfinity, ohi = double.PositiveInfinity;
            if (other.Bound)
            {
                double a = (other.start - Origin).DotProduct(Direction), c = (other.end - Origin).DotProduct(Direction);
                olo = Math.Min(a, c);
                ohi = Math.Max(a, c);
            }
            bool sameLo = Same(lo, olo), sameHi = Same(hi, ohi);
            if (sameLo && sameHi)
                return SetComparisonResult.Equal;
            if ((sameLo || lo > olo) && (sameHi || hi < ohi))
                return SetComparisonResult.Subset;
            if ((sameLo || lo < olo) && (sameHi || hi > ohi))
                return SetComparisonResult.Superset;
            double from = Math.Max(lo, olo), to = Math.Min(hi, ohi);
            if (to < from - Tolerance)
                return SetComparisonResult.Disjoint;
            results = new IntersectionResultArray();
            results.AddDistinct(PointAt(from));
            results.AddDistinct(PointAt(to));
            return SetComparisonResult.Overlap;
        }

        private static bool Same(double a, double b) => a == b || Math.Abs(a - b) <= Tolerance;
    }
}
