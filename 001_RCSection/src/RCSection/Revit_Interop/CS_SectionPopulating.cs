/*
 * Builds a new section window from an element picked in a Revit model. The user picks a family
 * instance and then a section view, and the element's outline is cut by the plane of that view.
 * Each loop is projected to 2D along the view's right and up directions. Rebars hosted by the
 * element are cut by the same plane to place bars with their diameters in millimetres.
 * LinePlaneIntersection solves that cut, and the two filters limit what each pick accepts.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using RCSection.Classi;
using RCSection.FormClass;
using Simplicity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using UnitClassLibrary.DistanceUnit.DistanceTypes;

namespace RCSection.Revit_Interop
{
    public class CS_SectionPopulating
    {
        /// <summary>
        /// permette di creare una nunova finestra MDIChild a partire da una sezione esistente in un modello Revit
        /// </summary>
        /// <param name="mdParent"></param>
        /// <param name="uidoc"></param>
        /// <param name="childNum"></param>
        /// <returns></returns>
        public static MDIChild createNewChildFormSection(MDIParent mdParent,
            UIDocument uidoc, int childNum)
        {
            // The whole pick-and-convert sequence is one try block, so any failure, a cancelled
            // pick included, returns null instead of a half-filled window.
            try
            {
                CSezione sec = new CSezione();
                MDIChild childUserControl = new MDIChild(sec);
                childUserControl.MdiParent = mdParent;
                // childNum is passed by value, so the increment does not reach the caller, and the
                // title uses the value passed in.
                childUserControl.Text = "Finestra " + childNum++;

                Selection sel = uidoc.Selection;

                //seleziono elemento
                ISelectionFilter selectionFilter = new familyInstanceFilter();
                Reference selectedElementReference = sel.PickObject(ObjectType.Element, selectionFilter, "Seleziona elemento");
                Autodesk.Revit.DB.Element selectedDBElement = uidoc.Document.GetElement(selectedElementReference);

                //seleziono vista della sezione
                ISelectionFilter selectionFilter_view = new ViewSectionFilter();
                Reference selecteViewReference = sel.PickObject(ObjectType.Element, selectionFilter_view, "Seleziona sezione");
                Autodesk.Revit.DB.Element selectedElementView = uidoc.Document.GetElement(selecteViewReference);
                // The picked view is looked up again by name among the section views. If no name
                // matches, viewSection is null and the next line throws, which ends in null.
                ViewSection viewSection = (ViewSection)Cs_Filtri.getSectionViews(uidoc.Document).Where(view => view.Name == selectedElementView.Name).FirstOrDefault();

                // calcola la proiezione della loop sulla sezione
                Plane plane = Plane.CreateByNormalAndOrigin(viewSection.ViewDirection, viewSection.Origin);
                // At least one loop is needed, since loops[0] supplies the plane below. An empty
                // result throws and the method returns null.
                IList<CurveLoop> loops = CS_GraphicUtility_Solid.GetSectionLoop(selectedDBElement, plane);

                //estrae i tondini
                var rebars = Cs_Filtri.getAllRebar(uidoc.Document);
                // Keeps only the rebars whose host id equals the selected element's id.
                rebars = (from reb
                 in rebars
                 where reb.GetHostId().IntegerValue == selectedDBElement.Id.IntegerValue
                 select reb).ToList();

                var sez = childUserControl.sezione;
                var arm = childUserControl.sezione.armature;
                // Clears the bars of the new default section, so only bars found in the model
                // remain.
                arm.clearTondini();

                //estrae le loops
                Plane pl = loops[0].GetPlane();
                // Local axes are x along the view's right direction and y along its up direction,
                // with the origin at the first loop's plane origin. Every outline and bar point
                // below is projected as (p - origin)·xVec and (p - origin)·yVec.
                XYZ xVec = viewSection.RightDirection;
                XYZ yVec = viewSection.UpDirection;
                XYZ origin = pl.Origin;

                IList<GeometryClassLibrary.Polygon> loopsSec = new List<GeometryClassLibrary.Polygon>();

                foreach (var loop in loops)
                {
                    IList<GeometryClassLibrary.Point> points = new List<GeometryClassLibrary.Point>();

                    foreach (var curve in loop)
                    {
                        // A straight edge adds only its start point, because the next edge in the
                        // loop starts where this one ends.
                        if (curve.GetType() == (typeof(Line)))
                        {
                            var p = curve.GetEndPoint(0);
                            var xy = p - origin;
                            var x = xy.DotProduct(xVec);
                            var y = xy.DotProduct(yVec);

                            // Coordinates stay in Revit's internal feet and carry that unit.
                            points.Add(new GeometryClassLibrary.Point(CVariabili.distanceUnitFeet, x, y, 0));
                        }
                        else
                        {
                            // A curved edge is tessellated and its last point dropped, since that
                            // point is the next edge's start, which keeps duplicate vertices out.
                            var points_ = curve.Tessellate();
                            points_.Remove(points_.Last());

                            foreach (var p in points_)
                            {
                                var xy = p - origin;
                                var x = xy.DotProduct(xVec);
                                var y = xy.DotProduct(yVec);

                                points.Add(new GeometryClassLibrary.Point(CVariabili.distanceUnitFeet, x, y, 0));
                            }
                        }
                    }
                    loopsSec.Add(new GeometryClassLibrary.Polygon(true, points.ToArray()));
                }

                //estrae le armature
                foreach (Rebar rebar in rebars)
                {
                    // Each bar position of a rebar set is handled on its own, so every bar of the
                    // set can add its own point.
                    for (int i = 0; i < rebar.NumberOfBarPositions; i++)
                    {
                        // Only straight centerline segments are used, and curved ones are skipped
                        // by the next check.
                        IList<Curve> curves_ = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, i);

                        foreach (var curve in curves_)
                        {
                            Line lineBar = curve as Line;
                            if (lineBar == null) continue;
                            XYZ p = LinePlaneIntersection(lineBar, pl, out var parameter);
                            // A bar point counts only if the segment is not parallel to the plane
                            // and the hit lies on the segment. The parameter is a distance from
                            // the start along the unit direction, so it must be between 0 and
                            // Length.
                            if (p == null || parameter < 0 || parameter > lineBar.Length) continue;

                            var xy = p - origin;
                            var x = xy.DotProduct(xVec);
                            var y = xy.DotProduct(yVec);

                            // Position and bar type diameter go from feet to millimetres before
                            // the bar is added, e.g. a diameter of 0.0525 ft gives 16.002 mm.
                            arm.addTondino(new RCSection.FormClass.PointDouble(new UnitClassLibrary.DistanceUnit.Distance(x, CVariabili.distanceUnitFeet).ValueInMillimeters, new UnitClassLibrary.DistanceUnit.Distance(y, CVariabili.distanceUnitFeet).ValueInMillimeters), new UnitClassLibrary.DistanceUnit.Distance(((RebarBarType)uidoc.Document.GetElement(rebar.GetTypeId())).BarDiameter, CVariabili.distanceUnitFeet).ValueInMillimeters);
                        }
                    }
                }
                // The outlines are assigned after all bars have been added.
                sez.getSectionLoops = loopsSec;
                return childUserControl;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// permette di calcolare il punto di intersezione su un piano di una linea
        /// </summary>
        /// <param name="line"></param>
        /// <param name="plane"></param>
        /// <param name="lineParameter"></param>
        /// <returns></returns>
        public static XYZ LinePlaneIntersection(Autodesk.Revit.DB.Line line, Plane plane, out double lineParameter)
        {
            XYZ o0 = plane.Origin;
            XYZ ev1 = plane.Normal;
            XYZ p1 = line.GetEndPoint(0);
            XYZ ev0 = (line.GetEndPoint(1) - p1).Normalize();

            // If the line direction is nearly perpendicular to the plane normal, with |n·d| below
            // 0.0001, the line counts as parallel, and NaN and null are returned.
            if (Math.Abs(ev1.DotProduct(ev0)) < 0.0001)
            {
                lineParameter = Double.NaN;
                return null;
            }

            // Solves n·(p1 + t·d) = n·o for t, with d the unit line direction. For the plane z = 0
            // and a line from (0,0,-2) to (0,0,3): t = (0 + 2) / 1 = 2, giving the point (0,0,0).
            lineParameter = (ev1.DotProduct(o0) - ev1.DotProduct(p1)) / ev1.DotProduct(ev0);
            return p1 + lineParameter * ev0;
        }
    }

    /// <summary>
    /// filtra le viste di sezione
    /// </summary>
    public class ViewSectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            // Elements without a category are rejected, and only the category name "Views" passes.
            if (element.Category != null && element.Category.Name == "Views")
                return true;
            return false;
        }

        /// <summary>
        /// Returning false blocks picking of sub-element references, so only whole elements can be
        /// picked.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }

    /// <summary>
    /// filtra gli elementi di tipo FamilyInstance
    /// </summary>
    public class familyInstanceFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            // Exact type comparison, so only FamilyInstance itself passes and subclasses do not.
            if (element.GetType() == typeof(FamilyInstance))
                return true;
            return false;
        }

        /// <summary>
        /// Returning false blocks sub-element references here as well.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
