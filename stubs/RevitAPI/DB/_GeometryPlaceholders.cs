// TEMPORARY: removed when the geometry part of the stand-in is merged.
using System.Collections;
using System.Collections.Generic;
namespace Autodesk.Revit.DB
{
    public partial class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; } public double Y { get; } public double Z { get; }
        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    }
    public partial class BoundingBoxXYZ { public XYZ Min { get; set; } public XYZ Max { get; set; } }
    public partial class Transform
    {
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin) => null;
        public static Transform CreateTranslation(XYZ v) => null;
        public XYZ OfPoint(XYZ p) => p;
    }
    public abstract partial class GeometryObject { }
    public partial class Curve : GeometryObject { public XYZ GetEndPoint(int i) => null; public Curve CreateTransformed(Transform t) => this; }
    public partial class Line : Curve { public XYZ Direction => null; public XYZ Origin => null; }
    public partial class Solid : GeometryObject { public BoundingBoxXYZ GetBoundingBox() => null; }
    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> items;
        public GeometryElement(IEnumerable<GeometryObject> objects) { items = new List<GeometryObject>(objects); }
        public IEnumerator<GeometryObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public partial class Options { }
}
namespace Autodesk.Revit.DB
{
    public partial class CurveLoop { }
    public partial class Plane { }
    public partial class HermiteSpline : Curve { }
    public partial class Arc : Curve { }
    public partial class Face : GeometryObject { }
    public partial class PlanarFace : Face { }
    public partial class Edge : GeometryObject { }
    public partial class EdgeArray { }
    public partial class GeometryInstance : GeometryObject { }
    public partial class IntersectionResult { }
    public partial class IntersectionResultArray { }
    public enum SetComparisonResult { LeftEmpty = 1, RightEmpty = 2, BothEmpty = 3, Subset = 4, Superset = 8, Overlap = 16, Disjoint = 32, Equal = 64 }
    public partial class UV { }
    public partial class BoundingBoxUV { }
    public partial class BooleanOperationsUtils { }
    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }
}
