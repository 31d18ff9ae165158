using UnitClassLibrary.DistanceUnit.DistanceTypes;
using UnitClassLibrary.DistanceUnit.DistanceTypes.Imperial.FootUnit;
using UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit;

namespace RCSection.Classi
{
    public static class CVariabili
    {
        /// <summary>
        /// unità delle coordinate della sezione
        /// </summary>
        public static readonly DistanceType distanceUnit = new Millimeter();
        /// <summary>
        /// unità interna di Revit
        /// </summary>
        public static readonly DistanceType distanceUnitFeet = new Foot();

        // caratteri delle espressioni di combinazione: i casi si scrivono [nome], il testo prima di [ è il fattore
        public const string openBrack = "{";
        public const string closeBrack = "}";
        public const string openBrackJoinCase = "<";
        public const string closeBrackJoinCase = ">";
        public const string andChar = "+";
        public const string orChar = "|";
    }
}
