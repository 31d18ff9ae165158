/*
 * Handles row editing in the three grids and mouse interaction on the two drawing panels. Grid
 * events rebuild a row's hidden "curves" cell from its shape's browser curves, rotated and
 * mirrored about a link point. That link point is stored in the hidden "linkPoint" cell as
 * {segment index, kind}. Grid events also lock parameter columns that the row's shape does not
 * use. Mouse-move handling follows a fixed priority: drag a level, the link icon, the
 * quotaSezioneOrizzontale line or the whole shape, pan the view, or, on plain hover, pick a snap
 * target and a cursor. Paths that change drawing state end by passing the affected panel to
 * ridisegna, usually after clearing a cached image field.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Drawing;
using System.Drawing.Drawing2D;
using Autodesk.Revit.DB.Structure;
using System.Linq;
using System.Security.Cryptography;
using Z.Expressions;
using Color = System.Drawing.Color;
#endregion

namespace Simplicity
{
    public partial class FRM_AddColumnRebars : System.Windows.Forms.Form
    {

        #region data grid events
        /// <summary>
        /// Raised after a cell edit is committed; dtGrid_CurrentCellDirtyStateChanged commits check
        /// box and combo box edits at once, so these branches run on the click itself. The shape is
        /// found by matching its Name to the row's "shape" cell. If nothing matches, Find returns
        /// null and the first call on it throws; the empty catch swallows this, so the row keeps
        /// its old curves.
        /// </summary>
        private void dtGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The sender becomes the shared currentGrid, which the mouse handlers read, so the
            // panel works on the grid edited last.
            currentGrid = (DataGridView)sender;;
            int rowIndex = e.RowIndex;
            int columnIndex = e.ColumnIndex;

            try
            {
                RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(currentGrid.Rows[rowIndex].Cells["shape"].Value));
                // se è cambiato lo shape aggiorno la lista delle curve
                if (columnIndex == currentGrid.Columns["shape"].Index)
                {
                    // A shape change rebuilds curves from the shape's unmodified browser curves:
                    // rotated by the row's "rotation" degrees with link pair {0, 0}, then mirrored
                    // with the row's stored link pair. The "rotation" cell must hold a boxed
                    // double or the cast throws.
                    IList <Curve> curves = rebarShape.GetCurvesForBrowser();
                    double rotation = (double)currentGrid.Rows[rowIndex].Cells["rotation"].Value;
                    curves = getRotatedCurves(curves, rotation, 0, 0);
                    DataGridViewCheckBoxCell mirrorCell = (DataGridViewCheckBoxCell)currentGrid.Rows[rowIndex].Cells["mirror"];
                    int[] linkPoint = (int[])currentGrid.Rows[rowIndex].Cells["linkPoint"].Value;
                    curves = getMirroredCurves(curves, mirrorCell.Value != null && (bool)mirrorCell.Value, linkPoint[0], linkPoint[1]);
                    currentGrid.Rows[rowIndex].Cells["curves"].Value = curves;

                    // The "stretchP" combo of this row is limited to the parameter names of the
                    // new shape.
                    DataGridViewComboBoxCell comboCell = (DataGridViewComboBoxCell)currentGrid.Rows[rowIndex].Cells["stretchP"];
                    comboCell.DataSource = getAllRebarShapeParameter(doc, new List<RebarShape>() { rebarShape});
                }
                else if(columnIndex == currentGrid.Columns["rotation"].Index | columnIndex == currentGrid.Columns["mirror"].Index)
                {
                    double rotation = (double)currentGrid.Rows[rowIndex].Cells["rotation"].Value;
                    DataGridViewCheckBoxCell mirrorCell = (DataGridViewCheckBoxCell)currentGrid.Rows[rowIndex].Cells["mirror"];

                    IList<Curve> curves = rebarShape.GetCurvesForBrowser();
                    curves = getRotatedCurves(curves, rotation, 0, 0);
                    curves = getMirroredCurves(curves, mirrorCell.Value != null && (bool)mirrorCell.Value, 0, 0);
                    currentGrid.Rows[rowIndex].Cells["curves"].Value = curves;
                }
                else if(columnIndex == currentGrid.Columns["sameOf"].Index)
                {
                    DataGridViewCheckBoxCell comboCell = (DataGridViewCheckBoxCell)currentGrid.Rows[rowIndex].Cells["sameOf"];

                    if (comboCell.Value != null && (bool)comboCell.Value)
                    {
                        // A checked sameOf locks arrayLength, greys it and sets it to 0.
                        currentGrid.Rows[rowIndex].Cells["arrayLength"].ReadOnly = true;
                        currentGrid.Rows[rowIndex].Cells["arrayLength"].Style.ForeColor = Color.LightGray;
                        currentGrid.Rows[rowIndex].Cells["arrayLength"].Value = 0;
                    }
                    else
                    {
                        currentGrid.Rows[rowIndex].Cells["arrayLength"].ReadOnly = false;
                        currentGrid.Rows[rowIndex].Cells["arrayLength"].Style.ForeColor = Color.Black;
                        // Unchecking restores an editable length of 100 cm expressed in
                        // CS_Variabili.RebarLengthUnitTypeId; if that unit is metres the cell gets
                        // 1.0.
                        double arrayLengthValue = UnitUtils.Convert(100, UnitTypeId.Centimeters, CS_Variabili.RebarLengthUnitTypeId);
                        currentGrid.Rows[rowIndex].Cells["arrayLength"].Value = arrayLengthValue;
                    }
                }
            }
            catch (Exception ex)
            {

            }


            // Runs whether or not the try block threw, so every cell change ends in a redraw call.
            currentGrid.Update();
            currentGrid.Refresh();
            bufferedImage = null;
            ridisegna(pn_grafica);
        }

        /// <summary>
        /// Mirrors a polyline about the Y axis by negating each X coordinate, so (2, 3) becomes
        /// (-2, 3); Z is dropped. Every curve must be a Line or the foreach cast throws. The point
        /// for seg and nType is read before and after mirroring, and Xpp2 - Xpp1 is passed to
        /// getMovedCurves. With mir false the input list itself is returned, but getLinkedPoint has
        /// already run and throws if seg is out of range.
        /// </summary>
        private IList<Curve> getMirroredCurves(IList<Curve> curves, bool mir, int seg, int nType)
        {
            XYZ Xpp1 = getLinkedPoint(curves, seg, nType);
            if (!mir) return curves;

            IList<Curve> curvesMir = new List<Curve>();
            foreach (Line line in curves)
            {
                XYZ p1 = line.GetEndPoint(0);
                XYZ p2 = line.GetEndPoint(1);
                XYZ p1m = new XYZ(-p1.X, p1.Y, 0);
                XYZ p2m = new XYZ(-p2.X, p2.Y, 0);
                Line mirLine = Line.CreateBound(p1m, p2m);
                curvesMir.Add(mirLine);
            }
            XYZ Xpp2 = getLinkedPoint(curvesMir, seg, nType);
            return getMovedCurves(curvesMir, Xpp2 - Xpp1);

        }
        /// <summary>
        /// Rotates each Line endpoint counter-clockwise about the origin in the XY plane; degrees
        /// become radians, so 90 gives π/2 and (1, 0) maps to (0, 1). Z is set to 0 and every curve
        /// must be a Line. As in getMirroredCurves, the link point is read before and after the
        /// transform and Xpp2 - Xpp1 goes to getMovedCurves.
        /// </summary>
        private IList<Curve> getRotatedCurves(IList<Curve> curves, double rotation, int seg, int nType)
        {
            XYZ Xpp1 = getLinkedPoint(curves, seg, nType);
            rotation = rotation / 180 * Math.PI;
            IList<Curve> curvesRot = new List<Curve>();
                foreach (Line line in curves)
                {
                    XYZ p1 = line.GetEndPoint(0);
                    XYZ p2 = line.GetEndPoint(1);
                    XYZ p1r = new XYZ(
                        p1.X * Math.Cos(rotation) - p1.Y * Math.Sin(rotation),
                        p1.X * Math.Sin(rotation) + p1.Y * Math.Cos(rotation),
                        0
                        );
                    XYZ p2r = new XYZ(
                        p2.X * Math.Cos(rotation) - p2.Y * Math.Sin(rotation),
                        p2.X * Math.Sin(rotation) + p2.Y * Math.Cos(rotation),
                        0
                        );
                    Line rotLine = Line.CreateBound(p1r, p2r);
                    curvesRot.Add(rotLine);
                }
            XYZ Xpp2 = getLinkedPoint(curvesRot, seg, nType);
            return getMovedCurves(curvesRot, Xpp2 - Xpp1);
        }

        /// <summary>
        /// Appends a row whose defaults come from index 0 of the static lstShape, lstBarTypes,
        /// rotations and lstRebarPosition, so each must be non-empty when this is called. linkPoint
        /// starts as {0, 0}, the start of segment 0, and curves holds the shape's untransformed
        /// browser curves.
        /// </summary>
        public static DataGridViewRow addDefaultRow(DataGridView dt)
        {
            dt.Rows.Add();
            DataGridViewRow row = dt.Rows[dt.Rows.Count - 1];
            row.Cells["shape"].Value = lstShape[0].Name;
            row.Cells["barType"].Value = lstBarTypes[0].Name;
            row.Cells["rotation"].Value = rotations[0];
            row.Cells["curves"].Value = lstShape[0].GetCurvesForBrowser();
            row.Cells["linkPoint"].Value = new int[2];
            row.Cells["mirror"].Value = false;
            // dtGrid_Staffe has no number, sameOf, arrayLength, hideFirstLast or barPosition
            // columns, so only the shared cells are filled there.
            if (dt.Name == "dtGrid_Staffe")
            {
            }
            else
            {
                row.Cells["number"].Value = 5;
                row.Cells["sameOf"].Value = true;
                // The default of 200 cm is expressed in the document's Length display unit and
                // rounded to three decimals. In metres this gives 2.0; in feet it gives 200 /
                // 30.48 = 6.5617, stored as 6.562.
                ForgeTypeId arrayLengthUnitTypeId = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();

                double arrayLengthValue = (double)UnitUtils.Convert(200, UnitTypeId.Centimeters, arrayLengthUnitTypeId);
                row.Cells["arrayLength"].Value = Math.Round(arrayLengthValue, 3);
                row.Cells["hideFirstLast"].Value = false;
                row.Cells["barPosition"].Value = lstRebarPosition[0];
            }
            return row;

        }

        private void cancel_btn_Click(object sender, EventArgs e)
        {
            // Disposing the form closes it without creating any rebar.
            this.Dispose();
        }

        /// <summary>
        /// parameters has one column per parameter name of any shape. Cells whose name is absent
        /// from the selected row's shape list become read-only and grey. With no selected row the
        /// index is -1, Rows[-1] throws, and the catch skips both the styling and the redraws.
        /// </summary>
        private void dtGrid_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {

            currentGrid = (DataGridView)sender; ;
            try
            {
                int selectedRowIndex = currentGrid.SelectedRows.Count > 0 ? currentGrid.SelectedRows[0].Index : -1;
                RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(currentGrid.Rows[selectedRowIndex].Cells["shape"].Value));
                List<string> allParams = getAllRebarShapeParameter(doc, new List<RebarShape>() { rebarShape });
                foreach(string param in parameters)
                {
                    if (!allParams.Contains(param))
                    {
                        currentGrid.SelectedRows[0].Cells[param].ReadOnly = true;
                        currentGrid.SelectedRows[0].Cells[param].Style.BackColor = Color.LightGray;
                        currentGrid.SelectedRows[0].Cells[param].Style.ForeColor = Color.DarkGray;
                    }
                    else
                    {
                        currentGrid.SelectedRows[0].Cells[param].ReadOnly = false;
                        currentGrid.SelectedRows[0].Cells[param].Style.BackColor = Color.White;
                        currentGrid.SelectedRows[0].Cells[param].Style.ForeColor = Color.Black;
                    }
                }
                // Both cached images are cleared and both panels redrawn, whichever grid raised
                // the event.
                bufferedImage = null;
                ridisegna(pn_grafica);

                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);
            }
            catch (Exception ex) {}

        }
        /// <summary>
        /// DataGridView holds a check box or combo box change until the cell is left. Committing as
        /// soon as the cell turns dirty makes CellValueChanged fire right away.
        /// </summary>
        private void dtGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            currentGrid = (DataGridView)sender; ;
            if (currentGrid.IsCurrentCellDirty)
            {
                if (currentGrid.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell)
                    || currentGrid.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                    currentGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }
        #endregion

        #region panel grafica events

        /// <summary>
        /// Lpiltemp is WpilastroFittizio on pn_grafica and LpilastroFittizio on any other panel.
        /// Any exception, such as currentGrid having no selected row, falls through to the default
        /// cursor and a redraw.
        /// </summary>
        private void pn_grafica_MouseMove(object sender, MouseEventArgs e)
        {
            Panel pn_current = (Panel) sender;
            double Lpiltemp = pn_current.Equals(pn_grafica) ? WpilastroFittizio : LpilastroFittizio;

            XYZ xp = toRealCoord(e.X, e.Y, pn_current);
            try
            {
                RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(currentGrid.SelectedRows[0].Cells["shape"].Value));
                if (e.Button == MouseButtons.Left && mouseDown && tmpLev != null)
                {
                    // Only the grabbed level's hFittizio follows the pointer's real Y; X is
                    // ignored by passing 0.
                    tmpLev.hFittizio = toRealCoord(0, e.Y, pn_current).Y;
                    ridisegna(pn_current);
                    return;
                }
                else if (movingIco & e.Button == MouseButtons.Left & mouseDown)
                {
                    mouseMoveMovingIco(e, currentGrid);
                    return;
                }
                else if(movingSezioneOrizzontale)
                {
                    quotaSezioneOrizzontale = xp.Y;
                    bufferedImage = null;
                    ridisegna(pn_current);
                    return;
                }
                else if (modeMoving == 1 & e.Button == MouseButtons.Left & mouseDown)
                {
                    // moving shape
                    mouseMoveMovingShape(e, currentGrid);
                    return;
                }
                else if (e.Button == MouseButtons.Middle && mouseDown)
                {
                    // pan window
                    dxWidow = e.X - dxWindowBottonDown + dxWindowStart;
                    // The offset is the pointer's travel since the middle button went down, added
                    // to the offset at that moment. For example, pressed at x 100 with start 20
                    // and now at x 130, dxWidow is 50.
                    dyWidow = e.Y - dyWindowBottonDown + dyWindowStart;
                    ridisegna(pn_current);
                    return;
                }
                else
                {
                    // Hover clears every snap and selection result first, so each target is found
                    // afresh on every move. The tests below run in order and the first hit
                    // returns.
                    snapPoint = null;
                    curvesConstrainTemp = null;
                    tmpLev = null;
                    tmpLevUtility = null;
                    nPassoStaffeSelected = -1;
                    XYZ xpMod = toWindowCenterdCoordinate(e.X, e.Y, pn_current);
                    // icoRec is tested in window-centred coordinates, not real ones.
                    if(icoRec.Contains((float)xpMod.X, (float)xpMod.Y))
                    {
                        Cursor.Current = Cursors.Hand;
                        return;
                    }
                    else
                    {
                        // First target is a snap point on the selected row's own curves, within 8
                        // * f in real units; its index pair goes to linkedPointSnap.
                        IList<Curve> curves = (IList<Curve>)currentGrid.SelectedRows[0].Cells["curves"].Value;
                        if (curves != null)
                            snapPoint = getSnapPoint(toRealCoord(e.X, e.Y, pn_current), curves, 8 * f, out linkedPointSnap);
                        if (snapPoint != null)
                        {
                            Cursor.Current = Cursors.Cross;
                            ridisegna(pn_current);
                            return;
                        }
                        else // cerco snap con staffe
                        {
                            // Next come the rectangles in lstStaffeSpacingRecs. The pointer is
                            // converted against pn_grafica whichever panel raised the event, and
                            // the hit's list index goes to nPassoStaffeSelected.
                            foreach(RectangleF recf in lstStaffeSpacingRecs)
                            {
                                XYZ xpMod1 = toWindowCenterdCoordinate(e.X, e.Y, pn_grafica);
                                if (recf.Contains((float)xpMod1.X, (float)xpMod1.Y))
                                {

                                    Cursor.Current = Cursors.Hand;
                                    nPassoStaffeSelected = lstStaffeSpacingRecs.IndexOf(recf);
                                    return;
                                }
                            }

                            // Next is the quotaSezioneOrizzontale line: within 8 * f vertically
                            // and strictly between -larghezzaSezioneOrizzontale and
                            // larghezzaSezioneOrizzontale horizontally.
                            if(Math.Abs(xp.Y - quotaSezioneOrizzontale) < 8 * f & xp.X > -larghezzaSezioneOrizzontale & xp.X < larghezzaSezioneOrizzontale)
                            {
                                Cursor.Current = Cursors.SizeNS;
                                return;
                            }

                            // cerco snap
                            IList<Curve> curveConstrains = getCurveConstrains(rebarShape, curves);
                            int end;
                            // Next is a line from getCurveConstrains within 15 * f; end reports
                            // which of its endpoints is nearer the pointer.
                            Line snapLine = getSnapLine(toRealCoord(e.X, e.Y, pn_current), curveConstrains, 15 * f, out end);
                            if (snapLine != null)
                            {
                                //trovato costrains da spostare;
                                XYZ snap = snapLine.GetEndPoint(end == 1 ? 1 : 0) - snapLine.GetEndPoint(end == 1 ? 0 : 1);
                                // snap points from the far endpoint toward the near one. The probe
                                // starts 0.0001 past the far end and reaches 1000 units beyond the
                                // near end, so it meets lines lying ahead of the dragged end.
                                Line snapLinePlus = Line.CreateBound(snapLine.GetEndPoint(end == 1 ? 0 : 1) + snap.Normalize() * 0.0001, snapLine.GetEndPoint(end == 1 ? 1 : 0) + snap.Normalize() * 1000); // per aiutare intersezione
                                int curveIndex = curveConstrains.IndexOf(snapLine);
                                IntersectionResultArray ira;

                                // se intersezioni coprifero allora ne salvo 1 per sovrascrivere linkPoint
                                double coprif = currentGrid.Equals(dtGrid1) ? coprif1 : coprif2;
                                // Only the first point of each overlapping result is kept. coprif
                                // is coprif1 for dtGrid1 and coprif2 otherwise, while the width
                                // Lpiltemp follows the panel.
                                List<XYZ> lstIntersectionCopriferro = new List<XYZ>();
                                foreach (Line line in getCurveCopriferroAndLevels(false, Lpiltemp, HpilastroFittizio, HlevelMin, new double[] { coprifTopBottom, coprifTopBottom, coprif }, HFondaFittizia))
                                    if (SetComparisonResult.Overlap == snapLinePlus.Intersect(line, out ira))
                                        lstIntersectionCopriferro.Add(ira.get_Item(0).XYZPoint);
                                if(lstIntersectionCopriferro.Count > 0)
                                {
                                    // nItersectionP selects one candidate and wraps back to 0 when
                                    // out of range: 3 with two points becomes 0.
                                    if (nItersectionP > lstIntersectionCopriferro.Count - 1) nItersectionP = 0;
                                    int[] linkParam = (int[])currentGrid.SelectedRows[0].Cells["linkPoint"].Value;
                                    // The stretched result is stored only in curvesConstrainTemp;
                                    // the row's "curves" cell is not written here.
                                    curvesConstrainTemp = strecciaCurveConstrain(curveIndex, curveConstrains, lstIntersectionCopriferro[nItersectionP], end, linkParam);
                                    ridisegna(pn_current);
                                }
                                return;
                            }
                            else
                            {
                                // cerco le quote
                                tmpLev = getSnapLevel(lstLevelsSelected, e.Y, 10, pn_current);
                                // Last come levels within 10 pixels. A hit in lstLevelsSelected
                                // stays in tmpLev for the left-drag branch. Hits in
                                // lstLevelsUtility and then lstLevelsStaffe go to tmpLevUtility.
                                if (tmpLev != null)
                                {
                                    Cursor.Current = Cursors.SizeNS;
                                    return;
                                }
                                else
                                {
                                    tmpLevUtility = getSnapLevel(lstLevelsUtility, e.Y, 10, pn_current);
                                    if (tmpLevUtility != null)
                                    {
                                        Cursor.Current = Cursors.Hand;
                                        return;
                                    }
                                    else
                                    {
                                        tmpLevUtility = getSnapLevel(lstLevelsStaffe, e.Y, 10, pn_current);
                                        if (tmpLevUtility != null)
                                        {
                                            Cursor.Current = Cursors.Hand;
                                            return;
                                        }
                                        else
                                            Cursor.Current = Cursors.Default;
                                    }
                                }
                            }
                        
                        }
                    }
                }
            }
            catch (Exception ex) {}

            Cursor.Current = Cursors.Default;
            ridisegna(pn_current);
        }

        /// <summary>
        /// Starts from the list returned by getCurveCopriferro, which must accept Add. It appends
        /// horizontal lines inset by coprif[2] on each side, from -W/2 + coprifLat to W/2 -
        /// coprifLat. With W 0.6 and coprifLat 0.04 they run from x -0.26 to 0.26. real is passed
        /// to getElevation for the level lines.
        /// </summary>
        private IList<Curve> getCurveCopriferroAndLevels(bool real, double W, double H, double H0, double[] coprif, double Hfonda)
        {
            double coprifLat = coprif[2];
            IList<Curve> curves = getCurveCopriferro(W, H, H0, coprif);
            #region curveLevels
            // Each non-fittizio selected level and each utility level adds one full-width line at
            // its elevation.
            foreach (CS_UtilityLevel lev in lstLevelsSelected.FindAll(l => !l.fittizio))
            {
                Line lineLevelLeft = Line.CreateBound(new XYZ(-W / 2 + coprifLat, lev.getElevation(real), 0), new XYZ(W / 2 - coprifLat, lev.getElevation(real), 0));
                curves.Add(lineLevelLeft);
            }

            foreach (CS_UtilityLevel lev in lstLevelsUtility)
            {
                Line lineLevelLeft = Line.CreateBound(new XYZ(-W / 2 + coprifLat, lev.getElevation(real), 0), new XYZ(W / 2 - coprifLat, lev.getElevation(real), 0));
                curves.Add(lineLevelLeft);
            }


            // Lines at H0 + H, H0 and H0 - Hfonda are each split at x = 0 into two halves.
            Line lineLevelTop = Line.CreateBound(new XYZ(-W / 2 + coprifLat, H0 + H, 0), new XYZ(0, H0 + H, 0));
            curves.Add(lineLevelTop);
            Line lineLevelTop2 = Line.CreateBound(new XYZ(0, H0 + H, 0), new XYZ(W / 2 - coprifLat, H0 + H, 0));
            curves.Add(lineLevelTop2);

            Line lineLevelBottom = Line.CreateBound(new XYZ(-W / 2 + coprifLat, H0, 0), new XYZ(0, H0, 0));
            curves.Add(lineLevelBottom);
            Line lineLevelBottom2 = Line.CreateBound(new XYZ(0, H0, 0), new XYZ(W / 2 - coprifLat, H0, 0));
            curves.Add(lineLevelBottom2);


            Line lineLevelFondoLeft = Line.CreateBound(new XYZ(-W / 2 + coprifLat, H0 - Hfonda, 0), new XYZ(0, H0 - Hfonda, 0));
            curves.Add(lineLevelFondoLeft);
            Line lineLevelFondoRight = Line.CreateBound(new XYZ(0, H0 - Hfonda, 0), new XYZ(W / 2 - coprifLat, H0 - Hfonda, 0));
            curves.Add(lineLevelFondoRight);

            // problema per la fondazione
            if (Hfonda == 0) Hfonda = 0.5;
            // The H0 - Hfonda lines above used the original Hfonda, so with Hfonda 0 they lie on
            // H0. These two vertical side lines use 0.5 instead, giving them non-zero length from
            // H0 - 0.5 up to H0.
            Line lineLevelFondoLeftHeight = Line.CreateBound(new XYZ(-W / 2 + coprifLat, H0 - Hfonda, 0), new XYZ(-W / 2 + coprifLat, H0, 0));
            curves.Add(lineLevelFondoLeftHeight);
            Line lineLevelFondoRightHeight = Line.CreateBound(new XYZ(W / 2 - coprifLat, H0 - Hfonda, 0), new XYZ(W / 2 - coprifLat, H0, 0));
            curves.Add(lineLevelFondoRightHeight);
            #endregion

            return curves;
        }

        /// <summary>
        /// Returns the first level whose screen Y, from toWindowCoordinate at x 0, is strictly
        /// within snap pixels of y. levelBottomPilastro and levelTopPilastro are tested before
        /// lstLevel, so they win over an overlapping list entry. Returns null when nothing is
        /// close.
        /// </summary>
        private CS_UtilityLevel getSnapLevel(List<CS_UtilityLevel> lstLevel, int y, double snap, Panel pn)
        {
            double el = levelBottomPilastro.getElevation(false);
            XYZ p = toWindowCoordinate(0, el, pn);
            if (Math.Abs(p.Y - y) < snap)
                return levelBottomPilastro;

            el = levelTopPilastro.getElevation(false);
            p = toWindowCoordinate(0, el, pn);
            if (Math.Abs(p.Y - y) < snap)
                return levelTopPilastro;

            for (int i = 0; i < lstLevel.Count; i++)
            {
                el = lstLevel[i].getElevation(false);
                p = toWindowCoordinate(0, el, pn);
                if (Math.Abs(p.Y - y) < snap)
                    return lstLevel[i];
            }
            return null;
        }

        /// <summary>
        /// Sets linkPoint to the candidate nearest the pointer among each Line's start (0), end (1)
        /// and midpoint (2). A candidate counts only when it is strictly the closest of its own
        /// three. With the pointer at (0.9, 0.1) on (0,0)-(1,0) the distances are about 0.906,
        /// 0.141 and 0.412, giving kind 1. If no candidate qualifies, {0, 0} is stored.
        /// </summary>
        private void mouseMoveMovingIco(MouseEventArgs e, DataGridView dtGrid)
        {
            IList<Curve> curves = (IList<Curve>)dtGrid.SelectedRows[0].Cells["curves"].Value;
            XYZ snap = toRealCoord(e.X, e.Y, pn_grafica);
            int positionSelected = 0, linkSelected = 0;

            double distance = double.MaxValue;
            int pos = 0;
            foreach (Line line in curves)
            {
                XYZ p1 = line.GetEndPoint(0);
                XYZ p2 = line.GetEndPoint(1);
                XYZ mediaP = (p1 + p2).Multiply(0.5);
                double d1 = p1.DistanceTo(snap);
                double d2 = p2.DistanceTo(snap);
                double dmp = mediaP.DistanceTo(snap);

                if(d1 < d2 & d1 < dmp & d1 < distance)
                {
                    distance = d1;
                    positionSelected = pos;
                    linkSelected = 0;
                }
                else if (d2 < d1 & d2 < dmp & d2 < distance)
                {
                    distance = d2;
                    positionSelected = pos;
                    linkSelected = 1;
                }
                else if (dmp < d1 & dmp < d2 & dmp < distance)
                {
                    distance = dmp;
                    positionSelected = pos;
                    linkSelected = 2;
                }

                pos++;
            }
            dtGrid.SelectedRows[0].Cells["linkPoint"].Value = new int[] { positionSelected, linkSelected };
            bufferedImage = null;
            ridisegna(pn_grafica);
        }

        /// <summary>
        /// Same selection as mouseMoveMovingIco, but the pointer goes through toRealCoordStaffe on
        /// pn_graficaStaffe and bufferedImageStaffe is the image cleared.
        /// </summary>
        private void mouseMoveMovingIcoStaffe(MouseEventArgs e, DataGridView dtGrid)
        {
            IList<Curve> curves = (IList<Curve>)dtGrid.SelectedRows[0].Cells["curves"].Value;
            XYZ snap = toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe);
            int positionSelected = 0, linkSelected = 0;

            double distance = double.MaxValue;
            int pos = 0;
            foreach (Line line in curves)
            {
                XYZ p1 = line.GetEndPoint(0);
                XYZ p2 = line.GetEndPoint(1);
                XYZ mediaP = (p1 + p2).Multiply(0.5);
                double d1 = p1.DistanceTo(snap);
                double d2 = p2.DistanceTo(snap);
                double dmp = mediaP.DistanceTo(snap);

                if (d1 < d2 & d1 < dmp & d1 < distance)
                {
                    distance = d1;
                    positionSelected = pos;
                    linkSelected = 0;
                }
                else if (d2 < d1 & d2 < dmp & d2 < distance)
                {
                    distance = d2;
                    positionSelected = pos;
                    linkSelected = 1;
                }
                else if (dmp < d1 & dmp < d2 & dmp < distance)
                {
                    distance = dmp;
                    positionSelected = pos;
                    linkSelected = 2;
                }

                pos++;
            }
            dtGrid.SelectedRows[0].Cells["linkPoint"].Value = new int[] { positionSelected, linkSelected };
            bufferedImageStaffe = null;
            ridisegna(pn_graficaStaffe);
        }

        /// <summary>
        /// Resolves a link pair: kind 0 is the start, 1 the end and any other value the midpoint.
        /// The segment must be a Line and nSeg a valid index, or the cast or indexer throws.
        /// </summary>
        private XYZ getLinkedPoint(IList<Curve> curves, int nSeg, int endType)
        {
            Line lineHook = (Line)curves[nSeg];
            if (endType == 0)
                return lineHook.GetEndPoint(0);
            else if (endType == 1)
                return lineHook.GetEndPoint(1);
            else
            {
                XYZ p1 = lineHook.GetEndPoint(0);
                XYZ p2 = lineHook.GetEndPoint(1);
                return (p1 + p2).Multiply(0.5);
            }
        }
        
        /// <summary>
        /// Returns the first Line in list order within snap of Xp, not the nearest one; non-Line
        /// curves are skipped. end is 1 when the end point is at least as close as the start, so a
        /// tie gives 1. With no hit, end is 0 and the result is null.
        /// </summary>
        private Line getSnapLine(XYZ Xp, IList<Curve> curves, double snap, out int end)
        {
            foreach(Curve curve in curves)
            {
                if (!(curve is Line))
                    continue;
                Line line = curve as Line;
                double dif = line.Distance(Xp);
                if(dif < snap)
                {
                    double difP1 = (line.GetEndPoint(0) - Xp).GetLength();
                    double difP2 = (line.GetEndPoint(1) - Xp).GetLength();
                    if (difP2 > difP1) end = 0; else end = 1;
                    return line;
                }
            }
            end = 0;
            return null;

        }

        /// <summary>
        /// Stretches segment nseg so its dragged end reaches inters, then re-anchors the polyline
        /// on the stored link point. Some drags would move the link point itself: the start of a
        /// segment after the link segment, the end of one before it, or the link end itself. These
        /// return startCurves untouched. Any exception, such as a degenerate Line, also returns
        /// startCurves.
        /// </summary>
        private IList<Curve> strecciaCurveConstrain(int nseg, IList<Curve> startCurves, XYZ inters, int end, int[] linkedParam)
        {
            XYZ linkedPoint = getLinkedPoint(startCurves, linkedParam[0], linkedParam[1]);
            if (nseg > linkedParam[0] & end == 0)
                return startCurves;
            else if (nseg < linkedParam[0] & end == 1)
                return startCurves;
            else if (nseg == linkedParam[0] & end == linkedParam[1])
                return startCurves;

            try
            {
                Line curveConstrain = (Line)startCurves[nseg];
                XYZ linkedP = curveConstrain.GetEndPoint(end);
                // disp is inters minus the dragged endpoint, negated for a start drag. It is
                // always applied to endpoint 1 of nseg, so the length changes by the same amount
                // as if the start had moved.
                XYZ disp = inters - linkedP;
                disp = end == 1 ? disp : -disp;

                IList<Curve> newStartCurves = new List<Curve>();
                XYZ Xpnew;
                for (int i = 0; i < startCurves.Count; i++)
                {
                    Line line, newLine;
                    line = (Line)startCurves[i];
                    if (i < nseg)
                    {
                        newLine = Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1));
                    }
                    else if (i == nseg)
                    {
                        // When the link is the midpoint of this same segment the move is doubled.
                        // For segment (0,0)-(1,0) dragged to (1.5,0), disp (0.5,0) becomes (1,0).
                        // The segment becomes (0,0)-(2,0) and its midpoint shifts from (0.5,0) to
                        // (1,0).
                        if(nseg == linkedParam[0] && linkedParam[1] == 2)
                            disp = 2 * disp;
                        newLine = Line.CreateBound(line.GetEndPoint(0), line.GetEndPoint(1) + disp);
                    }
                    else
                    {
                        // Later segments shift rigidly by disp so the polyline stays connected;
                        // earlier ones are copied unchanged.
                        newLine = Line.CreateBound(line.GetEndPoint(0) + disp, line.GetEndPoint(1) + disp);
                    }
                    newStartCurves.Add(newLine);
                }
                Xpnew = getLinkedPoint(newStartCurves, linkedParam[0],linkedParam[1]);
                // The offset is the old link point minus the new one: (0.5,0) - (1,0) = (-0.5,0)
                // in the example above.
                return getMovedCurves(newStartCurves, -Xpnew + linkedPoint);
            }
            catch (Exception ex)
            {
                return startCurves;
            }
        }
        /// <summary>
        /// The pointer snaps within 10 * f to the geometry of the grid's side, or the raw pointer
        /// is used if nothing snaps. dxyOrigin becomes that point minus startPoint. Width and
        /// coprif are chosen by grid here, unlike the hover path, which chooses width by panel.
        /// Exceptions are swallowed without a redraw.
        /// </summary>
        private void mouseMoveMovingShape(MouseEventArgs e, DataGridView dtGrid)
        {
            try
            {
                double Lpiltemp = dtGrid.Equals(dtGrid1) ? WpilastroFittizio : LpilastroFittizio;
                double coprif = dtGrid.Equals(dtGrid1) ? coprif1 : coprif2;
                IList<Curve> curveCopriferroAndLevels = getCurveCopriferroAndLevels(false, Lpiltemp, HpilastroFittizio, HlevelMin, new double[] { coprifTopBottom, coprifTopBottom, coprif }, HFondaFittizia);
                int[] type;
                snapPoint = getSnapPoint(toRealCoord(e.X, e.Y, pn_grafica), curveCopriferroAndLevels, 10 * f, out type);

                endPoint = snapPoint != null ? snapPoint : toRealCoord(e.X, e.Y, pn_grafica);

                dxyOrigin = endPoint - startPoint;

                bufferedImage = null;
                ridisegna(pn_grafica);
            }
            catch (Exception ex)
            {

            }

        }

        #endregion
    }
}
