// Stand-in for Autodesk Revit's API (RevitAPI.dll): the geometry of bars (internal). A bar is a chain of
// straight segments in the plane normal to its normal; its centerline may round the bends and add hooks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    internal static class RebarGeometry
    {
        internal static XYZ Direction(double angle) => new XYZ(Math.Cos(angle), Math.Sin(angle), 0);

        /// <summary><paramref name="d"/> turned by <paramref name="angle"/> about <paramref name="normal"/> (d normal to it).</summary>
        internal static XYZ Turn(XYZ d, XYZ normal, double angle) => d * Math.Cos(angle) + normal.CrossProduct(d) * Math.Sin(angle);

        /// <summary>Signed angle from u to w about the normal, in (-PI, PI].</summary>
        internal static double TurnAngle(XYZ u, XYZ w, XYZ normal) => Math.Atan2(normal.DotProduct(u.CrossProduct(w)), u.DotProduct(w));

        /// <summary>The corners of the chain: from the start along the first direction, turning at each corner.</summary>
        internal static List<XYZ> Vertices(XYZ start, XYZ direction, XYZ normal, IList<double> lengths, IList<double> turns)
        {
            var points = new List<XYZ> { start };
            for (int i = 0; i < lengths.Count; i++)
            {
                points.Add(points[i] + direction * lengths[i]);
                if (i < turns.Count) direction = Turn(direction, normal, turns[i]);
            }
            return points;
        }

        internal static List<Curve> Lines(IList<XYZ> points)
        {
            var lines = new List<Curve>();
            for (int i = 1; i < points.Count; i++) AddLine(lines, points[i - 1], points[i]);
            return lines;
        }

        /// <summary>The chain with each bend rounded by an arc of the given radius (lines only when it is 0).</summary>
        internal static List<Curve> Rounded(IList<XYZ> points, double radius)
        {
            if (radius <= 0) return Lines(points);
            var curves = new List<Curve>();
            XYZ from = points[0];
            for (int i = 1; i < points.Count - 1; i++)
            {
                XYZ v = points[i], u = (v - points[i - 1]).Normalize(), w = (points[i + 1] - v).Normalize();
                double angle = u.AngleTo(w);
                if (angle < 1.0e-9) continue;
                double t = radius * Math.Tan(angle / 2);
                XYZ bisector = (w - u).Normalize(), center = v + bisector * (radius / Math.Cos(angle / 2));
                AddLine(curves, from, v - u * t);
                curves.Add(Arc.Create(v - u * t, v + w * t, center - bisector * radius));
                from = v + w * t;
            }
            AddLine(curves, from, points[points.Count - 1]);
            return curves;
        }

        /// <summary>A hook leaving <paramref name="end"/> along <paramref name="outward"/>: a bend of
        /// <paramref name="angle"/> towards <paramref name="side"/> (sharp when radius is 0), then the straight part.</summary>
        internal static List<Curve> Hook(XYZ end, XYZ outward, XYZ side, double angle, double radius, double tangentLength)
        {
            var curves = new List<Curve>();
            XYZ q = end;
            if (radius > 0 && angle > 1.0e-9)
            {
                XYZ center = end + side * radius;
                XYZ At(double a) => center + (outward * Math.Sin(a) - side * Math.Cos(a)) * radius;
                q = At(angle);
                curves.Add(Arc.Create(end, q, At(angle / 2)));
            }
            AddLine(curves, q, q + (outward * Math.Cos(angle) + side * Math.Sin(angle)) * tangentLength);
            return curves;
        }

        /// <summary>The same curves run the other way.</summary>
        internal static List<Curve> Reversed(IEnumerable<Curve> curves) => curves.Reverse().Select(c => c is Arc arc
            ? Arc.Create(arc.GetEndPoint(1), arc.GetEndPoint(0), arc.Evaluate(0.5, true))
            : (Curve)Line.CreateBound(c.GetEndPoint(1), c.GetEndPoint(0))).ToList();

        private static void AddLine(List<Curve> curves, XYZ a, XYZ b)
        {
            if (a.DistanceTo(b) >= Line.ShortCurveTolerance) curves.Add(Line.CreateBound(a, b));
        }
    }
}
