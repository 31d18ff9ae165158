/*
 * Draws a cross-section, its bars and analysis results on a panel, and turns mouse input into
 * placing bars, moving a bar and editing bars, nodes and edges. The static scene (section fill or
 * mesh, cover outlines or stress colours, then bars) is painted in section millimetres into a
 * cached BufferedGraphics. Every handler that changes data or view disposes that cache and sets it
 * to null, so the next OnPaint rebuilds it. OnPaint then draws previews and the hovered item
 * straight onto the screen in pixels, through toWindowCoordinate, which matches the transform
 * getBackingImage applies. Mouse move updates the active command's preview or, with no command,
 * hover-selects; a click commits the command or opens an edit dialog; Escape cancels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Net.Mime;
using GeometryClassLibrary;
using RCSection.Classi;
using UnitClassLibrary.DistanceUnit;
using UnitClassLibrary.DistanceUnit.DistanceTypes.Imperial;
using UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit;
using ButtonState = System.Windows.Forms.ButtonState;
using Point = GeometryClassLibrary.Point;

namespace RCSection.FormClass
{
    public class CPanelGraphics : Panel
    {
        private MDIChild chilForm;
        private BufferedGraphicsContext context = null;
        /// <summary>
        /// Cached rendering of the static scene; null means OnPaint must redraw it from the section
        /// data.
        /// </summary>
        public BufferedGraphics backingImage { get; set; } = null;
        /// <summary>
        /// Pixels per millimetre of section; 0 until setFscale runs, and OnPaint treats any value
        /// at or below 0 as not yet computed.
        /// </summary>
        private double fscale = 0;

        /// <summary>
        /// Command codes for activeCommand, which uses MODO_VISUALIZZAZIONE_INI (-1) to mean no
        /// command; they share values with the display-mode codes but live in a different field.
        /// </summary>
        public const int CMD_SINGOLA_BARRA = 0;
        public const int CMD_BARRE_SU_LATO = 1;
        public const int CMD_MOVING_BAR = 2;

        public double currentDiameter { get; set; }
        public double currentBarSpacing { get; set; }

        public const int MODO_VISUALIZZAZIONE_INI = -1;
        public const int MODO_VISUALIZZAZIONE_SIGMA = 0;

        public const int MODO_VISUALIZZAZIONE_MESH = 2;

        /// <summary>
        /// Chooses what getBackingImage paints: section fill plus cover outlines (INI), stress
        /// colours (SIGMA) or mesh outlines (MESH).
        /// </summary>
        public int modoVisualizzazione { get; set; } = MODO_VISUALIZZAZIONE_INI;
        private int activeCommand = MODO_VISUALIZZAZIONE_INI;


        /// <summary>
        /// Focus is taken so the panel receives KeyDown and Escape can cancel; CMD_MOVING_BAR has
        /// no case, so its cursor is left unchanged.
        /// </summary>
        public void setActiveCommand(int activeCommand)
        {
            this.activeCommand = activeCommand;
            Focus();
            switch (activeCommand)
            {
                case MODO_VISUALIZZAZIONE_INI:
                    Cursor = null;
                    break;
                case CMD_BARRE_SU_LATO:
                    Cursor = Cursors.Hand;
                    break;
                case CMD_SINGOLA_BARRA:
                    Cursor = Cursors.Hand;
                    break;
            }
        }

        /// <summary>
        /// Start point of the two-click bars-on-side command, in section millimetres, set by the
        /// first click.
        /// </summary>
        private PointDouble firstPick;

        private Pen penBlack = new Pen(Color.Black);
        private Pen penBlue = new Pen(Color.Blue);
        private Pen penGreen = new Pen(Color.Green, 3);
            SolidBrush brushLightGray = new SolidBrush(Color.LightGray);
        SolidBrush brushBlue = new SolidBrush(Color.Blue);

        private Font font1 = new Font("Arial", 12);

        private Color backGroundColor = Color.Black;
        private Millimeter distanceUnit = new Millimeter();

        /// <summary>
        /// Preview bars of the active command; each RectangleDouble is centred on a millimetre
        /// point, but its width is a pixel diameter, as disegnaTemporaryElement expects.
        /// </summary>
        private ArrayList tmpBars = null;
        /// <summary>
        /// Snap tolerance in section millimetres, so its on-screen size grows with zoom: at fscale
        /// 2 it spans 40 pixels.
        /// </summary>
        private double snapSize = 20;

        /// <summary>
        /// User zoom factor multiplied into fscale; the wheel changes it and a middle double-click
        /// resets it to 1.
        /// </summary>
        private double fscaleZommLevel = 1;

        private CAzioniN_M_V currentCombo;


        public CPanelGraphics(MDIChild childForm)
        {
            chilForm = childForm;
            InitializeComponent();
            this.MouseDown += panel_MouseDown;
            this.MouseUp += panel_MouseUP;
            this.MouseClick += panel_MouseClick;
            this.MouseMove += panel_MouseMove;
            MouseWheel += panel_MouseWheel;
            this.Resize += panel_Resize;
            this.KeyDown += panel_KeyDown;
            BackColor = Color.White;
            // The fill and label brush ends up dark gray, replacing the light gray given in the
            // field initializer.
            brushLightGray = new SolidBrush(Color.DarkGray);
            penBlack = new Pen(Color.Black);
            penBlue = new Pen(Color.Blue);
            // Needs chilForm.sezione to be already loaded, because the scale is fitted to the
            // section's bounding box.
            setFscale();
        }

        private void panel_Resize(object sender, EventArgs e)
        {
            context = BufferedGraphicsManager.Current;
            // The shared buffer context is sized to the new client area, and the cached image is
            // dropped so it is rebuilt at the new size.
            context.MaximumBuffer = new Size(Width + 1, Height + 1);
            if (backingImage != null)
            {
                backingImage.Dispose();
                backingImage = null;
            }

            Invalidate();
        }

        private bool _mousePressed = false;
        private void panel_MouseUP(object sender, MouseEventArgs e)
        {
            _mousePressed = false;
        }

        private void panel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                pressedEsc();
            }
        }


        private void panel_MouseWheel(object sender, MouseEventArgs e)
        {
            // One wheel notch (a Delta of one MouseWheelScrollDelta) gives 1; integer division
            // turns smaller deltas into 0, which leaves the zoom unchanged.
            int numberOfTextLinesToMove = e.Delta / SystemInformation.MouseWheelScrollDelta;
            numberOfTextLinesToMove = numberOfTextLinesToMove > 0
                ? Math.Min(numberOfTextLinesToMove, 18)
                : Math.Max(numberOfTextLinesToMove, -18);

            // Each notch forward scales by 0.95 (zoom out) and each notch back by 1.05; the clamp
            // to 18 keeps the factor at 0.1 or more, so the zoom never reaches zero or turns
            // negative.
            fscaleZommLevel *= 1 - numberOfTextLinesToMove / 20d;
            backingImage?.Dispose();
            backingImage = null;
            Invalidate();
        }

        private void panel_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mousePressed)
            {
                if (activeCommand != MODO_VISUALIZZAZIONE_INI)
                    switch (activeCommand)
                    {
                        case CMD_SINGOLA_BARRA:
                            
                            break;
                    }
            }
            else
            {
                if (activeCommand != MODO_VISUALIZZAZIONE_INI)
                    switch (activeCommand)
                    {
                        case CMD_SINGOLA_BARRA:
                            mouseMovedCMDSingolaBarra(e);
                            break;
                        case CMD_BARRE_SU_LATO:
                            mouseMovedCMDBarreSuLato(e);
                            break;
                        case CMD_MOVING_BAR:
                            mouseMovingSelectedBarra(e);
                            // While moving a bar, the diameter for preview and commit is taken
                            // from column 2 of the selected bar's row (x, y, diameter).
                            currentDiameter = chilForm.sezione.armature.getAsVector()[selectedBar, 2];
                            break;
                    }
                else
                {
                    // Hover priority is bar, then node, then edge; each hit clears the other two,
                    // so the mouse move keeps at most one of them set.
                    selectedBar = getBarraSnapped(e.Location);
                    if (selectedBar != -1)
                    {
                        this.Cursor = Cursors.Hand;
                        selectedNode = null;
                        selectedLine = null;
                        Invalidate();
                    }
                    else
                    {
                        selectedNode = getNodeSnapped(e.Location);
                        if (selectedNode != null)
                        {
                            this.Cursor = Cursors.Hand;
                            selectedBar = -1;
                            selectedLine = null;
                            Invalidate();
                        }
                        else
                        {
                            selectedLine = getLineSnapped(e.Location);
                            if (selectedLine != null)
                            {
                                this.Cursor = Cursors.Hand;
                                selectedBar = -1;
                                selectedNode = null;

                                this.Invalidate();
                            }

                            else this.Cursor = null;
                        }
                    }
                }
            }
        }

        public int selectedBar { get; set; } = -1;
        public GeometryClassLibrary.Point selectedNode { get; set; } = null;

        public LineSegment selectedLine { get; set; } = null;

        /// <summary>
        /// Read again from the section on every access, so it follows edits to the section.
        /// </summary>
        private IList<Polygon> poligoniCopriferro => chilForm.sezione.getPolygoniCopriferro();


        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            System.Drawing.Point frmPt = FindForm().PointToClient(Parent.PointToScreen(Location));
            if (activeCommand != MODO_VISUALIZZAZIONE_INI)
                switch (activeCommand)
                {
                    case CMD_SINGOLA_BARRA:
                        mouseClickCMDSingolaBarra(e);
                        break;
                    case CMD_BARRE_SU_LATO:
                        mouseClickCMDBarreSuLato(e);
                        break;
                    case CMD_MOVING_BAR:
                        mouseClickCMDMovingBarra(e);
                        break;

                }
            else if (selectedBar != -1)
            {
                // Columns 0, 1 and 2 of the bar row are passed as x, y and diameter.
                Dialog.DLG_SelectedRebar dlgSelectedRebar = new Dialog.DLG_SelectedRebar(selectedBar,
                    chilForm.sezione.armature.getAsVector()[selectedBar, 0],
                    chilForm.sezione.armature.getAsVector()[selectedBar, 1],
                    chilForm.sezione.armature.getAsVector()[selectedBar, 2]);
                if (dlgSelectedRebar.ShowDialog() == DialogResult.OK)
                {
                    double[] newValues = new[] { dlgSelectedRebar.x, dlgSelectedRebar.y, dlgSelectedRebar.diam };
                    // The edited bar replaces the old one at the same index, then the text view is
                    // refreshed and the cached image rebuilt.
                    chilForm.sezione.armature.getArmatura()[selectedBar] =
                        new Ctondino(newValues[0], newValues[1], newValues[2]);
                    chilForm.writeTxtArmature();
                    backingImage?.Dispose();
                    backingImage = null;
                    Invalidate();
                }
            }
            else if (selectedNode != null)
            {
                // The first section loop that contains the hovered vertex is the one handed to the
                // node dialog for editing.
                Polygon currentPolygon =
                    (from p in chilForm.sezione.getSectionLoops where p.Vertices.Contains(selectedNode) select p)
                    .FirstOrDefault();

                Dialog.DLG_SelectedNode dlgSelectedNode = new Dialog.DLG_SelectedNode(selectedNode, currentPolygon.Vertices);
                dlgSelectedNode.setXYd(selectedNode);
                if (dlgSelectedNode.ShowDialog() == DialogResult.OK)
                {
                    // The edited polygon goes in at the old polygon's index before the old one is
                    // removed, so the loop order stays the same.
                    chilForm.sezione.getSectionLoops.Insert(chilForm.sezione.getSectionLoops.IndexOf(currentPolygon),
                        dlgSelectedNode.polygon);
                    chilForm.sezione.getSectionLoops.Remove(currentPolygon);
                    chilForm.writeTxtPerimetro();
                    backingImage?.Dispose();
                    backingImage = null;
                    Invalidate();
                }
            }
            else if (selectedLine != null)
            {
                double xLine = selectedLine.XComponent.ValueInMillimeters;
                double yLine = selectedLine.YComponent.ValueInMillimeters;
                double lengthLine = selectedLine.Length.ValueInMillimeters;
                // Shown modelessly with the edge's X and Y components and length in millimetres;
                // nothing is written back here.
                Dialog.DLG_SelectedLine dlgSelectedLine = new Dialog.DLG_SelectedLine(xLine, yLine, lengthLine);
                dlgSelectedLine.Visible = true;
            }
        }
        



        private void panel_MouseDown(object sender, MouseEventArgs e)
        {
            _mousePressed = false;
        }

        /// <summary>
        /// Fits the section bounding box into the panel with a 150-pixel margin (at least 50 pixels
        /// of room) and keeps the aspect by taking the smaller ratio; for example a 750x550 panel
        /// and a 300x500 mm section give min(600/300, 400/500) = 0.8 times the zoom.
        /// </summary>
        private void setFscale()
        {
            double fscaleW = Math.Max(Width - 150, 50) / (chilForm.sezione.getXmax() - chilForm.sezione.getXmin());
            double fscaleH = Math.Max(Height - 150, 50) / (chilForm.sezione.getYmax() - chilForm.sezione.getYmin());
            fscale = Math.Min(fscaleZommLevel * fscaleH, fscaleZommLevel * fscaleW);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (fscale <= 0) setFscale();
            BufferedGraphics grafx = getBackingImage();
            // Render with no target draws the buffer onto the Graphics it was allocated with; the
            // overlays follow on e.Graphics so they sit on top of the cached scene.
            grafx.Render();
            disegnaTemporaryElement(e.Graphics);
        }

        private void disegnaTemporaryElement(Graphics g2d)
        {
            Color color = Color.Magenta;
            Pen pen = new Pen(color);
            pen.Width = 2;
            if (tmpBars != null)
            {
                // Each preview's millimetre centre is mapped to pixels, and its width and height
                // are used unchanged as pixel size.
                foreach (Rectangle r in tmpBars.Cast<RectangleDouble>().Select(rd => new Rectangle(toWindowCoordinate(rd.getXCenter(), rd.getYCenter()) - new Size((int)(rd.Width / 2), (int)(rd.Height / 2)), new Size((int)rd.Width, (int)rd.Height))))
                {
                    g2d.FillEllipse(
                        new SolidBrush(Color.Yellow),
                        r);

                }
            }

            if (selectedBar != -1)
            {
                // The hovered bar is drawn 1.6 times its scaled diameter, so the red disc rings
                // the blue bar beneath it.
                double diam = chilForm.sezione.armature.getAsVector()[selectedBar, 2] * 1.6 * fscale;
                System.Drawing.Point p = toWindowCoordinate(chilForm.sezione.armature.getAsVector()[selectedBar, 0],
                    chilForm.sezione.armature.getAsVector()[selectedBar, 1]);
                Rectangle r = new Rectangle((int)(p.X - diam / 2), (int)(p.Y - diam / 2), (int)diam,
                    (int)diam);
                g2d.FillEllipse(new SolidBrush(Color.Red), r);
            }
            else if (selectedNode != null)
            {
                // The hovered node is marked with an X 20 pixels across.
                int len = 10;
                System.Drawing.Point tmpPoint = toWindowCoordinate(selectedNode.X.ValueInMillimeters, selectedNode.Y.ValueInMillimeters);
                g2d.DrawLine(pen,   new System.Drawing.Point( tmpPoint.X - len,tmpPoint.Y - len),  new System.Drawing.Point(  tmpPoint.X + len, tmpPoint.Y + len));
                g2d.DrawLine(pen, new System.Drawing.Point(tmpPoint.X - len, tmpPoint.Y + len),  new System.Drawing.Point( tmpPoint.X + len, tmpPoint.Y - len));
            }
            else if (selectedLine != null)
            {
                System.Drawing.Point sp = toWindowCoordinate((double)selectedLine.BasePoint.X.ValueInMillimeters, (double)selectedLine.BasePoint.Y.ValueInMillimeters);
                System.Drawing.Point spd = toWindowCoordinate((double)selectedLine.EndPoint.X.ValueInMillimeters, (double)selectedLine.EndPoint.Y.ValueInMillimeters);
                g2d.DrawLine(pen, sp.X, sp.Y, spd.X, spd.Y);
            }
        }

        private void disegnaLineaCopriferro(Graphics g2d)
        {
            // A null result means there are no cover outlines, and nothing is drawn.
            IList<PointF[]> tmpList = (IList<PointF[]>)chilForm.sezione.getPathCopriferroVerteces();
            if (tmpList == null) return;
            foreach (PointF[] item in tmpList)
                g2d.DrawPolygon(penBlack, item);
        }

        private void disegnaSezioneCa(Graphics g2d)
        {
            // In SIGMA mode nothing is drawn here, because disegnaSigma fills the elements itself.
            if (modoVisualizzazione == MODO_VISUALIZZAZIONE_INI)
            {
                foreach (PointF[] item in chilForm.sezione.getPathVerteces())
                {
                    g2d.FillPolygon(brushLightGray, item);
                    g2d.DrawPolygon(penBlack, item);
                }
            }
            else if (modoVisualizzazione == MODO_VISUALIZZAZIONE_MESH)
            {
                IList<CElementoCls> tmpList = chilForm.sezione.getElementiCls();
                foreach (CElementoCls item in tmpList)
                {
                    PointF[] path = CSezione.getPathVerteces(item.areaPolygon);
                    g2d.DrawPolygon(penBlue, path);
                }
            }
        }

        private void disegnaArmatura(Graphics g2d)
        {
            // Drawn in section millimetres under the transform set in getBackingImage, each disc
            // centred on (x, y) with the bar's diameter as its width.
            double[,] arm = chilForm.sezione.armature.getAsVector();
            if (arm == null) return;
            for (int i = 0; i < arm.GetLength(0); i++)
                g2d.FillEllipse(brushBlue,
                    new RectangleF((float)(arm[i, 0] - arm[i, 2] / 2), (float)(arm[i, 1] - arm[i, 2] / 2),
                        (float)arm[i, 2],
                        (float)arm[i, 2]));
        }

        /// <summary>
        /// Inverse of toWindowCoordinate: it undoes the centring and divides by fscale, flipping Y;
        /// for example with fscale 2, a width of 800 and x from 0 to 300, pixel 400 maps to (400 -
        /// 400 + 300) / 2 = 150 mm.
        /// </summary>
        private PointDouble toRealCoordinate(System.Drawing.Point p)
        {
            double xRealCoordinate = p.X;
            double yRealCoordinate = p.Y;
            xRealCoordinate += -Width / 2 + fscale * (chilForm.sezione.getXmax() + chilForm.sezione.getXmin()) / 2;
            yRealCoordinate += -Height / 2 - fscale * (chilForm.sezione.getYmax() + chilForm.sezione.getYmin()) / 2;
            xRealCoordinate *= (1 / fscale);
            yRealCoordinate *= (-1 / fscale);
            return new PointDouble(xRealCoordinate, yRealCoordinate);
        }

        /// <summary>
        /// Scales by fscale with Y flipped, then moves the centre of the section's bounding box to
        /// the centre of the panel, the same mapping as the transforms in getBackingImage.
        /// </summary>
        private System.Drawing.Point toWindowCoordinate(double x, double y)
        {
            x *= fscale;
            y *= -fscale;
            x += this.Width / 2 - fscale * (chilForm.sezione.getXmax() + chilForm.sezione.getXmin()) / 2;
            y += this.Height / 2 + fscale * (chilForm.sezione.getYmax() + chilForm.sezione.getYmin()) / 2;
            return new System.Drawing.Point((int)x, (int)y);
        }

        private BufferedGraphics getBackingImage()
        {
            // The buffer is allocated at least 1600x1200, but only the visible Width x Height is
            // cleared to black.
            int drawingWidth = Math.Max(Width, 1600);
            int drawingHeight = Math.Max(Height, 1200);
            // fscale is recomputed even when the cached image is reused, so the screen overlays
            // follow size or zoom changes made since then.
            setFscale();
            if (backingImage != null) return backingImage;

            context = BufferedGraphicsManager.Current;
            backingImage = context.Allocate(CreateGraphics(), new Rectangle(0, 0, drawingWidth, drawingHeight));
            Graphics g2d = backingImage.Graphics;
            g2d.FillRectangle(Brushes.Black, 0, 0, Width, Height);

            // Read bottom-up, the three transforms shift the bounding-box centre to the origin,
            // scale with Y flipped, then move the origin to the panel centre, which matches
            // toWindowCoordinate.
            g2d.TranslateTransform(Width / 2, Height / 2);
            g2d.ScaleTransform((float)fscale, (float)-fscale);
            g2d.TranslateTransform((float)-(chilForm.sezione.getXmax() + chilForm.sezione.getXmin()) / 2,
                (float)-(chilForm.sezione.getYmax() + chilForm.sezione.getYmin()) / 2);

            disegnaSezioneCa(g2d);
            switch (modoVisualizzazione)
            {
                case MODO_VISUALIZZAZIONE_INI:
                    disegnaLineaCopriferro(g2d);
                    break;
                case MODO_VISUALIZZAZIONE_SIGMA:
                    disegnaSigma(g2d);
                    break;
            }

            // Bars are drawn last so they lie on top of the fill, outlines and stress colours.
            disegnaArmatura(g2d);
            return backingImage;
        }

        /// <summary>
        /// Turns preview rectangles into their centre points in section millimetres, the form
        /// AddBars and MoveBar receive.
        /// </summary>
        ArrayList FromElipseToPointRealCoordinate(ArrayList ellissi)
        {
            ArrayList listaPoint = new ArrayList();
            foreach (RectangleDouble r in ellissi)
            {
                PointDouble pointReal = new PointDouble(r.getXCenter(), r.getYCenter());
                listaPoint.Add(pointReal);
            }

            return listaPoint;

        }

        public void setVisualizzazione(int tipoVisualizzazione)
        {
            modoVisualizzazione = tipoVisualizzazione;
            backingImage?.Dispose();
            backingImage = null;
            Invalidate();

        }
        public int commandFase { get; set; } = 0;

        /// <summary>
        /// Draws nothing unless a load combination is chosen and lstCMrd holds a result whose
        /// azioniNMV compares equal to it with ==.
        /// </summary>
        private void disegnaSigma(Graphics g2d)
        {
            if (currentCombo == null) return;
            CMrd mr = chilForm.sezione.lstCMrd.Where(m => m.azioniNMV == currentCombo).FirstOrDefault();
            if (mr == null) return;
            IList<CElementoCls> ce = mr.alElementiCls;
            double minSigma = ce.OrderBy(el => el.sig).FirstOrDefault().sig;
            double maxSigma = ce.OrderByDescending(el => el.sig).FirstOrDefault().sig;

            double alfa = mr.alfaInt;
            double eg = mr.eg;
            double chi = mr.chi;
            Color colorMin = Color.Blue;
            Color colorMax = Color.Red;

            int Ra = colorMin.R;
            int Ga = colorMin.G;
            int Ba = colorMin.B;

            int Rb = colorMax.R;
            int Gb = colorMax.G;
            int Bb = colorMax.B;

            int deltaR = Rb - Ra;
            int deltaG = Gb - Ga;
            int deltaB = Bb - Ba;
            foreach (CElementoCls item in ce)
            {
                // Linear blue-to-red scale over the stress range; for example min -20, max 0 and
                // sig -5 give val 0.75, so R = 191, G = 0, B = 255 - 191.25 = 63. An element range
                // of zero gives val 0 (blue).
                double val = maxSigma - minSigma != 0 ? (item.sig - minSigma) / (maxSigma - minSigma) : 0;
                int R = (int)(Ra + deltaR * val);
                int B = (int)(Ba + deltaB * val);
                int G = (int)(Ga + deltaG * val);
                Color c = Color.FromArgb(
                    R,
                    G,
                    B);
                g2d.FillPolygon(new SolidBrush(c), item.getPath());
            }

            //draw asse neutro
            const double dx = 5;
            double xAsse;
            xAsse = chilForm.sezione.getXmaxCls(alfa);
            double xDrawMin = chilForm.sezione.getXminCls(alfa);
            double xg = chilForm.sezione.getXg(alfa);

            double xTransl = chilForm.sezione.Xg;
            double yTransl = chilForm.sezione.Yg;
            var _originalMatrix = g2d.Transform;
            // Moves the origin to the section point Xg, Yg offset back by xg along the direction
            // alfa, then rotates by alfa, so local x runs along that direction and the xg returned
            // by getXg(alfa) lands on Xg, Yg.
            g2d.TranslateTransform((float)(xTransl - xg * Math.Cos(alfa)), (float)(yTransl - xg * Math.Sin(alfa)));
            g2d.RotateTransform((float)(alfa * 180 / Math.PI));
            g2d.ScaleTransform(1, 1);
            // Neutral-axis reference line along local x, from getXmaxCls to getXminCls.
            g2d.DrawLine(new Pen(Color.LightGray, 2), (int)xAsse, 0, (int)xDrawMin, 0);
            double xi = xDrawMin;
            double xf = xDrawMin + dx;
            // Plots the concrete stress diagram in 5 mm steps: strain is linear, eg + chi * (x -
            // xg), each end is mapped to stress by getSigmaCls, and the stress is drawn as the
            // local y value.
            while (xf < xAsse)
            {
                double eX = eg + chi * (xi - xg);
                double yi = chilForm.sezione.calcestruzzo.getSigmaCls(eX, false);
                double eXf = eg + chi * (xf - xg);
                double yf = chilForm.sezione.calcestruzzo.getSigmaCls(eXf, false);
                g2d.DrawLine(penGreen, (int)(xi), (int)(yi), (int)(xf), (int)(yf));

                xi += dx;
                xf += dx;
            }

            g2d.Transform = _originalMatrix;

            // The legend and labels are placed in panel pixels, so the transform is reset to
            // identity, not to the section transform.
            g2d.Transform = new Matrix();

            const int h = 10;
            double xa = Width - 100;
            double ya = 50;
            double size = 20;
            // Eleven swatches run down from y = 50 in 20-pixel steps, from max stress (red, val 1)
            // at the top to min stress (blue, val 0) at the bottom, each labelled with one
            // decimal.
            for (int i = 0; i <= h; i++)
            {
                Rectangle r = new Rectangle((int)(xa - size / 2), (int)(ya - size / 2), (int)size,
                    (int)size);
                double val = 1 - i / (double)h;
                Color c = Color.FromArgb(
                    (int)(Ra + deltaR * val),
                    (int)(Ga + deltaG * val),
                    (int)(Ba + deltaB * val));
                g2d.FillRectangle(new SolidBrush(c), r);
                g2d.DrawString(String.Format("{0:0.0}", minSigma + (maxSigma - minSigma) * val),
                    new Font("Arial", 12), brushLightGray, (int)(xa + size), (int)(ya - size / 2));
                ya += size;

            }

            xa = 50;
            ya = 50;
            // Axial force and the two resisting moments of the chosen result are written at the
            // top left.
            string l = $"N = {String.Format("{0:0.0 kN}", mr.azioniNMV.N)}";
            g2d.DrawString(l, font1, brushLightGray, (int)xa, (int)ya);
            l = $"MxRd = {String.Format("{0:0.0 kNm}", mr.Mrdx)}";
            g2d.DrawString(l, font1, brushLightGray, (int)xa, (int)(ya + size));
            l = $"MyRd = {String.Format("{0:0.0 kNm}", mr.Mrdy)}";
            g2d.DrawString(l, font1, brushLightGray, (int)xa, (int)(ya + 2 * size));
            g2d.Transform = _originalMatrix;
        }

        public void setCombinazione(CAzioniN_M_V combo)
        {
            currentCombo = combo;
            backingImage?.Dispose();
            backingImage = null;
            this.Invalidate();

        }

        /// <summary>
        /// Cancelling returns to no command and clears the preview; Invalidate only queues a
        /// repaint, so clearing tmpBars after it still takes effect before painting.
        /// </summary>
        private void pressedEsc()
        {
            if (activeCommand != MODO_VISUALIZZAZIONE_INI)
                switch (activeCommand)
                {
                    case CMD_SINGOLA_BARRA:
                        activeCommand = MODO_VISUALIZZAZIONE_INI;
                        Cursor = null;
                        Invalidate();
                        tmpBars = null;
                        break;
                    case CMD_BARRE_SU_LATO:
                    case CMD_MOVING_BAR:
                        activeCommand = MODO_VISUALIZZAZIONE_INI;
                        commandFase = 0;
                        Cursor = null;
                        Invalidate();
                        tmpBars = null;
                        break;
                }
        }

        /// <summary>
        /// The first preview centre becomes the bar's new position, and the command ends whether or
        /// not a preview existed.
        /// </summary>
        private void mouseClickCMDMovingBarra(MouseEventArgs e)
        {
            if (tmpBars != null && tmpBars.Count != 0)
            {
                ArrayList points = FromElipseToPointRealCoordinate(tmpBars);
                if (points.Count > 0)
                {
                    PointDouble p = (PointDouble)points[0];
                    chilForm.sezione.MoveBar(selectedBar, p);
                }
            }

            tmpBars = null;
            activeCommand = MODO_VISUALIZZAZIONE_INI;
        }

        /// <summary>
        /// Two-click command: the first click stores the snapped start point, and the second
        /// commits every preview bar at currentDiameter and returns to phase 0 with the command
        /// still active.
        /// </summary>
        private void mouseClickCMDBarreSuLato(MouseEventArgs e)
        {
            PointDouble snappedPoint = snapToPolygon(poligoniCopriferro, e.Location);
            if (commandFase == 0)
            {
                firstPick = snappedPoint;
                commandFase = 1;
            }
            else
            {
                chilForm.sezione.AddBars(FromElipseToPointRealCoordinate(tmpBars), currentDiameter);
                tmpBars = null;
                commandFase = 0;
            }
        }

        /// <summary>
        /// Returns the lowest-index bar within snapSize of the cursor, not the nearest one, or -1
        /// when there is none.
        /// </summary>
        private int getBarraSnapped(System.Drawing.Point p)
        {
            double[,] armatura = chilForm.sezione.armature.getAsVector();
            if (armatura == null) return -1;
            PointDouble pointReal = toRealCoordinate(new System.Drawing.Point(p.X, p.Y));
            for (int i = 0; i < armatura.GetLength(0); i++)
            {
                double dx = armatura[i, 0] - pointReal.x0;
                double dy = armatura[i, 1] - (pointReal.y0);
                double dist = Math.Pow(dx * dx + dy * dy, 0.5);
                if (dist < snapSize) return i;
            }

            return -1;
        }

        /// <summary>
        /// Returns the first vertex of any section loop within snapSize of the cursor, or null.
        /// </summary>
        private GeometryClassLibrary.Point getNodeSnapped(System.Drawing.Point p)
        {
            PointDouble pointReal = toRealCoordinate(new System.Drawing.Point(p.X, p.Y));
            GeometryClassLibrary.Point sp= new GeometryClassLibrary.Point(new UnitClassLibrary.DistanceUnit.Distance(pointReal.x0, new UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit.Millimeter()), new UnitClassLibrary.DistanceUnit.Distance(pointReal.y0, new UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit.Millimeter()));
            foreach (Polygon pl in chilForm.sezione.getSectionLoops)
            {
                foreach (GeometryClassLibrary.Point pT in pl.Vertices)
                    if (pT.DistanceTo(sp).ValueInMillimeters < snapSize) return pT;
            }

            return null;
        }

        /// <summary>
        /// Returns the first section edge within snapSize of the cursor, or null.
        /// </summary>
        private LineSegment getLineSnapped(System.Drawing.Point p)
        {
            PointDouble pointReal = toRealCoordinate(p);
            
            GeometryClassLibrary.Point sp = new GeometryClassLibrary.Point(new UnitClassLibrary.DistanceUnit.Distance(pointReal.x0, new UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit.Millimeter()), new UnitClassLibrary.DistanceUnit.Distance(pointReal.y0, new UnitClassLibrary.DistanceUnit.DistanceTypes.Metric.MillimeterUnit.Millimeter()));
            foreach (Polygon pl in chilForm.sezione.getSectionLoops)
            {
                foreach (LineSegment pT in pl.LineSegments)
                    if (sp.DistanceTo(pT).ValueInMillimeters < snapSize) return pT;
            }

            return null;
        }

        /// <summary>
        /// Adds the previewed bar and leaves the command active, so more bars can be placed.
        /// </summary>
        private void mouseClickCMDSingolaBarra(MouseEventArgs e)
        {
            if (tmpBars != null && tmpBars.Count != 0)
                chilForm.sezione.AddBars(FromElipseToPointRealCoordinate(tmpBars), currentDiameter);
        }

        private void mouseMovingSelectedBarra(MouseEventArgs e)
        {
            System.Drawing.Point p = e.Location;
            PointDouble snappedPoint = snapToPolygon(poligoniCopriferro, p);
            double diam = currentDiameter * fscale / 2;
            if (tmpBars == null)
            {
                tmpBars = new ArrayList();
                RectangleDouble r = new RectangleDouble(snappedPoint.x0 - diam,
                    snappedPoint.y0 - diam,
                    2 * diam, 2 * diam
                );
                tmpBars.Add(r);
            }

            // The single preview rectangle is reused and re-framed on each move, not replaced.
            RectangleDouble existingRectangle = (RectangleDouble)tmpBars[0];
            existingRectangle.setFrame(snappedPoint.x0 - diam, snappedPoint.y0 - diam,
                2 * diam, 2 * diam);
            Invalidate();
        }

        private void mouseMovedCMDBarreSuLato(MouseEventArgs e)
        {
            if (commandFase == 0)
            {
                mouseMovedCMDSingolaBarra(e);
            }
            else
            {
                System.Drawing.Point p = e.Location;
                PointDouble snappedPoint = snapToPolygon(poligoniCopriferro, p);
                // The radius is cut to whole pixels here, unlike the single-bar preview.
                int diam = (int)(currentDiameter * fscale / 2);
                double length = snappedPoint.distance(firstPick);
                double dist = length;
                // Bars are spread evenly with spacing no greater than currentBarSpacing: 250 mm at
                // 100 mm spacing gives ceil(2.5) = 3 intervals and 4 bars at 0, 83.3, 166.7 and
                // 250 mm. A zero length gives 1 interval, so two bars sit on firstPick.
                int barNumber = (int)Math.Ceiling(dist / currentBarSpacing);
                if (barNumber == 0) barNumber++;

                double dx = snappedPoint.x0 - firstPick.x0;
                double dy = snappedPoint.y0 - firstPick.y0;
                tmpBars = new ArrayList();
                // The loop includes both ends, so barNumber intervals give barNumber + 1 bars from
                // firstPick to the snapped point.
                for (int i = 0; i <= barNumber; i++)
                {
                    double xCoordinate = firstPick.x0 + dx / barNumber * i;
                    double yCoordinate = firstPick.y0 + dy / barNumber * i;
                    RectangleDouble r = new RectangleDouble(
                        xCoordinate - diam, yCoordinate - diam,
                        2 * diam, 2 * diam
                    );
                    tmpBars.Add(r);
                }

                Invalidate();
            }
        }

        private void mouseMovedCMDSingolaBarra(MouseEventArgs e)
        {
            System.Drawing.Point p = e.Location;
            PointDouble snappedPoint = snapToPolygon(poligoniCopriferro, p);
            // Pixel radius; the frame is centred on the snapped millimetre point with a
            // pixel-sized width, which is what disegnaTemporaryElement draws.
            double diam =  currentDiameter * fscale / 2;
            if (tmpBars == null)
            {
                tmpBars = new ArrayList();
                RectangleDouble r = new RectangleDouble(snappedPoint.x0 - diam,
                    snappedPoint.y0 - diam,
                    2 * diam, 2 * diam
                );
                tmpBars.Add(r);
            }

            RectangleDouble existingRectangle = (RectangleDouble)tmpBars[0];
            existingRectangle.setFrame(snappedPoint.x0 - diam, snappedPoint.y0 - diam,
                2 * diam, 2 * diam);
            Invalidate();
        }

        /// <summary>
        /// Snaps in section millimetres: any vertex within snapSize wins first, then the first
        /// point the snap circle yields on any polygon edge, and otherwise the unsnapped cursor
        /// point is returned.
        /// </summary>
        private PointDouble snapToPolygon(
            IList<Polygon> polygons, System.Drawing.Point p)
        {
            PointDouble polygonPoint = toRealCoordinate(p);
            Point P =
                new Point(new Millimeter(), polygonPoint.x0, polygonPoint.y0, 0);
            Circle c = new Circle(P, new Distance(snapSize, new Millimeter()));
            foreach (Polygon pl in polygons)
            {
                foreach (Point pT in pl.Vertices)
                {
                    Distance d = pT.DistanceTo(P);
                    if (d.ValueInMillimeters < snapSize)
                    {
                        return new PointDouble(pT.X.ValueInMillimeters, pT.Y.ValueInMillimeters);
                    }
                }
            }
            foreach (Polygon pl in polygons)
            {
                foreach (LineSegment l in pl.LineSegments)
                {
                    Point ip = c.IntersectWithSegment(l);
                    if (ip != null)
                    {
                        return new PointDouble(ip.X.ValueInMillimeters, ip.Y.ValueInMillimeters);
                    }
                }
            }

            return polygonPoint;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.MouseDoubleClick += new MouseEventHandler(CPanelGraphics_MouseDoubleClick);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A middle double-click resets zoom to 1; a double-click with any button drops the cached
        /// image and redraws.
        /// </summary>
        private void CPanelGraphics_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Middle)
                fscaleZommLevel = 1;
            backingImage?.Dispose();
            backingImage = null;
            Invalidate();

        }
    }
}
