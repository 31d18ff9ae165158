// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Base of every piece of geometry (curves, solids, faces, edges, instances).</summary>
    public abstract partial class GeometryObject
    {
        internal GeometryObject() { }

        /// <summary>Points that bound the object, for bounding boxes.</summary>
        internal virtual IEnumerable<XYZ> BoundingPoints() => Enumerable.Empty<XYZ>();

        /// <summary>A copy of the object moved by the transform (the object itself when it has no position).</summary>
        internal virtual GeometryObject TransformedObject(Transform transform) => this;
    }

    /// <summary>The geometry of an element: the objects it is made of.</summary>
    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        private GeometryElement(IEnumerable<GeometryObject> objects)
        {
            this.objects = objects.ToList();
        }

        /// <summary>The axis-aligned box around all the objects (null when empty).</summary>
        public BoundingBoxXYZ GetBoundingBox() => BoundingBoxXYZ.Around(BoundingPoints());

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal override IEnumerable<XYZ> BoundingPoints() => objects.SelectMany(o => o.BoundingPoints());

        internal override GeometryObject TransformedObject(Transform transform) =>
            new GeometryElement(objects.Select(o => o.TransformedObject(transform)));
    }

    /// <summary>A family symbol's geometry placed in the model by a transform.</summary>
    public partial class GeometryInstance : GeometryObject
    {
        private GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            SymbolGeometry = symbolGeometry;
            Transform = transform;
        }

        /// <summary>The symbol's geometry in the symbol's own coordinates.</summary>
        public GeometryElement SymbolGeometry { get; }

        /// <summary>From the symbol's coordinates to the model's.</summary>
        internal Transform Transform { get; }

        /// <summary>The symbol's geometry moved into the model's coordinates.</summary>
        public GeometryElement GetInstanceGeometry() => (GeometryElement)SymbolGeometry.TransformedObject(Transform);

        internal override IEnumerable<XYZ> BoundingPoints() => GetInstanceGeometry().BoundingPoints();

        internal override GeometryObject TransformedObject(Transform transform) =>
            new GeometryInstance(SymbolGeometry, transform.Multiply(Transform));
    }

    /// <summary>Level of detail of views and of geometry requests.</summary>
    public enum ViewDetailLevel
    {
        Undefined = 0,
        Coarse = 1,
        Medium = 2,
        Fine = 3
    }

    /// <summary>What Element.get_Geometry is asked for; the stand-in's geometry does not depend on it.</summary>
    public partial class Options
    {
        public bool ComputeReferences { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
    }
}
