// Stand-in for Autodesk Revit's API (RevitAPI.dll): levels, grids, reference planes, groups, direct shapes.
// Only what Simplicity calls.
namespace Autodesk.Revit.DB
{
    public partial class Level : Element
    {
        /// <summary>Height above the project's origin, in feet.</summary>
        public double Elevation { get; internal set; }
    }

    public partial class Grid : Element
    {
        public Curve Curve { get; internal set; }
    }

    public partial class ReferencePlane : Element { }

    public partial class Group : Element { }

    public partial class DirectShape : Element { }
}
