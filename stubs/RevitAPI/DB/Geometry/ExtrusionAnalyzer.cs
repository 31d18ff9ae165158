// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Finds the base of a solid seen as an extrusion; the stand-in handles convex solids.</summary>
    public partial class ExtrusionAnalyzer
    {
        private readonly Face extrusionBase;

        private ExtrusionAnalyzer(Face extrusionBase)
        {
            this.extrusionBase = extrusionBase;
        }

        /// <summary>The base is the solid's outline on the plane: its corners projected on the plane
        /// along <paramref name="direction"/> (along the plane's normal when the direction lies in the
        /// plane), and their convex hull taken. Its normal faces away from the direction. Its loop starts
        /// with the side that runs most along the plane's YVec: the project (foundations) reads the
        /// width of this loop, in the loop's own plane, as the extent along the section plane's YVec.</summary>
        public static ExtrusionAnalyzer Create(Solid solid, Plane plane, XYZ direction)
        {
            XYZ n = plane.Normal;
            XYZ along = Math.Abs(direction.Normalize().DotProduct(n)) > 1.0e-9 ? direction : n;
            List<UV> flat = solid.PlanarFaces.SelectMany(f => f.Vertices)
                .Select(v => v - along * (plane.SignedDistance(v) / along.DotProduct(n)))
                .Select(v => new UV((v - plane.Origin).DotProduct(plane.XVec), (v - plane.Origin).DotProduct(plane.YVec)))
                .ToList();
            List<XYZ> hull = Hull(flat).Select(p => plane.Origin + plane.XVec * p.U + plane.YVec * p.V).ToList();
            if (direction.DotProduct(n) > 0)
            {
                hull.Reverse();
                n = -n;
            }
            int first = Enumerable.Range(0, hull.Count)
                .OrderByDescending(i => Math.Abs((hull[(i + 1) % hull.Count] - hull[i]).Normalize().DotProduct(plane.YVec))).First();
            return new ExtrusionAnalyzer(new PlanarFace(hull.Skip(first).Concat(hull.Take(first)), n));
        }

        public Face GetExtrusionBase() => extrusionBase;

        /// <summary>Andrew's monotone chain: the convex hull, counter-clockwise, without collinear points.</summary>
        private static List<UV> Hull(List<UV> points)
        {
            List<UV> p = points.OrderBy(q => q.U).ThenBy(q => q.V).ToList();
            var hull = new List<UV>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = hull.Count;
                foreach (UV q in p)
                {
                    while (hull.Count >= start + 2 && Turn(hull[hull.Count - 2], hull[hull.Count - 1], q) <= 1.0e-12)
                        hull.RemoveAt(hull.Count - 1);
                    hull.Add(q);
                }
                hull.RemoveAt(hull.Count - 1);
                p.Reverse();
            }
            return hull;
        }

        private static double Turn(UV a, UV b, UV c) => (b.U - a.U) * (c.V - a.V) - (b.V - a.V) * (c.U - a.U);
    }
}
