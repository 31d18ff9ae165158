// Stand-in for Autodesk Revit's API (RevitAPI.dll): rebar bar, hook and cover types. Only what Simplicity calls.

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>A bar type: its diameter is the parameter REBAR_BAR_DIAMETER ("Bar Diameter").</summary>
    public partial class RebarBarType : ElementType
    {
        public double BarDiameter => get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER)?.AsDouble() ?? 0;

        /// <summary>Inner diameter of the bends of this bar (and of its hooks).</summary>
        internal double BendDiameter { get; set; }

        /// <summary>Radius of the bends' centerline.</summary>
        internal double BendRadius => (BendDiameter + BarDiameter) / 2;

        /// <summary>The straight part of a hook: the hook type's multiplier times the bar diameter (Revit's
        /// automatic hook length, simplified).</summary>
        public double GetHookTangentLength(ElementId hookId) =>
            Document?.GetElement(hookId) is RebarHookType hook ? hook.StraightLineMultiplier * BarDiameter : 0;
    }

    public partial class RebarHookType : ElementType
    {
        /// <summary>Radians.</summary>
        public double HookAngle { get; internal set; }

        /// <summary>Straight part of the hook in bar diameters.</summary>
        internal double StraightLineMultiplier { get; set; }
    }

    public partial class RebarCoverType : ElementType
    {
        public double CoverDistance { get; internal set; }
    }
}
