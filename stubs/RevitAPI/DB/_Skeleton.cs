// TEMPORARY skeleton: every remaining type's name, so that each part of the stand-in can be written beside the others.
namespace Autodesk.Revit.DB
{
    public partial class Family : Element { }
    public partial class FamilySymbol : ElementType { }
    public partial class FamilyInstance : Element { }
    public partial class ViewFamilyType : ElementType { }
    public partial class ViewSection : View { }
    public partial class ViewSchedule : View { }
    public partial class View3D : View { }
    public partial class ViewPlan : View { }
    public partial class Level : Element { }
    public partial class Grid : Element { }
    public partial class ReferencePlane : Element { }
    public partial class SketchPlane : Element { }
    public partial class ParameterFilterElement : Element { }
    public partial class IndependentTag : Element { }
    public partial class Group : Element { }
    public partial class DirectShape : Element { }
    public partial class ImageType : ElementType { }
}
namespace Autodesk.Revit.DB.Structure
{
    public partial class Rebar : Element { }
    public partial class RebarShape : ElementType { }
    public partial class RebarBarType : ElementType { }
    public partial class RebarHookType : ElementType { }
    public partial class RebarCoverType : ElementType { }
    public partial class RebarShapeDefinition { }
    public partial class RebarShapeDefinitionBySegments : RebarShapeDefinition { }
    public partial class RebarShapeSegment { }
    public partial class RebarShapeConstraint { }
}
