// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>How two curves (or sets) compare; a crossing of two curves at points is Overlap.</summary>
    public enum SetComparisonResult
    {
        Disjoint,
        Overlap,
        Subset,
        Superset,
        Equal
    }

    /// <summary>A parametric curve. A bound curve runs over the raw parameters [StartParameter,
    /// EndParameter]; a normalized parameter maps that range onto 0..1.</summary>
    public abstract partial class Curve : GeometryObject
    {
        /// <summary>Points closer than this are one point (feet).</summary>
        internal const double Tolerance = 1.0e-9;

        internal double StartParameter;
        internal double EndParameter;
        internal bool Bound = true;

        internal Curve() { }

        /// <summary>0 for the start point, 1 for the end point.</summary>
        public XYZ GetEndPoint(int index)
        {
            if (index != 0 && index != 1)
                throw new ArgumentOutOfRangeException(nameof(index));
            if (!Bound)
                throw new InvalidOperationException("The curve is unbound."); // Revit: InvalidOperationException
            return EndPoint(index);
        }

        public double Length => Bound ? ComputeLength() : double.PositiveInfinity;

        /// <summary>Points along the curve, from its start to its end.</summary>
        public IList<XYZ> Tessellate()
        {
            var points = new List<XYZ>();
            int n = Segments();
            for (int i = 0; i <= n; i++)
                points.Add(i == 0 ? EndPoint(0) : i == n ? EndPoint(1) : Evaluate(i / (double)n, true));
            return points;
        }

        /// <summary>Point at a raw parameter, or at a normalized one (0..1 over the bound range).</summary>
        internal XYZ Evaluate(double parameter, bool normalized) =>
            PointAt(normalized ? StartParameter + parameter * (EndParameter - StartParameter) : parameter);

        /// <summary>Shortest distance from the point to the curve (to its bound part when bound).</summary>
        public double Distance(XYZ point) => DistanceTo(point);

        internal virtual double DistanceTo(XYZ point)
        {
            IList<XYZ> p = Tessellate();
            double best = double.MaxValue;
            for (int i = 0; i + 1 < p.Count; i++)
                best = Math.Min(best, Line.Segment(p[i], p[i + 1]).Distance(point));
            return best;
        }

        public Curve CreateTransformed(Transform transform) => Transformed(transform);

        /// <summary>The curve moved sideways by <paramref name="offsetDist"/> in the direction
        /// tangent x referenceVector: a loop counter-clockwise about the reference vector grows.</summary>
        public Curve CreateOffset(double offsetDist, XYZ referenceVector) => Offset(offsetDist, referenceVector.Normalize());

        /// <summary>Crossing points of two curves; a crossing gives Overlap with the points in
        /// <paramref name="resultArray"/>. Lines are solved exactly; other curves through their tessellation.</summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            if (this is Line a && curve is Line b)
                return a.IntersectLine(b, out resultArray);
            resultArray = new IntersectionResultArray();
            foreach (Line p in Pieces())
                foreach (Line q in curve.Pieces())
                    if (p.IntersectLine(q, out var r) == SetComparisonResult.Overlap)
                        foreach (IntersectionResult x in r)
                            resultArray.AddDistinct(x.XYZPoint);
            if (resultArray.Size > 0)
                return SetComparisonResult.Overlap;
            resultArray = null;
            return SetComparisonResult.Disjoint;
        }

        internal override IEnumerable<XYZ> BoundingPoints() => Bound ? Tessellate() : new List<XYZ>();

        internal override GeometryObject TransformedObject(Transform transform) => Transformed(transform);

        /// <summary>The curve as lines: itself for a line, the sides of its tessellation otherwise.</summary>
        private IEnumerable<Line> Pieces()
        {
            if (this is Line line)
                return new[] { line };
            IList<XYZ> p = Tessellate();
            return Enumerable.Range(0, p.Count - 1).Select(i => Line.Segment(p[i], p[i + 1]));
        }

        internal abstract XYZ PointAt(double parameter);
        internal virtual XYZ EndPoint(int index) => PointAt(index == 0 ? StartParameter : EndParameter);
        internal abstract double ComputeLength();
        internal abstract int Segments();
        internal abstract Curve Transformed(Transform transform);
        internal abstract Curve Offset(double distance, XYZ unitReference);
    }
}
