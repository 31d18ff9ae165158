/*
 * Geometry helpers for the column-rebar form. They read a column family instance's solid to get
 * vertical cross-section loops, reshape stirrup curves drawn on the form's fictitious column so
 * they fit the real column, and write the resulting segment lengths into a created rebar's shape
 * parameters. Stretching maps points between two cover outlines built with the same grid and
 * paired by list index, then rewrites shape constraints and regenerates the curves from them. The
 * drawing helpers set the GDI+ origin, the Y flip and the units-per-pixel scale from form fields
 * for the fictitious column size, window offsets and zoom factors.
 */
#region using
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
#endregion
namespace Simplicity
{
    public partial class FRM_AddColumnRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returns the curves of shape rs refitted from the fictitious column to the real one,
        /// which has size Wl by Hl and cover coprifReal. Linkedparam[0] is the segment index where
        /// the walk starts, and it also selects the linked point together with Linkedparam[1].
        /// </summary>
        private IList<Curve> getstretchCurvesStaffeFromRealPilastro(RebarShape rs, IList<Curve> curves, double Wl, double Hl, double coprifReal, int[] Linkedparam, int ngridX, int ngridY)
        {
            IList<Curve> curvesPilastroReal = getCurveCopriferroStaffe(Wl, Hl, coprifReal, ngridX, ngridY);
            // Both outlines use the same ngridX/ngridY, so line j of one is paired with line j of
            // the other; the loops below rely on this pairing and on every item being a Line.
            IList<Curve> curvesPilastroFittizio = getCurveCopriferroStaffe(WpilastroFittizio, LpilastroFittizio, copriferroStaffe, ngridX, ngridY);
            int i = Linkedparam[0];
            XYZ curvePointLinked = getLinkedPoint(curves, Linkedparam[0], Linkedparam[1]);

            XYZ pLinked = curvePointLinked;
            // Moves the linked point onto the real outline one axis at a time. When a fictitious
            // endpoint shares the point's X within 0.0001, the paired real endpoint supplies the
            // new X, and Y works the same way. Example: a linked X of 0.5 that matches a
            // fictitious corner whose real twin has X 0.7 gives pLinked.X = 0.7, while an
            // unmatched Y is kept.
            for (int j = 0; j < curvesPilastroFittizio.Count; j++)
            {
                Line l0f = (Line)curvesPilastroFittizio[j];
                Line l0 = (Line)curvesPilastroReal[j];
                for (int p = 0; p < 2; p++)
                {
                    XYZ p0f = l0f.GetEndPoint(p);
                    XYZ p0 = l0.GetEndPoint(p);
                    if (Math.Abs(p0f.X - curvePointLinked.X) < 0.0001)
                    {
                        pLinked = new XYZ(p0.X, pLinked.Y, 0);
                    }
                    if (Math.Abs(p0f.Y - curvePointLinked.Y) < 0.0001)
                    {
                        pLinked = new XYZ(pLinked.X, p0.Y, 0);
                    }
                }
            }

            // The whole stirrup is first translated rigidly so the linked point lands on its real
            // position; without a move the original list is used.
            IList<Curve> curvesRealStaffaStretched = curves;
            if (!curvePointLinked.Equals(pLinked))
                curvesRealStaffaStretched = getMovedCurves(curves, (pLinked - curvePointLinked));

            // modifico constrains
            var constrains = getCurveConstrains(rs, curvesRealStaffaStretched);
            // Visits segments from i up to the last. At the last index it resets to i with step
            // -1, so the next pass covers i-1 down to 0, and the loop ends below 0.
            int v = 1;
            for (int i2 = i; i2 < curves.Count && i2 >= 0; i2 += v)
            {
                Line l1 = curvesRealStaffaStretched[i2] as Line;
                Line l2 = curves[i2] as Line;

                for (int n = 0; n < 2; n++)
                {
                    // l2 comes from the unstretched curves and tests which endpoints lay on a
                    // fictitious cover line. l1 comes from the current stretched curves, and its
                    // start anchors the projection onto the real outline.
                    XYZ pLinkedP = l2.GetEndPoint(n);
                    XYZ pNextStirrer = l1.GetEndPoint(0);
                    for (int j = 0; j < curvesPilastroFittizio.Count; j++)
                    {
                        Line l0f = (Line)curvesPilastroFittizio[j];
                        Line l0 = (Line)curvesPilastroReal[j];
                        Line l3 = Line.CreateUnbound(pLinkedP, l2.Direction);
                        Line l0fUnbound = Line.CreateUnbound(l0f.GetEndPoint(0), l0f.Direction);
                        // An endpoint counts only when the infinite line along its segment meets
                        // an infinite fictitious cover line at that endpoint itself, within 0.001.
                        if (SetComparisonResult.Overlap == l3.Intersect(l0fUnbound, out var results))
                        {
                            IntersectionResultArrayIterator it = results.ForwardIterator();
                            while (it.MoveNext())
                            {
                                IntersectionResult iResOut = (IntersectionResult)it.Current;
                                XYZ p0f = iResOut.XYZPoint;
                                if (Math.Abs((pLinkedP - p0f).GetLength()) < 0.001)
                                {
                                    Line l4 = Line.CreateUnbound(pNextStirrer, l1.Direction);
                                    Line l0Unbound = Line.CreateUnbound(l0.GetEndPoint(0), l0.Direction);
                                    // The paired real cover line is then cut by the infinite line
                                    // along the stretched segment, and that point becomes endpoint
                                    // n. The curves are regenerated at once, so later segments
                                    // read the already stretched geometry.
                                    if (SetComparisonResult.Overlap == l4.Intersect(l0Unbound, out results))
                                    {
                                        XYZ p0 = results[0].XYZPoint;
                                        constrains = strecciaCurveConstrain(i2, constrains, p0, n, Linkedparam);
                                        curvesRealStaffaStretched = getCurvesFromConstrain(constrains, rs);
                                    }
                                }
                            }
                        }
                    }
                }
                if (i2 == curves.Count - 1)
                {
                    v = -1;
                    i2 = i;
                }
            }
            return getCurvesFromConstrain(constrains, rs);
        }


        /// <summary>
        /// Copies each line length of newCurves into the rebar. For segment i, the first shape
        /// parameter driving that segment's length is found, and the instance parameter with the
        /// same name is set to the length of newCurves[i]. newCurves must hold Lines in segment
        /// order, at least NumberOfSegments of them.
        /// </summary>
        private void modificaRebar(Rebar createdRebar, RebarShape rs, IList<Curve> newCurves)
        {
            RebarShapeDefinitionBySegments rebarShapeDefinitionBySegments = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
            for (int i = 0; i < rebarShapeDefinitionBySegments.NumberOfSegments; i++)
            {
                RebarShapeSegment segment = rebarShapeDefinitionBySegments.GetSegment(i);
                Line l = (Line)newCurves[i];
                //valuto se ci sono più parametri sommare tutte le curve, per ora prendo il primo con .First()
                IList<Parameter> xParams = findSegmentLengthFromConstrains(segment, rs);
                if (xParams == null) continue;
                Parameter xParamStaffa = xParams[0];
                Parameter xParam = createdRebar.GetParameters(xParamStaffa.Definition.Name)[0];
                xParam.Set(l.Length);
            }
        }
        /// <summary>
        /// Among the curves whose start point has the minimum Z, returns the start whose offset
        /// from the plane origin projects least on hDir; the exact Z match holds because Zmin comes
        /// from those same values. Example: projections 0.2 and -0.3 return the second.
        /// </summary>
        private XYZ getLoopOrigin(CurveLoop lp, XYZ hDir)
        {
            XYZ pOrig = lp.GetPlane().Origin;
            CurveLoopIterator iterator = lp.GetCurveLoopIterator();
            var ordered = lp.OrderBy(c => c.GetEndPoint(0).Z).ToList();
            double Zmin = ordered[0].GetEndPoint(0).Z;
            List<Curve> samePlane = lp.Where(c => c.GetEndPoint(0).Z == Zmin).ToList();
            var orderedPlane = samePlane.OrderBy(c => (c.GetEndPoint(0) - pOrig).DotProduct(hDir)).ToList();
            return orderedPlane[0].GetEndPoint(0);

        }
        /// <summary>
        /// Keeps top-level solids that have faces and non-zero-volume solids inside geometry
        /// instances, which GetInstanceGeometry gives in model coordinates; the result is empty
        /// when none qualify.
        /// </summary>
        private List<Solid> getSolids(FamilyInstance element)
        {
            var solids = new List<Solid>();
            Options opt = doc.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = false;
            opt.DetailLevel = ViewDetailLevel.Fine;
            Autodesk.Revit.DB.Options options = new Autodesk.Revit.DB.Options();
            Autodesk.Revit.DB.GeometryElement gEle = element.get_Geometry(options);
            Autodesk.Revit.DB.Solid solid = null;


            foreach (Autodesk.Revit.DB.GeometryObject geoObject in gEle)
            {

                solid = geoObject as Autodesk.Revit.DB.Solid;

                if (null != solid && solid.Faces.Size > 0)
                    solids.Add(solid);
                else if (geoObject is GeometryInstance instance)
                {
                    Autodesk.Revit.DB.GeometryElement gSElement = instance.GetInstanceGeometry();
                    foreach (Autodesk.Revit.DB.GeometryObject instObj in gSElement)
                    {
                        solid = instObj as Autodesk.Revit.DB.Solid;
                        if (null == solid || solid.Volume == 0.0)
                            continue;
                        solids.Add(solid);
                    }
                }
            }
            return solids;
        }
        /// <summary>
        /// Returns the edge loops of a vertical section through the centre of the column's
        /// horizontal face, along its longer side when mayorPlane is true and along its shorter
        /// side otherwise. It returns null without a usable solid or horizontal face, and an empty
        /// list when the cut face isn't found.
        /// </summary>
        private IList<CurveLoop> getSectionLoop(FamilyInstance fi, bool mayorPlane)
        {
            Options opt = doc.Application.Create.NewGeometryOptions();
            opt.ComputeReferences = false;
            opt.DetailLevel = ViewDetailLevel.Fine;
            Autodesk.Revit.DB.Options options = new Autodesk.Revit.DB.Options();
            Autodesk.Revit.DB.GeometryElement gEle = fi.get_Geometry(options);
            Autodesk.Revit.DB.Solid solid = null;

            foreach (Autodesk.Revit.DB.GeometryObject geoObject in gEle)
            {

                solid = geoObject as Autodesk.Revit.DB.Solid;

                if (null != solid && solid.Faces.Size > 0)
                    break;
                else if (geoObject is GeometryInstance instance)
                {
                    Autodesk.Revit.DB.GeometryElement gSElement = instance.GetInstanceGeometry();
                    foreach (Autodesk.Revit.DB.GeometryObject instObj in gSElement)
                    {
                        solid = instObj as Autodesk.Revit.DB.Solid;
                        if (null == solid || solid.Volume == 0.0)
                            continue;
                        else
                            break;
                    }
                    if (null != solid && solid.Volume != 0.0)
                        break;
                }
            }

            if (solid is null || solid.Faces.Size == 0) return null;


            var bottomFace = getBottomTopSuface(solid, true);
            var TopFace = getBottomTopSuface(solid, false);

            if (bottomFace is null || TopFace is null) return null;

            // Midpoints of the face's UV box give two spans, column1 across V and column2 across
            // U; the longer span becomes plane1. Example: a U span of 0.6 and a V span of 0.3
            // build plane1 on col2norm.
            BoundingBoxUV uvBoundind = bottomFace.GetBoundingBox();
            UV max = uvBoundind.Max;
            UV min = uvBoundind.Min;
            XYZ origin = bottomFace.Evaluate(new UV((max.U + min.U) / 2, (max.V + min.V) / 2));
            XYZ p0 = bottomFace.Evaluate(new UV((max.U + min.U) / 2, min.V));
            XYZ p1 = bottomFace.Evaluate(new UV((max.U + min.U) / 2, max.V));
            XYZ p2 = bottomFace.Evaluate(new UV(min.U, (max.V + min.V) / 2));
            XYZ p3 = bottomFace.Evaluate(new UV(max.U, (max.V + min.V) / 2));
            XYZ column1 = (p1 - p0);
            XYZ column2 = (p3 - p2);
            XYZ col1norm = column1.Normalize();
            XYZ col2norm = column2.Normalize();
            Plane plane1 = null;
            Plane plane2 = null;


            if (column1.GetLength() > column2.GetLength())
            {
                // Each plane takes the side direction as X and global Z as Y, so it is vertical
                // and its normal is perpendicular to that side.
                plane1 = Plane.CreateByOriginAndBasis(origin, col1norm, XYZ.BasisZ);
                plane2 = Plane.CreateByOriginAndBasis(origin, col2norm, XYZ.BasisZ);
            }
            else
            {
                plane1 = Plane.CreateByOriginAndBasis(origin, col2norm, XYZ.BasisZ);
                plane2 = Plane.CreateByOriginAndBasis(origin, col1norm, XYZ.BasisZ);
            }

            Plane plane; ///piano principale
            if (mayorPlane)
                plane = plane1;
            else
                plane = plane2;

            /// metodo che partendo dal solido della fi con il piano precedentemenete settato (piano1 o 2) mi taglia la fi con il piano mi rimane che una faccia piatta per il piano2max
            /// in poi bisogna prendere le curve di questa faccia

            Solid newSolid = BooleanOperationsUtils.CutWithHalfSpace(solid, plane);

            // CutWithHalfSpace keeps the solid on the positive side of the normal, so the cut face
            // points against the normal and lies on the plane (tolerance 0.01).
            foreach (Face f in newSolid.Faces)
            {
                PlanarFace pf = f as PlanarFace;

                if (null == pf)
                    continue;

                // Check if this is the right end

                if (pf.FaceNormal.IsAlmostEqualTo(plane.Normal.Negate())
                    && Math.Abs((pf.Origin - plane.Origin).DotProduct(plane.Normal)) < 0.01)
                    return pf.GetEdgesAsCurveLoops();
            }


            return new List<CurveLoop>();


        }


        /// <summary>
        /// Samples each face's normal at parameter (0.5, 0.5) and returns the first that points
        /// exactly +Z when bottom is true, or exactly -Z otherwise. Only an exactly zero angle
        /// matches, and the result is null when nothing matches.
        /// </summary>
        public Face getBottomTopSuface(Solid geomSolid , bool bottom)
        {
            if (null != geomSolid)
            {
                foreach (Face item in geomSolid.Faces)
                {
                    XYZ faceNormal = item.ComputeNormal(new UV(0.5, 0.5));

                    if (faceNormal.AngleTo(new XYZ(0, 0, 1)) == 0 && bottom)
                        return item;
                    if (faceNormal.AngleTo(new XYZ(0, 0, -1)) == 0 && !bottom)
                        return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the curves of the first edge loop of the extrusion base that ExtrusionAnalyzer
        /// finds along direction, or null when that face has no loops.
        /// </summary>
        public List<Curve> getSectionCurvesLoop(Solid solid, Plane plane, XYZ direction)
        {

            ExtrusionAnalyzer extrusionAna = null;
            
            extrusionAna = Autodesk.Revit.DB.ExtrusionAnalyzer.Create(solid, plane,direction);
            Autodesk.Revit.DB.Face face = extrusionAna.GetExtrusionBase();
            CurveLoop curveLoop = face.GetEdgesAsCurveLoops()[0];
            if (face.EdgeLoops != null && face.EdgeLoops.Size > 0 )
            {
                Autodesk.Revit.DB.EdgeArray edges = face.EdgeLoops[0];
            
                int count = edges.Size;
                List<Curve> buffer = new List<Curve>(count);
                foreach (Autodesk.Revit.DB.Edge edge in edges)
                {
                    Autodesk.Revit.DB.Curve curve = edge.AsCurve();
                    
                        buffer.Add(curve);
                    
                }
                return buffer;
            }
            return null;
        }

        private void setGraphicToCenter(Graphics g2d)
        {
            float[] d = getCenterTraslation(g2d);// restituisce d[0] = h.asse y  e d[1] = w.asse x

            // Transforms are prepended, so a point (x, y) is drawn at (x + W/2 + dxWidow, H - 200
            // + dyWidow - y). The origin therefore sits 200 pixels above the bottom, and Y grows
            // upward.
            g2d.TranslateTransform(d[0] + dxWidow, d[1] + dyWidow); // sposta la grafica nel centro della finestra
            g2d.ScaleTransform(1, -1); // la ribalta x orientarla come il pilastro

        }
        private void setGraphicToCenterStaffe(Graphics g2d)
        {
            float[] d = getCenterTraslationStaffe(g2d);// restituisce d[0] = h.asse y  e d[1] = w.asse x
            g2d.TranslateTransform(d[0] + dxWidowStaffe, d[1] + dyWidowStaffe); // sposta la grafica nel centro della finestra
            g2d.ScaleTransform(1, -1); // la ribalta x orientarla come il pilastro

        }
        private float[] getCenterTraslationStaffe(Graphics g2d)
        {
            float H = g2d.VisibleClipBounds.Height;
            float W = g2d.VisibleClipBounds.Width;
            return new float[] { W / 2, H / 2 };
        }
        private float[] getCenterTraslation(Graphics g2d)
        {
            float H = g2d.VisibleClipBounds.Height;
            float W = g2d.VisibleClipBounds.Width;
            return new float[] { W / 2, H - 200 };
        }
        /// <summary>
        /// Gives drawing units per pixel as the larger of width/(W-10) and height/(H-10), so both
        /// sizes fit, times the zoom of the given panel. Example: W=510, H=410, width 600, height
        /// 800 gives max(1.2, 2) = 2 before zoom.
        /// </summary>
        private double getFattoreDiScala(Graphics g2d, Panel pn)
        {
            float H = g2d.VisibleClipBounds.Height;
            float W = g2d.VisibleClipBounds.Width;
            float H1 = H - 10;
            float W1 = W - 10;
            // massima differenza tra i due valori x modellare la grafica in modo ke sia sempre tt visibile. Se Hp>Wp il fatore di scala deriva da 
            // H quindi prendo h solo che non arrivi al suo limite ma lo diminuisco di 100
            return Math.Max((WpilastroFittizio / W1), (HpilastroFittizio / H1)) * (pn.Equals(this.pn_grafica) ? this.scaleWindow1 : this.scaleWindow2); // torno l'inverso x sapere a quanti mm equivale un pixel
        }

        /// <summary>
        /// Works like getFattoreDiScala, except LpilastroFittizio is the height and scaleWindow3 is
        /// always the zoom; pn is ignored.
        /// </summary>
        private double getFattoreDiScalaStaffe(Graphics g2d, Panel pn)
        {
            float H = g2d.VisibleClipBounds.Height;
            float W = g2d.VisibleClipBounds.Width;
            float H1 = H - 10;
            float W1 = W - 10;
            // massima differenza tra i due valori x modellare la grafica in modo ke sia sempre tt visibile. Se Hp>Wp il fatore di scala deriva da 
            // H quindi prendo h solo che non arrivi al suo limite ma lo diminuisco di 100
            return Math.Max((WpilastroFittizio / W1), (LpilastroFittizio / H1)) * this.scaleWindow3 ; // torno l'inverso x sapere a quanti mm equivale un pixel
        }
    }
}
