// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
// THE STAND-IN'S OWN: Revit has none of the members in this file. Simplicity never calls them; the
// rest of the stand-in (Element.get_Geometry), the example and the tests use them to lay out a model,
// as opening a project would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Solid
    {
        /// <summary>The prism swept by a closed planar profile over <paramref name="distance"/> feet along
        /// <paramref name="direction"/> (Revit does this with GeometryCreationUtilities.CreateExtrusionGeometry).
        /// Throws System.ArgumentException for an open profile or one parallel to the direction.</summary>
        public static Solid CreateExtrusion(CurveLoop profile, XYZ direction, double distance)
        {
            XYZ d = direction.Normalize() * distance;
            List<XYZ> p = profile.Vertices();
            XYZ n = XYZ.PolygonNormal(p).Normalize();
            if (profile.IsOpen || Math.Abs(n.DotProduct(d)) < 1.0e-9)
                throw new ArgumentException("The profile is open or parallel to the direction.");
            if (n.DotProduct(d) < 0)
            {
                p.Reverse();
                n = -n;
            }
            if (n.CrossProduct(d.Normalize()).GetLength() < 1.0e-9)
                n = d.Normalize();
            var faces = new List<PlanarFace> { new PlanarFace(Enumerable.Reverse(p), -n), new PlanarFace(p.Select(q => q + d), n) };
            for (int i = 0; i < p.Count; i++)
            {
                XYZ[] side = { p[i], p[(i + 1) % p.Count], p[(i + 1) % p.Count] + d, p[i] + d };
                faces.Add(new PlanarFace(side, XYZ.PolygonNormal(side)));
            }
            return new Solid(faces);
        }
    }

    public partial class GeometryElement
    {
        /// <summary>Element geometry made of the given solids, curves and instances.</summary>
        public static GeometryElement Create(IEnumerable<GeometryObject> objects) => new GeometryElement(objects);
    }

    public partial class GeometryInstance
    {
        /// <summary>A family symbol's geometry placed in the model by a transform (copied).</summary>
        public static GeometryInstance Create(GeometryElement symbolGeometry, Transform transform) =>
            new GeometryInstance(symbolGeometry, new Transform(transform));
    }
}
