// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Curves joined end to start; closed when the last ends where the first starts.</summary>
    public partial class CurveLoop : IEnumerable<Curve>
    {
        /// <summary>Ends closer than this are joined (feet).</summary>
        private const double JoinTolerance = 1.0e-6;

        private readonly List<Curve> curves = new List<Curve>();

        private CurveLoop() { }

        /// <summary>Throws System.ArgumentException (Revit: an ArgumentException-derived exception) when
        /// the curves are not contiguous. Revit's API; also how the stand-in's model layout makes profiles.</summary>
        public static CurveLoop Create(IList<Curve> curves)
        {
            var loop = new CurveLoop();
            for (int i = 0; i + 1 < curves.Count; i++)
                if (curves[i].GetEndPoint(1).DistanceTo(curves[i + 1].GetEndPoint(0)) > JoinTolerance)
                    throw new ArgumentException("The curves are not contiguous.");
            loop.curves.AddRange(curves);
            return loop;
        }

        internal bool IsOpen => curves.Count == 0
            || curves[curves.Count - 1].GetEndPoint(1).DistanceTo(curves[0].GetEndPoint(0)) > JoinTolerance;

        /// <summary>Each curve moved by <paramref name="offsetDist"/> along tangent x normal (a loop
        /// counter-clockwise about the normal grows), neighbouring lines re-joined at their crossing.</summary>
        public static CurveLoop CreateViaOffset(CurveLoop original, double offsetDist, XYZ normal)
        {
            List<Curve> moved = original.curves.Select(c => c.CreateOffset(offsetDist, normal)).ToList();
            int n = moved.Count;
            bool closed = !original.IsOpen;
            var joints = new XYZ[n + 1];
            for (int i = 0; i <= n; i++)
                joints[i] = Joint(i == 0 ? (closed ? moved[n - 1] : null) : moved[i - 1], i == n ? (closed ? moved[0] : null) : moved[i]);
            for (int i = 0; i < n; i++)
                if (moved[i] is Line)
                    moved[i] = Line.Segment(joints[i], joints[i + 1]);
            return Create(moved);
        }

        /// <summary>Where <paramref name="before"/> should end and <paramref name="after"/> start: the
        /// crossing of two lines, otherwise the end of the curve that is there.</summary>
        private static XYZ Joint(Curve before, Curve after)
        {
            if (before is Line a && after is Line b)
            {
                Line ua = Line.CreateUnbound(a.Origin, a.Direction), ub = Line.CreateUnbound(b.Origin, b.Direction);
                if (ua.Intersect(ub, out IntersectionResultArray r) == SetComparisonResult.Overlap)
                    return r[0].XYZPoint;
            }
            return after is Arc || before == null ? after.GetEndPoint(0) : before.GetEndPoint(1);
        }

        /// <summary>Start points of the curves and of the pieces of their tessellation.</summary>
        internal List<XYZ> Vertices() => curves.SelectMany(c =>
        {
            IList<XYZ> p = c.Tessellate();
            return p.Take(p.Count - 1);
        }).ToList();

        /// <summary>The loop's plane: origin at the first curve's start, XVec along the first curve, the
        /// normal the one about which the loop turns counter-clockwise. Revit throws
        /// InvalidOperationException for a loop that is not planar; so does this stand-in.</summary>
        public Plane GetPlane()
        {
            List<XYZ> v = Vertices();
            XYZ normal = XYZ.PolygonNormal(v).Normalize();
            XYZ origin = curves[0].GetEndPoint(0);
            if (normal.IsZeroLength() || v.Any(p => Math.Abs((p - origin).DotProduct(normal)) > JoinTolerance))
                throw new InvalidOperationException("The curve loop is not planar.");
            XYZ x = curves[0].Tessellate()[1] - origin;
            x -= normal * x.DotProduct(normal);
            return Plane.CreateByOriginAndBasis(origin, x, normal.CrossProduct(x));
        }

        public bool IsCounterclockwise(XYZ normal) => XYZ.PolygonNormal(Vertices()).DotProduct(normal) > 0;

        /// <summary>Four lines, closed, each at a right angle to the next (such a loop is planar). The
        /// plane is not tested: the project asks it of a loop with another loop's plane and expects
        /// true for a rectangle.</summary>
        public bool IsRectangular(Plane plane)
        {
            if (curves.Count != 4 || IsOpen || !curves.All(c => c is Line))
                return false;
            for (int i = 0; i < 4; i++)
                if (Math.Abs(((Line)curves[i]).Direction.DotProduct(((Line)curves[(i + 1) % 4]).Direction)) > JoinTolerance)
                    return false;
            return true;
        }

        /// <summary>Extent of the rectangle along the plane's XVec.</summary>
        public double GetRectangularWidth(Plane plane) => Extent(plane, plane.XVec);

        /// <summary>Extent of the rectangle along the plane's YVec.</summary>
        public double GetRectangularHeight(Plane plane) => Extent(plane, plane.YVec);

        private double Extent(Plane plane, XYZ direction)
        {
            if (!IsRectangular(plane))
                throw new ArgumentException("The curve loop is not a rectangle."); // Revit: ArgumentException-derived
            List<double> d = curves.Select(c => c.GetEndPoint(0).DotProduct(direction)).ToList();
            return d.Max() - d.Min();
        }

        /// <summary>An iterator that starts ON the first curve: Current is valid at once and MoveNext
        /// steps to the next one (the project reads Current before calling MoveNext).</summary>
        public CurveLoopIterator GetCurveLoopIterator() => new CurveLoopIterator(curves);

        public IEnumerator<Curve> GetEnumerator() => curves.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Walks the curves of a CurveLoop, starting on the first one.</summary>
    public partial class CurveLoopIterator
    {
        private readonly List<Curve> curves;
        private int index;

        internal CurveLoopIterator(List<Curve> curves)
        {
            this.curves = curves;
        }

        public Curve Current => curves[index];

        /// <summary>False, staying on the last curve, when there is no next one.</summary>
        public bool MoveNext()
        {
            if (index + 1 >= curves.Count)
                return false;
            index++;
            return true;
        }
    }
}
