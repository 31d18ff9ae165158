// Small replacement of the outside library UnitClassLibrary: only the members that this project calls.

using UnitClassLibrary.DistanceUnit.DistanceTypes;

namespace UnitClassLibrary.DistanceUnit
{
    /// <summary>A length given in any unit, read back in millimetres.</summary>
    public class Distance
    {
        public double ValueInMillimeters { get; }

        public Distance(double value, DistanceType unit)
        {
            ValueInMillimeters = value * unit.Millimetres;
        }
    }
}

namespace UnitClassLibrary.DistanceUnit.DistanceTypes
{
    /// <summary>A length unit: how many millimetres one unit is.</summary>
    public abstract class DistanceType
    {
        internal abstract double Millimetres { get; }
    }
}

namespace UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit
{
    public class Millimeter : DistanceType
    {
        internal override double Millimetres => 1;
    }
}

namespace UnitClassLibrary.DistanceUnit.DistanceTypes.Imperial.FootUnit
{
    public class Foot : DistanceType
    {
        internal override double Millimetres => 304.8;
    }
}

namespace UnitClassLibrary.AreaUnit
{
    /// <summary>An area, read back in square inches.</summary>
    public class Area
    {
        public double InSquareInches { get; }

        public Area(double squareMillimetres)
        {
            InSquareInches = squareMillimetres / (25.4 * 25.4);
        }
    }
}
