// Stand-in for Autodesk Revit's API (RevitAPI.dll): structural enums. Only what Simplicity uses.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }

    public enum StructuralMaterialType { Undefined, Steel, Concrete, PrecastConcrete, Wood, Other, Aluminum }

    public enum RebarStyle { Standard, StirrupTie }

    /// <summary>Which side of the bar a hook turns to, seen from the rebar's normal with the bar running
    /// from its start to its end: Left is normal x direction.</summary>
    public enum RebarHookOrientation { Right = -1, Left = 1 }

    public enum MultiplanarOption { IncludeOnlyPlanarCurves, IncludeAllMultiplanarCurves }

    public enum DistributionType { Uniform, VaryingLength }

    public enum RebarHandleType { RebarPlane, StartOfBar, EndOfBar, Edge }

    public enum RebarConstraintType { FixedDistanceToHostFace, ToCover }

    /// <summary>How a rebar set lays its bar positions out along the normal.</summary>
    internal enum RebarLayoutRule { Single, FixedNumber, MaximumSpacing, NumberWithSpacing, MinimumClearSpacing }
}
