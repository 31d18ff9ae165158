// Stand-in for Autodesk Revit's API (RevitAPI.dll): structural enums. Only what Simplicity uses.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural, Beam, Brace, Column, Footing, UnknownFraming }

    public enum StructuralMaterialType { Undefined, Steel, Concrete, PrecastConcrete, Wood, Other, Aluminum }
}
