// Small replacement of the outside library GeometryClassLibrary: only the members that this project calls.

using UnitClassLibrary.DistanceUnit;

namespace GeometryClassLibrary
{
    public class Circle
    {
        private readonly Point center;
        private readonly Distance radius;

        public Circle(Point center, Distance radius)
        {
            this.center = center;
            this.radius = radius;
        }

        /// <summary>The point of the segment nearest to the centre when it lies in the circle, else null.</summary>
        public Point IntersectWithSegment(LineSegment segment)
        {
            Point p = segment.ClosestPointTo(center);
            return p.DistanceTo(center).ValueInMillimeters <= radius.ValueInMillimeters ? p : null;
        }
    }
}
