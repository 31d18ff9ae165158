/*
 * Gets planar section outlines of Revit element geometry. Each solid is cut with a half-space, and
 * only the planar faces lying on the cut plane are kept; their edge loops become the result. The
 * first method cuts top-level solids of a family instance, with optional limit planes. The second
 * cuts the first solid that has faces and edges. The third cuts every such solid inside geometry
 * instances. A failed cut is swallowed, so it only drops loops, and a separate method returns the
 * edge curves of an extrusion base face.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace Simplicity
{
    public static class CS_GraphicUtility_Solid
    {
        public static IList<CurveLoop> GetSectionLoop(Document doc, FamilyInstance fi, Plane cutPlane, Plane infLimit, Plane supLImit)
        {
            IList<CurveLoop> sectionCurveLoop = new List<CurveLoop>();
            Options opt2 = doc.Application.Create.NewGeometryOptions();
            if (null != opt2)
            {
                opt2.ComputeReferences = false;
                opt2.DetailLevel = ViewDetailLevel.Fine;
            }

            Options opt = new Options();
            // Default Options are used, and only objects that cast directly to Solid are handled,
            // so top-level geometry instances are skipped here.
            GeometryElement geomElem1 = fi.get_Geometry(opt);

            foreach (GeometryObject geomObj in geomElem1)
            {
                Solid solid = geomObj as Solid;

                // Zero-volume solids are skipped before any Boolean cut is tried.
                if (null != solid && !(solid.Volume == 0))
                {
                    // An exception from any cut or face query drops only this solid; the loop goes
                    // on with the next object.
                    try
                    {
                        // CutWithHalfSpace keeps the part on the side the plane normal points to,
                        // so the new cap face on the plane faces the opposite way, which the test
                        // below relies on.
                        Solid cuttedSolid1 = BooleanOperationsUtils.CutWithHalfSpace(solid, cutPlane);
                        // Limit planes are optional, and each one that is given trims further,
                        // keeping the side its own normal points to.
                        if (null != infLimit)
                            cuttedSolid1 = BooleanOperationsUtils.CutWithHalfSpace(cuttedSolid1, infLimit);
                        if (null != supLImit)
                            cuttedSolid1 = BooleanOperationsUtils.CutWithHalfSpace(cuttedSolid1, supLImit);

                        foreach (Face face in cuttedSolid1.Faces)
                        {
                            PlanarFace pFace = face as PlanarFace;
                            if (pFace == null)
                                continue;
                            // The face is kept when its normal opposes the plane normal and its
                            // origin lies in the plane. For example, with plane origin (0,0,5),
                            // normal (0,0,1) and face origin (2,3,5), the dot product is 0, so the
                            // face is kept; a face at z=8 gives (0,0,-3) and is rejected.
                            if (pFace.FaceNormal.IsAlmostEqualTo(cutPlane.Normal.Negate()) && cutPlane.Normal.Multiply((cutPlane.Origin - pFace.Origin).DotProduct(cutPlane.Normal)).IsAlmostEqualTo(XYZ.Zero))
                            {
                                IList<CurveLoop> edgesLoop = pFace.GetEdgesAsCurveLoops();
                                foreach (CurveLoop cl in edgesLoop)
                                {
                                    sectionCurveLoop.Add(cl);
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
            return sectionCurveLoop;
        }

        public static IList<CurveLoop> GetSectionLoop(Element fi, Plane cutPlane)
        {
            IList<CurveLoop> sectionCurveLoop = new List<CurveLoop>();
            GeometryElement geomElem1 = fi.get_Geometry(new Options());
            // solid1 is overwritten on every cast, so if nothing qualifies it still holds the last
            // cast result when it is cut below.
            Solid solid1 = null;
            foreach (GeometryObject geomObj in geomElem1)
            {
                solid1 = geomObj as Solid;
                GeometryInstance gI = geomObj as GeometryInstance;

                if (null != solid1 && solid1.Faces.Size > 0 && solid1.Edges.Size > 0)
                {
                    break;
                }
                else if (gI != null)
                {
                    // Instance geometry is searched when the top-level object is not a usable
                    // solid.
                    foreach (GeometryObject gO in gI.GetInstanceGeometry())
                    {
                        solid1 = gO as Solid;

                        if (null != solid1 && solid1.Faces.Size > 0 && solid1.Edges.Size > 0)
                        {
                            break;
                        }
                    }


                    // The inner break only leaves the instance loop, so this repeated check stops
                    // the outer search as well.
                    if (null != solid1 && solid1.Faces.Size > 0 && solid1.Edges.Size > 0)
                    {
                        break;
                    }
                }
            }

            // Only the single solid found above is cut, and any exception leaves the list empty.
            try
            {
                Solid cuttedSolid1 = BooleanOperationsUtils.CutWithHalfSpace(solid1, cutPlane);
                foreach (Face face in cuttedSolid1.Faces)
                {
                    PlanarFace pFace = face as PlanarFace;
                    if (pFace == null)
                        continue;
                    if (pFace.FaceNormal.IsAlmostEqualTo(cutPlane.Normal.Negate()) && cutPlane.Normal.Multiply((cutPlane.Origin - pFace.Origin).DotProduct(cutPlane.Normal)).IsAlmostEqualTo(XYZ.Zero))
                    {
                        IList<CurveLoop> edgesLoop = pFace.GetEdgesAsCurveLoops();
                        foreach (CurveLoop cl in edgesLoop)
                            sectionCurveLoop.Add(cl);
                    }
                }
            }
            catch (System.Exception)
            {

            }

            return sectionCurveLoop;
        }
        /// <summary>
        /// Unlike the overload above, every qualifying solid is cut, but only solids nested in
        /// geometry instances; top-level solids are ignored.
        /// </summary>
        public static IList<CurveLoop> GetSectionLoopTMP(Element fi, Plane cutPlane)
        {
            IList<CurveLoop> sectionCurveLoop = new List<CurveLoop>();
            GeometryElement geomElem1 = fi.get_Geometry(new Options());

            foreach (GeometryObject geomObj in geomElem1)
            {
                GeometryInstance gI = geomObj as GeometryInstance;
                if (null == gI)
                    continue;
                else
                {
                    foreach (GeometryObject geomObj2 in gI.GetInstanceGeometry())
                    {
                        Solid solid = geomObj2 as Solid;

                        if (null == solid || solid.Faces.Size == 0 || solid.Edges.Size == 0)
                            continue;

                        try
                        {
                            Solid cuttedSolid1 = BooleanOperationsUtils.CutWithHalfSpace(solid, cutPlane);
                            foreach (Face face in cuttedSolid1.Faces)
                            {
                                PlanarFace pFace = face as PlanarFace;
                                if (pFace == null)
                                    continue;
                                if (pFace.FaceNormal.IsAlmostEqualTo(cutPlane.Normal.Negate()) && cutPlane.Normal.Multiply((cutPlane.Origin - pFace.Origin).DotProduct(cutPlane.Normal)).IsAlmostEqualTo(XYZ.Zero))
                                {
                                    IList<CurveLoop> edgesLoop = pFace.GetEdgesAsCurveLoops();

                                    foreach (CurveLoop cl in edgesLoop)
                                    {
                                        sectionCurveLoop.Add(cl);
                                    }
                                }
                            }
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                }
            }
            return sectionCurveLoop;
        }


        /// <summary>
        /// ExtrusionAnalyzer treats the solid as extruded along direction and gives the base face
        /// on plane.
        /// </summary>
        public static List<Curve> GetSectionCurvesLoop(Solid solid, Plane plane, XYZ direction)
        {
            ExtrusionAnalyzer analyzer = ExtrusionAnalyzer.Create(solid, plane, direction);
            Face closestFace = analyzer.GetExtrusionBase();
            // Only the first edge loop is turned into curves, and null is returned when the base
            // face has no loops.
            if (closestFace.EdgeLoops != null && closestFace.EdgeLoops.Size > 0)
            {
                EdgeArray edgeLoop = closestFace.EdgeLoops[0];

                var edges = edgeLoop.Size;
                var l1 = new List<Curve>(capacity: edges);
                foreach (Edge edge in edgeLoop)
                {
                    Curve curve = edge.AsCurve();
                    l1.Add(curve);
                }

                return l1;
            }
            return null;
        }
    }
}
