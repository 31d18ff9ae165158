// Small replacement of the outside library GeometryClassLibrary: only the members that this project calls.

using System.Collections.Generic;
using System.Linq;
using UnitClassLibrary.AreaUnit;

namespace GeometryClassLibrary
{
    /// <summary>A closed polygon through its vertices, in order.</summary>
    public class Polygon
    {
        private readonly List<Point> vertices;

        public List<LineSegment> LineSegments { get; }

        /// <summary>shouldValidate is accepted for the callers: the vertices are taken as given.</summary>
        public Polygon(IEnumerable<Point> vertices, bool shouldValidate = true)
        {
            this.vertices = vertices.ToList();
            LineSegments = new List<LineSegment>();
            for (int i = 0; i < this.vertices.Count; i++)
                LineSegments.Add(new LineSegment(this.vertices[i], this.vertices[(i + 1) % this.vertices.Count]));
        }

        public Polygon(IEnumerable<LineSegment> segments)
            : this(segments.Select(s => s.BasePoint))
        {
        }

        public Polygon(bool shouldValidate, params Point[] vertices)
            : this(vertices, shouldValidate)
        {
        }

        public List<Point> Vertices => new List<Point>(vertices);

        public Area Area => new Area(System.Math.Abs(SignedArea(vertices)));

        /// <summary>
        /// The part of other that lies inside this polygon, or null when there is none. This polygon must be
        /// convex (the callers pass a mesh square); other may be concave: the clipped outline then runs along
        /// this polygon's edges between its parts, which leaves area and centroid right.
        /// </summary>
        public Polygon OverlappingPolygon(Polygon other)
        {
            double sense = SignedArea(vertices) < 0 ? -1 : 1;
            List<Point> result = other.vertices;
            foreach (LineSegment edge in LineSegments)
            {
                if (result.Count == 0)
                    break;
                var clipped = new List<Point>();
                for (int i = 0; i < result.Count; i++)
                {
                    Point p = result[i], q = result[(i + 1) % result.Count];
                    double sp = Side(edge, p) * sense, sq = Side(edge, q) * sense;
                    if (sp >= 0)
                        clipped.Add(p);
                    if (sp * sq < 0)
                    {
                        double t = sp / (sp - sq);
                        clipped.Add(Point.At(p.x + t * (q.x - p.x), p.y + t * (q.y - p.y)));
                    }
                }
                result = clipped;
            }
            return result.Count < 3 ? null : new Polygon(result);
        }

        private static double Side(LineSegment edge, Point p)
        {
            Point a = edge.BasePoint, b = edge.EndPoint;
            return (b.x - a.x) * (p.y - a.y) - (b.y - a.y) * (p.x - a.x);
        }

        private static double SignedArea(List<Point> v)
        {
            double twice = 0;
            for (int i = 0; i < v.Count; i++)
            {
                Point p = v[i], q = v[(i + 1) % v.Count];
                twice += p.x * q.y - q.x * p.y;
            }
            return twice / 2;
        }
    }
}
