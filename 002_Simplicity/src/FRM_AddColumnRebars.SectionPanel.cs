/*
 * Handles mouse and keyboard interaction for the two drawing panels of the column-reinforcement
 * form: the main section panel (pn_grafica) and the stirrup panel (pn_graficaStaffe). It also
 * builds the cover and stirrup-grid guide lines, converts between pixel and model coordinates,
 * snaps the cursor to line ends and midpoints, and maps rebar shape segment constraints to shape
 * parameters. A drag spans three handlers: a mouse move stores snapPoint, MouseDown copies it into
 * startPoint and sets modeMoving, later moves update dxyOrigin, and MouseUp shifts the selected
 * grid row's "curves" by that offset. The cached images bufferedImage and bufferedImageStaffe are
 * set to null before ridisegna whenever geometry, zoom or panel size changes, so the next paint
 * fully redraws.
 */
namespace Simplicity
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using RCSection;

    public partial class FRM_AddColumnRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Metodo per muovere la forma esterna nel pannello delle staffe.
        /// </summary>
        /// <param name="e"></param>
        /// <param name="dtGrid"></param>
        private void mouseMoveMovingShapeStaffe(MouseEventArgs e, DataGridView dtGrid)
        {
            // Any failure while computing the preview is swallowed, so a bad frame leaves the
            // previous drag state unchanged.
            try
            {
                // The cursor snaps against the stirrup outline and inner grid built from the
                // fictitious column size, the stirrup cover and the current X/Y grid counts.
                IList<Curve> curves = this.getCurveCopriferroStaffe(FRM_AddColumnRebars.WpilastroFittizio, FRM_AddColumnRebars.LpilastroFittizio, copriferroStaffe, (int)nmrUDX.Value, (int)nmrUDY.Value);
                int[] snapLinked;
                // The snap radius is 10 * f in model units, where f is the model-per-pixel factor
                // used by toRealCoordStaffe, so it covers about ten screen pixels at any zoom.
                snapPoint = getSnapPoint(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), curves, 10.0 * f, out snapLinked);
                // With no snap hit, the raw cursor position is used, so the shape follows the
                // mouse freely.
                endPoint = (snapPoint != null) ? snapPoint : toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe);
                // dxyOrigin is the translation from the drag start; MouseUp later applies this
                // same offset to the stored curves.
                dxyOrigin = endPoint - startPoint;
                // Clearing the cached stirrup image forces ridisegna to draw the moved preview
                // rather than reuse a stale bitmap.
                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);

            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Builds six lines inset by the covers, with coprif ordered [top, bottom, sides] and the
        /// section bottom at H0. The top and bottom edges are each split at x = 0 into a left and a
        /// right half, and two full verticals are added. Example: W = 40, H = 60, H0 = 0, covers
        /// {3, 5, 4} give horizontals at y = 5 and y = 57 running from x = -16 to 0 and from 0 to
        /// 16, and verticals at x = ±16 from y = 5 to y = 57.
        /// </summary>
        private IList<Curve> getCurveCopriferro(double W, double H, double H0, double[] coprif)
        {
            double coprifsup = coprif[0];
            double coprifinf = coprif[1];
            double coprifdxsx = coprif[2];
            IList<Curve> lstCurve = new List<Curve>();
            // trasverso orizzontale superiore
            lstCurve.Add(Line.CreateBound(new XYZ(-W / 2 + coprifdxsx, H0 + coprifinf, 0), new XYZ(0, H0 + coprifinf, 0)));
            lstCurve.Add(Line.CreateBound(new XYZ(-W / 2 + coprifdxsx, H0 + H - coprifsup, 0), new XYZ(0, H0 + H - coprifsup, 0)));

            lstCurve.Add(Line.CreateBound(new XYZ(0, H0 + coprifinf, 0), new XYZ(W / 2 - coprifdxsx, H0 + coprifinf, 0)));
            lstCurve.Add(Line.CreateBound(new XYZ(0, H0 + H - coprifsup, 0), new XYZ(W / 2 - coprifdxsx, H0 + H - coprifsup, 0)));

            //ferri verticali a sx e dx
            lstCurve.Add(Line.CreateBound(new XYZ(-W / 2 + coprifdxsx, H0 + coprifinf, 0), new XYZ(-W / 2 + coprifdxsx, H0 + H - coprifsup, 0)));
            lstCurve.Add(Line.CreateBound(new XYZ(W / 2 - coprifdxsx, H0 + coprifinf, 0), new XYZ(W / 2 - coprifdxsx, H0 + H - coprifsup, 0)));
            return lstCurve;
        }

        /// <summary>
        /// The list holds the four perimeter lines inset by coprif around a rectangle centred on
        /// the origin, then nGridX inner vertical lines, then nGridY inner horizontal lines. Counts
        /// of zero add only the perimeter.
        /// </summary>
        private IList<Curve> getCurveCopriferroStaffe(double W, double H, double coprif, int nGridX, int nGridY)
        {
            IList<Curve> lstCurve = new List<Curve>();
            // trasverso orizzontale superiore
            lstCurve.Add(Line.CreateBound(new XYZ(-W / 2 + coprif, -H / 2 + coprif, 0), new XYZ(W / 2 - coprif, -H / 2 + coprif, 0)));
            lstCurve.Add(Line.CreateBound(new XYZ(-W / 2 + coprif, H / 2 - coprif, 0), new XYZ(W / 2 - coprif, H / 2 - coprif, 0)));
            lstCurve.Add(Line.CreateBound(new XYZ(-W / 2 + coprif, -H / 2 + coprif, 0), new XYZ(-W / 2 + coprif, H / 2 - coprif, 0)));
            lstCurve.Add(Line.CreateBound(new XYZ(W / 2 - coprif, -H / 2 + coprif, 0), new XYZ(W / 2 - coprif, H / 2 - coprif, 0)));
            // The inner width is split into nGridX + 1 equal gaps. Example: W = 40, coprif = 4,
            // nGridX = 2 gives a gap of 32 / 3 ≈ 10.667, with lines at x ≈ -5.333 and x ≈ 5.333.
            double staffeX = (W - 2 * coprif) / (nGridX + 1);
            double startStaffeX = -W / 2 + coprif + staffeX;
            for (int i = 0; i < nGridX; i++)
            {
                lstCurve.Add(Line.CreateBound(new XYZ(startStaffeX, -H / 2 + coprif, 0), new XYZ(startStaffeX, H / 2 - coprif, 0)));
                startStaffeX += staffeX;
            }
            // The same spacing rule is applied on the height for the horizontal inner lines.
            double staffeY = (H - 2 * coprif) / (nGridY + 1);
            double startStaffeY = -H / 2 + coprif + staffeY;
            for (int i = 0; i < nGridY; i++)
            {
                lstCurve.Add(Line.CreateBound(new XYZ(-W / 2 + coprif, startStaffeY, 0), new XYZ(W / 2 - coprif, startStaffeY, 0)));
                startStaffeY += staffeY;
            }
            return lstCurve;
        }

        /// <summary>
        /// This is the inverse of toRealCoord: a model point is divided by f and then shifted by
        /// the panel centre and the pan offset. The Y sign is flipped because screen Y grows
        /// downward. Example: centre 200, pan 0, f = 0.5, and X = 20 maps to pixel 240.
        /// </summary>
        private Autodesk.Revit.DB.XYZ toWindowCoordinate(double X, double Y, Panel pn_grafica)
        {
            Graphics g = pn_grafica.CreateGraphics();
            float[] centri = getCenterTraslation(g);
            return new Autodesk.Revit.DB.XYZ((double)(X / f + centri[0] + dxWidow), (double)(-Y / f + centri[1] + dyWidow), 0);
        }

        /// <summary>
        /// Converts a pixel to model units by removing the centre translation and the pan offset
        /// (dxWidow, dyWidow), then scaling by f. Example: pixel 240, centre 200, pan 0, f = 0.5
        /// gives X = 20.
        /// </summary>
        private Autodesk.Revit.DB.XYZ toRealCoord(int X, int Y, Panel pn_grafica)
        {
            Graphics g = pn_grafica.CreateGraphics();
            float[] centri = getCenterTraslation(g);
            return new Autodesk.Revit.DB.XYZ((X - centri[0] - dxWidow) * f, -(Y - centri[1] - dyWidow) * f, 0);
        }

        /// <summary>
        /// This is the stirrup-panel version of toRealCoord. It uses that panel's own centre
        /// translation and its pan offsets dxWidowStaffe and dyWidowStaffe.
        /// </summary>
        private Autodesk.Revit.DB.XYZ toRealCoordStaffe(int X, int Y, Panel pn_grafica)
        {
            Graphics g = pn_grafica.CreateGraphics();
            float[] centri = getCenterTraslationStaffe(g);
            return new Autodesk.Revit.DB.XYZ((X - centri[0] - dxWidowStaffe) * f, -(Y - centri[1] - dyWidowStaffe) * f, 0);
        }
        /// <summary>
        /// Gives pixel offsets from the drawing centre with Y pointing up, and no scaling by f.
        /// MouseDown uses these offsets to hit-test icoRec.
        /// </summary>
        private Autodesk.Revit.DB.XYZ toWindowCenterdCoordinate(int X, int Y, Panel pn_grafica)
        {
            Graphics g = pn_grafica.CreateGraphics();
            float[] centri = getCenterTraslation(g);
            return new Autodesk.Revit.DB.XYZ(X - centri[0] - dxWidow, -(Y - centri[1] - dyWidow), 0);
        }
        private Autodesk.Revit.DB.XYZ toWindowCenterdCoordinateStaffe(int X, int Y, Panel pn_grafica)
        {
            Graphics g = pn_grafica.CreateGraphics();
            float[] centri = getCenterTraslationStaffe(g);
            return new Autodesk.Revit.DB.XYZ(X - centri[0] - dxWidowStaffe, -(Y - centri[1] - dyWidowStaffe), 0);
        }

        /// <summary>
        /// Lines are scanned in list order, and each line is tested first at its start, then at its
        /// end, then at its midpoint. The first point strictly closer than snap wins, so
        /// overlapping candidates resolve to the earliest one. linkedPoint returns the index among
        /// the Line curves and a code: 0 for start, 1 for end, 2 for midpoint.
        /// </summary>
        private Autodesk.Revit.DB.XYZ getSnapPoint(Autodesk.Revit.DB.XYZ Xp, IList<Curve> curves, double snap, out int[] linkedPoint)
        {
            int index = 0;
            foreach (Curve c in curves)
            {
                // Non-line curves are skipped without advancing index, so the index counts only
                // lines.
                if (!(c is Line)) continue;
                Line l = c as Line;
                // Planar Euclidean distance; Z is ignored because every curve here lies at z = 0.
                double d = Math.Pow(Math.Pow(Xp.X - l.GetEndPoint(0).X, 2) + Math.Pow(Xp.Y - l.GetEndPoint(0).Y, 2), 0.5);
                if (d < snap)
                {
                    linkedPoint = new int[] { index, 0 };
                    return l.GetEndPoint(0);
                }
                d = Math.Pow(Math.Pow(Xp.X - l.GetEndPoint(1).X, 2) + Math.Pow(Xp.Y - l.GetEndPoint(1).Y, 2), 0.5);
                if (d < snap)
                {
                    linkedPoint = new int[] { index, 1 };
                    return l.GetEndPoint(1);
                }
                // The midpoint is tried only after both ends miss, so near a short line an
                // endpoint takes precedence over the midpoint.
                double xm = (l.GetEndPoint(1).X + l.GetEndPoint(0).X) / 2;
                double ym = (l.GetEndPoint(1).Y + l.GetEndPoint(0).Y) / 2;
                d = Math.Pow(Math.Pow(Xp.X - xm, 2) + Math.Pow(Xp.Y - ym, 2), 0.5);
                if (d < snap)
                {
                    linkedPoint = new int[] { index, 2 };
                    return new Autodesk.Revit.DB.XYZ(xm, ym, 0);
                }
                index++;
            }
            // With no hit, the method returns null, and callers fall back to the raw cursor
            // position. The linkedPoint value of {0, 0} is then only a placeholder.
            linkedPoint = new int[] { 0, 0 };
            return null;
        }


        /// <summary>
        /// A resize changes the centre translation used by every coordinate conversion, so the
        /// cached image is dropped and redrawn.
        /// </summary>
        private void pn_grafica_SizeChanged(object sender, EventArgs e)
        {
            bufferedImage = null;
            ridisegna((Panel)sender);

        }

        /// <summary>
        /// A left click is handled in priority order: first a pending constrained preview is
        /// committed, then a selected stirrup-spacing label opens the spacing dialog, and otherwise
        /// a hovered utility level opens the level dialog.
        /// </summary>
        private void pn_grafica_MouseClick(object sender, MouseEventArgs e)
        {
            Panel pn_grafica = (Panel)sender;
            double lc = (pn_grafica.Equals(this.pn_grafica)) ? FRM_AddColumnRebars.WpilastroFittizio : FRM_AddColumnRebars.LpilastroFittizio;

            // The pending preview curves are recombined by getCurvesFromConstrain for the selected
            // row's shape and written into its "curves" cell. If the lookup throws, the exception
            // is swallowed and the click falls through to the later branches.
            if (curvesConstrainTemp != null && e.Button == MouseButtons.Left)
            {
                try
                {
                    RebarShape shapechange = lstShape.Find(rh => rh.Name.Equals(currentGrid.SelectedRows[0].Cells["shape"].Value));
                    currentGrid.SelectedRows[0].Cells["curves"].Value = getCurvesFromConstrain(curvesConstrainTemp, shapechange);
                    return;
                }
                catch (Exception)
                { }
            }
            // nPassoStaffeSelected indexes lstStaffeSpacing; a value of -1 means no spacing label
            // is selected.
            if (nPassoStaffeSelected != -1 && e.Button == MouseButtons.Left)
            {
                Autodesk.Revit.DB.ForgeTypeId unitFr = unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
                Double dVal = Autodesk.Revit.DB.UnitUtils.ConvertFromInternalUnits(lstStaffeSpacing[nPassoStaffeSelected], unitFr);
                using (FRM_ImpostaPassoStaffe frm = new FRM_ImpostaPassoStaffe(doc, lstStaffeSpacing[nPassoStaffeSelected]))
                {
                    
                    // The spacing is replaced only when the dialog returns OK, with the value
                    // taken from retVal.
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            lstStaffeSpacing[nPassoStaffeSelected] = frm.retVal;
                            ridisegna(this.pn_grafica);
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
            else if (tmpLevUtility != null && e.Button == MouseButtons.Left)
            {
                using (FRM_UtilityLevelSet frm = new FRM_UtilityLevelSet(doc, lstLevelsSelected, tmpLevUtility))
                {
                    // An Abort result from the level dialog is treated as a request to delete the
                    // hovered level.
                    if (frm.ShowDialog() == System.Windows.Forms.DialogResult.Abort)
                    {
                        try
                        {
                            // Utility levels are removed directly. A stirrup level also drops one
                            // spacing entry and one label rectangle from the end of their lists,
                            // which keeps the three lists the same length.
                            if (lstLevelsUtility.Contains(tmpLevUtility))
                            {
                                lstLevelsUtility.Remove(tmpLevUtility);
                            }
                            else
                            {
                                lstLevelsStaffe.Remove(tmpLevUtility);
                                lstStaffeSpacing.RemoveAt(lstStaffeSpacing.Count-1);
                                lstStaffeSpacingRecs.RemoveAt(lstStaffeSpacingRecs.Count-1);
                            }

                            ridisegna(this.pn_grafica);
                        }
                        catch (Exception)
                        { }
                    }
                }
            }
        }

        /// <summary>
        /// This is the reverse of getCurveConstrains. Segments with no parameter or one parameter
        /// copy their line unchanged. A segment with two projected-length parameters consumes two
        /// consecutive lines and merges them into one.
        /// </summary>
        private IList<Curve> getCurvesFromConstrain(IList<Curve> curvesConstrain, RebarShape rs)
        {
            int index = 0;
            IList<Curve> curvesToFill = new List<Curve>();
            Line pending = null;
            foreach (Line l in curvesConstrain)
            {
                RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
                RebarShapeSegment seg = rsds.GetSegment(index);
                IList<Parameter> ip = findSegmentLengthFromConstrains(seg, rs);
                // A null result from findSegmentLengthFromConstrains means the segment has no
                // length constraint, and the line is kept as is.
                if (ip == null || ip.Count == 1)
                {
                    curvesToFill.Add(l);
                }
                else if(ip.Count == 2)
                {
                    // The first line of a pair is held in pending. Because continue skips index++,
                    // the second line is matched against the same segment.
                    if (pending == null) { pending = l; continue; }
                    XYZ p1 = pending.GetEndPoint(0);
                    // The merged line runs from the pending start to the X of the pending end and
                    // the Y of the current end. Example: the split lines (1,2)->(5,0) and
                    // (1,2)->(0,7) rebuild (1,2)->(5,7).
                    XYZ p2 = new XYZ(pending.GetEndPoint(1).X, 0, 0) + new XYZ(0, l.GetEndPoint(1).Y, 0);
                    curvesToFill.Add(Line.CreateBound(p1, p2));
                    pending = null;
                }
                index++;
            }
            return curvesToFill;
        }

        /// <summary>
        /// Setting IsInputKey lets Tab and Escape reach the panel instead of being used for focus
        /// navigation.
        /// </summary>
        private void pn_grafica_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            e.IsInputKey = true;
            if (sender == null) return;
            Panel pn_grafica = (Panel)sender;
            double lc = (pn_grafica.Equals(this.pn_grafica)) ? FRM_AddColumnRebars.WpilastroFittizio : FRM_AddColumnRebars.LpilastroFittizio;
            if (e.KeyCode == Keys.Escape)
            {
                // Escape cancels a shape drag by clearing modeMoving, so MouseUp will not apply
                // any offset.
                modeMoving = 0;
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            else if (e.KeyCode == Keys.Tab)
            {
                e.IsInputKey = true;
                // Tab advances nItersectionP and then replays a mouse move at the current cursor
                // position, so the move handler recomputes with the new counter without waiting
                // for real movement.
                nItersectionP++;
                System.Drawing.Point pMouse = pn_grafica.PointToClient(Cursor.Position);

                // The synthetic MouseEventArgs reports the left button with zero clicks, using the
                // cursor position converted to client coordinates.
                pn_grafica_MouseMove(sender, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 0, pMouse.X, pMouse.Y, 0));
                pn_grafica.Focus();
            }

        }

        /// <summary>
        /// Checks are made in priority order: the icon hit-box, a shape drag from a snap point, the
        /// horizontal section line, placement of a utility level, and a middle-button pan. Only the
        /// first matching case runs.
        /// </summary>
        private void pn_grafica_MouseDown(object sender, MouseEventArgs e)
        {
            Autodesk.Revit.DB.XYZ p = toWindowCenterdCoordinate(e.X, e.Y, (Panel)sender);
            Panel pn_grafica = (Panel)sender;
            double lc = (pn_grafica.Equals(this.pn_grafica)) ? FRM_AddColumnRebars.WpilastroFittizio : FRM_AddColumnRebars.LpilastroFittizio;

            Autodesk.Revit.DB.XYZ pReal = toRealCoord(e.X, e.Y, (Panel)sender);
            // icoRec is tested in centre-relative pixels, so the hit area stays fixed on screen
            // regardless of zoom.
            if (e.Button == MouseButtons.Left && icoRec.Contains((float)p.X, (float)p.Y))
            {
                movingIco = true;
                mouseDown = true;

            }
            else if (e.Button == MouseButtons.Left && modeMoving == 0 && snapPoint != null)
            {
                // per spostare forma se c'è un punto vicino si parte dal punto alimentando l'attributo snapPoint precedentemente in mouse move, altrimenti si inizia a traslare fissando in ogni caso 
                startPoint = this.snapPoint != null ? snapPoint : toRealCoord(e.X, e.Y, (Panel)sender);
                // A drag starts only when a preceding mouse move has already set snapPoint, so
                // every drag begins from a snapped point.
                modeMoving = 1;
                System.Windows.Forms.Cursor.Current = Cursors.Cross;
                mouseDown = true;
            }
            else if (Math.Abs(pReal.Y - quotaSezioneOrizzontale) < 8.0 * f && pReal.X > -larghezzaSezioneOrizzontale && pReal.X < larghezzaSezioneOrizzontale)
            {
                // This branch fires within 8 pixels (8 * f in model units) of the line at
                // quotaSezioneOrizzontale, inside ±larghezzaSezioneOrizzontale, for any mouse
                // button.
                System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
                movingSezioneOrizzontale = true;
            }
            else if (e.Button == MouseButtons.Left && tmpLev != null)
            {
                // The new level is a copy built from the linked level when there is one, so a
                // level derived from another is never used as the base.
                if (tmpLev.linkedLevel != null) tmpLev = new CS_UtilityLevel(tmpLev.linkedLevel, true);
                else tmpLev = new CS_UtilityLevel(tmpLev, true);
                // Only the vertical position matters for a level, so X is passed as 0 and only the
                // model Y is kept.
                tmpLev.hFittizio = toRealCoord(0, e.Y, this.pn_grafica).Y;
                mouseDown = true;
                // A click to the right of the model origin marks the level as a stirrup level;
                // otherwise it becomes a utility level, and MouseUp adds it to the matching list.
                utilityLevelStaffe = toRealCoord(e.X, e.Y, this.pn_grafica).X > 0;
            }
            else if (e.Button == MouseButtons.Middle)
            {
                // The press position and the current pan are recorded so the move handler can pan
                // relative to where the middle button went down.
                dxWindowBottonDown = e.X;
                dyWindowBottonDown = e.Y;
                dxWindowStart = dxWidow;
                dyWindowStart = dyWidow;
                mouseDown = true;

            }
        }

        /// <summary>
        /// Zoom is multiplicative: a wheel delta of +120 scales scaleWindow3 by 0.88 and -120
        /// scales it by 1.12. Very large deltas above 1000 would make the factor zero or negative.
        /// </summary>
        private void pn_graficaStaffe_MouseWheel(object sender, MouseEventArgs e)
        {

            scaleWindow3 = scaleWindow3 * (1 - e.Delta / 1000.0);
            bufferedImageStaffe = null;
            ridisegna((Panel)sender);
        }

        /// <summary>
        /// Uses the same zoom rule as the stirrup panel, applied to scaleWindow1 and the main
        /// panel's cached image.
        /// </summary>
        private void pn_grafica_MouseWheel(object sender, MouseEventArgs e)
        {

            scaleWindow1 = scaleWindow1 * (1 - e.Delta / 1000.0);
            bufferedImage = null;
            ridisegna((Panel)sender);
        }

        /// <summary>
        /// Ends whichever interaction MouseDown started. The mouseDown and movingIco flags are
        /// always reset first, and any exception in the branches below is swallowed.
        /// </summary>
        private void pn_grafica_MouseUp(object sender, MouseEventArgs e)
        {
            Panel pn_grafica = (Panel)sender;
            double lc = (pn_grafica.Equals(this.pn_grafica)) ? FRM_AddColumnRebars.WpilastroFittizio : FRM_AddColumnRebars.LpilastroFittizio;

            mouseDown = false;
            movingIco = false;
            try

            {
                // A drag is committed only if the pointer still has a snap point on release;
                // otherwise the shape stays where it was. dxyOrigin is reset in both cases.
                if (modeMoving == 1)
                {
                    modeMoving = 0;
                    System.Windows.Forms.Cursor.Current = Cursors.Default;
                    if (snapPoint != null)
                    {
                        // The selected row's curves are shifted by dxyOrigin, and the snap's link
                        // code from linkedPointSnap is stored alongside them.
                        IList<Curve> curves = getMovedCurves((IList<Curve>)currentGrid.SelectedRows[0].Cells["curves"].Value, dxyOrigin);

                        currentGrid.SelectedRows[0].Cells["curves"].Value = curves;
                        currentGrid.SelectedRows[0].Cells["linkPoint"].Value = linkedPointSnap;
                        bufferedImage = null;
                    }
                    dxyOrigin = new XYZ();
                    ridisegna(pn_grafica);
                    return;
                }
                else if (movingSezioneOrizzontale)
                {
                    // When the horizontal section line is released, only the stirrup panel is
                    // redrawn, since that panel shows the section at the new height.
                    this.movingSezioneOrizzontale = false;
                    bufferedImageStaffe = null;
                    ridisegna(pn_graficaStaffe);
                    return;
                }
                else if (e.Button == MouseButtons.Left && tmpLev != null)
                {
                    // The release height becomes the level's offset from its base elevation.
                    // Example: a base at 3.0 and a release at 4.2 give an offset of 1.2.
                    double hStaffa = toRealCoord(0, e.Y, (Panel)sender).Y;
                    CS_UtilityLevel newLev = new CS_UtilityLevel(tmpLev.linkedLevel != null ? tmpLev.linkedLevel : tmpLev, true);
                    newLev.offsetFromLevel = hStaffa - newLev.getElevation(false);
                    if (utilityLevelStaffe)
                    {
                        // Inserting before the first level with a higher elevation keeps
                        // lstLevelsStaffe sorted. Example: elevations 0, 3, 6 with a new level at
                        // 4 give idx = 2, and no higher level gives an append.
                        int idx = lstLevelsStaffe.FindIndex(l => l.getElevation(false) > newLev.getElevation(false));
                        if (idx < 0) idx = lstLevelsStaffe.Count;
                        lstLevelsStaffe.Insert(idx, newLev);
                        // Each stirrup level gets a default spacing of 20 cm, converted to Revit
                        // internal feet (about 0.656), at the same index as its level.
                        lstStaffeSpacing.Insert(idx, Autodesk.Revit.DB.UnitUtils.ConvertToInternalUnits(20,Autodesk.Revit.DB.UnitTypeId.Centimeters));
                        // An empty rectangle is appended as a placeholder for the spacing label,
                        // which keeps this list as long as the spacing list.
                        lstStaffeSpacingRecs.Add(new RectangleF());
                    }
                    else lstLevelsUtility.Add(newLev);
                    mouseDown = false;
                    tmpLev = null;
                    bufferedImage = null;
                    ridisegna((Panel)sender);
                }
                else
                {
                    // For any other release, the drag offset is cleared so a later MouseUp cannot
                    // apply a stale translation.
                    dxyOrigin = new XYZ();
                }
            }

            catch (Exception)
            { }
        }

        /// <summary>
        /// Returns new lines translated by dXY and leaves the input list untouched. Curves that are
        /// not lines are dropped from the result.
        /// </summary>
        private IList<Curve> getMovedCurves(IList<Curve> curves, XYZ dXY)
        {
            IList<Curve> lstCurveInt = new List<Curve>();
            foreach (Curve c in curves)
            {
                if (!(c is Line)) continue;
                Line l = (Line)c;
                Line newLine = Line.CreateBound(l.GetEndPoint(0) + dXY, l.GetEndPoint(1) + dXY);
                lstCurveInt.Add(newLine);
            }
            return lstCurveInt;
        }

        /// <summary>
        /// Splits each segment that has two projected-length parameters into two lines that share
        /// the segment start. One line goes to (endX, 0) and the other to (0, endY). Example:
        /// (1,2)-&gt;(5,7) becomes (1,2)-&gt;(5,0) and (1,2)-&gt;(0,7). getCurvesFromConstrain
        /// later merges such pairs back.
        /// </summary>
        private IList<Curve> getCurveConstrains(RebarShape rs, IList<Curve> curves)
        {
            int index = 0;
            IList<Curve> toConstrains = new List<Curve>();
            foreach (Curve c in curves)
            {
                if (!(c is Line)) continue;
                Line l = (Line)c;
                RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
                RebarShapeSegment seg = rsds.GetSegment(index);
                IList<Parameter> ip = findSegmentLengthFromConstrains(seg, rs);
                // Segments with no length constraint, or with one, pass through as a single line.
                if (ip == null || ip.Count == 1)
                {
                    toConstrains.Add(l);
                }
                else if(ip.Count == 2)
                {
                    // The two lines share the original start point and carry the end's X and the
                    // end's Y separately.
                    Line l1 = Line.CreateBound(l.GetEndPoint(0), new XYZ(l.GetEndPoint(1).X, 0, 0));
                    Line l2 = Line.CreateBound(l.GetEndPoint(0), new XYZ(0, l.GetEndPoint(1).Y, 0));
                    toConstrains.Add(l1);
                    toConstrains.Add(l2);
                }
                index++;
            }
            return toConstrains;
        }

        /// <summary>
        /// Returns the single parameter for the first segment-length constraint that resolves to
        /// one of the shape's parameters. Otherwise it returns the first two projected-length
        /// constraints matched by parameter id, or null when neither is found.
        /// </summary>
        public static IList<Parameter> findSegmentLengthFromConstrains(RebarShapeSegment seg, RebarShape rebar)
        {
            IList<RebarShapeConstraint> lstRebarShapeConstr = seg.GetConstraints();
            IList<Parameter> lstParCalssic = new List<Parameter>();
            RebarShapeConstraint constP1 = null, constP2 = null;
            foreach (RebarShapeConstraint rsc in lstRebarShapeConstr)
            {
                // The exact type is compared, so only these two constraint classes are recognised
                // and every other constraint is ignored.
                if (rsc.GetType() == typeof(RebarShapeConstraintSegmentLength))
                {
                    ElementId paramId = rsc.GetParamId();
                    foreach (Parameter p in rebar.Parameters)
                    {
                        if (p.Id == paramId)
                        {
                            lstParCalssic.Clear();
                            lstParCalssic.Add(p);
                            return lstParCalssic;
                        }
                    }
                }
                else if (rsc.GetType() == typeof(RebarShapeConstraintProjectedSegmentLength))
                {
                    // Only the first two projected-length constraints are considered; once constP2
                    // is set, any later ones are ignored.
                    if (constP1 == null) constP1 = rsc;
                    else if (constP2 == null)
                    {
                        constP2 = rsc;
                        ElementId paramIdC1 = constP1.GetParamId();
                        ElementId paramIdC2 = constP2.GetParamId();
                        lstParCalssic.Clear();
                        foreach (Parameter p in rebar.Parameters)
                        {
                            if (p.Id == paramIdC1 || p.Id == paramIdC2) lstParCalssic.Add(p);
                            // The two parameters are returned as soon as both ids have been found
                            // on the shape. If they are not found, the loop continues over the
                            // remaining constraints.
                            if (lstParCalssic.Count == 2) return lstParCalssic;
                        }
                    }
                }
            }
            // Null is also returned when a segment has only one projected-length constraint.
            return null;
        }

        /// <summary>
        /// Entering a panel gives it keyboard focus so Tab and Escape reach PreviewKeyDown.
        /// </summary>
        private void pn_grafica_MouseEnter(object sender, EventArgs e)
        {
            Panel pn_grafica = (Panel)sender;
            double lc = (pn_grafica.Equals(this.pn_grafica)) ? FRM_AddColumnRebars.WpilastroFittizio : FRM_AddColumnRebars.LpilastroFittizio;

            ((Panel)sender).Focus();


            // All drag and snap state is reset so no interaction carries over from the other
            // panel.
            modeMoving = 0;
            curvesConstrainTemp = null;
            movingIco = false;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            ridisegna((Panel)sender);
        }

        /// <summary>
        /// Returns {minX, minY} over the line endpoints, narrowed to float. An empty list yields
        /// float.MaxValue for both, and the Line cast in the loop throws on any other curve type.
        /// </summary>
        private double[] getShapeBoud(IList<Curve> curves)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            foreach (Line l in curves)
            {
                Autodesk.Revit.DB.XYZ p1 = l.GetEndPoint(0);
                Autodesk.Revit.DB.XYZ p2 = l.GetEndPoint(1);
                if (p1.X < minX) minX = (float)p1.X;
                if (p1.Y < minY) minY = (float)p1.Y;
                if (p2.X < minX) minX = (float)p2.X;
                if (p2.Y < minY) minY = (float)p2.Y;
            }
            return new double[2] { minX, minY };
        }

        /// <summary>
        /// Collects the distinct names of all length parameters used by the given shapes, in
        /// first-seen order. Shapes not defined by segments are skipped.
        /// </summary>
        internal static List<string> getAllRebarShapeParameter(Document doc, List<RebarShape> lstShape)
        {
            List<string> lst = new List<string>();
            foreach (RebarShape rs in lstShape)
            {
                RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
                if (rsds == null) continue;
                for (int i = 0; i < rsds.NumberOfSegments; i++)
                {
                    RebarShapeSegment seg = rsds.GetSegment(i);
                    IList<Parameter> ip = findSegmentLengthFromConstrains(seg, rs);
                    for (int j = 0; ip != null && j < ip.Count; j++)
                    {
                        string name = ip[j].Definition.Name;
                        // The name check removes duplicates when several segments or shapes share
                        // a parameter.
                        if (!lst.Contains(name)) lst.Add(name);
                    }
                }
            }
            return lst;
        }

        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Rows in the second-direction grid are cleared on both check and uncheck. When checked,
        /// the grid is also disabled so it cannot be edited.
        /// </summary>
        private void ckSameOfDir1_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            if (cb.Checked)
            {
                dtGrid2.Enabled = false;
                dtGrid2.Rows.Clear();
            }
            else
            {
                dtGrid2.Rows.Clear();
                dtGrid2.Enabled = true;
            }
        }

        /// <summary>
        /// Unlike MouseEnter, leaving a panel also drops the main cached image, so a full redraw
        /// clears any drag preview left on screen.
        /// </summary>
        private void pn_grafica_MouseLeave(object sender, EventArgs e)
        {
            Panel pn_grafica = (Panel)sender;
            double lc = (pn_grafica.Equals(this.pn_grafica)) ? FRM_AddColumnRebars.WpilastroFittizio : FRM_AddColumnRebars.LpilastroFittizio;

            modeMoving = 0;
            curvesConstrainTemp = null;
            movingIco = false;
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            bufferedImage = null;
            ridisegna(pn_grafica);

        }

        private void lblOffsetDir2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Unparsable text turns the box red and keeps the previous offset. Valid text is read in
        /// the project's display unit for reinforcement cover and stored in feet.
        /// </summary>
        private void txtOffset_TextChanged_1(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            double tmpValue;
            if (!Double.TryParse(tb.Text, out tmpValue)) tb.BackColor = System.Drawing.Color.Red;
            else
            {
                Autodesk.Revit.DB.ForgeTypeId unitF = unit.GetFormatOptions(SpecTypeId.ReinforcementCover).GetUnitTypeId();
                // Example: 30 entered in a project that shows cover in millimetres becomes about
                // 0.0984 ft.
                tmpValue = Autodesk.Revit.DB.UnitUtils.Convert(tmpValue, unitF, Autodesk.Revit.DB.UnitTypeId.Feet);
                if (tb.Equals(txtOffsetDir1)) Offsetcoprif1 = tmpValue;
                else Offsetcoprif2 = tmpValue;
                tb.BackColor = System.Drawing.Color.White;
            }
        }

        private void txtOffsetDir1_Leave(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Sets the direction-1 offset and recomputes coprif1 as coprifStart plus that offset.
        /// Example: 0.1 + 0.05 = 0.15. The text handler above stores only the offset and does not
        /// recompute coprif1.
        /// </summary>
        public static void setOffsetCopriferro1(double dCoprif)
        {
            Offsetcoprif1 = dCoprif;
            coprif1 = coprifStart + Offsetcoprif1;
        }
        public static void setOffsetCopriferro2(double dCoprif)
        {
            Offsetcoprif2 = dCoprif;
            coprif2 = coprifStart + Offsetcoprif2;
        }

        /// <summary>
        /// Repaints the grid after a column resize; any error is swallowed.
        /// </summary>
        private void dtGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            try
            {
                DataGridView tmp = (DataGridView)sender;
                tmp.Refresh();
            }
            catch (Exception)
            { }
        }
    }
}
