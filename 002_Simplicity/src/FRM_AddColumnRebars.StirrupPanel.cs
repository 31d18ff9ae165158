/*
 * Handles the interactive parts of a column reinforcement form: level selection, the two bar
 * grids, the stirrup grid and its preview panel, and the preset, import and export buttons. The
 * stirrup panel's mouse handlers share form fields. MouseDown chooses a mode (icon drag, shape
 * move from a snap point, or pan). MouseMove either continues that mode or, while hovering,
 * computes a snap point or a stretch preview. MouseUp writes the moved curves and link point into
 * the selected row. Grid edits rebuild a row's curves from its RebarShape, and most handlers end
 * by clearing a cached image and calling ridisegna so the panel is redrawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;

namespace Simplicity
{
    public partial class FRM_AddColumnRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Opens the preset dialog with both bar grids and the stirrup grid; an OK result runs
        /// ok_btn_Click with a null event argument, as if the user had pressed OK on this form, and
        /// a Retry result does nothing.
        /// </summary>
        [Obsolete]
        internal void sendPreset()
        {
            using (FRM_PilastriPreset frm = new FRM_PilastriPreset(this, this.doc, this.dtGrid1, this.dtGrid2, dtGrid_Staffe))
            {
                DialogResult result = frm.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    ok_btn_Click(this, null);
                }
                else if (result == System.Windows.Forms.DialogResult.Retry)
                {

                }
            }
        }

        /// <summary>
        /// Rebuilds the shared static stirrup lists for two levels, taken from the column's bottom
        /// and top levels and moved by offset1 and offset2. The spacing list ends up in the order
        /// spacing1, spacing2, spacing1. For example, spacings 0.1 and 0.3 give [0.1, 0.3, 0.1]
        /// around the two levels.
        /// </summary>
        internal static void addLevelStaffeSet1(double offset1, double offset2, double spacing1, double spacing2)
        {
            CS_UtilityLevel levelMiddleBottom = new CS_UtilityLevel(levelBottomPilastro, true);
            CS_UtilityLevel levelMiddleTop = new CS_UtilityLevel(levelTopPilastro, true);
            levelMiddleBottom.offsetFromLevel = offset1;
            levelMiddleTop.offsetFromLevel = offset2;

            // All three lists are cleared together because they are read by index; the spacing and
            // rectangle lists must stay one entry longer than the level list.
            lstLevelsStaffe.Clear();
            lstStaffeSpacing.Clear();
            lstStaffeSpacingRecs.Clear();

            lstStaffeSpacing.Add(spacing1);
            // An empty RectangleF is added for each spacing entry so the rectangle list keeps the
            // same count as the spacing list.
            lstStaffeSpacingRecs.Add(new RectangleF());
            lstLevelsStaffe.Add(levelMiddleBottom);
            lstStaffeSpacing.Add(spacing2);
            lstStaffeSpacingRecs.Add(new RectangleF());
            lstLevelsStaffe.Add(levelMiddleTop);
            lstStaffeSpacing.Add(spacing1);
            lstStaffeSpacingRecs.Add(new RectangleF());
        }

        /// <summary>
        /// Lets the user choose a .clm file and passes the opened stream to import; nothing happens
        /// if the dialog is cancelled.
        /// </summary>
        private void btImport_Click(object sender, EventArgs e)
        {
            Stream aStream = null;
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "column rebar set file  (*.clm)|*.clm|All files (*.*)|*.*";
                openFileDialog.FilterIndex = 0;
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // OpenFile opens the selected file for reading; the stream goes to import and
                    // is not disposed here.
                    if ((aStream = openFileDialog.OpenFile()) != null)
                    {
                        import(aStream);
                    }
                }
            }
        }

        private void FRM_AddColumnRebars_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A middle-button double click resets the main preview: f goes back to 1, the pan offsets
        /// go to zero, and the cached image is dropped so ridisegna rebuilds it.
        /// </summary>
        private void pn_grafica_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                f = 1;
                dxWidow = 0; dyWidow = 0;
                bufferedImage = null;
                ridisegna(pn_grafica);
            }
        }

        /// <summary>
        /// Rebuilds the real (non-fittizio) selected levels from the checked items. Levels that are
        /// unchecked are also removed from the utility and stirrup level lists. The fictitious
        /// levels used for drawing are then placed around the lowest and highest checked
        /// elevations.
        /// </summary>
        private void ckLisBoxLevel_SelectedValueChanged(object sender, EventArgs e)
        {
            // Only non-fittizio entries are removed, so the fictitious top, bottom and foundation
            // levels stay in the list and can be repositioned below.
            lstLevelsSelected.RemoveAll(l => l.fittizio == false);
            for (int i = 0; i < ckLisBoxLevel.Items.Count; i++)
            {
                if (ckLisBoxLevel.GetItemChecked(i))
                    lstLevelsSelected.Add(new CS_UtilityLevel((Level)ckLisBoxLevel.Items[i], false));
                else
                {
                    lstLevelsUtility.RemoveAll(l => l.linkedLevel == (Level)ckLisBoxLevel.Items[i]);
                    lstLevelsStaffe.RemoveAll(l => l.linkedLevel == (Level)ckLisBoxLevel.Items[i]);
                }
            }
            List<CS_UtilityLevel> templist = lstLevelsSelected.FindAll(l => l.fittizio == false);
            double valmin,valmax;
            // With no level checked, both limits fall back to 0. The fictitious column is then 6
            // ft tall and starts 3 ft below zero.
            if (templist.Count>0)
            {
                templist.Sort((a, b) => a.getElevation(false).CompareTo(b.getElevation(false)) );
                valmin = templist[0].getElevation(false);
                valmax = templist[templist.Count-1].getElevation(false);
            }
            else
            {
                valmin = 0;
                valmax = 0;
            }
            // The height is the checked span plus 6 ft and the base sits 3 ft below the lowest
            // level, leaving 3 ft on each side. Example: levels at 0 and 10 ft give a height of 16
            // ft and a base of -3 ft.
            HpilastroFittizio = valmax - valmin + UnitUtils.ConvertToInternalUnits(6, UnitTypeId.Feet);
            HlevelMin = valmin - UnitUtils.ConvertToInternalUnits(3, UnitTypeId.Feet);

            // Each Find must match a level whose name equals the localized resource string.
            // Otherwise Find returns null and setting hFittizio throws. With the example above,
            // top goes to 13 ft, bottom to -3 ft, and foundation to -3 ft minus HFondaFittizia.
            lstLevelsSelected.Find(l => l.Name.Equals(Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_TopLeve", Cs_PannelloSimplicity.cI))).hFittizio = HlevelMin + HpilastroFittizio;
            lstLevelsSelected.Find(l => l.Name.Equals(Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_BottomLevel", Cs_PannelloSimplicity.cI))).hFittizio = HlevelMin;
            lstLevelsSelected.Find(l => l.Name.Equals(Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_FoundationLevel", Cs_PannelloSimplicity.cI))).hFittizio = HlevelMin - HFondaFittizia;
            bufferedImage = null;
            ridisegna(pn_grafica);
        }

        private void splitContainer4_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        /// <summary>
        /// currentGrid records which bar grid last had focus; dtGrid_CellContentClick sets it too.
        /// </summary>
        private void dtGrid1_Enter(object sender, EventArgs e)
        {
            currentGrid = dtGrid1;
        }

        private void dtGrid2_Enter(object sender, EventArgs e)
        {
            currentGrid = dtGrid2;
        }

        /// <summary>
        /// When a stretch preview exists, converts it into real curves for the selected stirrup
        /// row's shape and stores them in the row's curves cell. Any exception, for instance when
        /// no row is selected, leaves the cell unchanged.
        /// </summary>
        private void pn_grafica___MouseClick(object sender, MouseEventArgs e)
        {
            if (curvesConstrainStaffeTemp != null)
            {
                try
                {

                    RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.SelectedRows[0].Cells["shape"].Value));
                    dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value = getCurvesFromConstrain(curvesConstrainStaffeTemp, rebarShape);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// Middle-button double click resets zoom and pan on the stirrup panel and forces its
        /// cached image to be rebuilt.
        /// </summary>
        private void pn_graficaStaffe_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                scaleWindow3 = 1;
                dxWidowStaffe = 0;
                dyWidowStaffe = 0;
                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);
            }
        }

        /// <summary>
        /// The point is converted to panel-centred coordinates for the icon hit test. The checks
        /// run in order: a left click on the icon starts an icon drag; a left click while idle with
        /// a snap point starts a shape move; a middle click stores the pan anchor.
        /// </summary>
        private void pn_graficaStaffe_MouseDown(object sender, MouseEventArgs e)
        {
            XYZ pointE = toWindowCenterdCoordinateStaffe(e.X, e.Y, (System.Windows.Forms.Panel)sender);
            if (e.Button == System.Windows.Forms.MouseButtons.Left && icoRec.Contains((float)pointE.X, (float)pointE.Y))
            { movingIco = true; mouseDown = true; }
            else if (e.Button == System.Windows.Forms.MouseButtons.Left && modeMoving == 0 && snapPoint != null)
            {
                startPoint = snapPoint;
                modeMoving = 1;
                Cursor.Current = Cursors.Cross;
                mouseDown = true;
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Middle)
            {
                dxWindowBottonDownStaffe = e.X;
                dyWindowBottonDownStaffe = e.Y;
                // The pan offsets at button-down are kept so MouseMove can add the mouse
                // displacement to them instead of accumulating.
                dxWindowStartStaffe = dxWidowStaffe;
                dyWindowStartStaffe = dyWidowStaffe;
                mouseDown = true;
            }
        }

        /// <summary>
        /// Focusing the panel lets PreviewKeyDown receive Tab and Escape. Every interaction field
        /// is reset so that no drag, snap or preview carries over from earlier.
        /// </summary>
        private void pn_graficaStaffe_MouseEnter(object sender, EventArgs e)
        {
            ((System.Windows.Forms.Panel)sender).Focus();
            modeMoving = 0;
            curvesConstrainStaffeTemp = null;
            movingIco = false;
            Cursor.Current = Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            ridisegna((System.Windows.Forms.Panel)sender);
        }

        /// <summary>
        /// Leaving the panel cancels any move or preview in the same way as entering it, so a drag
        /// released outside the panel does not stay active.
        /// </summary>
        private void pn_graficaStaffe_MouseLeave(object sender, EventArgs e)
        {
            modeMoving = 0;
            curvesConstrainStaffeTemp = null;
            movingIco = false;
            Cursor.Current = Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            ridisegna((System.Windows.Forms.Panel)sender);
        }

        /// <summary>
        /// The branches run in priority order and each returns early: an icon drag, a shape move, a
        /// middle-button pan, then hover handling. Hovering tries a snap to a curve point within
        /// 8*f, then a snap to a constraint line within 15*f, which produces a stretch preview.
        /// </summary>
        private void pn_graficaStaffe_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.SelectedRows[0].Cells["shape"].Value));
                if (movingIco & e.Button == System.Windows.Forms.MouseButtons.Left & mouseDown)
                { mouseMoveMovingIcoStaffe(e, dtGrid_Staffe); return; }
                if (modeMoving == 1 & e.Button == System.Windows.Forms.MouseButtons.Left & mouseDown)
                { mouseMoveMovingShapeStaffe(e, dtGrid_Staffe); return; }
                if ((e.Button == MouseButtons.Middle) & mouseDown)
                {
                    // Pan offset is the current mouse position minus the button-down position plus
                    // the starting offset. Example: anchor 100, start offset 20, mouse at 130
                    // gives 50.
                    dxWidowStaffe = e.X - dxWindowBottonDownStaffe + dxWindowStartStaffe;
                    dyWidowStaffe = e.Y - dyWindowBottonDownStaffe + dyWindowStartStaffe;
                    ridisegna(pn_graficaStaffe);
                    return;
                }
                // The snap point and preview are cleared on every hover pass so that a stale one
                // is not drawn once the mouse moves away.
                snapPoint = null;
                curvesConstrainStaffeTemp = null;
                XYZ pointE = toWindowCenterdCoordinateStaffe(e.X, e.Y, pn_graficaStaffe);
                if (icoRec.Contains((float)pointE.X, (float)pointE.Y))
                {
                    Cursor.Current = Cursors.Hand;
                    return;
                }
                IList<Curve> lstCurve = (IList<Curve>)dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value;
                if (lstCurve != null)
                    snapPoint = getSnapPoint(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), lstCurve, 8 * f, out linkedPointSnap);
                if (snapPoint != null)
                {
                    Cursor.Current = Cursors.Cross;
                    ridisegna(pn_graficaStaffe);
                    return;
                }
                int index;
                IList<Curve> lstCRebar = getCurveConstrains(rebarShape, lstCurve);
                Autodesk.Revit.DB.Line sline = getSnapLine(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), lstCRebar, 15 * f, out index);
                if (sline != null)
                {
                    // index selects the picked end of the constraint line. The ray starts 0.0001
                    // past the other end, so that end is not counted as a hit, and runs 1000 units
                    // beyond the picked end. It can therefore reach the cover lines in the
                    // direction the end would stretch.
                    XYZ dir = sline.GetEndPoint((index == 1) ? 1 : 0) - sline.GetEndPoint((index == 1) ? 0 : 1);
                    Autodesk.Revit.DB.Line InLine = Autodesk.Revit.DB.Line.CreateBound(sline.GetEndPoint((index == 1) ? 0 : 1) + dir.Normalize() * 0.0001, sline.GetEndPoint((index == 1) ? 1 : 0) + dir.Normalize() * 1000);
                    int indexC = lstCRebar.IndexOf(sline);

                    IntersectionResultArray iResultAr;
                    List<XYZ> lstPointIntersection = new List<XYZ>();
                    // Cover lines come from the fictitious section size, the stirrup cover and the
                    // two counts. Only intersections reported as Overlap contribute a point, and
                    // only their first result point is used.
                    foreach (Autodesk.Revit.DB.Line covLine in getCurveCopriferroStaffe(WpilastroFittizio, LpilastroFittizio, copriferroStaffe, (int)nmrUDX.Value, (int)nmrUDY.Value))
                        if (SetComparisonResult.Overlap == InLine.Intersect(covLine, out iResultAr))
                            lstPointIntersection.Add(iResultAr[0].XYZPoint);

                    if (lstPointIntersection.Count > 0)
                    {
                        // nItersectionP chooses among several candidate intersections. Tab
                        // increments it, and it wraps to 0 once it passes the last one. Example:
                        // with 2 hits, a value of 2 resets to 0.
                        if (nItersectionP > lstPointIntersection.Count - 1) nItersectionP = 0;
                        int[] linkPoint = ((int[])dtGrid_Staffe.SelectedRows[0].Cells["linkPoint"].Value);
                        curvesConstrainStaffeTemp = strecciaCurveConstrain(indexC, lstCRebar, lstPointIntersection[nItersectionP], index, linkPoint);
                        ridisegna(pn_graficaStaffe);
                    }
                    return;
                }
            }
            catch (Exception ex)
            { }
            // Reached when nothing was snapped, or when an exception was swallowed above, for
            // instance with no selected row; the cursor returns to normal and the panel is
            // redrawn.
            Cursor.Current = Cursors.Default;
            ridisegna(pn_graficaStaffe);
        }

        /// <summary>
        /// Releasing the button ends every drag. A shape move is committed only when a snap point
        /// is still present: the selected row's curves are translated by dxyOrigin and its link
        /// point becomes the snapped one.
        /// </summary>
        private void pn_graficaStaffe_MouseUp(object sender, MouseEventArgs e)
        {
            System.Windows.Forms.Panel panel = (System.Windows.Forms.Panel)sender;
            mouseDown = false;
            movingIco = false;
            try
            {
                if (modeMoving == 1)
                {
                    modeMoving = 0;
                    Cursor.Current = Cursors.Default;
                    if (snapPoint != null)
                    {
                        IList<Curve> lstCurve = getMovedCurves((IList<Curve>)dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value, dxyOrigin);
                        RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[0].Cells["shape"].Value));
                        dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value = lstCurve;
                        dtGrid_Staffe.SelectedRows[0].Cells["linkPoint"].Value = linkedPointSnap;
                        bufferedImageStaffe = null;
                    }
                    // dxyOrigin is reset whether or not the move was committed, so the next drag
                    // starts from zero displacement.
                    dxyOrigin = new XYZ();
                    ridisegna(panel);
                    return;
                }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Tab is marked as an input key so it does not move focus away. It advances nItersectionP
        /// and replays a MouseMove at the current cursor position, which rebuilds the preview using
        /// the next intersection. Escape leaves move mode.
        /// </summary>
        private void pn_graficaStaffe_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Tab)
            {
                e.IsInputKey = true;
                System.Windows.Forms.Panel panel = (System.Windows.Forms.Panel)sender;
                double Wpilastro = (panel.Equals(pn_grafica)) ? WpilastroFittizio : LpilastroFittizio;
                nItersectionP++;
                System.Drawing.Point p = panel.PointToClient(Cursor.Position);
                // The synthetic event reports the left button, but the drag branches in MouseMove
                // also need mouseDown. When no button is held, the replay therefore falls through
                // to hover handling.
                pn_graficaStaffe_MouseMove(sender, new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0));
                panel.Focus();
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                modeMoving = 0;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Resizing invalidates the cached stirrup image because the drawing depends on the panel
        /// size.
        /// </summary>
        private void pn_graficaStaffe_SizeChanged(object sender, EventArgs e)
        {
            bufferedImageStaffe = null;
            ridisegna(pn_graficaStaffe);
        }

        /// <summary>
        /// Brings the stirrup row count to the control's value. Extra rows are removed one at a
        /// time at index val, and missing rows are added with defaults. Example: 5 rows and value 3
        /// remove the row at index 3 twice; 2 rows and value 4 add two rows.
        /// </summary>
        private void numericUpDownStaffe_ValueChanged(object sender, EventArgs e)
        {
            int val = (int)((NumericUpDown)sender).Value;
            for (int i = 0, n = dtGrid_Staffe.RowCount, nMax = Math.Max(val, n); i < nMax; i++)
            {
                if (i < n)
                {
                    if (i >= val)
                        dtGrid_Staffe.Rows.RemoveAt(val);
                }
                else
                {
                    addDefaultRow(dtGrid_Staffe);
                }
            }
        }

        /// <summary>
        /// A change to the shape cell rebuilds the row's curves from the shape's browser curves,
        /// rotated and then mirrored about the link point, and loads the stretch parameter list for
        /// that shape. A change to rotation or mirror rebuilds the curves the same way, then
        /// translates them so the link point stays where the old curves had it.
        /// </summary>
        private void dtGrid_Staffe_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int i = e.RowIndex;
            int j = e.ColumnIndex;
            try
            {
                RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[i].Cells["shape"].Value));
                if (j == dtGrid_Staffe.Columns["shape"].Index) //shape
                {
                    IList<Curve> lstLine = rebarShape.GetCurvesForBrowser();
                    double rotationValue = (double)dtGrid_Staffe.Rows[i].Cells["rotation"].Value;
                    int[] linkPoint = ((int[])dtGrid_Staffe.Rows[i].Cells["linkPoint"].Value);
                    lstLine = getRotatedCurves(lstLine, rotationValue, linkPoint[0], linkPoint[1]);
                    DataGridViewCheckBoxCell cellMirrorA = (DataGridViewCheckBoxCell)dtGrid_Staffe.Rows[i].Cells["mirror"];
                    lstLine = getMirroredCurves(lstLine, cellMirrorA.Value != null && (bool)cellMirrorA.Value, linkPoint[0], linkPoint[1]);
                    dtGrid_Staffe.Rows[i].Cells["curves"].Value = lstLine;

                    DataGridViewComboBoxCell dataGridViewComboBoxCell = (DataGridViewComboBoxCell)dtGrid_Staffe.Rows[i].Cells["stretchP"];
                    dataGridViewComboBoxCell.DataSource = getAllRebarShapeParameter(doc, new List<RebarShape>() { rebarShape });

                }
                else if (j == dtGrid_Staffe.Columns["rotation"].Index || j == dtGrid_Staffe.Columns["mirror"].Index) //rotazione
                {
                    double rotationValue = (double)dtGrid_Staffe.Rows[i].Cells["rotation"].Value;
                    DataGridViewCheckBoxCell cellMirrorA = (DataGridViewCheckBoxCell)dtGrid_Staffe.Rows[i].Cells["mirror"];
                    // The stored curves are read before being replaced, so the previous link point
                    // position can be measured.
                    IList<Curve> oldLine = (List<Curve>)dtGrid_Staffe.Rows[i].Cells["curves"].Value;
                    IList<Curve> lstLine = rebarShape.GetCurvesForBrowser();
                    int[] linkPoint = ((int[])dtGrid_Staffe.Rows[i].Cells["linkPoint"].Value);
                    lstLine = getRotatedCurves(lstLine, rotationValue, linkPoint[0], linkPoint[1]);
                    lstLine = getMirroredCurves(lstLine, cellMirrorA.Value != null && (bool)cellMirrorA.Value, linkPoint[0], linkPoint[1]);
                    if (oldLine != null)
                        lstLine = getMovedCurves(lstLine, getLinkedPoint(oldLine, linkPoint[0], linkPoint[1]) - getLinkedPoint(lstLine, linkPoint[0], linkPoint[1]));
                    dtGrid_Staffe.Rows[i].Cells["curves"].Value = lstLine;
                }
            }
            catch (Exception ex)
            {
            }
            // The panel redraw runs even when the rebuild threw, for example for a header row or
            // an empty cell.
            dtGrid_Staffe.Update();
            dtGrid_Staffe.Refresh();
            bufferedImageStaffe = null;
            ridisegna(pn_graficaStaffe);
        }

        private void dtGrid_Staffe_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            try
            {
                DataGridView dataGrid = (DataGridView)sender;
                dataGrid.Refresh();
            }
            catch (Exception ex) { }

        }

        /// <summary>
        /// Check box and combo box edits are committed at once, so CellValueChanged fires
        /// immediately instead of waiting until the cell loses focus.
        /// </summary>
        private void dtGrid_Staffe_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dtGrid_Staffe.IsCurrentCellDirty)
            {
                if (dtGrid_Staffe.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell) || dtGrid_Staffe.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                    dtGrid_Staffe.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dtGrid_Staffe_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// For the selected row, each parameter column that the row's shape does not define becomes
        /// read-only and grey, and the others become editable. With no selection, currentIndex is
        /// -1, the row lookup throws, and nothing changes.
        /// </summary>
        private void dtGrid_Staffe_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                int currentIndex = dtGrid_Staffe.SelectedRows.Count > 0 ? dtGrid_Staffe.SelectedRows[0].Index : -1;
                RebarShape rebarShape = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[currentIndex].Cells["shape"].Value));

                List<string> Sp = getAllRebarShapeParameter(doc, new List<RebarShape>() { rebarShape });
                foreach (string p in parameters)
                    if (!Sp.Contains(p))
                    {
                        dtGrid_Staffe.SelectedRows[0].Cells[p].ReadOnly = true;
                        dtGrid_Staffe.SelectedRows[0].Cells[p].Style.BackColor = System.Drawing.Color.LightGray;
                        dtGrid_Staffe.SelectedRows[0].Cells[p].Style.ForeColor = System.Drawing.Color.DarkGray;

                    }
                    else
                    {
                        dtGrid_Staffe.SelectedRows[0].Cells[p].ReadOnly = false;
                        dtGrid_Staffe.SelectedRows[0].Cells[p].Style.BackColor = System.Drawing.Color.White;
                        dtGrid_Staffe.SelectedRows[0].Cells[p].Style.ForeColor = System.Drawing.Color.Black;
                    }
                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);
            }
            catch (Exception ex) { }

        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            bufferedImageStaffe = null;
            ridisegna(pn_graficaStaffe);
        }

        /// <summary>
        /// Redraws the preview that belongs to the clicked grid. A click in a bar grid also makes
        /// that grid the current one.
        /// </summary>
        private void dtGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (DataGridView)sender;
            if (dataGridView.Equals(dtGrid1) || dataGridView.Equals(dtGrid2))
            {
                currentGrid = dataGridView;
                bufferedImage = null;
                ridisegna(pn_grafica);
            }
            else if (dataGridView.Equals(dtGrid_Staffe))
            {
                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);
            }
        }

        private void btDir1Add_Click(object sender, EventArgs e)
        {
            addDefaultRow(dtGrid1);
        }

        private void btDir1Remove_Click(object sender, EventArgs e)
        {
            // Removes every selected row from the first bar grid.
            DataGridViewSelectedRowCollection rows = dtGrid1.SelectedRows;
            foreach (DataGridViewRow r in rows)
                dtGrid1.Rows.Remove(r);
        }

        private void btDir2Remove_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = dtGrid2.SelectedRows;
            foreach (DataGridViewRow r in rows)
                dtGrid2.Rows.Remove(r);
        }

        private void btDir2Add_Click(object sender, EventArgs e)
        {
            addDefaultRow(dtGrid2);
        }

        private void btmStaffeAdd_Click(object sender, EventArgs e)
        {
            addDefaultRow(dtGrid_Staffe);
        }

        private void btmStaffeRemove_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedRowCollection rows = dtGrid_Staffe.SelectedRows;
            foreach (DataGridViewRow r in rows)
                dtGrid_Staffe.Rows.Remove(r);
        }

        /// <summary>
        /// Lets the user choose a .clm path, starting in the preset directory, and passes it to
        /// export; cancelling returns without writing anything.
        /// </summary>
        private void btmTemplate_Click(object sender, EventArgs e)
        {
            string defaultpath = CS_FileUtility.GetPresetDirectory();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "foundations rebar set file  (*.clm)|*.clm|All files (*.*)|*.*";
            saveFileDialog.Title = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_EXportDialogTitle", Cs_PannelloSimplicity.cI);
            saveFileDialog.InitialDirectory = defaultpath;
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
                return;
            string path = saveFileDialog.FileName;
            export(path);
        }

        /// <summary>
        /// Disposes the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
