// Stand-in for Autodesk Revit's API (RevitAPI.dll): units, specs and formatting. Lengths are held in feet,
// Revit's internal unit. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this("") { }
        public ForgeTypeId(string typeId) { TypeId = typeId ?? ""; }

        public string TypeId { get; }
        public bool Empty() => TypeId.Length == 0;

        public bool Equals(ForgeTypeId other) => other is object && other.TypeId == TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        /// <summary>For the units that had one, the number of Revit's former DisplayUnitType, which callers index by.</summary>
        public override int GetHashCode() => UnitTable.Legacy(this) ?? TypeId.GetHashCode();
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
    }

    public static partial class SpecTypeId
    {
        public static ForgeTypeId Length => new ForgeTypeId("autodesk.spec.aec:length-2.0.0");
        public static ForgeTypeId ReinforcementLength => new ForgeTypeId("autodesk.spec.aec.structural:reinforcementLength-2.0.0");
        public static ForgeTypeId ReinforcementSpacing => new ForgeTypeId("autodesk.spec.aec.structural:reinforcementSpacing-2.0.0");
        public static ForgeTypeId ReinforcementCover => new ForgeTypeId("autodesk.spec.aec.structural:reinforcementCover-2.0.0");
        public static ForgeTypeId BarDiameter => new ForgeTypeId("autodesk.spec.aec.structural:barDiameter-2.0.0");
        public static ForgeTypeId Angle => new ForgeTypeId("autodesk.spec.aec:angle-2.0.0");
        public static ForgeTypeId Number => new ForgeTypeId("autodesk.spec:number-2.0.0");

        public static partial class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec:spec.string-2.0.0");
            public static ForgeTypeId Url => new ForgeTypeId("autodesk.spec.string:url-2.0.0");
        }

        public static partial class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("autodesk.spec:spec.int64-2.0.0");
        }

        public static partial class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec:spec.bool-1.0.0");
        }

        public static partial class Reference
        {
            public static ForgeTypeId Material => new ForgeTypeId("autodesk.spec.reference:material-1.0.0");
            public static ForgeTypeId Image => new ForgeTypeId("autodesk.spec.reference:image-1.0.0");
        }

        internal static bool IsLength(ForgeTypeId spec) =>
            spec == Length || spec == ReinforcementLength || spec == ReinforcementSpacing || spec == ReinforcementCover || spec == BarDiameter;
    }

    public static partial class UnitTypeId
    {
        public static ForgeTypeId Feet => new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId Inches => new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");
        public static ForgeTypeId Meters => new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");
        public static ForgeTypeId Centimeters => new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1");
        public static ForgeTypeId Millimeters => new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId Radians => new ForgeTypeId("autodesk.unit.unit:radians-1.0.1");
        public static ForgeTypeId Degrees => new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");
        public static ForgeTypeId General => new ForgeTypeId("autodesk.unit.unit:general-1.0.1");
    }

    internal static class UnitTable
    {
        // unit, label, how many of the unit make one internal unit (foot or radian)
        internal static readonly (ForgeTypeId unit, string label, double perInternal, bool length)[] All =
        {
            (UnitTypeId.Feet, "Feet", 1.0, true),
            (UnitTypeId.Inches, "Inches", 12.0, true),
            (UnitTypeId.Meters, "Meters", 0.3048, true),
            (UnitTypeId.Centimeters, "Centimeters", 30.48, true),
            (UnitTypeId.Millimeters, "Millimeters", 304.8, true),
            (UnitTypeId.Radians, "Radians", 1.0, false),
            (UnitTypeId.Degrees, "Degrees", 180.0 / Math.PI, false),
            (UnitTypeId.General, "General", 1.0, false),
        };

        internal static int? Legacy(ForgeTypeId unit) =>
            unit.TypeId == UnitTypeId.Meters.TypeId ? 0 : unit.TypeId == UnitTypeId.Centimeters.TypeId ? 1
            : unit.TypeId == UnitTypeId.Millimeters.TypeId ? 2 : unit.TypeId == UnitTypeId.Feet.TypeId ? 3
            : unit.TypeId == UnitTypeId.Inches.TypeId ? 6 : unit.TypeId == UnitTypeId.Degrees.TypeId ? 15 : (int?)null;

        internal static double PerInternal(ForgeTypeId unit)
        {
            foreach (var u in All)
                if (u.unit == unit) return u.perInternal;
            throw new ArgumentException("The unit is not a valid unit.", nameof(unit));
        }
    }

    public static partial class UnitUtils
    {
        /// <summary>
        /// Only the eight units of the table convert here; any other unit, even one Revit converts,
        /// throws ArgumentException.
        /// </summary>
        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) => value / UnitTable.PerInternal(unitTypeId);
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) => value * UnitTable.PerInternal(unitTypeId);
        public static double Convert(double value, ForgeTypeId currentUnitTypeId, ForgeTypeId desiredUnitTypeId) =>
            ConvertFromInternalUnits(ConvertToInternalUnits(value, currentUnitTypeId), desiredUnitTypeId);
        public static IList<ForgeTypeId> GetAllUnits() => UnitTable.All.Select(u => u.unit).ToList();
        /// <summary>
        /// Length specs get the five length units, Angle gets Radians, Degrees and General, and any
        /// other spec, such as Number, gets an empty list in this stub, unlike Revit.
        /// </summary>
        public static IList<ForgeTypeId> GetValidUnits(ForgeTypeId specTypeId) =>
            UnitTable.All.Where(u => u.length == SpecTypeId.IsLength(specTypeId) && (u.length || specTypeId == SpecTypeId.Angle)).Select(u => u.unit).ToList();
    }

    public static partial class LabelUtils
    {
        public static string GetLabelForUnit(ForgeTypeId unitTypeId) => UnitTable.All.FirstOrDefault(u => u.unit == unitTypeId).label ?? "";
    }

    public enum UnitSystem { Metric }

    public partial class FormatOptions
    {
        public FormatOptions(ForgeTypeId unitTypeId) { unit = unitTypeId; }
        public FormatOptions(ForgeTypeId unitTypeId, double accuracy) : this(unitTypeId) { Accuracy = accuracy; }

        private readonly ForgeTypeId unit;
        public double Accuracy { get; set; } = 0.01;
        public ForgeTypeId GetUnitTypeId() => unit;
    }

    public partial class FormatValueOptions
    {
        private FormatOptions options;
        internal FormatOptions GetFormatOptions() => options;
        public void SetFormatOptions(FormatOptions formatOptions) => options = formatOptions;
    }

    public partial class Units
    {
        /// <summary>The units of a document; only the metric ones, as Simplicity's projects have.</summary>
        public Units(UnitSystem unitSystem) { }

        /// <summary>
        /// Builds fixed options on each call instead of reading options held by the document:
        /// millimetres to 1 for lengths, degrees to 0.01 for Angle and General to 0.01 for any
        /// other spec.
        /// </summary>
        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId) =>
            SpecTypeId.IsLength(specTypeId) ? new FormatOptions(UnitTypeId.Millimeters, 1)
            : specTypeId == SpecTypeId.Angle ? new FormatOptions(UnitTypeId.Degrees, 0.01)
            : new FormatOptions(UnitTypeId.General, 0.01);
    }

    public static partial class UnitFormatUtils
    {
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing) =>
            Format(units, specTypeId, value, forEditing, new FormatValueOptions());

        /// <summary>
        /// The forEditing flag is ignored in this stub. For example, 0.5 ft as a length becomes
        /// 152.4 mm, which rounds to 152 at accuracy 1 and gets 0 decimals, giving "152"; accuracy
        /// 0.01 would give 2 decimals.
        /// </summary>
        public static string Format(Units units, ForgeTypeId specTypeId, double value, bool forEditing, FormatValueOptions options)
        {
            FormatOptions fo = options?.GetFormatOptions();
            if (fo == null) fo = units.GetFormatOptions(specTypeId);
            double shown = UnitUtils.ConvertFromInternalUnits(value, fo.GetUnitTypeId());
            double accuracy = fo.Accuracy > 0 ? fo.Accuracy : 1;
            shown = Math.Round(shown / accuracy) * accuracy;
            int decimals = Math.Max(0, (int)Math.Ceiling(-Math.Log10(accuracy) - 1e-9));
            return shown.ToString("F" + decimals, CultureInfo.CurrentCulture);
        }
    }
}
