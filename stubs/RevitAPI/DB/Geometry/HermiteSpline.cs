// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A cubic Hermite spline through control points; the raw parameter runs from 0 at the
    /// first point to n - 1 at the last, the tangents being Catmull-Rom (central differences).</summary>
    public partial class HermiteSpline : Curve
    {
        private readonly List<XYZ> points;
        private readonly List<XYZ> tangents = new List<XYZ>();
        private readonly bool periodic;

        private HermiteSpline(List<XYZ> points, bool periodic)
        {
            this.points = points;
            this.periodic = periodic;
            int n = points.Count;
            for (int i = 0; i < n; i++)
            {
                XYZ prev = i > 0 ? points[i - 1] : periodic ? points[n - 2] : points[0];
                XYZ next = i < n - 1 ? points[i + 1] : periodic ? points[1] : points[n - 1];
                tangents.Add((next - prev) / (i > 0 && i < n - 1 || periodic ? 2 : 1));
            }
            StartParameter = 0;
            EndParameter = n - 1;
        }

        /// <summary>A periodic spline closes back on its first point.</summary>
        public static HermiteSpline Create(IList<XYZ> controlPoints, bool periodic)
        {
            var p = controlPoints.ToList();
            if (periodic)
                p.Add(p[0]);
            if (p.Count < 2)
                throw new ArgumentException("At least two control points are needed."); // Revit: ArgumentException-derived
            return new HermiteSpline(p, periodic);
        }

        internal override XYZ PointAt(double parameter)
        {
            int i = Math.Max(0, Math.Min(points.Count - 2, (int)Math.Floor(parameter)));
            double s = parameter - i, s2 = s * s, s3 = s2 * s;
            return points[i] * (2 * s3 - 3 * s2 + 1) + tangents[i] * (s3 - 2 * s2 + s)
                + points[i + 1] * (-2 * s3 + 3 * s2) + tangents[i + 1] * (s3 - s2);
        }

        internal override double ComputeLength()
        {
            IList<XYZ> p = Tessellate();
            return Enumerable.Range(0, p.Count - 1).Sum(i => p[i].DistanceTo(p[i + 1]));
        }

        /// <summary>Sixteen pieces per span.</summary>
        internal override int Segments() => 16 * (points.Count - 1);

        internal override Curve Transformed(Transform transform) =>
            new HermiteSpline(points.Select(transform.OfPoint).ToList(), periodic);

        internal override Curve Offset(double distance, XYZ unitReference) =>
            throw new InvalidOperationException("This stand-in does not offset splines.");
    }
}
