// Small replacement of the outside library GeometryClassLibrary: only the members that this project calls.
// Everything here lies in the plane of the section: z is accepted and not kept.

using System;
using UnitClassLibrary.DistanceUnit;
using UnitClassLibrary.DistanceUnit.DistanceTypes;
using UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit;

namespace GeometryClassLibrary
{
    public class Point
    {
        public Distance X { get; }
        public Distance Y { get; }

        internal double x => X.ValueInMillimeters;
        internal double y => Y.ValueInMillimeters;

        public Point(DistanceType unit, double x, double y, double z)
            : this(new Distance(x, unit), new Distance(y, unit))
        {
        }

        public Point(Distance x, Distance y)
        {
            X = x;
            Y = y;
        }

        public Distance DistanceTo(Point other)
        {
            return Mm(Math.Sqrt((other.x - x) * (other.x - x) + (other.y - y) * (other.y - y)));
        }

        public Distance DistanceTo(LineSegment segment)
        {
            return DistanceTo(segment.ClosestPointTo(this));
        }

        internal static Distance Mm(double millimetres)
        {
            return new Distance(millimetres, new Millimeter());
        }

        internal static Point At(double x, double y)
        {
            return new Point(Mm(x), Mm(y));
        }
    }
}
