// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A face of a solid. The stand-in's solids only have planar faces.</summary>
    public abstract partial class Face : GeometryObject
    {
        internal Face() { }

        /// <summary>The face's boundary loops as edges.</summary>
        public EdgeArrayArray EdgeLoops => new EdgeArrayArray(GetEdgesAsCurveLoops()
            .Select(loop => new EdgeArray(loop.Select(c => new Edge(c)))));

        /// <summary>Outer loop first, counter-clockwise about the face's outward normal.</summary>
        public abstract IList<CurveLoop> GetEdgesAsCurveLoops();

        public abstract XYZ ComputeNormal(UV point);

        public abstract XYZ Evaluate(UV point);

        /// <summary>The box of the face's boundary in its (u, v) parameters.</summary>
        public abstract BoundingBoxUV GetBoundingBox();
    }

    /// <summary>A planar polygonal face: point (u, v) is Origin + u XVector + v YVector.</summary>
    public partial class PlanarFace : Face
    {
        private readonly List<XYZ> vertices;

        /// <summary>The vertices go counter-clockwise about <paramref name="normal"/> (outward);
        /// XVector follows the first side; Origin is the first vertex unless given.</summary>
        internal PlanarFace(IEnumerable<XYZ> vertices, XYZ normal, XYZ origin = null)
        {
            this.vertices = vertices.ToList();
            FaceNormal = normal.Normalize();
            Origin = origin ?? this.vertices[0];
            XVector = (this.vertices[1] - this.vertices[0]).Normalize();
            YVector = FaceNormal.CrossProduct(XVector);
        }

        internal IList<XYZ> Vertices => vertices;

        public XYZ FaceNormal { get; }
        public XYZ Origin { get; }
        internal XYZ XVector { get; }
        internal XYZ YVector { get; }

        public override IList<CurveLoop> GetEdgesAsCurveLoops() => new List<CurveLoop>
        {
            CurveLoop.Create(vertices.Select((p, i) => (Curve)Line.Segment(p, vertices[(i + 1) % vertices.Count])).ToList())
        };

        public override XYZ ComputeNormal(UV point) => FaceNormal;

        public override XYZ Evaluate(UV point) => Origin + XVector * point.U + YVector * point.V;

        public override BoundingBoxUV GetBoundingBox()
        {
            List<double> u = vertices.Select(p => (p - Origin).DotProduct(XVector)).ToList();
            List<double> v = vertices.Select(p => (p - Origin).DotProduct(YVector)).ToList();
            return new BoundingBoxUV(u.Min(), v.Min(), u.Max(), v.Max());
        }

        /// <summary>Twice the area, along the normal, is the length of Newell's normal.</summary>
        internal double Area => XYZ.PolygonNormal(vertices).GetLength() / 2;

        internal override IEnumerable<XYZ> BoundingPoints() => vertices;

        /// <summary>A reflection reverses the order of the vertices so that they stay counter-clockwise
        /// about the moved outward normal.</summary>
        internal override GeometryObject TransformedObject(Transform transform)
        {
            IEnumerable<XYZ> moved = vertices.Select(transform.OfPoint);
            return new PlanarFace(transform.Determinant < 0 ? moved.Reverse() : moved,
                transform.OfVector(FaceNormal), transform.OfPoint(Origin));
        }
    }

    /// <summary>An edge of a face or of a solid.</summary>
    public partial class Edge : GeometryObject
    {
        private readonly Curve curve;

        internal Edge(Curve curve)
        {
            this.curve = curve;
        }

        public Curve AsCurve() => curve;

        internal override IEnumerable<XYZ> BoundingPoints() => curve.BoundingPoints();

        internal override GeometryObject TransformedObject(Transform transform) => new Edge(curve.Transformed(transform));
    }

    /// <summary>The faces of a solid.</summary>
    public partial class FaceArray : IEnumerable
    {
        private readonly List<Face> items;

        internal FaceArray(IEnumerable<Face> items)
        {
            this.items = items.ToList();
        }

        public int Size => items.Count;

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>Edges, e.g. one boundary loop of a face or all the edges of a solid.</summary>
    public partial class EdgeArray : IEnumerable
    {
        private readonly List<Edge> items;

        internal EdgeArray(IEnumerable<Edge> items)
        {
            this.items = items.ToList();
        }

        public int Size => items.Count;

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>The boundary loops of a face.</summary>
    public partial class EdgeArrayArray : IEnumerable
    {
        private readonly List<EdgeArray> items;

        internal EdgeArrayArray(IEnumerable<EdgeArray> items)
        {
            this.items = items.ToList();
        }

        public int Size => items.Count;

        /// <summary>Named ItemAt so that get_Item can be a method too, as Revit's API offers both.</summary>
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public EdgeArray this[int index] => items[index];

        public EdgeArray get_Item(int index) => items[index];

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }
}
