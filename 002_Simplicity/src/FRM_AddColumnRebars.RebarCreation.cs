/*
 * Creates Revit reinforcement for a structural column from rows of a DataGridView.
 * addLongitudinalRebars builds one longitudinal set per row, and addStaffe builds one stirrup set
 * per height range returned by getRangeStaffe. Both read shape, bar type, template curves,
 * rotation, mirror and link point from the row, and stretch the curves from the fittizio column
 * geometry onto the real one (getstretchCurvesFromRealPilastro or
 * getstretchCurvesStaffeFromRealPilastro). Each then creates, places, parametrises and lays out
 * the bar in one transaction, and in a second moves it back onto its linked point and chooses
 * cover constraints. Both write the real bottom and top elevations into levelBottomPilastro and
 * levelTopPilastro; isPilastroChiusura and getAttachedFonda find stacked columns and foundations
 * by bounding-box contact.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Document = Autodesk.Revit.DB.Document;
using Group = Autodesk.Revit.DB.Group;
using Font = System.Drawing.Font;
using Exception = System.Exception;
using ViewType = Autodesk.Revit.DB.ViewType;
using FontStyle = System.Drawing.FontStyle;

namespace Simplicity
{
    /// <summary>
    /// Finestra per l'aggiunta di armatura a Pilastri
    /// </summary>
    public partial class FRM_AddColumnRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds one longitudinal bar set for colonna from a grid row. The plane of the
        /// rectangular loop lp1 fixes the bar plane and the real column sizes, while lp2 only
        /// supplies the width W used when sameOf is checked. The first transaction creates,
        /// positions and lays out the bar and records its linked point. The second transaction
        /// reads the committed layout, moves the bar so that point is back where it was, and fixes
        /// the cover constraints. Returns early, creating nothing, when the row's shape name is not
        /// in lstShape.
        /// </summary>
        private void addLongitudinalRebars(FamilyInstance colonna, CurveLoop lp1, CurveLoop lp2, DataGridViewRow row, double[] coprifReal, double[] copriferroFittizio, double offsetFromCover, double LarghezzaFittiziaPilastro, double HfodaReal)
        {

            // Declared outside the transactions because the second transaction needs the bar, the
            // link indices and the point recorded in the first.
            Rebar rebar = null;
            int[] linked = null;
            IList<Curve> curves_0 = null;
            XYZ startPoint_0 = null;
            Plane plane = lp1.GetPlane();
            XYZ bnorm = plane.Normal;
            // Horizontal direction lying in the loop's plane: for a normal along +X, X × (−Z)
            // gives +Y, and vnormOut below is then Y × Z = +X, so vnormOut is the axis
            // perpendicular to the bar plane.
            XYZ vDirection = bnorm.CrossProduct(-XYZ.BasisZ);
            XYZ vnormOut = vDirection.CrossProduct(XYZ.BasisZ);
            XYZ originLoop = getLoopOrigin(lp1, vDirection);
            double originLoopZ = originLoop.Z;
            // The loop's local Y axis counts as vertical when its cross product with Z has length
            // under 0.01; then the rectangle's height is the vertical side, otherwise its width
            // is, so Hl is taken as the vertical side and Wl as the horizontal one.
            bool rotated = Math.Abs(plane.YVec.CrossProduct(XYZ.BasisZ).GetLength()) < 0.01;
            double Hl = rotated ? lp1.GetRectangularHeight(plane) : lp1.GetRectangularWidth(plane);
            double Wl = !rotated ? lp1.GetRectangularHeight(plane) : lp1.GetRectangularWidth(plane);
            // Same test on lp2, taking whichever side of that rectangle is horizontal.
            double W = Math.Abs(lp2.GetPlane().YVec.CrossProduct(XYZ.BasisZ).GetLength()) < 0.01 ? lp2.GetRectangularWidth(lp2.GetPlane()) : lp2.GetRectangularHeight(lp2.GetPlane());
            // The real column's bottom and top elevations are stored on the shared level objects
            // before the curves are stretched; the top is the loop origin's Z plus the vertical
            // side Hl.
            levelBottomPilastro.hreale = originLoopZ;
            levelTopPilastro.hreale = originLoopZ + Hl;

            using (Transaction t = new Transaction(doc))
            {
                if (t.Start("AddRebarFonda") == TransactionStatus.Started)
                {
                    //Modifica dei valori.

                    int number = (int)row.Cells["number"].Value;
                    RebarShape shapeFromRow = lstShape.Find(rh => rh.Name.Equals(row.Cells["shape"].Value));
                    // Returning inside the using disposes the started transaction without
                    // committing it, so this early exit leaves the model unchanged.
                    if (shapeFromRow == null) return;
                    RebarBarType barType = lstBarTypes.Find(rh => rh.Name.Equals(row.Cells["barType"].Value));
                    IList<Curve> curves = (IList<Curve>)row.Cells["curves"].Value;
                    DataGridViewCheckBoxCell mirror = (DataGridViewCheckBoxCell)row.Cells["mirror"];
                    DataGridViewCheckBoxCell sameOf = (DataGridViewCheckBoxCell)row.Cells["sameOf"];
                    // With sameOf checked, the set spans the lp2 width less cover on both sides,
                    // e.g. W = 1.0 ft and coprifReal[2] = 0.1 ft give 0.8 ft; otherwise the row's
                    // own arrayLength is used.
                    double arrayLength = sameOf.Value != null && (bool)sameOf.Value ? W - 2 * coprifReal[2] : (double)row.Cells["arrayLength"].Value;
                    DataGridViewCheckBoxCell hideFL = (DataGridViewCheckBoxCell)row.Cells["hideFirstLast"];
                    bool hideFirstLast = hideFL.Value != null && (bool)hideFL.Value;
                    bool flip = mirror.Value != null && (bool)mirror.Value;
                    double rotation = (double)row.Cells["rotation"].Value;
                    XYZ vDInstance = flip ? vDirection * -1 : vDirection;
                    linked = (int[])row.Cells["linkPoint"].Value;
                    // The origin is shifted half the set length back along the loop normal, or
                    // forward when mirrored. Mirroring also reverses vDInstance and so the
                    // bar-plane normal vDInstance × Z, so a set laid out over arrayLength from
                    // this point is centred on originLoop; 0.8 ft gives a 0.4 ft shift.
                    XYZ MidRebarLocation = originLoop - bnorm.Normalize() * arrayLength / 2 * (flip ? -1 : 1);
                    // Curves are stretched before creation, so modificaRebar receives the curves
                    // returned for the real height Hl, width Wl and foundation height HfodaReal.
                    curves = getstretchCurvesFromRealPilastro(shapeFromRow, curves, Wl, Hl, originLoopZ, coprifReal, HfodaReal, LarghezzaFittiziaPilastro, linked, copriferroFittizio);
                    // Aggiungo la barra con la geometria del pilastro fittizio...
                    rebar = Rebar.CreateFromRebarShape(doc, shapeFromRow, barType, colonna, MidRebarLocation, vDInstance, XYZ.BasisZ);

                    // modifico i paramtri della barra e la metto al centro del pilastro con geometria fittasia...
                    modificaRebar(rebar, shapeFromRow, curves);
                    // The rotation axis is the bar-plane normal through the set origin, so the bar
                    // turns within its own plane. The row angle is in degrees (90 becomes π/2) and
                    // is negated when mirrored, because the mirrored bar's plane normal is
                    // reversed.
                    Line r = Line.CreateUnbound(MidRebarLocation, vnormOut);
                    rebar.Location.Rotate(r, rotation * (flip ? -1 : 1) / 180 * Math.PI);

                    // Target for the first centreline point: start from the origin, move Wl/2
                    // along vDirection, drop to Z = 0, then add the template point's X along
                    // vDirection and its Y as an absolute elevation. For example, originLoopZ = 10
                    // and a first point (−0.4, 10.2) give Z = 10.2 and a horizontal offset of Wl/2
                    // − 0.4.
                    XYZ targetPoint = new XYZ();
                    targetPoint = MidRebarLocation + vDirection.Normalize() * Wl / 2;
                    targetPoint -= XYZ.BasisZ * (originLoopZ);
                    targetPoint += vDirection.Normalize() * curves[0].GetEndPoint(0).X;
                    targetPoint += XYZ.BasisZ * curves[0].GetEndPoint(0).Y;
                    // Reading the actual centreline after creation and rotation, then translating
                    // by target minus its first start point, puts the bar's first point exactly on
                    // targetPoint whatever offset the shape introduced.
                    IList<Curve> crvs0 = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);

                    XYZ lrPoint = crvs0[0].GetEndPoint(0);
                    rebar.Location.Move(-lrPoint + targetPoint);
                    // Ottengo la posizione del punto linkato
                    curves_0 = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                    // The point picked by the row's linkPoint indices is recorded before the
                    // layout is applied; it is the anchor used afterwards to undo any shift the
                    // layout causes.
                    startPoint_0 = getLinkedPoint(curves_0, linked[0], linked[1]);
                    // Each named length parameter is read from the row cell of the same name, in
                    // the document's reinforcement-length display unit, and converted to feet,
                    // Revit's internal length unit. A zero leaves the shape's own value, and any
                    // failure, such as a missing cell, a non-double value or a bar without that
                    // parameter, skips just that name.
                    foreach (string param in parameters)
                    {
                        try
                        {
                            double valueParam = (double)row.Cells[param].Value;
                            if (valueParam == 0) { continue; }
                            valueParam = UnitUtils.Convert(valueParam, unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId(), UnitTypeId.Feet);
                            Parameter p = rebar.GetParameters(param)[0];
                            p.Set(valueParam);
                        }
                        catch (Exception) { continue; }
                    }

                    // Fixed-number layout of number bars over arrayLength on the normal side; with
                    // hideFirstLast checked, both end bars are excluded.
                    rebar.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(number, arrayLength, true, !hideFirstLast, !hideFirstLast );

                    t.Commit();
                }
                else { t.RollBack(); }
            }
            // Separate transaction, so the centreline read below reflects the committed layout
            // rather than the pre-layout bar.
            using (Transaction t = new Transaction(doc))
            {
                if (t.Start("AddRebarFonda") == TransactionStatus.Started)
                {
                    // Riposiziono la barra nella posizione del pilastro reale linkandomi al medesimo punto del pilastro fitizio
                    IList<Curve> crvs0 = rebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                    XYZ EndPoint_0 = getLinkedPoint(crvs0, linked[0], linked[1]);
                    // Translating by startPoint_0 − EndPoint_0 returns the linked point to its
                    // pre-layout position; a point that drifted 0.05 ft is pulled back by the same
                    // 0.05 ft.
                    rebar.Location.Move(-EndPoint_0 + startPoint_0);
                    var rm = rebar.GetRebarConstraintsManager();
                    // For each edge handle, the first ToCover candidate whose current distance to
                    // cover is within 0.02 ft of offsetFromCover is set to exactly offsetFromCover
                    // and made preferred. Handles with no such candidate keep their existing
                    // constraint, and non-edge handles are left alone.
                    foreach (RebarConstrainedHandle handle in rm.GetAllHandles())
                    {
                        var constraintType = handle.GetHandleType();
                        if (constraintType == RebarHandleType.Edge)
                        {
                            // Tipo di copriferro preferito
                            int qt = handle.GetEdgeNumber();
                            ICollection<RebarConstraint> candidates = rm.GetConstraintCandidatesForHandle(handle);
                            foreach (var candidate in candidates)
                            {
                                RebarConstraintType type = candidate.GetConstraintType();
                                if (type == RebarConstraintType.ToCover)
                                {
                                    if (Math.Abs(candidate.GetDistanceToTargetCover() - offsetFromCover) < 0.02)
                                    {
                                        candidate.SetDistanceToTargetCover(offsetFromCover);
                                        rm.SetPreferredConstraintForHandle(handle, candidate);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    t.Commit();
                }
                else { t.RollBack(); }
            }
        }
        /// <summary>
        /// Builds the column's stirrups as one set per range from getRangeStaffe, each spaced by
        /// the lstStaffeSpacing entry with the same index, so that list needs at least as many
        /// entries as there are ranges. Returns without creating anything when lp2 is not
        /// rectangular or the row's shape is missing from lstShape. Each set uses two transactions,
        /// as for longitudinal bars: create, place and lay out, then re-anchor on the linked point
        /// and snap to cover.
        /// </summary>
        private void addStaffe(FamilyInstance colonna, CurveLoop lp1, CurveLoop lp2, DataGridViewRow row, double[] coprifReal)
        {
            Rebar rebar_0 = null;
            int[] linkedinstaffe = null;
            IList<Curve> curves = null;
            XYZ startPoint_0 = null;
            if (!lp2.IsRectangular(lp2.GetPlane())) return;
            Plane plane = lp1.GetPlane();
            XYZ bnorm = plane.Normal;
            // For a loop normal along +X, vDirection is +Y and norm = Y × (−Z) = −X, so the
            // stirrup plane spanned by vDirection and norm is horizontal.
            XYZ vDirection = bnorm.CrossProduct(-XYZ.BasisZ);
            XYZ originLoop = getLoopOrigin(lp1, vDirection);
            XYZ norm = vDirection.CrossProduct(XYZ.BasisZ * -1);
            norm = norm.Normalize();


            bool rotated = Math.Abs(plane.YVec.CrossProduct(XYZ.BasisZ).GetLength()) < 0.01;
            // As in addLongitudinalRebars, Hl is the vertical side of lp1 and Wl its horizontal
            // side.
            double Hl = rotated ? lp1.GetRectangularHeight(plane) : lp1.GetRectangularWidth(plane); // YVec
            double Wl = !rotated ? lp1.GetRectangularHeight(plane) : lp1.GetRectangularWidth(plane);
            double hMin = originLoop.Z;

            // ottengo le altezze minima e massima del pilastro reale
            levelBottomPilastro.hreale = hMin;
            levelTopPilastro.hreale = hMin + Hl;


            XYZ originLoop1 = getLoopOrigin(lp1, vDirection);
            double hMin1 = originLoop1.Z;

            if (!lp2.IsRectangular(lp2.GetPlane())) return;
            Plane plane1 = lp2.GetPlane();
            XYZ bnorm1 = plane1.Normal;
            rotated = Math.Abs(plane1.YVec.CrossProduct(XYZ.BasisZ).GetLength()) < 0.01;
            // W is the horizontal side of lp2, chosen with the same vertical-axis test.
            double W = !rotated ? lp2.GetRectangularHeight(plane1) : lp2.GetRectangularWidth(plane1);
            // Plan position of the loop origin at Z = 0; each range later supplies its own
            // elevation.
            XYZ startPoint = new XYZ(originLoop1.X, originLoop1.Y, 0);

            double largFitt = WpilastroFittizio - 2 * copriferroStaffe;
            double profFitt = LpilastroFittizio - 2 * copriferroStaffe;
            RebarShape rs = lstShape.Find(rh => rh.Name.Equals(row.Cells["shape"].Value));
            if (rs == null) return;
            RebarBarType rbt = lstBarTypes.Find(rh => rh.Name.Equals(row.Cells["barType"].Value));

            // Punto iniziale su asse staffa



            IList<Curve> curvess = (IList<Curve>)row.Cells["curves"].Value;

            double rotation = (double)row.Cells["rotation"].Value;
            DataGridViewCheckBoxCell mirror = (DataGridViewCheckBoxCell)row.Cells["mirror"];
            bool flip = mirror.Value != null && (bool)mirror.Value;
            linkedinstaffe = (int[])row.Cells["linkPoint"].Value;
            // Template curves are refitted once, outside the range loop, from the real widths Wl
            // and W, the real cover and the counts in nmrUDX and nmrUDY, so every range reuses the
            // same stirrup shape.
            curvess = getstretchCurvesStaffeFromRealPilastro(rs, curvess, Wl, W, coprifReal[2], linkedinstaffe, (int)nmrUDX.Value, (int)nmrUDY.Value);
            // After a shift of Wl/2 along vDirection, the vertical line through this point is the
            // rotation axis for every set.
            startPoint += vDirection.Normalize() * Wl / 2;
            Line idRotatoInst = Line.CreateUnbound(startPoint, XYZ.BasisZ);
            List<double[]> ranges = getRangeStaffe(hMin1, Hl);
            for (int index = 0; index < ranges.Count; index++)
            {
                double lowerPoint = ranges[index][0];
                double upperPoint = ranges[index][1];
                // Ranges whose bottom is not below their top are skipped, including the
                // zero-length ranges getRangeStaffe can produce above the column top.
                if (lowerPoint >= upperPoint)
                {
                    continue;
                }

                using (Transaction t = new Transaction(doc))
                {
                    if (t.Start("AddRebarFonda") == TransactionStatus.Started)
                    {
                        // Aggiungo la barra al pilastro con geometria fittizia
                        rebar_0 = Rebar.CreateFromRebarShape(doc, rs, rbt, colonna, startPoint, vDirection, norm);
                        modificaRebar(rebar_0, rs, curvess);
                        // Stirrups rotate about the vertical axis by the row angle, converted from
                        // degrees to radians.
                        rebar_0.Location.Rotate(idRotatoInst, rotation / 180 * Math.PI);
                        // Here the template point is read in plan: its X goes along vDirection and
                        // its Y along norm, while the range bottom gives the elevation.
                        XYZ targetPoint = new XYZ(startPoint.X, startPoint.Y, lowerPoint);
                        targetPoint += vDirection.Normalize() * curvess[0].GetEndPoint(0).X;
                        targetPoint += norm.Normalize() * curvess[0].GetEndPoint(0).Y;
                        IList<Curve> crvs0 = rebar_0.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                        XYZ lrPoint = crvs0[0].GetEndPoint(0);
                        rebar_0.Location.Move(-lrPoint + targetPoint);
                        curves = rebar_0.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                        startPoint_0 = getLinkedPoint(curves, linkedinstaffe[0], linkedinstaffe[1]);
                        foreach (string param in parameters)
                        {
                            try
                            {
                                double valueParam = (double)row.Cells[param].Value;
                                if (valueParam == 0) { continue; }
                                valueParam = UnitUtils.Convert(valueParam, unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId(), UnitTypeId.Feet);
                                Parameter p = rebar_0.GetParameters(param)[0];
                                p.Set(valueParam);
                            }
                            catch (Exception) { continue; }
                        }
                        // The layout height is the range span; a range from 10 ft to 13 ft with a
                        // spacing of 0.5 ft spreads bars no more than 0.5 ft apart over 3 ft,
                        // including the first and last bars.
                        double arrayLength_0 = upperPoint - lowerPoint;
                        double distStaffe = lstStaffeSpacing[index];
                        rebar_0.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(distStaffe, arrayLength_0, true, true, true);
                        t.Commit();
                    }
                    else { t.RollBack(); }
                }
                // modificho la barra
                using (Transaction t = new Transaction(doc))
                {
                    // Second transaction per range, reading the committed layout; rebar_0 is
                    // reassigned in every iteration, so it refers to the set just created.
                    if (t.Start("AddRebarFonda") == TransactionStatus.Started)
                    {
                        IList<Curve> crvs0 = rebar_0.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                        XYZ EndPoint_0 = getLinkedPoint(crvs0, linkedinstaffe[0], linkedinstaffe[1]);
                        rebar_0.Location.Move(-EndPoint_0 + startPoint_0);
                        var rm = rebar_0.GetRebarConstraintsManager();
                        foreach (RebarConstrainedHandle handle in rm.GetAllHandles())
                        {
                            var constraintType = handle.GetHandleType();
                            if (constraintType == RebarHandleType.Edge)
                            {
                                // Tipo di copriferro preferito
                                int qt = handle.GetEdgeNumber();
                                ICollection<RebarConstraint> candidates = rm.GetConstraintCandidatesForHandle(handle);
                                foreach (var candidate in candidates)
                                {
                                    RebarConstraintType type = candidate.GetConstraintType();
                                    if (type == RebarConstraintType.ToCover)
                                    {
                                        // Stirrup edge handles take the first ToCover candidate
                                        // already within 0.02 ft of zero and set it to exactly
                                        // zero offset.
                                        if (Math.Abs(candidate.GetDistanceToTargetCover()) < 0.02)
                                        {
                                            candidate.SetDistanceToTargetCover(0);
                                            rm.SetPreferredConstraintForHandle(handle, candidate);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        t.Commit();
                    }
                    else { t.RollBack(); }
                }
            }
        }
        /// <summary>
        /// Verifica se il pilastro è l'ultimo del livello di riferimento
        /// </summary>
        /// <param name="colonna">Pialstro</param>
        /// <returns>True se il pilastro è l'ultimo</returns>
        private bool isPilastroChiusura(FamilyInstance colonna)
        {
            // The column counts as the last one when no structural column has a bounding-box
            // bottom exactly equal to this column's top Z while overlapping it in plan. The plan
            // test uses strict inequalities, so columns that only touch at an edge do not count,
            // and the Z test has no tolerance.
            var bb = colonna.get_BoundingBox(null);
            XYZ max = bb.Max;
            XYZ min = bb.Min;
            var maxZ = max.Z;
            List<FamilyInstance> list = new List<FamilyInstance>
            (new FilteredElementCollector(doc)
            .OfCategory(BuiltInCategory.OST_StructuralColumns)
            .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Where(e => e.get_BoundingBox(null).Min.Z == maxZ &&
                e.get_BoundingBox(null).Max.X > min.X && e.get_BoundingBox(null).Max.Y > min.Y &&
                e.get_BoundingBox(null).Min.X < max.X && e.get_BoundingBox(null).Min.Y < max.Y));
            if (list == null) { return true; }
            else { return list.Count == 0; }
        }
        /// <summary>
        /// Ottiene la fodonazione collegata al pilastro
        /// </summary>
        /// <param name="doc">Documento</param>
        /// <param name="colonna">Pilastro</param>
        /// <returns>Massa fondazionale collegata al pilastro</returns>
        private FamilyInstance getAttachedFonda(Document doc, FamilyInstance colonna)
        {
            // Candidate foundations are those whose bounding-box top equals the column's bottom Z
            // exactly and whose plan extents overlap the column's with strict inequalities. When
            // several match, the first in collector order is returned; when none match, null is
            // returned.
            var bb = colonna.get_BoundingBox(null);
            XYZ max = bb.Max;
            XYZ min = bb.Min;
            var minZ = min.Z;
            List<FamilyInstance> list = new List<FamilyInstance>
            (new FilteredElementCollector(doc)
            .OfCategory(BuiltInCategory.OST_StructuralFoundation)
            .OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
            .Where(e => e.get_BoundingBox(null).Max.Z == minZ &&
                e.get_BoundingBox(null).Max.X > min.X && e.get_BoundingBox(null).Max.Y > min.Y &&
                e.get_BoundingBox(null).Min.X < max.X && e.get_BoundingBox(null).Min.Y < max.Y));
            if (list == null) { return null; }
            else { return list.Count > 0 ? list[0] : null; }
        }
        /// <summary>
        /// Ottiene gli intervalli nei quali aggiungere le staffe
        /// </summary>
        /// <param name="H0">Quota più bassa</param>
        /// <param name="Hpilastro">Altezza pilastro reale</param>
        /// <returns>Lista degli intervalli nei quali aggiungere le staffe</returns>
        private List<double[]> getRangeStaffe(double H0, double Hpilastro)
        {
            List<double[]> ranges = new List<double[]>();
            // Without stirrup levels, the whole column height is one range; H0 = 0 and Hpilastro =
            // 10 give [0, 10].
            if (lstLevelsStaffe.Count == 0)
            {
                double[] range_0 = new double[] { H0, H0 + Hpilastro };
                ranges.Add(range_0);
            }
            else
            {
                double lowerPoint = H0;
                // Ordino i livelli in ordine crescente
                lstLevelsStaffe.Sort((a, b) => a.getElevation(true).CompareTo(b.getElevation(true)));
                // The start value is overwritten on the first pass, since this branch runs only
                // with at least one level.
                double upperPoint = -1000;
                // Each level closes a range at its elevation and opens the next. A level above the
                // column top caps the range at the top instead, unless its linkedLevel is the same
                // object as the top-level entry of lstLevelsSelected. With H0 = 0 and Hpilastro =
                // 10, levels at 2 and 8 give [0, 2] and [2, 8], while levels at 2, 12 and 14 give
                // [0, 2], [2, 10] and [10, 10].
                foreach (CS_UtilityLevel l in lstLevelsStaffe)
                {
                    upperPoint = l.getElevation(true);
                    // The top level is looked up by the localized resource string
                    // FRM_ColumnRebar_TopLeve and then compared by reference, not by value.
                    CS_UtilityLevel l1 = lstLevelsSelected.Find(lzL => lzL.Name.Equals(Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_TopLeve", Cs_PannelloSimplicity.cI)));
                    if (upperPoint > H0 + Hpilastro && (object)l.linkedLevel != (object)l1)
                    {
                        double[] range = new double[] { lowerPoint, H0 + Hpilastro };
                        ranges.Add(range);
                        lowerPoint = H0 + Hpilastro;
                    }
                    else
                    {
                        double[] range = new double[] { lowerPoint, upperPoint };
                        ranges.Add(range);
                        lowerPoint = upperPoint;
                    }
                     
                }
                
                    // When the highest level lies below the column top, a final range closes the
                    // column; levels at 2 and 8 with a top of 10 add [8, 10].
                    if (upperPoint < H0 + Hpilastro)
                    {
                        double[] range = new double[] { lowerPoint, Math.Max(H0 + Hpilastro, upperPoint) };
                        ranges.Add(range);
                    }
                
            }

            return ranges;
        }
        /// <summary>
        /// Ottieni le curve delle barre adattate al pilastro reale
        /// </summary>
        /// <param name="rs">Stirpe dell'armatura</param>
        /// <param name="curves">Curve relative alla stirpe dell'armatura</param>
        /// <param name="Wl">Larghezza reale</param>
        /// <param name="Hl">Altezza reale</param>
        /// <param name="hMin">Quota più bassa del pilastro reale</param>
        /// <param name="coprifReal">Copriferro del pilastro reale</param>
        /// <param name="HfondaReal">Altezza reale della fondazione</param>
        /// <param name="WpilastroFittizio">Larghezza del pilastro fittizio</param>
        /// <param name="Linkedparam">Curva e punto linkati</param>
        /// <param name="coprifFittizio">Copriferro del pilastro fittizio</param>
        /// <returns>La lista delle curve allungate</returns>
        private IList<Curve> getstretchCurvesFromRealPilastro(RebarShape rs, IList<Curve> curves, double Wl, double Hl, double hMin,
            double[] coprifReal, double HfondaReal, double WpilastroFittizio, int[] Linkedparam, double[] coprifFittizio)
        {
            // Real and fittizio cover and level lines come from the same builder and are matched
            // purely by index below, so both lists must have the same count and order.
            var curveCr = getCurveCopriferroAndLevels(true, Wl, Hl, hMin, coprifReal, HfondaReal);
            var curveFittizie = getCurveCopriferroAndLevels(false, WpilastroFittizio, HpilastroFittizio, HlevelMin, coprifFittizio, HFondaFittizia);
            // Index of the linked curve, where the stretching pass below starts.
            int index = Linkedparam[0];
            // ottengo il punto da spostare nel pilastro fittizio
            XYZ startPointF = getLinkedPoint(curves, Linkedparam[0], Linkedparam[1]);
            XYZ targetPointReal = startPointF;

            // Finds the fittizio line endpoint that coincides within 0.0001 ft with the linked
            // point, and takes the real line's endpoint with the same line and end index as the
            // target. Setting i to Count ends the outer loop after the first match; if none
            // matches, the target stays at the linked point and no move is made.
            for (int i = 0; i < curveFittizie.Count; i++)
            {
                Line lf = curveFittizie[i] as Line;
                Line l = curveCr[i] as Line;
                for (int j = 0; j < 2; j++)
                {
                    XYZ pt = lf.GetEndPoint(j);
                    XYZ ptr = l.GetEndPoint(j);
                    if (Math.Abs((pt - startPointF).GetLength()) < 0.0001)
                    {
                        targetPointReal = ptr;
                        i = curveFittizie.Count;
                        break;
                    }
                }
            }
            #region Prima Riposizionamento staffa su pilastro Reale
            // Spostare la barra fittizia in modo che sia all'interno di quella reale
            IList<Curve> curvesMoved = curves;
            // Translating the whole template by target minus linked point keeps its shape while
            // carrying the linked point onto the matching real point.
            if (!startPointF.Equals(targetPointReal)) curvesMoved = getMovedCurves(curves, targetPointReal - startPointF);
            #endregion
            #region Stiramento barra fittizia con barra pilastro Reale
            // Afferro i contrainst della barra
            IList<Curve> curvesMargin = getCurveConstrains(rs, curvesMoved);
            // Gestione Controllo di intersezione
            // Per ogni dimensione
            int inc = 1;
            // Visits curves from the linked one up to the last, then resets to index and walks
            // downward, so each curve is handled once; with index = 1 and three curves, the order
            // is 1, 2, 0. The loop ends when i drops below zero.
            for (int i = index; i < curves.Count && i >= 0; i += inc)
            {
                Line lz = curves[i] as Line;
                Line lx = curvesMoved[i] as Line;

                /*
                 Le curve sono formate da 4 punti che formano 3 linee:
                 Linea per chiusura -> affrontabile solo per Wedge.
                 Linea bassa e linea alza -> affrontabile stretching.
                 
                 */
                for (int k = 0; k < 2; k++)
                {
                    // For each end of the original curve, an unbounded line along that curve is
                    // intersected with every fittizio cover line; an intersection within 0.001 ft
                    // of the end means that end sat on a fittizio cover line.
                    XYZ ptLinked = lz.GetEndPoint(k);
                    XYZ ptLinkedLowert = lx.GetEndPoint(0);
                    /*
                    Quota.II.1. Se non è disponibile la distanza opposta dalla baseline (ovvero Copriferro posteriore | Lp1), stabilire se stava nel range del pilastro fittizio
                     da copriferro a copriferroFittizio. sarà staccato allora dal pilastro reale; conseguentemente stabilire il punto nel quale si stacca dalla normale del pilastro reale
                     e portarlo all'interno regolandolo sulla geometria reale del pilastro
                    */
                    // Controllo se il punto è nel range corretto allora converto il vincolo da distanza a baseline[Trovavo la baseline con wedge],
                    // taglio la linea alla baseline sulla normale
                    for (int j = 0; j < curveFittizie.Count; j++)
                    {
                        Line lf = curveFittizie[j] as Line;
                        Line l = curveCr[j] as Line;
                        // controllo se il punto è nel range.
                        Line lLink = Line.CreateUnbound(ptLinked, lz.Direction);
                        Line ldCopriferroFitt = Line.CreateUnbound(lf.GetEndPoint(0), lf.Direction);
                        if (SetComparisonResult.Overlap == lLink.Intersect(ldCopriferroFitt, out IntersectionResultArray resultArray))
                        {
                            // punti di intersezione da spostare.
                            IntersectionResultArrayIterator resultIterator = resultArray.ForwardIterator();
                            // Dovrebbero esserci solo tre intersezioni in larghezza
                            while (resultIterator.MoveNext())
                            {
                                IntersectionResult intersectionResult = resultIterator.Current as IntersectionResult;
                                XYZ iPt = intersectionResult.XYZPoint;
                                if (Math.Abs((ptLinked - iPt).GetLength()) < 0.001)
                                {
                                    // Controllo se la linkedLine interseca la curva Real Copriferro
                                    Line lLinkedL = Line.CreateUnbound(ptLinkedLowert, lx.Direction);
                                    // The moved curve's line is then intersected with the matching
                                    // real cover line, and the first intersection is passed to
                                    // strecciaCurveConstrain with curve index i, end index k and
                                    // the link data. Curves are rebuilt after each change, so the
                                    // following curves are tested against the stretched geometry.
                                    Line ldCopriferroReal = Line.CreateUnbound(l.GetEndPoint(0), l.Direction);
                                    if (SetComparisonResult.Overlap == lLinkedL.Intersect(ldCopriferroReal, out IntersectionResultArray resultArray1))
                                    {
                                        XYZ intersectionPointReal = resultArray1[0].XYZPoint;
                                        // Allungo o meno la linea tramite constrain
                                        curvesMargin = strecciaCurveConstrain(i, curvesMargin, intersectionPointReal, k, Linkedparam);
                                        // rigeneraCurva
                                        curvesMoved = getCurvesFromConstrain(curvesMargin, rs);
                                    }
                                }

                            }


                        }
                    }

                }
                if (i == curves.Count - 1)
                {
                    inc = -1;
                    i = index;
                }

            }

            #endregion

            // The result is always regenerated from the constraint form, even when no end was
            // stretched.
            return getCurvesFromConstrain(curvesMargin, rs);
        }
    }
}
