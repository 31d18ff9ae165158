// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Boolean operations on solids; the stand-in handles convex solids.</summary>
    public partial class BooleanOperationsUtils
    {
        /// <summary>Points closer than this to the plane are on it (feet).</summary>
        private const double Tolerance = 1.0e-9;

        private BooleanOperationsUtils() { }

        /// <summary>The part of the solid on the positive side of the plane (where its normal points).
        /// The cut face lies on the plane, its outward normal is -plane.Normal and its Origin is
        /// plane.Origin. Each face is clipped by the half-space (keeping its normal and origin); the
        /// section polygon closes the solid. Revit's result may be empty, never null: so is this one.</summary>
        public static Solid CutWithHalfSpace(Solid solid, Plane plane)
        {
            var faces = new List<PlanarFace>();
            var section = new List<XYZ>();
            foreach (PlanarFace face in solid.PlanarFaces)
            {
                List<XYZ> kept = Clip(face.Vertices, plane);
                section.AddRange(kept.Where(p => Math.Abs(plane.SignedDistance(p)) <= Tolerance));
                if (kept.Count >= 3 && kept.Any(p => plane.SignedDistance(p) > Tolerance))
                    faces.Add(new PlanarFace(kept, face.FaceNormal, face.Origin));
            }
            List<XYZ> cap = Section(section, plane);
            if (cap.Count >= 3)
                faces.Add(new PlanarFace(cap, -plane.Normal, plane.Origin));
            return new Solid(faces);
        }

        /// <summary>Sutherland-Hodgman: the polygon's part on the positive side (points on the plane kept).</summary>
        private static List<XYZ> Clip(IList<XYZ> polygon, Plane plane)
        {
            var kept = new List<XYZ>();
            for (int i = 0; i < polygon.Count; i++)
            {
                XYZ a = polygon[i], b = polygon[(i + 1) % polygon.Count];
                double da = plane.SignedDistance(a), db = plane.SignedDistance(b);
                if (da >= -Tolerance)
                    kept.Add(a);
                if ((da > Tolerance && db < -Tolerance) || (da < -Tolerance && db > Tolerance))
                    kept.Add(Crossing(a, b, plane));
            }
            return kept;
        }

        /// <summary>Where the segment crosses the plane, worked out from the same end whichever way
        /// the segment runs, so that the two faces sharing an edge get the very same point.</summary>
        private static XYZ Crossing(XYZ a, XYZ b, Plane plane)
        {
            if (a.X > b.X || (a.X == b.X && (a.Y > b.Y || (a.Y == b.Y && a.Z > b.Z))))
                return Crossing(b, a, plane);
            double da = plane.SignedDistance(a), db = plane.SignedDistance(b);
            return a + (b - a) * (da / (da - db));
        }

        /// <summary>The section's corners, without repeats nor points in the middle of a side, going
        /// counter-clockwise about -plane.Normal (the cut face's outward normal).</summary>
        private static List<XYZ> Section(List<XYZ> points, Plane plane)
        {
            var distinct = new List<XYZ>();
            foreach (XYZ p in points)
                if (!distinct.Any(q => q.IsAlmostEqualTo(p)))
                    distinct.Add(p);
            if (distinct.Count < 3)
                return distinct;
            XYZ c = distinct.Aggregate((s, p) => s + p) / distinct.Count;
            List<XYZ> ring = distinct.OrderByDescending(p => Math.Atan2((p - c).DotProduct(plane.YVec), (p - c).DotProduct(plane.XVec))).ToList();
            return ring.Where((p, i) => (p - ring[(i + ring.Count - 1) % ring.Count])
                .CrossProduct(ring[(i + 1) % ring.Count] - p).GetLength() > Tolerance).ToList();
        }
    }
}
