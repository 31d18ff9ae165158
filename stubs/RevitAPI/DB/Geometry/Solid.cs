// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A closed polyhedron: planar faces, each one polygon counter-clockwise about its
    /// outward normal. Empty (no faces) when a cut leaves nothing.</summary>
    public partial class Solid : GeometryObject
    {
        private readonly List<PlanarFace> faces;

        internal Solid(IEnumerable<PlanarFace> faces)
        {
            this.faces = faces.ToList();
        }

        internal IList<PlanarFace> PlanarFaces => faces;

        public FaceArray Faces => new FaceArray(faces);

        /// <summary>Each side shared by two faces is one edge.</summary>
        public EdgeArray Edges
        {
            get
            {
                var ends = new List<XYZ[]>();
                foreach (PlanarFace f in faces)
                    for (int i = 0; i < f.Vertices.Count; i++)
                    {
                        XYZ a = f.Vertices[i], b = f.Vertices[(i + 1) % f.Vertices.Count];
                        if (!ends.Any(e => e[0].IsAlmostEqualTo(b) && e[1].IsAlmostEqualTo(a)))
                            ends.Add(new[] { a, b });
                    }
                return new EdgeArray(ends.Select(e => new Edge(Line.Segment(e[0], e[1]))));
            }
        }

        /// <summary>Divergence theorem: the sum over the faces of area x (point . normal) / 3.</summary>
        public double Volume => faces.Sum(f => f.Area * f.Vertices[0].DotProduct(f.FaceNormal)) / 3;

        internal override IEnumerable<XYZ> BoundingPoints() => faces.SelectMany(f => f.Vertices);

        internal override GeometryObject TransformedObject(Transform transform) =>
            new Solid(faces.Select(f => (PlanarFace)f.TransformedObject(transform)));
    }
}
