// Small replacement of the outside library GeometryClassLibrary: only the members that this project calls.

using System;
using UnitClassLibrary.DistanceUnit;

namespace GeometryClassLibrary
{
    public class LineSegment
    {
        public Point BasePoint { get; }
        public Point EndPoint { get; }

        public LineSegment(Point basePoint, Point endPoint)
        {
            BasePoint = basePoint;
            EndPoint = endPoint;
        }

        public Distance XComponent => Point.Mm(EndPoint.x - BasePoint.x);
        public Distance YComponent => Point.Mm(EndPoint.y - BasePoint.y);
        public Distance Length => BasePoint.DistanceTo(EndPoint);

        /// <summary>The point of the segment nearest to p (its projection, held between the ends).</summary>
        internal Point ClosestPointTo(Point p)
        {
            double dx = EndPoint.x - BasePoint.x, dy = EndPoint.y - BasePoint.y;
            double l2 = dx * dx + dy * dy;
            double t = l2 == 0 ? 0 : ((p.x - BasePoint.x) * dx + (p.y - BasePoint.y) * dy) / l2;
            t = Math.Max(0, Math.Min(1, t));
            return Point.At(BasePoint.x + t * dx, BasePoint.y + t * dy);
        }
    }
}
