// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A circular arc: Center + Radius (cos t XDirection + sin t YDirection), t in radians from
    /// StartParameter to EndParameter, counter-clockwise about Normal = XDirection x YDirection.</summary>
    public partial class Arc : Curve
    {
        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection, double startAngle, double endAngle)
        {
            if (radius <= 0 || endAngle <= startAngle)
                throw new ArgumentException("The radius or the angles are not valid."); // Revit: ArgumentException-derived
            Center = center;
            Radius = radius;
            XDirection = xDirection.Normalize();
            YDirection = yDirection.Normalize();
            StartParameter = startAngle;
            EndParameter = endAngle;
        }

        public XYZ Center { get; }
        public double Radius { get; }
        internal XYZ XDirection { get; }
        internal XYZ YDirection { get; }
        public XYZ Normal => XDirection.CrossProduct(YDirection);

        /// <summary>Not called by Simplicity: kept public so that the stand-in's model layout can make arcs.</summary>
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis) =>
            new Arc(center, radius, xAxis, yAxis, startAngle, endAngle);

        /// <summary>The arc from <paramref name="end0"/> through <paramref name="pointOnArc"/> to <paramref name="end1"/>.
        /// Not called by Simplicity: kept public so that the stand-in's model layout can make arcs.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            XYZ ab = pointOnArc - end0, ac = end1 - end0, n = ab.CrossProduct(ac);
            if (n.GetLength() < Tolerance)
                throw new ArgumentException("The points are collinear."); // Revit: ArgumentException-derived
            XYZ center = end0 + (n.CrossProduct(ab) * ac.DotProduct(ac) + ac.CrossProduct(n) * ab.DotProduct(ab)) / (2 * n.DotProduct(n));
            XYZ x = (end0 - center).Normalize();
            XYZ y = n.Normalize().CrossProduct(x);
            double sweep = x.AngleOnPlaneTo(end1 - center, n);
            return new Arc(center, center.DistanceTo(end0), x, y, 0, sweep);
        }

        internal override XYZ PointAt(double parameter) =>
            Center + (XDirection * Math.Cos(parameter) + YDirection * Math.Sin(parameter)) * Radius;

        internal override double ComputeLength() => Radius * (EndParameter - StartParameter);

        /// <summary>One point every 5 degrees at least.</summary>
        internal override int Segments() => Math.Max(2, (int)Math.Ceiling((EndParameter - StartParameter) / (Math.PI / 36)));

        internal override Curve Transformed(Transform transform)
        {
            XYZ x = transform.OfVector(XDirection), y = transform.OfVector(YDirection);
            return new Arc(transform.OfPoint(Center), Radius * x.GetLength(), x, y, StartParameter, EndParameter);
        }

        /// <summary>Moving along tangent x reference: the radius grows when the arc turns
        /// counter-clockwise about the reference vector.</summary>
        internal override Curve Offset(double distance, XYZ unitReference)
        {
            double radius = Radius + (Normal.DotProduct(unitReference) >= 0 ? distance : -distance);
            return new Arc(Center, radius, XDirection, YDirection, StartParameter, EndParameter);
        }

        /// <summary>Exact distance: to the nearest point of the circle when its angle is on the arc,
        /// else to the nearer end.</summary>
        internal override double DistanceTo(XYZ point)
        {
            XYZ v = point - Center;
            double angle = Math.Atan2(v.DotProduct(YDirection), v.DotProduct(XDirection)) - StartParameter;
            angle = StartParameter + angle - 2 * Math.PI * Math.Floor(angle / (2 * Math.PI));
            if (angle > EndParameter)
                return Math.Min(point.DistanceTo(EndPoint(0)), point.DistanceTo(EndPoint(1)));
            double h = v.DotProduct(Normal), rho = Math.Sqrt(Math.Max(0, v.DotProduct(v) - h * h));
            return Math.Sqrt(h * h + (rho - Radius) * (rho - Radius));
        }
    }
}
