/*
 * Renders the column rebar form's two preview panels. getImage draws an elevation of the column
 * for the current bar grid, and getImageStaffe draws a horizontal cross section with the stirrup
 * outline and the cut bars of both bar grids. Both reset the shared scale f and the icon rectangle
 * icoRec, and the elevation also rebuilds the spacing-label hit rectangles. ridisegna refreshes
 * the cover text boxes and recomputes coprif1 and coprif2, then routes to ridisegnaSezione or
 * ridisegnaStaffe. Those paint the cached bitmap if there is one, else a fresh one they dispose,
 * and overlay snap and preview marks at the f left by the last build.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace Simplicity
{
    public partial class FRM_AddColumnRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds a bitmap the size of the panel for the current bar grid. It shows the column
        /// band, cover lines, foundation outline, level markers, stirrup zones with their spacing
        /// labels, the horizontal section line, and the selected row's constraint curves with the
        /// lock icon. Returns null when no row is selected or when any step throws, so callers may
        /// receive null.
        /// </summary>
        private Image getImage(System.Windows.Forms.Panel pn_grafica)
        {
            try
            {
                // The first bar grid pairs with cover coprif1 and the width WpilastroFittizio. Any
                // other grid uses coprif2 and the length LpilastroFittizio, so the elevation shows
                // the column side that goes with the grid being edited.
                double coprifCurr = (currentGrid.Equals(dtGrid1) ? coprif1 : coprif2);
                double Ll = (currentGrid.Equals(dtGrid1) ? WpilastroFittizio : LpilastroFittizio);

                Bitmap bmp = new System.Drawing.Bitmap(pn_grafica.Width, pn_grafica.Height);
                Graphics buffer2d = Graphics.FromImage(bmp);
                buffer2d.Clear(Color.White);
                setGraphicToCenter(buffer2d);
                float H = buffer2d.VisibleClipBounds.Height;
                float W = buffer2d.VisibleClipBounds.Width;
                float w = W - 10;
                float h = H - 10;
                // Every model length below is divided by f, so f is model units per pixel. It is
                // stored in the field so the overlays drawn by ridisegnaSezione use the same scale
                // as this image.
                f = getFattoreDiScala(buffer2d, pn_grafica);
                // If the current grid has no selected row, nothing is drawn and null is returned.
                int rowIndex = currentGrid.SelectedRows.Count > 0 ? currentGrid.SelectedRows[0].Index : -1;
                if (rowIndex == -1)
                    return null;
                // The shape cell holds a shape name, and the RebarShape is found by comparing
                // names; the result is null if none matches.
                RebarShape shape = lstShape.Find(rh => rh.Name.Equals(currentGrid.Rows[rowIndex].Cells["shape"].Value));
                // The hidden curves cell holds the bar polyline as a list of curves in the
                // drawing's model coordinates, with x across and y up the column.
                IList<Curve> curves = (IList<Curve>)currentGrid.Rows[rowIndex].Cells["curves"].Value;

                // Dashed pens: green for cover lines and unlinked levels, blue for levels linked
                // to another level.
                Pen pen1 = new Pen(System.Drawing.Color.Green);
                pen1.Width = 1;
                pen1.DashCap = System.Drawing.Drawing2D.DashCap.Round;
                pen1.DashPattern = new float[] { 2, 2 };

                Pen pen2 = new Pen(System.Drawing.Color.Blue);
                pen2.Width = 1;
                pen2.DashCap = System.Drawing.Drawing2D.DashCap.Round;
                pen2.DashPattern = new float[] { 2, 2 };

                Font myFont = new Font("Arial", 10);
                SolidBrush myBrush = new SolidBrush(System.Drawing.Color.Blue);

                Pen pnDiv = new Pen(Color.Beige, 1);

                SolidBrush bk = new System.Drawing.SolidBrush(System.Drawing.Color.LightGray);
                // Column band centred on x = 0, Ll wide, rising from HlevelMin by
                // HpilastroFittizio. Example: Ll = 0.3 and f = 0.01 give a band 30 px wide, from
                // -15 to +15.
                System.Drawing.RectangleF rec = new System.Drawing.RectangleF((float)(-Ll / 2 / f), (float)(HlevelMin / f), (float)(Ll / f), (float)(HpilastroFittizio / f));
                buffer2d.FillRectangle(bk, rec);
                // Cover outline inside the band: the array gives coprifTopBottom for both ends and
                // the side cover chosen above. The loop casts every curve to Line, so a non-line
                // curve makes the whole image fail.
                IList<Curve> copriferro = getCurveCopriferro(Ll, HpilastroFittizio, HlevelMin, new double[] { coprifTopBottom, coprifTopBottom, coprifCurr });
                foreach (Autodesk.Revit.DB.Line l in copriferro)
                    buffer2d.DrawLine(pen1, (float)(l.GetEndPoint(0).X / f), (float)(l.GetEndPoint(0).Y / f), (float)(l.GetEndPoint(1).X / f), (float)(l.GetEndPoint(1).Y / f));

                // Foundation outline, rounded to whole pixels. It is 4·Ll wide, centred on x = 0,
                // and runs from HlevelMin - HFondaFittizia - coprifStart up to HlevelMin, so its
                // top edge lines up with the bottom of the column band.
                buffer2d.DrawRectangle(new Pen(Color.DarkGray, 3), System.Drawing.Rectangle.Round(new System.Drawing.RectangleF((float)(-4 * Ll / 2 / f), (float)((HlevelMin - HFondaFittizia - coprifStart) / f), (float)(8 * Ll / 2 / f), (float)((HFondaFittizia + coprifStart) / f))));
                // Only the end points of these lines are drawn, as violet dots with radius r = 2
                // px.
                IList<Curve> staffe = getCurveCopriferroAndLevels(false, Ll, HpilastroFittizio, HlevelMin, new double[] { coprifTopBottom, coprifTopBottom, coprifCurr }, HFondaFittizia);
                float r = 2;
                foreach (Autodesk.Revit.DB.Line l in staffe)
                {
                    XYZ xyz = l.GetEndPoint(0);
                    buffer2d.FillEllipse(new SolidBrush(System.Drawing.Color.Violet), (float)(xyz.X / f - r), (float)(xyz.Y / f - r), (float)(r * 2), (float)(r * 2));
                    xyz = l.GetEndPoint(1);
                    buffer2d.FillEllipse(new SolidBrush(System.Drawing.Color.Violet), (float)(xyz.X / f - r), (float)(xyz.Y / f - r), (float)(r * 2), (float)(r * 2));
                }

                // Each selected level is a line from the left edge to W/4 right of centre at the
                // level height, with its name at the left end. It is green when the level has no
                // linkedLevel and blue when it has one.
                if (lstLevelsSelected != null)
                    foreach (var lv in lstLevelsSelected)
                    {
                        double quotaLivello = lv.getElevation(false);
                        buffer2d.DrawLine((lv.linkedLevel == null ? pen1 : pen2), (float)(-W / 2), (float)(quotaLivello / f), (float)(W / 4), (float)(quotaLivello / f));
                        // The pair of ScaleTransform(1, -1) calls inverts y for the text only and
                        // restores it afterwards. The y passed is negated so the text still lands
                        // at the level height.
                        buffer2d.ScaleTransform(1, -1);
                        buffer2d.DrawString(lv.Name, myFont, myBrush, (float)(-W / 2), -(float)(quotaLivello / f));
                        buffer2d.ScaleTransform(1, -1);
                    }

                myFont = new Font("Arial", 8);
                Pen pen3 = new Pen(Color.Orange);
                pen3.Width = 1;
                pen3.DashCap = System.Drawing.Drawing2D.DashCap.Round;
                pen3.DashPattern = new float[] { 2, 2 };
                ForgeTypeId lengthUnit = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
                // Each utility level gets an orange tick from -W/3 to 0 at its height and a
                // vertical connector at x = -W/3 from the element it is linked to. A linked
                // element whose type is exactly Level supplies Elevation; anything else is cast to
                // CS_UtilityLevel, so every linkedLevel must be one of these two and not null.
                foreach (var lv in lstLevelsUtility)
                {
                    double quotaLivello = lv.getElevation(false);
                    var lvTmp = lv.linkedLevel;
                    buffer2d.DrawLine(pen3, (int)(-W / 3), (int)(quotaLivello / f), 0, (int)(quotaLivello / f));
                    buffer2d.DrawLine(pen3, (int)(-W / 3), (int)((lvTmp.GetType() == typeof(Level) ? ((Level)lvTmp).Elevation : ((CS_UtilityLevel)lvTmp).getElevation(false)) / f), (int)(-W / 3), (int)(quotaLivello / f));
                    // The offset is stored in internal units and shown in the project's length
                    // unit with three decimals.
                    var offs = UnitUtils.ConvertFromInternalUnits(lv.offsetFromLevel, lengthUnit);
                    buffer2d.ScaleTransform(1, -1);
                    // The unit abbreviation is looked up by the ForgeTypeId hash code. A unit
                    // missing from the table throws, and the catch then discards the whole image.
                    buffer2d.DrawString(lv.Name + "offset: " + offs.ToString("0.000") + " (" + Cs_Costanti.UnitTypeIdAbbreviation[lengthUnit.GetHashCode()] + ")", myFont, myBrush, (int)(-W / 3), -( (int)(quotaLivello / f)));
                    buffer2d.ScaleTransform(1, -1);
                }

                ForgeTypeId lUnit = unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
                // Stirrup levels follow the same pattern on the right: a line from W/4 to the
                // right edge, a connector at x = W/4, and offsets in the reinforcement spacing
                // unit.
                foreach (var lv in lstLevelsStaffe)
                {
                    var Quota1 = lv.getElevation(false);
                    var lvTmp = lv.linkedLevel;
                    buffer2d.DrawLine(pen3, (int)(W / 4), (int)(Quota1 / f), (int)W, (int)(Quota1 / f));
                    buffer2d.DrawLine(pen3, (int)(W / 4), (int)((lvTmp.GetType() == typeof(Level) ? ((Level)lvTmp).Elevation : ((CS_UtilityLevel)lvTmp).getElevation(false)) / f), (int)(W / 4), (int)(Quota1 / f));

                    var offs = UnitUtils.ConvertFromInternalUnits(lv.offsetFromLevel, lUnit);
                    buffer2d.ScaleTransform(1, -1);
                    buffer2d.DrawString(lv.Name + " offset: " + offs.ToString("0.000") + " (" + Cs_Costanti.UnitTypeIdAbbreviation[lUnit.GetHashCode()] + ")", myFont, myBrush, (int)(W / 4), -((int)(Quota1 / f)));
                    buffer2d.ScaleTransform(1, -1);
                }

                // There is one more zone than there are stirrup levels, because each level splits
                // the column height once.
                int hLevelStaff = lstLevelsStaffe.Count + 1;

                // Pink dimension line at x = W/4 over the column height, shortened by lArrow at
                // each end where the arrow heads go. bk takes the pen colour so the heads and
                // labels match it.
                Pen pen = new Pen(Color.DeepPink, 3);
                float xpos = (W / 4);
                float lArrow = 20f;
                buffer2d.DrawLine(pen, xpos, (int)(HlevelMin / f) + lArrow, xpos, (int)((HlevelMin + HpilastroFittizio) / f) - lArrow);
                bk.Color = pen.Color;

                drawArrow(buffer2d, xpos, HlevelMin, 1, lArrow, bk);
                drawArrow(buffer2d, xpos, HlevelMin + HpilastroFittizio, -1, lArrow, bk);

                // Rectangles are rebuilt on every build in the same order as lstStaffeSpacing, so
                // rectangle k belongs to the label of spacing k.
                lstStaffeSpacingRecs.Clear();

                int i = 0;
                // With no stirrup levels there is a single zone, labelled at the column
                // mid-height; a spacing of zero or less prints NO. Afterwards i points past the
                // one spacing used.
                if (hLevelStaff == 1)
                {
                    buffer2d.ScaleTransform(1, -1);
                    double spacing = UnitUtils.ConvertFromInternalUnits(lstStaffeSpacing[i], lUnit);
                    var str = spacing > 0 ? "Spacing: " + spacing.ToString("0.000") + " (" + Cs_Costanti.UnitTypeIdAbbreviation[lUnit.GetHashCode()] + ")" : "NO";
                    buffer2d.DrawString(str, myFont, bk, xpos + 10, -(float)((HlevelMin / 2 + HpilastroFittizio / 2) / f));
                    // The hit rectangle is 100 by 25 px and spans from 25 px below the label
                    // height up to it, in the drawing's own coordinates.
                    lstStaffeSpacingRecs.Add(new System.Drawing.RectangleF(xpos + 10, (float)((HlevelMin / 2 + HpilastroFittizio / 2) / f) - 25, 100, 25));
                    buffer2d.ScaleTransform(1, -1);
                    i++;
                }

                double quota1 = HlevelMin;
                // Levels are sorted by elevation so the zones are walked bottom-up, which also
                // reorders lstLevelsStaffe itself. Each label sits halfway between the previous
                // boundary quota1 (starting at HlevelMin) and this level quota2, and uses spacing
                // i. Example: boundaries 0 and 3 put the label at height 1.5, divided by f for
                // pixels.
                lstLevelsStaffe.Sort((a, b) => a.getElevation(false).CompareTo(b.getElevation(false)));
                foreach (var lv in lstLevelsStaffe)
                {
                    var quota2 = lv.getElevation(false);

                    // Two opposite arrow heads at each level close one zone and open the next.
                    drawArrow(buffer2d, xpos, quota2, 1, lArrow, bk);
                    drawArrow(buffer2d, xpos, quota2, -1, lArrow, bk);

                    buffer2d.ScaleTransform(1, -1);
                    double spacing = UnitUtils.ConvertFromInternalUnits(lstStaffeSpacing[i], lUnit);
                    var str = spacing > 0 ? "Spacing: " + spacing.ToString("0.000") + " (" + Cs_Costanti.UnitTypeIdAbbreviation[lUnit.GetHashCode()] + ")" : "NO";
                    buffer2d.DrawString(str, myFont, bk, xpos + 10, -(float)((quota1 / 2 + quota2 / 2) / f));
                    lstStaffeSpacingRecs.Add(new System.Drawing.RectangleF(xpos + 10, (float)((quota1 / 2 + quota2 / 2) / f) - 25, 100, 25));
                    buffer2d.ScaleTransform(1, -1);

                    quota1 = quota2;
                    i++;

                    // After the highest level, one more zone runs up to the column top, HlevelMin
                    // + HpilastroFittizio. So n levels give n + 1 labels and rectangles and read
                    // lstStaffeSpacing[0] through [n]. This last label always prints the value,
                    // without the NO case.
                    if (lv.Equals(lstLevelsStaffe[lstLevelsStaffe.Count - 1]))
                    {
                        quota2 = HlevelMin + HpilastroFittizio;
                        buffer2d.ScaleTransform(1, -1);
                        spacing = UnitUtils.ConvertFromInternalUnits(lstStaffeSpacing[i], lUnit);
                        buffer2d.DrawString("Spacing: " + spacing.ToString("0.000") + " (" + Cs_Costanti.UnitTypeIdAbbreviation[lUnit.GetHashCode()] + ")", myFont, bk, xpos + 10, -(float)((quota1 / 2 + quota2 / 2) / f));
                        lstStaffeSpacingRecs.Add(new System.Drawing.RectangleF(xpos + 10, (float)((quota1 / 2 + quota2 / 2) / f) - 25, 100, 25));
                        buffer2d.ScaleTransform(1, -1);
                    }
                }

                // Section marker: a dashed line at quotaSezioneOrizzontale spanning ±1.6·Ll, with
                // 20 px ticks at both ends. getImageStaffe cuts the longitudinal bars at this same
                // height.
                larghezzaSezioneOrizzontale = Ll * 1.6;
                pnDiv = new Pen(Color.LightSalmon, 2);
                pnDiv.Width = 1;
                pnDiv.DashCap = System.Drawing.Drawing2D.DashCap.Round;
                pnDiv.DashPattern = new float[] { 2, 2 };
                buffer2d.DrawLine(pnDiv, (float)(-larghezzaSezioneOrizzontale / f), (float)(quotaSezioneOrizzontale / f), (float)(larghezzaSezioneOrizzontale / f), (float)(quotaSezioneOrizzontale / f));
                buffer2d.DrawLine(pnDiv, (float)(-larghezzaSezioneOrizzontale / f), (float)(quotaSezioneOrizzontale / f - 20f), (float)(-larghezzaSezioneOrizzontale / f), (float)(quotaSezioneOrizzontale / f));
                buffer2d.DrawLine(pnDiv, (float)(larghezzaSezioneOrizzontale / f), (float)(quotaSezioneOrizzontale / f - 20f), (float)(larghezzaSezioneOrizzontale / f), (float)(quotaSezioneOrizzontale / f));

                pnDiv = new Pen(Color.Blue, 3);
                // Constraint curves of the selected bar, shifted by dxyOrigin before scaling; only
                // Line curves are drawn.
                IList<Curve> constrs = getCurveConstrains(shape, curves);
                foreach (Curve cv in constrs)
                    if (cv is Autodesk.Revit.DB.Line)
                    {
                        Autodesk.Revit.DB.Line l = cv as Autodesk.Revit.DB.Line;
                        buffer2d.DrawLine(pnDiv, (float)((l.GetEndPoint(0).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(0).Y + dxyOrigin.Y) / f), (float)((l.GetEndPoint(1).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(1).Y + dxyOrigin.Y) / f));
                    }

                // linkPoint holds two ints, a segment index and an end selector, which
                // getLinkedPoint resolves to the point where the lock icon is drawn. icoRec keeps
                // the icon rectangle in this drawing's pixels, with the scaled point as its corner
                // and icoDim as its size.
                int[] linkedPointIndexAndSegment = (int[])currentGrid.SelectedRows[0].Cells["linkPoint"].Value;
                XYZ xybarra = getLinkedPoint(curves, linkedPointIndexAndSegment[0], linkedPointIndexAndSegment[1]);
                icoRec = new System.Drawing.RectangleF((float)(xybarra.X / f), (float)((xybarra.Y) / f), icoDim, icoDim);
                buffer2d.DrawImage(ico, icoRec);

                // Only the Graphics is released; the bitmap goes to the caller, which owns it from
                // here.
                buffer2d.Dispose();
                return bmp;
            }
            catch (Exception)
            {

                return null;
            }
        }

        /// <summary>
        /// Filled arrow head with its tip at (xpos, hi / f), where xpos is already in pixels and hi
        /// is a model height. verso = 1 sends the body toward larger y and -1 toward smaller y.
        /// lArrow is the length in pixels, each barb sits lArrow / 3 to the side, and the notch is
        /// at three quarters of the length. Example: lArrow = 20 and hi / f = 100 with verso 1 give
        /// barbs at 120 and the notch at 115.
        /// </summary>
        private void drawArrow(Graphics g2d, float xpos, double hi, int verso, float lArrow, System.Drawing.Brush brush)
        {
            g2d.FillPolygon(brush, new System.Drawing.PointF[] {
                            new System.Drawing.PointF(xpos, (float)(hi / f)),
                            new System.Drawing.PointF(xpos + lArrow / 3, (float)(hi / f + lArrow * verso)),
                            new System.Drawing.PointF(xpos, (float)(hi / f + lArrow * 3 / 4 * verso)),
                            new System.Drawing.PointF(xpos - lArrow / 3, (float)(hi / f + lArrow * verso)),
                        });
        }

        /// <summary>
        /// Paints the elevation straight onto the panel, using bufferedImage when set or a fresh
        /// getImage result disposed after drawing, so only the cache outlives the call. It then
        /// re-centres the panel Graphics and overlays the snap marker, the aquamarine stretch
        /// preview, and the line of the level being placed. Any exception, including a null image,
        /// ends the repaint silently.
        /// </summary>
        private void ridisegnaSezione(System.Windows.Forms.Panel pn)
        {
            try
            {
                Graphics buffer2d = pn.CreateGraphics();
                // The fresh image is always built from pn_grafica, whatever panel is passed in.
                Image image = bufferedImage == null ? getImage(pn_grafica) : bufferedImage;
                buffer2d.DrawImage(image, new System.Drawing.PointF(0, 0));
                if (image != bufferedImage) image.Dispose();
                setGraphicToCenter(buffer2d);
                if (snapPoint != null)
                {
                    // A 10 px circle centred on the snap point at the scale f left by the last
                    // build; green while modeMoving is 1, violet otherwise.
                    Pen pen = new Pen((modeMoving == 1 ? Color.Green : Color.Violet), 2);
                    buffer2d.DrawEllipse(pen, new RectangleF((float)(snapPoint.X / f - 5), (float)(snapPoint.Y / f - 5), 10, 10));
                }

                if (curvesConstrainTemp != null)
                {
                    Pen pen = new Pen(Color.Aquamarine, 4);
                    foreach (Curve cv in curvesConstrainTemp)
                        if (cv is Autodesk.Revit.DB.Line)
                        {
                            Autodesk.Revit.DB.Line l = cv as Autodesk.Revit.DB.Line;
                            buffer2d.DrawLine(pen, (float)((l.GetEndPoint(0).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(0).Y + dxyOrigin.Y) / f), (float)((l.GetEndPoint(1).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(1).Y + dxyOrigin.Y) / f));
                        }
                }

                // tmpLev.hFittizio is a model height; the line spans the full panel width centred
                // on the origin.
                if (tmpLev != null)
                    buffer2d.DrawLine(new Pen(System.Drawing.Color.Orange), -pn.Width / 2, (int)(tmpLev.hFittizio / f), pn.Width / 2, (int)(tmpLev.hFittizio / f));
                buffer2d.Dispose();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same repaint pattern for the section panel: bufferedImageStaffe or a fresh
        /// getImageStaffe bitmap, then the snap marker and the stirrup stretch preview in the
        /// section's own centring.
        /// </summary>
        private void ridisegnaStaffe(System.Windows.Forms.Panel pn)
        {
            try
            {
                Graphics buffer2d = pn.CreateGraphics();
                Image image = bufferedImageStaffe == null ? getImageStaffe(pn) : bufferedImageStaffe;
                buffer2d.DrawImage(image, new System.Drawing.PointF(0, 0));
                if (image != bufferedImageStaffe) image.Dispose();
                setGraphicToCenterStaffe(buffer2d);
                if (snapPoint != null)
                {
                    Pen pen = new Pen((modeMoving == 1 ? Color.Green : Color.Violet), 2);
                    buffer2d.DrawEllipse(pen, new RectangleF((float)(snapPoint.X / f - 5), (float)(snapPoint.Y / f - 5), 10, 10));
                }

                if (curvesConstrainStaffeTemp != null)
                {
                    Pen pen = new Pen(Color.Aquamarine, 4);
                    foreach (Curve cv in curvesConstrainStaffeTemp)
                        if (cv is Autodesk.Revit.DB.Line)
                        {
                            Autodesk.Revit.DB.Line l = cv as Autodesk.Revit.DB.Line;
                            buffer2d.DrawLine(pen, (float)((l.GetEndPoint(0).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(0).Y + dxyOrigin.Y) / f), (float)((l.GetEndPoint(1).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(1).Y + dxyOrigin.Y) / f));
                        }
                }
                buffer2d.Dispose();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Builds the horizontal cross section: the column rectangle WpilastroFittizio by
        /// LpilastroFittizio centred on the origin, the stirrup cover outline, and the selected
        /// stirrup's constraint curves and lock icon. It then draws a dot for each longitudinal bar
        /// of dtGrid1 and dtGrid2 that reaches quotaSezioneOrizzontale, red for selected rows and
        /// yellow otherwise. Returns null with no selected stirrup row or on any exception.
        /// </summary>
        private Image getImageStaffe(System.Windows.Forms.Panel pn)
        {
            try
            {
                Bitmap bmp = new System.Drawing.Bitmap(pn.Width, pn.Height);
                Graphics buffer2d = Graphics.FromImage(bmp);
                buffer2d.Clear(Color.White);
                setGraphicToCenterStaffe(buffer2d);
                float H = buffer2d.VisibleClipBounds.Height;
                float W = buffer2d.VisibleClipBounds.Width;
                float w = W - 10;
                float h = H - 10;
                // Overwrites the shared f with the section scale, so any overlay drawn after this
                // build uses it.
                f = getFattoreDiScalaStaffe(buffer2d, pn);
                int rowIndex = dtGrid_Staffe.SelectedRows.Count > 0 ? dtGrid_Staffe.SelectedRows[0].Index : -1;
                if (rowIndex == -1)
                    return null;
                RebarShape shape = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[rowIndex].Cells["shape"].Value));
                IList<Curve> curves = (IList<Curve>)dtGrid_Staffe.Rows[rowIndex].Cells["curves"].Value;

                Pen pen1 = new Pen(Color.Green);
                pen1.Width = 1;
                pen1.DashCap = System.Drawing.Drawing2D.DashCap.Round;
                pen1.DashPattern = new float[] { 2, 2 };

                SolidBrush bk = new System.Drawing.SolidBrush(Color.LightGray);
                System.Drawing.RectangleF rec = new System.Drawing.RectangleF((float)(-WpilastroFittizio / 2 / f), (float)(-LpilastroFittizio / 2 / f), (float)(WpilastroFittizio / f), (float)(LpilastroFittizio / f));
                buffer2d.FillRectangle(bk, rec);
                IList<Curve> copriferro = getCurveCopriferroStaffe(WpilastroFittizio, LpilastroFittizio, copriferroStaffe, (int)nmrUDX.Value, (int)nmrUDY.Value);
                foreach (Autodesk.Revit.DB.Line l in copriferro)
                    buffer2d.DrawLine(pen1, (float)(l.GetEndPoint(0).X / f), (float)(l.GetEndPoint(0).Y / f), (float)(l.GetEndPoint(1).X / f), (float)(l.GetEndPoint(1).Y / f));

                Pen pen2 = new Pen(Color.Blue, 3);
                IList<Curve> constrs = getCurveConstrains(shape, curves);
                foreach (Curve cv in constrs)
                    if (cv is Autodesk.Revit.DB.Line)
                    {
                        Autodesk.Revit.DB.Line l = cv as Autodesk.Revit.DB.Line;
                        buffer2d.DrawLine(pen2, (float)((l.GetEndPoint(0).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(0).Y + dxyOrigin.Y) / f), (float)((l.GetEndPoint(1).X + dxyOrigin.X) / f), (float)((l.GetEndPoint(1).Y + dxyOrigin.Y) / f));
                    }

                int[] linkedPointIndexAndSegment = (int[])dtGrid_Staffe.SelectedRows[0].Cells["linkPoint"].Value;
                XYZ xybarra = getLinkedPoint(curves, linkedPointIndexAndSegment[0], linkedPointIndexAndSegment[1]);
                icoRec = new System.Drawing.RectangleF((float)(xybarra.X / f), (float)((xybarra.Y) / f), icoDim, icoDim);
                buffer2d.DrawImage(ico, icoRec);

                SolidBrush brush;
                // Bars of the first grid keep x at the point where their polyline crosses the
                // section height and are spread along y. The second grid swaps the axes and
                // spreads its bars along x.
                foreach (DataGridViewRow row in dtGrid1.Rows)
                {
                    brush = new SolidBrush((row.Selected ? Color.Red : Color.Yellow));
                    var curvesBarre = (IList<Curve>)row.Cells["curves"].Value;
                    // A row whose polyline never reaches the section height returns null and draws
                    // nothing.
                    var xyz = getXBarraLongSezionata(curvesBarre, quotaSezioneOrizzontale);
                    if (xyz == null)
                        continue;
                    int number = (int)row.Cells["number"].Value;
                    RebarBarType barType = lstBarTypes.Find(rh => rh.Name.Equals(row.Cells["barType"].Value));
                    double diam = barType.BarDiameter;
                    DataGridViewCheckBoxCell sameOfCellCheck = (DataGridViewCheckBoxCell)row.Cells["sameOf"];
                    var sameOfCheck = ((sameOfCellCheck.Value != null) && ((bool)sameOfCellCheck.Value));
                    DataGridViewCheckBoxCell hideFirstLastCell = (DataGridViewCheckBoxCell)row.Cells["hideFirstLast"];
                    bool hideFirstLast = ((hideFirstLastCell.Value != null) && ((bool)hideFirstLastCell.Value));

                    // The array length is the full column length when sameOf is ticked, else the
                    // row's arrayLength. Bars are spread over len - 2·coprif2 - diam, centred on
                    // 0, with number - 1 equal gaps. Example: len 0.5, coprif2 0.03, diam 0.02 and
                    // 5 bars give a span of 0.42, a gap of 0.105 and centres at -0.21, -0.105, 0,
                    // 0.105, 0.21.
                    var len = (sameOfCheck ? LpilastroFittizio : (double)row.Cells["arrayLength"].Value);
                    double spazioDisponibile = len - 2 * coprif2 - diam;
                    double xstart = -spazioDisponibile / 2;
                    // With number = 1 the gap is a division by zero in doubles, which does not
                    // throw. The loop draws the single bar at xstart, one end of the span, and
                    // never uses the gap.
                    double dBarre = spazioDisponibile / (number - 1);
                    for (int j = 0; j < number; j++)
                    {
                        // Hidden first and last positions still advance xstart, so the visible
                        // bars keep the same spacing.
                        if (!hideFirstLast || (j != 0 && j != number - 1)) // Escludo la prima e l'ultima
                            buffer2d.FillEllipse(brush, new System.Drawing.RectangleF((float)((xyz.X - diam / 2) / f), (float)((xstart - diam / 2) / f), (float)(diam / f), (float)(diam / f)));
                        xstart += dBarre;
                    }
                }

                foreach (DataGridViewRow row in dtGrid2.Rows)
                {
                    brush = new SolidBrush((row.Selected ? Color.Red : Color.Yellow));
                    var curvesBarre = (IList<Curve>)row.Cells["curves"].Value;
                    var xyz = getXBarraLongSezionata(curvesBarre, quotaSezioneOrizzontale);
                    if (xyz == null)
                        continue;
                    int number = (int)row.Cells["number"].Value;
                    RebarBarType barType = lstBarTypes.Find(rh => rh.Name.Equals(row.Cells["barType"].Value));
                    double diam = barType.BarDiameter;
                    DataGridViewCheckBoxCell sameOfCellCheck = (DataGridViewCheckBoxCell)row.Cells["sameOf"];
                    var sameOfCheck = ((sameOfCellCheck.Value != null) && ((bool)sameOfCellCheck.Value));
                    DataGridViewCheckBoxCell hideFirstLastCell = (DataGridViewCheckBoxCell)row.Cells["hideFirstLast"];
                    bool hideFirstLast = ((hideFirstLastCell.Value != null) && ((bool)hideFirstLastCell.Value));

                    // Same layout for the second grid, which falls back to the column width
                    // WpilastroFittizio when sameOf is ticked; this grid also uses coprif2.
                    var len = (sameOfCheck ? WpilastroFittizio : (double)row.Cells["arrayLength"].Value);
                    double spazioDisponibile = len - 2 * coprif2 - diam;
                    double xstart = -spazioDisponibile / 2;
                    double dBarre = spazioDisponibile / (number - 1);
                    for (int j = 0; j < number; j++)
                    {
                        if (!hideFirstLast || (j != 0 && j != number - 1)) // Escludo la prima e l'ultima
                            buffer2d.FillEllipse(brush, new System.Drawing.RectangleF((float)((xstart - diam / 2) / f), (float)((xyz.X - diam / 2) / f), (float)(diam / f), (float)(diam / f)));
                        xstart += dBarre;
                    }
                }

                buffer2d.Dispose();
                return bmp;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Finds where a bar polyline crosses height quotaSezione. The first line whose y range
        /// contains it, ends included, is interpolated linearly, and only X of the result is
        /// meaningful; a horizontal line returns its start x. Returns null when no line reaches the
        /// height or a curve is not a Line. Example: (0, 0)-(1, 2) at height 1 gives x = 0 + 1/2·1
        /// = 0.5.
        /// </summary>
        private XYZ getXBarraLongSezionata(IList<Curve> curves, double quotaSezione)
        {
            try
            {
                foreach (Autodesk.Revit.DB.Line l in curves)
                {
                    var y1 = l.GetEndPoint(0).Y;
                    var y2 = l.GetEndPoint(1).Y;
                    var x1 = l.GetEndPoint(0).X;
                    var x2 = l.GetEndPoint(1).X;
                    double ymax = Math.Max(y1, y2);
                    double ymin = Math.Min(y1, y2);
                    if (ymax < quotaSezione || ymin > quotaSezione)
                        continue;

                    if (y2 == y1)
                        return new XYZ(x1, 0, 0);
                    return new XYZ(x1 + (x2 - x1) / (y2 - y1) * (quotaSezione - y1), 0, 0);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Entry point for repaints. It first shows the two cover offsets, stored in feet, in the
        /// text boxes in the project's reinforcement cover unit. It then recomputes coprif1 and
        /// coprif2 as coprifStart plus each offset, before any drawing reads them. pn_graficaStaffe
        /// goes to the section repaint; any other panel goes to the elevation.
        /// </summary>
        private void ridisegna(System.Windows.Forms.Panel pn)
        {
            ForgeTypeId lengthUnit = unit.GetFormatOptions(SpecTypeId.ReinforcementCover).GetUnitTypeId();
            double offsInt_1 = UnitUtils.Convert(Offsetcoprif1, UnitTypeId.Feet, lengthUnit);
            double offsInt_2 = UnitUtils.Convert(Offsetcoprif2, UnitTypeId.Feet, lengthUnit);
            txtOffsetDir1.Text = offsInt_1.ToString();
            txtOffsetDir2.Text = offsInt_2.ToString();

            coprif1 = coprifStart + Offsetcoprif1;
            coprif2 = coprifStart + Offsetcoprif2;
            if (pn.Equals(pn_graficaStaffe))
                ridisegnaStaffe(pn);
            else
                ridisegnaSezione(pn);
        } // ridisegna
    }

}
