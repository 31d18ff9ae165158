/*
 * Dialog that places longitudinal bars and stirrups along a chain of structural framing members.
 * The constructor takes the first frame's horizontal axis, an origin on it and the transverse
 * direction, then puts a grid at every frame end. dtGrid1 rows describe longitudinal bars and
 * dtGrid_Staffe rows stirrups; each row keeps its polyline, link point and array extents in hidden
 * cells. pn_grafica shows an elevation along the axis and pn_graficaStaffe a section at
 * dLSectionLong. Mouse handlers edit rows, grids and section positions, then call ridisegna.
 * ok_btn_Click turns the rows into Rebar elements in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Drawing;
using Z.Expressions;
using static System.Math;
using System.Linq.Expressions;
using Autodesk.Revit.UI;
using Color = System.Drawing.Color;
using Panel = System.Windows.Forms.Panel;
using Point = System.Drawing.Point;
using TextBox = System.Windows.Forms.TextBox;

namespace Simplicity
{
    /// <summary>
    /// Both bar grids and both panels share one set of drag and snap fields, which each panel's
    /// MouseEnter and MouseLeave reset.
    /// </summary>
    public class FRM_AddFrameRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Frames to reinforce; the first one fixes the axis and hosts every rebar created on OK.
        /// </summary>
        private System.Collections.Generic.IList<FamilyInstance> lstFrames;
        private List<CS_UtilityLevel> lstLevelsSelected = new List<CS_UtilityLevel>();
        private List<CS_UtilityLevel> lstLevelsUtility = new List<CS_UtilityLevel>();
        /// <summary>
        /// Stirrup zone boundaries. lstStaffeSpacing holds one entry per grid here; once the list
        /// is sorted by coordinate, entry i is the spacing between grid i and grid i + 1.
        /// </summary>
        private List<CS_UtilityGrid> lstGridsStaffe = new List<CS_UtilityGrid>();
        /// <summary>
        /// Grid being dragged. It is created on a left press near an existing grid and, on release,
        /// added to the long grids above the origin or inserted as a stirrup boundary below it.
        /// </summary>
        private CS_UtilityGrid tmpGrid;
        /// <summary>
        /// Grid whose tag is under the cursor; a left click opens FRM_UtilityGridSet for it.
        /// </summary>
        private CS_UtilityGrid tmpGrdUtility;
        /// <summary>
        /// Grids along the axis, each stored as a distance from xyzOrigin along dirOrizzontale.
        /// Grids without linkedGrid are drawn as named lines; linked ones are drawn as offsets from
        /// their parent.
        /// </summary>
        private List<CS_UtilityGrid> lstGgridLong = new List<CS_UtilityGrid>();
        private Document doc;
        private List<RebarShape> lstShape;
        private List<string> layouts;
        private List<double> rotations;
        private List<string> parameters;
        private List<Level> lstLevels;
        private List<RebarBarType> lstBarTypes;
        /// <summary>
        /// Model units per pixel for the elevation. Each image build sets it, and the coordinate
        /// conversions reuse it, including as the base of the 8, 10 and 15 px snap tolerances.
        /// </summary>
        private double f1;
        /// <summary>
        /// Model units per pixel for the section panel, used the same way.
        /// </summary>
        private double f2;
        /// <summary>
        /// Index of the spacing label under the cursor, or -1 when none; a left click edits
        /// lstStaffeSpacing at that index.
        /// </summary>
        private int nPassoStaffeSelected = -1;
        private List<double> lstStaffeSpacing = new List<double>();
        /// <summary>
        /// Hit rectangles of the spacing labels in elevation model units, rebuilt by getImage in
        /// the order of lstStaffeSpacing.
        /// </summary>
        private List<RectangleF> lstStaffeSpacingRecs = new List<RectangleF>() { new RectangleF() };
        /// <summary>
        /// Elevation bitmap that ridisegnaSezione draws when it is not null. Handlers set it to
        /// null whenever the picture changes, so the next repaint rebuilds it.
        /// </summary>
        private Image bufferedImage;
        /// <summary>
        /// Point under the cursor matched by a snap search, in model units of the panel where it
        /// was found.
        /// </summary>
        private XYZ snapPoint;
        /// <summary>
        /// Snap point where a shape drag began.
        /// </summary>
        private XYZ startPoint;
        /// <summary>
        /// Current drag target: the snapped point, or the raw cursor position when nothing snaps.
        /// </summary>
        private XYZ endPoint;
        /// <summary>
        /// Drag displacement endPoint - startPoint. It is added to the drawn constraint curves
        /// during a drag, applied to the row on mouse up, and then reset to zero.
        /// </summary>
        private XYZ dxyOrigin = new XYZ();
        private XYZ dxyStaffe = new XYZ();
        /// <summary>
        /// Segment index and end selector of the last snap on the selected row's curves; written to
        /// the row's linkPoint when a shape drag ends.
        /// </summary>
        private int[] linkedPointSnap = new int[2];
        /// <summary>
        /// 1 while a shape drag is under way, 0 otherwise.
        /// </summary>
        private int modeMoving = 0;
        /// <summary>
        /// Side of the lock icon in pixels; multiplied by the scale factor when the icon is drawn
        /// in model units.
        /// </summary>
        private float icoDim = 15f;
        private bool mouseDown = false;
        private bool movingIco = false;
        private IList<Curve> curvesConstrainTemp;
        private IList<Curve> curvesConstrainStaffeTemp;
        /// <summary>
        /// Which of the found candidates is previewed as the stretch target. Tab increments it, and
        /// it wraps to 0 past the last candidate.
        /// </summary>
        private int nItersectionP = 0;
        private Units unit;
        /// <summary>
        /// Extents that getFattoreDiScala fits into the elevation panel.
        /// </summary>
        private double Xmin = 0, Xmax = 10;
        private double Hmin = 0, Hmax = 10;
        /// <summary>
        /// Zoom multiplier for the elevation; the wheel changes it and a middle double-click resets
        /// it to 1.
        /// </summary>
        private double scaleWindow1 = 1;
        /// <summary>
        /// Pan offset in pixels, the cursor position at the middle-button press, and the pan offset
        /// at that moment. Panning sets the offset to current position - press position + start
        /// offset.
        /// </summary>
        private int dxWidow = 0, dyWidow = 0;
        private int dxWindowBottonDown = 0, dyWindowBottonDown = 0;
        private int dxWindowStart = 0, dyWindowStart = 0;
        /// <summary>
        /// Lock icon rectangle shared by both panels, rewritten by whichever image was built last.
        /// </summary>
        private RectangleF icoRec;
        /// <summary>
        /// Origin of the elevation axis. Its horizontal position is the foot of the perpendicular
        /// from the world origin to the first frame's line; its Z is that frame's start height.
        /// </summary>
        private XYZ xyzOrigin;
        /// <summary>
        /// Unit horizontal direction of the first frame.
        /// </summary>
        private XYZ dirOrizzontale;
        /// <summary>
        /// Position along dirOrizzontale where the transverse section is taken.
        /// </summary>
        private double dLSectionLong = 0;
        /// <summary>
        /// Horizontal direction across the members, dirOrizzontale × Z.
        /// </summary>
        private XYZ dirTrasversale;
        /// <summary>
        /// Offset along dirTrasversale of the vertical plane that cuts the elevation; it is also
        /// where the cut line is drawn in the section.
        /// </summary>
        private double dxSectionTrasv = 0;
        private bool movingSezione = false;
        /// <summary>
        /// Column outlines cut by the vertical plane of the axis, one list per column.
        /// </summary>
        private IList<IList<CurveLoop>> colonneLoop;
        /// <summary>
        /// The same outlines offset by 0.05 model units, drawn as dashed lines.
        /// </summary>
        private IList<IList<CurveLoop>> colonneLoopCopriferro;
        /// <summary>
        /// Cached section bitmap, following the same rules as bufferedImage.
        /// </summary>
        private Image bufferedImageStaffe;
        private Bitmap ico = new Bitmap(Properties.Resources.Lock_32x32);
        /// <summary>
        /// Pan state for the section panel, used like the elevation's.
        /// </summary>
        private int dxWidowStaffe = 0, dyWidowStaffe = 0;
        private int dxWindowBottonDownStaffe = 0, dyWindowBottonDownStaffe = 0;
        private int dxWindowStartStaffe = 0, dyWindowStartStaffe = 0;
        /// <summary>
        /// Zoom multiplier for the section panel.
        /// </summary>
        double scaleWindow3 = 1;
        /// <summary>
        /// Row index of the start grip under the cursor in the section, or -1 when none.
        /// </summary>
        private int nGripStartSelected;
        /// <summary>
        /// Rectangles of the first bar of each dtGrid1 row in the section, one per row; empty when
        /// that bar misses the section.
        /// </summary>
        private List<RectangleF> recSGripBarStart = new List<RectangleF>();
        /// <summary>
        /// Row index of the end grip under the cursor in the section, or -1 when none.
        /// </summary>
        private int nGripEndSelected;
        /// <summary>
        /// Rectangles of the last bar of each dtGrid1 row in the section, aligned with the start
        /// list.
        /// </summary>
        private List<RectangleF> recSGripBarENd = new List<RectangleF>();
        System.ComponentModel.IContainer components = null;
        private GroupBox groupBox2;
        private Button cancel_btn;
        private Button ok_btn;
        private SplitContainer splitContainer1;
        private Panel pn_grafica;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainer2;
        private Button btExport;
        private Button btImport;
        private NumericUpDown numericUpDownStaffe;
        private Label lblStaffe;
        private DataGridView dtGrid_Staffe;
        private Panel pn_graficaStaffe;
        private Label lblNumberOfBar2;
        private Label lblNumberOfBar1;
        private Label lblOffsetDir1;
        private NumericUpDown numUpDown;
        private Label lbNbarDir1;
        private DataGridView dtGrid1;

        /// <summary>
        /// Sets up the form for the given frames. With no frames it warns and disposes itself
        /// before touching any geometry.
        /// </summary>
        public FRM_AddFrameRebars(Autodesk.Revit.DB.Document doc, IList<FamilyInstance> frames)
        {
            InitializeComponent();
            lstFrames = frames;
            this.doc = doc;
            if (frames == null || frames.Count == 0)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_MessageNoColumn", Cs_PannelloSimplicity.cI));
                this.Dispose();
                return;
            }
            // The axis comes from the first frame only: its start-to-end direction, flattened to
            // XY and normalised. dirTrasversale = dirOrizzontale × Z is horizontal and
            // perpendicular to it.
            LocationCurve lc = frames[0].Location as LocationCurve;
            XYZ pf0 = lc.Curve.GetEndPoint(0);
            XYZ pft = lc.Curve.GetEndPoint(1);
            XYZ pv = new XYZ(pf0.X, pf0.Y, 0);
            dirOrizzontale = (pft - pf0);
            dirOrizzontale = new XYZ(dirOrizzontale.X, dirOrizzontale.Y, 0).Normalize();
            dirTrasversale = dirOrizzontale.CrossProduct(XYZ.BasisZ);
            // Intersecting the transverse line through the world origin with the horizontal line
            // through the frame start gives the foot of the perpendicular, so
            // xyzOrigin·dirOrizzontale is 0. Example: an axis along X through (5, 2) gives (0, 2).
            Line l1 = Line.CreateUnbound(new XYZ(), dirTrasversale);
            Line l2 = Line.CreateUnbound(pv, dirOrizzontale);
            IntersectionResultArray resArray;
            if ((l1.Intersect(l2, out resArray) == SetComparisonResult.Overlap))
            {
                xyzOrigin = resArray[0].XYZPoint;
            }

            // The origin is raised to the first frame's start Z.
            this.xyzOrigin += new XYZ(0, 0, pf0.Z);
            // Grid 0 sits at the first frame's start, plus one grid per frame end, each as a
            // distance along dirOrizzontale; N frames give N + 1 grids.
            lstGgridLong.Add(new CS_UtilityGrid((pf0 - this.xyzOrigin).DotProduct(dirOrizzontale), "Grid 0"));
            int contGrid = 1;
            foreach (FamilyInstance fi in frames)
            {
                XYZ pft_ = (fi.Location as LocationCurve).Curve.GetEndPoint(1);
                lstGgridLong.Add(new CS_UtilityGrid((pft_ - this.xyzOrigin).DotProduct(dirOrizzontale), "Grid " + contGrid.ToString()));
                contGrid++;
            }

            // Every long grid also starts as a stirrup boundary with a default spacing of 20 cm in
            // internal units, so both stirrup lists begin at the same length.
            foreach (CS_UtilityGrid grid in lstGgridLong)
            {
                lstGridsStaffe.Add(grid);
                lstStaffeSpacing.Add(UnitUtils.ConvertToInternalUnits(20, UnitTypeId.Centimeters));
            }
            
            unit = doc.GetUnits();
            this.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_Formtitle", Cs_PannelloSimplicity.cI);
            lbNbarDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir1", Cs_PannelloSimplicity.cI);
            lblStaffe.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Staffe", Cs_PannelloSimplicity.cI);
            lblOffsetDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_OffsetCover", Cs_PannelloSimplicity.cI);
            Units u = doc.GetUnits();
            ForgeTypeId fid = u.GetFormatOptions(SpecTypeId.ReinforcementCover).GetUnitTypeId();
            // Shapes, bar types and levels come from the document. parameters gathers the distinct
            // segment-length parameter names over all shapes, and each becomes one hidden column.
            this.lstShape = Cs_Filtri.getAllRebarShape(doc);
            this.lstBarTypes = Cs_Filtri.getAllRebarBarType(doc);
            this.lstLevels = Cs_Filtri.getAllLevels(doc);
            this.rotations = new List<double>() { 0, 90, 180 };
            this.parameters = getAllRebarShapeParameter(doc, lstShape);
            this.layouts = new List<string>() { Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_single", Cs_PannelloSimplicity.cI),
                                                    Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_FixNumb", Cs_PannelloSimplicity.cI),
                                                    Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_MaxSapc", Cs_PannelloSimplicity.cI),
                                                    Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_Mumb_Spacing", Cs_PannelloSimplicity.cI),
                                                    Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_MinClearSapc", Cs_PannelloSimplicity.cI)};
            dtGrid1.MultiSelect = false;
            dtGrid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGrid_Staffe.MultiSelect = false;
            dtGrid_Staffe.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGrid_Staffe.MultiSelect = false;
            dtGrid_Staffe.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // All structural columns are cut by the axis's vertical plane, limited to 4 units
            // below and above the origin height. Both the plain and the offset outlines feed the
            // elevation drawing.
            IList<FamilyInstance> le = Cs_Filtri.getAllStructuralColumn(doc);
            this.colonneLoop = getColonneIntersecanti(doc, le, xyzOrigin, dirOrizzontale);
            this.colonneLoopCopriferro = getColonneIntersecantiCopriferro(doc, le, xyzOrigin, dirOrizzontale);
            // The grids get their columns only after every list they bind to is ready.
            if (frames != null && frames.Count > 0) { aggiornaLista(); }
            else
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_MessageNoColumn", Cs_PannelloSimplicity.cI));
                this.Dispose();
            }
        }

        /// <summary>
        /// Cuts each column with the vertical plane through origin along orizzDir. The cut is
        /// bounded by an upward-facing plane 4 units below origin.Z and a downward-facing one 4
        /// units above it.
        /// </summary>
        private IList<IList<CurveLoop>> getColonneIntersecanti(Document doc, IList<FamilyInstance> columns, XYZ origin, XYZ orizzDir)
        {
            Plane plabs = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, origin.Z - 4));
            Plane plsus = Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), new XYZ(0, 0, origin.Z + 4));
            return getAllInstanceCurveLoops(columns, origin, orizzDir, plabs, plsus);
        }

        /// <summary>
        /// Same cut as getColonneIntersecanti, except each loop is replaced by
        /// CurveLoop.CreateViaOffset at 0.05 about dirTrasversale. Returns one list per column, in
        /// input order.
        /// </summary>
        private IList<IList<CurveLoop>> getColonneIntersecantiCopriferro(Document doc, IList<FamilyInstance> columns, XYZ origin, XYZ orizzDir)
        {
            Plane plabs = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, new XYZ(0, 0, origin.Z - 4));
            Plane plsus = Plane.CreateByNormalAndOrigin(XYZ.BasisZ.Negate(), new XYZ(0, 0, origin.Z + 4));
            IList<IList<CurveLoop>> ret = new List<IList<CurveLoop>>();
            Plane pl_tmp = Plane.CreateByOriginAndBasis(origin, orizzDir, XYZ.BasisZ);
            foreach (FamilyInstance frame in columns)
            {
                IList<CurveLoop> curveLoops = new List<CurveLoop>();
                IList<CurveLoop> loop = CS_GraphicUtility_Solid.GetSectionLoop(doc, frame, pl_tmp, plabs, plsus);
                foreach (CurveLoop lp in loop)
                    curveLoops.Add(CurveLoop.CreateViaOffset(lp, 0.05, dirTrasversale));
                ret.Add(curveLoops);
            }
            return ret;
        }

        /// <summary>
        /// Turns 3D loops into GraphicsPath figures in elevation coordinates: x is each point's
        /// distance from origine along direction, and y its absolute Z. The nesting of members and
        /// loops is kept, and each curve is cast to Line. Example: origine at the world origin,
        /// direction X and point (3, 1, 2) give (3, 2).
        /// </summary>
        private IList<IList<GraphicsPath>> getFramesSectionPath(IList<IList<CurveLoop>> curveLoops, XYZ direction, XYZ origine)
        {
            IList<IList<GraphicsPath>> ret = new List<IList<GraphicsPath>>();
            foreach (IList<CurveLoop> clist in curveLoops)
            {
                IList<GraphicsPath> grPaths = new List<GraphicsPath>();
                foreach (CurveLoop curveloop1 in clist)
                {
                    GraphicsPath g = new GraphicsPath();
                    foreach (Line l in curveloop1)
                    {
                        XYZ p0 = l.GetEndPoint(0);
                        double x0 = (p0 - origine).DotProduct(direction);
                        XYZ p1 = l.GetEndPoint(1);
                        double x1 = (p1 - origine).DotProduct(direction);
                        g.AddLine(new PointF((float)x0, (float)p0.Z), new PointF((float)x1, (float)p1.Z));
                    }
                    grPaths.Add(g);
                }
                ret.Add(grPaths);
            }
            return ret;
        }

        /// <summary>
        /// Cuts each frame with the vertical plane spanned by DirectionH and Z through origin and
        /// returns its loops in input order. The limit planes, possibly null, go straight to
        /// GetSectionLoop.
        /// </summary>
        private IList<IList<CurveLoop>> getAllInstanceCurveLoops(IList<FamilyInstance> frames, XYZ origin, XYZ DirectionH, Plane inflimit, Plane supLimit)
        {
            IList<IList<CurveLoop>> ret = new List<IList<CurveLoop>>();
            Plane plane = Plane.CreateByOriginAndBasis(origin, DirectionH, XYZ.BasisZ);
            IList<CurveLoop> loop;
            foreach (FamilyInstance frame in frames)
            {
                loop = CS_GraphicUtility_Solid.GetSectionLoop(doc, frame, plane, inflimit, supLimit);
                ret.Add(loop);
            }
            return ret;
        }
        
        /// <summary>
        /// Builds the columns of both grids. Cells are looked up by Name everywhere else, so these
        /// names must match every lookup. The shape and bar type combos hold names, later resolved
        /// by matching Name against lstShape and lstBarTypes.
        /// </summary>
        private void aggiornaLista()
        {
            DataGridViewComboBoxColumn cShape = new DataGridViewComboBoxColumn();
            cShape.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarShape", Cs_PannelloSimplicity.cI);
            cShape.DataSource = lstShape;
            cShape.Name = "shape";
            cShape.AutoComplete = true;
            cShape.DisplayMember = "Name";
            cShape.Width = 100;
            dtGrid1.Columns.Add(cShape);

            DataGridViewComboBoxColumn cBarType = new DataGridViewComboBoxColumn();
            cBarType.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarType", Cs_PannelloSimplicity.cI);
            cBarType.DataSource = lstBarTypes;
            cBarType.Name = "barType";
            cBarType.AutoComplete = true;
            cBarType.DisplayMember = "Name";
            cBarType.Width = 100;
            dtGrid1.Columns.Add(cBarType);

            // Typed int so the (int) casts on this cell elsewhere succeed.
            DataGridViewTextBoxColumn cNumber = new DataGridViewTextBoxColumn();
            cNumber.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Number", Cs_PannelloSimplicity.cI) ;
            cNumber.Name = "number";
            cNumber.Width = 50;
            cNumber.ValueType = typeof(int);
            dtGrid1.Columns.Add(cNumber);

            ForgeTypeId un = unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();
            DataGridViewTextBoxColumn cArrayLenght = new DataGridViewTextBoxColumn();
            un = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
            // The header ends with the abbreviation of the project's length unit.
            string cArrayLenghtHeader = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_ArrayLength", Cs_PannelloSimplicity.cI);
            cArrayLenghtHeader = cArrayLenghtHeader + " (" + Cs_Costanti.UnitTypeIdAbbreviation[un.GetHashCode()] + ")";
            cArrayLenght.HeaderText = cArrayLenghtHeader;
            cArrayLenght.Name = "arrayLength";
            cArrayLenght.ValueType = typeof(double);
            cArrayLenght.Width = 50;
            dtGrid1.Columns.Add(cArrayLenght);

            // When this is ticked, dtGrid_CellValueChanged locks arrayLength and sets it to 0.
            DataGridViewCheckBoxColumn cSameSis = new DataGridViewCheckBoxColumn();
            cSameSis.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_SameOfLength", Cs_PannelloSimplicity.cI);
            cSameSis.Name = "sameOf";
            cSameSis.Width = 50;
            dtGrid1.Columns.Add(cSameSis);

            // When ticked, the first and last bars of the array are left out, both on screen and
            // in the created layout.
            DataGridViewCheckBoxColumn cHideRebarExtr = new DataGridViewCheckBoxColumn();
            cHideRebarExtr.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_HideFirstLast", Cs_PannelloSimplicity.cI); ;
            cHideRebarExtr.Name = "hideFirstLast";
            cHideRebarExtr.Width = 50;
            dtGrid1.Columns.Add(cHideRebarExtr);

            // Rotation offers 0, 90 and 180 degrees as doubles, read back with (double) casts in
            // the handlers.
            DataGridViewComboBoxColumn cRotation = new DataGridViewComboBoxColumn();
            cRotation.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Rotation", Cs_PannelloSimplicity.cI);
            cRotation.Name = "rotation";
            cRotation.DataSource = rotations;
            cRotation.Width = 50;
            cRotation.ValueType = typeof(double);
            dtGrid1.Columns.Add(cRotation);

            DataGridViewCheckBoxColumn cMirror = new DataGridViewCheckBoxColumn();
            cMirror.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Mirror", Cs_PannelloSimplicity.cI);
            cMirror.Name = "mirror";
            cMirror.Width = 50;
            dtGrid1.Columns.Add(cMirror);

            ForgeTypeId ul = unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();
            // One hidden double column per segment-length parameter; the RowStateChanged handler
            // locks the ones the selected shape does not drive.
            foreach (string par in parameters)
            {
                DataGridViewTextBoxColumn cParnane = new DataGridViewTextBoxColumn();
                cParnane.HeaderText = par + " (" + Cs_Costanti.UnitTypeIdAbbreviation[ul.GetHashCode()] + ")";
                cParnane.Width = 50;
                cParnane.Name = par;
                cParnane.Visible = false;
                cParnane.ValueType = typeof(double);
                dtGrid1.Columns.Add(cParnane);
            }

            // Hidden cells hold objects, not text. curves holds the polyline as a list of curves,
            // linkPoint an int[2] with segment index and end selector, and arrayPoint a double[2]
            // with the start and end of the bar array along dirTrasversale.
            DataGridViewTextBoxColumn cCurves = new DataGridViewTextBoxColumn();
            cCurves.HeaderText = "curves";
            cCurves.Name = "curves";
            cCurves.Width = 5;
            cCurves.Visible = false;
            dtGrid1.Columns.Add(cCurves);

            DataGridViewTextBoxColumn cCurvesC = new DataGridViewTextBoxColumn();
            cCurvesC.HeaderText = "curvesCostrain";
            cCurvesC.Name = "curvesCostrain";
            cCurvesC.Width = 5;
            cCurvesC.Visible = false;
            dtGrid1.Columns.Add(cCurvesC);
            
            DataGridViewTextBoxColumn cLinkPoint = new DataGridViewTextBoxColumn();
            cLinkPoint.HeaderText = "linkPoint";
            cLinkPoint.Name = "linkPoint";
            cLinkPoint.Width = 5;
            cLinkPoint.Visible = false;
            dtGrid1.Columns.Add(cLinkPoint);
            DataGridViewTextBoxColumn cArrayPoint = new DataGridViewTextBoxColumn();

            cArrayPoint.HeaderText = "arrayPoint";
            cArrayPoint.Name = "arrayPoint";
            cArrayPoint.Width = 5;
            cArrayPoint.Visible = false;
            dtGrid1.Columns.Add(cArrayPoint);
            // Rows come only from the up-down control, so there is no empty new-row at the bottom
            // to be read as a bar.
            dtGrid1.AllowUserToAddRows = false;

            // The stirrup grid has no number, array or sameOf columns, and its parameter headers
            // use the reinforcement spacing unit.
            DataGridViewComboBoxColumn cStaffeShape = new DataGridViewComboBoxColumn()
            {
                HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarShape", Cs_PannelloSimplicity.cI),
                DataSource = lstShape,
                Name = "shape",
                AutoComplete = true,
                DisplayMember = "Name",
                Width = 100
            };
            dtGrid_Staffe.Columns.Add(cStaffeShape);

            DataGridViewComboBoxColumn cStaffeBarType = new DataGridViewComboBoxColumn();
            cStaffeBarType.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarType", Cs_PannelloSimplicity.cI);
            cStaffeBarType.DataSource = lstBarTypes;
            cStaffeBarType.Name = "barType";
            cStaffeBarType.AutoComplete = true;
            cStaffeBarType.DisplayMember = "Name";
            cStaffeBarType.Width = 100;
            dtGrid_Staffe.Columns.Add(cStaffeBarType);

            DataGridViewComboBoxColumn cStaffeRotation = new DataGridViewComboBoxColumn();
            cStaffeRotation.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Rotation", Cs_PannelloSimplicity.cI);
            cStaffeRotation.Name = "rotation";
            cStaffeRotation.DataSource = rotations;
            cStaffeRotation.Width = 50;
            cStaffeRotation.ValueType = typeof(double);
            dtGrid_Staffe.Columns.Add(cStaffeRotation);

            DataGridViewCheckBoxColumn cStaffeMirror = new DataGridViewCheckBoxColumn();
            cStaffeMirror.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Mirror", Cs_PannelloSimplicity.cI);
            cStaffeMirror.Name = "mirror";
            cStaffeMirror.Width = 50;
            dtGrid_Staffe.Columns.Add(cStaffeMirror);

            ForgeTypeId ut = unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
            foreach (string par in parameters)
            {
                DataGridViewTextBoxColumn cParnane = new DataGridViewTextBoxColumn();
                cParnane.HeaderText = par + " (" + Cs_Costanti.UnitTypeIdAbbreviation[ut.GetHashCode()] + ")";
                cParnane.Width = 50;
                cParnane.Name = par;
                cParnane.Visible = false;
                cParnane.ValueType = typeof(double);
                dtGrid_Staffe.Columns.Add(cParnane);
            }
            
            DataGridViewTextBoxColumn cStaffeCurves = new DataGridViewTextBoxColumn();
            cStaffeCurves.HeaderText = "curves";
            cStaffeCurves.Name = "curves";
            cStaffeCurves.Width = 5;
            cStaffeCurves.Visible = false;
            dtGrid_Staffe.Columns.Add(cStaffeCurves);

            DataGridViewTextBoxColumn cStaffeCurvesC = new DataGridViewTextBoxColumn();
            cStaffeCurvesC.HeaderText = "curvesCostrain";
            cStaffeCurvesC.Name = "curvesCostrain";
            cStaffeCurvesC.Width = 5;
            cStaffeCurvesC.Visible = false;
            dtGrid_Staffe.Columns.Add(cStaffeCurvesC);

            DataGridViewTextBoxColumn cStaffeLinkPoint = new DataGridViewTextBoxColumn();
            cStaffeLinkPoint.HeaderText = "linkPoint";
            cStaffeLinkPoint.Name = "linkPoint";
            cStaffeLinkPoint.Width = 5;
            cStaffeLinkPoint.Visible = false;
            dtGrid_Staffe.Columns.Add(cStaffeLinkPoint);

            dtGrid_Staffe.AllowUserToAddRows = false;

        }


        private double[] getH_W_PianoSezionato(FamilyInstance colonna, bool mayorPlane)
        {
            return new double[2];
        }
        
        /// <summary>
        /// Creates all rebars in one transaction, then disposes the form. Each dtGrid1 row gives
        /// one shape-driven Rebar, and each dtGrid_Staffe row gives one Rebar per gap between
        /// consecutive stirrup grids; all are hosted by the first frame. Rows whose shape name
        /// matches no RebarShape are skipped.
        /// </summary>
        private void ok_btn_Click(object sender, EventArgs e)
        {
            using (Transaction t = new Transaction(doc))
            {
                if (t.Start("AddRebarFonda") == TransactionStatus.Started)
                {
                    foreach (DataGridViewRow row in dtGrid1.Rows)
                    {
                        DataGridViewCheckBoxCell mirror_cell = (DataGridViewCheckBoxCell)row.Cells["mirror"];
                        // Unset check boxes hold null and count as false.
                        bool mirror = mirror_cell.Value != null ? (bool)mirror_cell.Value : false;
                        int ss = (int)row.Cells["number"].Value; ;
                        DataGridViewCheckBoxCell hideFirstLast_cell = (DataGridViewCheckBoxCell)row.Cells["hideFirstLast"];
                        bool hideFirstLast = hideFirstLast_cell.Value != null ? (bool)hideFirstLast_cell.Value : false;
                        
                        List<Curve> curves = (List<Curve>)row.Cells["curves"].Value;
                        double[] arrPoint = ((double[])row.Cells["arrayPoint"].Value);
                        RebarShape rs = lstShape.Find(rh => rh.Name.Equals(row.Cells["shape"].Value));
                        if (rs == null) continue;
                        RebarBarType rb = lstBarTypes.Find(rh => rh.Name.Equals(row.Cells["barType"].Value));
                        // Row polylines keep x as distance along the axis and y as absolute Z, so
                        // the start point is xyzOrigin + x·dirOrizzontale + (y - origin Z)·Z.
                        // Example: origin Z 3 and start (2, 3.5) give a point 2 along the axis and
                        // 0.5 above the origin.
                        XYZ startP = xyzOrigin + dirOrizzontale * curves[0].GetEndPoint(0).X + XYZ.BasisZ * (curves[0].GetEndPoint(0).Y - xyzOrigin.Z);
                        double rotation = (double)row.Cells["rotation"].Value;
                        // Mirroring reverses the shape's x axis, which mirrors the shape left to
                        // right within its plane.
                        XYZ normal = mirror ? dirOrizzontale.Negate() : dirOrizzontale;


                        // The bar is moved across the member to arrayPoint[0], the first position
                        // of the array.
                        startP += dirTrasversale * arrPoint[0];
                        // The shape's x axis is dirOrizzontale (reversed when mirrored) and its y
                        // axis is Z. Rotating through startP about x × Z, the normal of that
                        // plane, turns the bar within its plane by the row's angle converted from
                        // degrees to radians.
                        Rebar createdRebar = Rebar.CreateFromRebarShape(doc, rs, rb, lstFrames[0], startP, normal, XYZ.BasisZ);
                        Line cr = Line.CreateUnbound(startP, normal.CrossProduct(XYZ.BasisZ));
                        createdRebar.Location.Rotate(cr, rotation / 180 * PI);

                        // Each segment whose length is constrained gets the length of the matching
                        // line, with segment n taking curves[n]; unconstrained segments keep the
                        // shape's value. When two projected lengths drive a segment, only the
                        // first parameter is assigned.
                        RebarShapeDefinitionBySegments rsbs = (rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments);
                        for (int n = 0; n < rsbs.NumberOfSegments; n++)
                        {
                            RebarShapeSegment rss = rsbs.GetSegment(n);
                            Line l = (Line)curves[n];
                            IList<Parameter> parseg = findSegmentLengthFromConstrains(rss, rs);
                            if (parseg == null) continue;
                            Parameter paseg = parseg[0];
                            Parameter pseg = createdRebar.GetParameters(paseg.Definition.Name)[0];
                            pseg.Set(l.Length);
                        }

                        // Setting the lengths changes where the first centerline point lies, so
                        // the bar is translated until that point is back at startP.
                        IList<Curve> centerlinesNew = createdRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                        XYZ ccEnd = centerlinesNew[0].GetEndPoint(0);
                        createdRebar.Location.Move(startP - ccEnd);
                        // Fixed-number layout of the row's bar count over |arrayPoint[1] -
                        // arrayPoint[0]|, on the normal side, keeping the end bars unless
                        // hideFirstLast is ticked.
                        createdRebar.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(ss, Abs(arrPoint[1] - arrPoint[0]), true, !hideFirstLast, !hideFirstLast);
                        RebarConstraintsManager manager = createdRebar.GetRebarConstraintsManager();
                        // For every edge handle, the first cover-constraint candidate within 0.02
                        // units of the cover is pulled onto the cover and made the preferred
                        // constraint. Handles without such a candidate keep their default.
                        foreach (RebarConstrainedHandle handle in manager.GetAllHandles())
                        {
                            // Check if the constraint is coverage or length 
                            RebarHandleType rht = handle.GetHandleType();
                            if (rht == RebarHandleType.Edge)
                            {
                                int sn = handle.GetEdgeNumber();
                                IList<RebarConstraint> rco = manager.GetConstraintCandidatesForHandle(handle);
                                foreach (RebarConstraint rc in rco)
                                {
                                    RebarConstraintType rct = rc.GetConstraintType();
                                    if (rct == RebarConstraintType.ToCover)
                                    {
                                        if (Abs(rc.GetDistanceToTargetCover()) < 0.02)
                                        {
                                            rc.SetDistanceToTargetCover(0);
                                            manager.SetPreferredConstraintForHandle(handle, rc);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //Aggiunta delle staffe
                    foreach (DataGridViewRow row in dtGrid_Staffe.Rows)
                    {
                        DataGridViewCheckBoxCell mirror_cell = (DataGridViewCheckBoxCell)row.Cells["mirror"];
                        bool mirror = mirror_cell.Value != null ? (bool)mirror_cell.Value : false;
                        List<Curve> curves = (List<Curve>)row.Cells["curves"].Value;
                        RebarShape rs = lstShape.Find(rh => rh.Name.Equals(row.Cells["shape"].Value));
                        if (rs == null) continue;
                        RebarBarType rb = lstBarTypes.Find(rh => rh.Name.Equals(row.Cells["barType"].Value));
                        double rotation = (double)row.Cells["rotation"].Value;
                        // Stirrups take dirTrasversale as their x axis, so they lie in the plane
                        // across the member.
                        XYZ normal = mirror ? dirTrasversale.Negate() : dirTrasversale;

                        // Sorted by coordinate so gap i runs from grid i to grid i + 1 and reads
                        // lstStaffeSpacing[i]. A negative spacing leaves that gap without
                        // stirrups.
                        lstGridsStaffe.Sort((a, b) => a.getCoordinate().CompareTo(b.getCoordinate()));
                        for (int i = 0; i < lstGridsStaffe.Count - 1; i++)
                        {
                            double x0 = lstGridsStaffe[i].getCoordinate();
                            double x1 = lstGridsStaffe[i + 1].getCoordinate();
                            double getSpacing = lstStaffeSpacing[i];
                            if (getSpacing < 0)
                                    continue;
                            
                            // The start point is at grid x1, the end of the gap, moved across the
                            // member by the stirrup polyline's first x and up by its first y minus
                            // the origin height. Since xyzOrigin·dirOrizzontale is 0, the distance
                            // term is x1 itself.
                            XYZ startP_ = xyzOrigin + dirOrizzontale * (x1 - xyzOrigin.DotProduct(dirOrizzontale)) + dirTrasversale * curves[0].GetEndPoint(0).X + XYZ.BasisZ * (curves[0].GetEndPoint(0).Y - xyzOrigin.Z);
                            Rebar createdRebar = Rebar.CreateFromRebarShape(doc, rs, rb, lstFrames[0], startP_, normal, XYZ.BasisZ);
                            Line cr = Line.CreateUnbound(startP_, normal.CrossProduct(XYZ.BasisZ));
                            createdRebar.Location.Rotate(cr, rotation / 180 * PI);

                            RebarShapeDefinitionBySegments rsbs = (rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments);
                            for (int n = 0; n < rsbs.NumberOfSegments; n++)
                            {
                                RebarShapeSegment rss = rsbs.GetSegment(n);
                                Line l = (Line)curves[n];
                                IList<Parameter> parseg = findSegmentLengthFromConstrains(rss, rs);
                                if (parseg == null) continue;
                                Parameter paseg = parseg[0];
                                Parameter pseg = createdRebar.GetParameters(paseg.Definition.Name)[0];
                                pseg.Set(l.Length);
                            }

                            IList<Curve> centerlinesNew = createdRebar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                            XYZ ccEnd = centerlinesNew[0].GetEndPoint(0);
                            createdRebar.Location.Move(startP_ - ccEnd);
                            // Maximum-spacing layout over the gap length x1 - x0 with that gap's
                            // spacing, first and last stirrup included.
                            createdRebar.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(getSpacing, x1 - x0, true, true, true);
                            RebarConstraintsManager manager = createdRebar.GetRebarConstraintsManager();
                            foreach (RebarConstrainedHandle handle in manager.GetAllHandles())
                            {
                                // Check if the constraint is coverage or length 
                                RebarHandleType rht = handle.GetHandleType();
                                if (rht == RebarHandleType.Edge)
                                {
                                    int sn = handle.GetEdgeNumber();
                                    IList < RebarConstraint> rco = manager.GetConstraintCandidatesForHandle(handle);
                                    foreach (RebarConstraint rc in rco)
                                    {
                                        RebarConstraintType rct = rc.GetConstraintType();
                                        if (rct == RebarConstraintType.ToCover)
                                        {
                                            if (Abs(rc.GetDistanceToTargetCover()) < 0.02)
                                            {
                                                rc.SetDistanceToTargetCover(0);
                                                manager.SetPreferredConstraintForHandle(handle, rc);
                                                break;
                                            }
                                            
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Committed once, after both grids; if the transaction does not start, nothing
                    // is created.
                    t.Commit();
                }
                else t.RollBack();
            }
            // The form closes itself after OK, whatever happened in the transaction.
            this.Dispose();
        }

        /// <summary>
        /// Returns the first structural foundation whose geometry bounding box top lies within
        /// 0.001 of z and whose plan extent contains (x0, y0), edges included; null if none does.
        /// </summary>
        private FamilyInstance getAttachedFonda(Document doc, FamilyInstance colonna, double x0, double y0, double z)
        {
            IList<FamilyInstance> listFoundation = Cs_Filtri.getAllStructuralFoundation(doc);
            foreach (FamilyInstance ff in listFoundation)
            {
                Options op = new Options();
                GeometryElement ge = ff.get_Geometry(op);
                BoundingBoxXYZ bb = ge.GetBoundingBox();
                XYZ p0 = bb.Max;
                XYZ p1 = bb.Min;
                if (Abs(p0.Z - z) > 0.001d) continue;
                else if (p0.X >= x0 && p1.X <= x0 && p0.Y >= y0 && p1.Y <= y0) return ff;
                
            }
            return null;
        }
        
        /// <summary>
        /// Splits [H0, H0 + Hpilastro] at the stirrup grid coordinates, sorting the grids in place.
        /// No grids give one range; k grids give k + 1 ranges of {start, end}. Example: H0 = 0,
        /// height 3 and grids at 1 and 2 give [0, 1], [1, 2], [2, 3]. Coordinates are used as they
        /// are, without clipping to the range.
        /// </summary>
        private List<double[]> getRangeStaffe(double H0, double Hpilastro)
        {
            List<double[]> resp = new List<double[]>();

            if (lstGridsStaffe.Count == 0)
            {
                double[] p = { H0, H0 + Hpilastro };
                resp.Add(p);
            }
            else
            {
                double h0 = H0;
                lstGridsStaffe.Sort((a, b) => a.getCoordinate().CompareTo(b.getCoordinate()));
                foreach (CS_UtilityGrid grid in lstGridsStaffe)
                {
                    double h1 = grid.getCoordinate();
                    double[] val = { h0, h1 };
                    resp.Add(val);
                    h0 = h1;
                }
                double[] value1 = { h0, H0 + Hpilastro };
                resp.Add(value1);
            }

            return resp;
        }
        
        /// <summary>
        /// Sets each constrained segment length of createdRebar from the matching line of
        /// newCurves, the same step ok_btn_Click performs inline.
        /// </summary>
        private void modificaRebar(Rebar createdRebar, RebarShape rs, IList<Curve> newCurves)
        {
            RebarShapeDefinitionBySegments rsbs = (rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments);
            for (int i = 0; i < rsbs.NumberOfSegments; i++)
            {
                RebarShapeSegment rss = rsbs.GetSegment(i);
                Line l = (Line)newCurves[i];
                IList<Parameter> parseg = findSegmentLengthFromConstrains(rss, rs);
                if (parseg == null) continue;
                Parameter paseg = parseg[0];
                Parameter pseg = createdRebar.GetParameters(paseg.Definition.Name)[0];
                pseg.Set(l.Length);
            }
        }

        /// <summary>
        /// Returns the start point lowest along hDir and Z relative to the loop plane origin. The
        /// first point visited is always taken, and a later one replaces the best only when it is
        /// no greater on both axes. Example: relative starts (0, 1), (1, 0), (0, 0) keep (0, 1),
        /// reject (1, 0) and end with (0, 0).
        /// </summary>
        private XYZ getLoopOrigin(CurveLoop lp, XYZ hDir)
        {
            
            XYZ p = lp.GetPlane().Origin;
            CurveLoopIterator ir = lp.GetCurveLoopIterator();
            double mindx = double.MaxValue;
            double minz = double.MaxValue;
            XYZ retVal = null;
            while (true)
            {
                Curve c = ir.Current;
                XYZ sPoint = c.GetEndPoint(0);
                XYZ vec01 = sPoint - p;
                double d1 = vec01.DotProduct(hDir);
                double d2 = vec01.DotProduct(new XYZ(0, 0, 1));
                if (d1 <= mindx & d2 <= minz)
                {
                    mindx = d1;
                    minz = d2;
                    retVal = sPoint;
                }
                if (!ir.MoveNext()) break;
            }
            return retVal;
        }

        /// <summary>
        /// Moves the origin to the elevation reference point plus the pan offset and flips y, so
        /// model heights grow upward on screen.
        /// </summary>
        private void setGraphicToCenter(Graphics g2d)
        {
            float[] centerTr = getCenterTraslation(g2d);
            g2d.TranslateTransform(centerTr[0] + dxWidow, centerTr[1] + dyWidow);
            g2d.ScaleTransform(1, -1);
        }

        /// <summary>
        /// Same as setGraphicToCenter, for the section panel around its own reference point.
        /// </summary>
        private void setGraphicToCenterStaffe(Graphics g2d)
        {
            float[] centerTr = getCenterTraslationStaffe(g2d);
            g2d.TranslateTransform(centerTr[0] + dxWidowStaffe, centerTr[1] + dyWidowStaffe);
            g2d.ScaleTransform(1, -1);
        }

        /// <summary>
        /// Ottiene la distanza x e y del punto di origine del sitema di riferimento a schermo rispetto all'angolo alto sinistra
        /// </summary>
        /// <param name="g2d"></param>
        /// <returns></returns>
        private float[] getCenterTraslationStaffe(Graphics g2d)
        {
            float height = g2d.VisibleClipBounds.Height;
            float width = g2d.VisibleClipBounds.Width;
            // The section origin is the panel centre.
            return new float[2] { (width) / 2, (height) / 2 };
        }

        /// <summary>
        /// Ottiene la distanza x e y del punto di origine del sitema di riferimento a schermo rispetto all'angolo alto sinistra
        /// </summary>
        /// <param name="g2d"></param>
        /// <returns></returns>
        private float[] getCenterTraslation(Graphics g2d)
        {
            float height = g2d.VisibleClipBounds.Height;
            float width = g2d.VisibleClipBounds.Width;
            // The elevation origin is centred horizontally and sits 200 px above the bottom edge.
            return new float[2] { (width) / 2, (height - 200) };
        }

        /// <summary>
        /// Model units per pixel needed to fit Xmax - Xmin across and Hmax - Hmin up the panel,
        /// less a 10 px margin, taking the larger ratio and multiplying by the zoom. Example: 10 by
        /// 10 in a 510 by 210 px panel gives max(10/500, 10/200) = 0.05. A positive wheel notch
        /// makes scaleWindow1 0.88 and f1 0.044, a closer view.
        /// </summary>
        private double getFattoreDiScala(Graphics g2d, Panel pn)
        {
            float height = g2d.VisibleClipBounds.Height;
            float width = g2d.VisibleClipBounds.Width;
            float winWidth = width - 10;
            float winHeight = height - 10;
            return Max((Xmax - Xmin) / winWidth, (Hmax - Hmin) / winHeight) * scaleWindow1;
        }

        /// <summary>
        /// The section always fits a fixed 1.5 units in both directions, then applies its own zoom.
        /// </summary>
        private double getFattoreDiScalaStaffe(Graphics g2d, Panel pn)
        {
            float height = g2d.VisibleClipBounds.Height;
            float width = g2d.VisibleClipBounds.Width;
            float winWidth = width - 10;
            float winHeight = height - 10;
            return Max((1.5) / winWidth, (1.5) / winHeight) * scaleWindow3;
        }

        /// <summary>
        /// Builds the elevation bitmap on black, in model units: after centring, the Graphics is
        /// scaled by 1 / f1, so pen widths and dash lengths are multiplied by f1 to stay in pixels.
        /// It draws the frames cut at dxSectionTrasv, the column cuts and their offsets, the
        /// section line, each frame's cover outline, the selected bar with its lock icon, the grids
        /// and offsets, and the stirrup dimension with its spacing labels. Returns null on any
        /// exception.
        /// </summary>
        private Image getImage(Panel pn_grafica)
        {
            Image ret = null;
            try
            {
                Bitmap img = new Bitmap(pn_grafica.Width, pn_grafica.Height);
                Graphics g2d = Graphics.FromImage(img);
                g2d.Clear(Color.Black);

                float height = g2d.VisibleClipBounds.Height;
                float width = g2d.VisibleClipBounds.Width;

                // Frames are recut through a plane shifted by dxSectionTrasv across the members.
                // Every path is still measured from xyzOrigin along dirOrizzontale, which that
                // shift does not change, so all layers line up.
                IList<IList<CurveLoop>> tmpLoop = getAllInstanceCurveLoops(lstFrames, xyzOrigin + dxSectionTrasv * dirTrasversale, dirOrizzontale, null, null);
                IList<IList<GraphicsPath>> paths = getFramesSectionPath(tmpLoop, dirOrizzontale, xyzOrigin);
                IList<IList<GraphicsPath>> colonneLoopPath = getFramesSectionPath(colonneLoop, dirOrizzontale, xyzOrigin);
                IList<IList<GraphicsPath>> colonneLoopPathCop = getFramesSectionPath(colonneLoopCopriferro, dirOrizzontale, xyzOrigin);

                setGraphicToCenter(g2d);
                f1 = getFattoreDiScala(g2d, pn_grafica);
                g2d.ScaleTransform((float)(1 / f1), (float)(1 / f1));
                SolidBrush sB = new SolidBrush(Color.LightGray);
                Pen p = new Pen(Color.Green);
                p.Width = (float)(1 * f1);
                p.DashCap = DashCap.Round;
                p.DashPattern = new float[] { 0.3f * 1, 0.3f * 1 };

                foreach (IList<GraphicsPath> llp in paths)
                {
                    foreach (GraphicsPath path in llp)
                        g2d.FillPath(sB, path);
                }


                sB = new SolidBrush(Color.LightSeaGreen);
                p = new Pen(Color.Green);
                p.Width = (float)(1 * f1);
                p.DashCap = DashCap.Round;
                p.DashPattern = new float[] { 0.3f * 1, 0.3f * 1 };
                foreach (IList<GraphicsPath> llp in colonneLoopPath)
                {
                    foreach (GraphicsPath path in llp)
                        g2d.FillPath(sB, path);
                }
                foreach (IList<GraphicsPath> llp in colonneLoopPathCop)
                {
                    foreach (GraphicsPath path in llp)
                        g2d.DrawPath(p, path);
                }
                // Vertical line at dLSectionLong marking where the section panel cuts, reaching 2
                // units past Hmin and Hmax.
                g2d.DrawLine(p, (float)dLSectionLong, (float)(Hmin - 2), (float)(dLSectionLong), (float)(Hmax + 2));


                ////Disegno copriferri
                foreach(FamilyInstance frame in lstFrames)
                {
                    // Cover outlines come back already in elevation coordinates and are drawn with
                    // the dashed green pen.
                    IList<IList<Curve>> listCurves = getCurveCopriferro(frame);
                    foreach(IList<Curve> crv in listCurves)
                    {
                        foreach(Line li in crv)
                        {
                            var p0 = li.GetEndPoint(0);
                            var p1 = li.GetEndPoint(1);
                            g2d.DrawLine(p, (float)p0.X, (float)p0.Y, (float)p1.X, (float)p1.Y);
                        }
                    }
                }




                // The selected bar's constraint curves are shifted by dxyOrigin, so a shape being
                // dragged is previewed at its new place.
                int selBarIndex = dtGrid1.SelectedRows.Count>0? dtGrid1.SelectedRows[0].Index : -1;
                if(selBarIndex!= -1)
                {
                    RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid1.Rows[selBarIndex].Cells["shape"].Value));
                    IList<Curve> curves = (IList<Curve>)dtGrid1.Rows[selBarIndex].Cells["curves"].Value;
                    p = new Pen(Color.Blue, (float)(3 * f1));
                    foreach(Curve cr in getCurveConstrains(rs,curves))
                    {
                        if(cr is Line)
                        {
                            Line l = cr as Line;
                            g2d.DrawLine(p, (float)(l.GetEndPoint(0).X + this.dxyOrigin.X), (float)(l.GetEndPoint(0).Y + this.dxyOrigin.Y), (float)(l.GetEndPoint(1).X + this.dxyOrigin.X), (float)(l.GetEndPoint(1).Y + this.dxyOrigin.Y));
                        }
                    }
                    int[] linkedCurve = (int[])dtGrid1.SelectedRows[0].Cells["linkPoint"].Value;
                    XYZ icoP = getLinkedPoint(curves, linkedCurve[0], linkedCurve[1]);
                    // icoRec is stored in model units, matching the toRealCoord points used in the
                    // hit tests, with the icon side scaled to icoDim · f1.
                    icoRec = new RectangleF((float)icoP.X, (float)icoP.Y, (float)(icoDim * f1), (float)(icoDim * f1));
                    g2d.DrawImage(ico, icoRec);
                }
                
                ForgeTypeId bb = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
                p = new Pen(Color.Orange);
                p.Width = (float)(2 * f1);
                p.DashCap = DashCap.Round;
                p.DashPattern = new float[] { 6 * 1, 6 * 1 };
                Font ff2 = new Font("Arial", 12);
                // Unlinked grids are full-height orange dashed lines with their name written
                // vertically. The text is drawn after undoing the 1/f1 scale and the y flip with
                // ScaleTransform(f1, -f1), moving to the top of the line and rotating 90°. Each
                // step is then reversed in the opposite order; a missing reversal would displace
                // everything drawn afterwards.
                foreach (CS_UtilityGrid grid in lstGgridLong.FindAll(g => g.linkedGrid == null))
                {
                    float g_ = (float)grid.getCoordinate();
                    g2d.DrawLine(p, g_, (float)((-height / 2 + dyWidow) * f1), g_, (float)((height / 2 + dyWidow) * f1));
                    g2d.ScaleTransform((float)f1, (float)(-f1));
                    g2d.TranslateTransform((float)(g_ / f1), (float)(-height / 2.1d - dyWidow));
                    g2d.RotateTransform(90);
                    double val = UnitUtils.ConvertFromInternalUnits(grid.offsetFromGrid, bb);
                    g2d.DrawString("" + grid.name , ff2, sB, 0, 0);
                    g2d.RotateTransform(-90);
                    g2d.TranslateTransform(-(float)(g_ / f1), (float)(height / 2.1d + dyWidow));
                    g2d.ScaleTransform((float)(1 / f1), (float)(-1 / f1));
                }

                p = new Pen(Color.Aquamarine);
                p.Width = (float)(1 * f1);
                p.DashCap = DashCap.Round;
                p.DashPattern = new float[] { (float)(6 * f1), (float)(6 * f1) };
                Font ff = new Font("Arial", 6);
                int offSY = -20;
                // Each linked grid gets a short line in the upper quarter, a horizontal connector
                // to its parent grid, and a dx label with the offset in the project's length unit.
                // Each one sits 10 px lower than the previous one (offSY) so the labels do not
                // collide. recagleTag keeps a 30 by 150 px tag area in model units for the hover
                // test.
                foreach (CS_UtilityGrid grid in lstGgridLong.FindAll(g => g.linkedGrid != null))
                {
                    float g1 = (float)grid.getCoordinate();
                    g2d.DrawLine(p, g1, (float)(0 * f1), g1, (float)(height / 4 * f1));
                    float g2 = (float)grid.linkedGrid.getCoordinate();
                    g2d.DrawLine(p, g2, (float)((height / 4 + offSY) * f1), g1, (float)((height / 4 + offSY) * f1));
                    grid.recagleTag = new RectangleF(g1, (float)((height / 4 + offSY) * f1), (float)(30 * f1), (float)(150 * f1));
                    offSY = offSY - 10;
                    g2d.ScaleTransform((float)f1, (float)(-f1));
                    g2d.TranslateTransform((float)(g1 / f1), -height / 4);
                    g2d.RotateTransform(90);
                    double val = UnitUtils.ConvertFromInternalUnits(grid.offsetFromGrid, bb);
                    string d_ = ("dx= " + (val).ToString("0.00"));
                    g2d.DrawString(d_, ff, sB, 0, 0);
                    g2d.RotateTransform(-90);
                    g2d.TranslateTransform((float)(-g1 / f1), height / 4);
                    g2d.ScaleTransform((float)(1 / f1), (float)(-1 / f1));
                }

                bb = unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
                // Linked stirrup grids are drawn the same way in the lower quarter, continuing the
                // same offSY sequence, with offsets in the spacing unit.
                foreach (CS_UtilityGrid grid in lstGridsStaffe.FindAll(g => g.linkedGrid != null))
                {
                    float g1 = (float)grid.getCoordinate();
                    g2d.DrawLine(p, g1, (float)(-height / 4 * f1), g1, (float)(0 * f1));
                    float g2 = (float)grid.linkedGrid.getCoordinate();
                    g2d.DrawLine(p, g2, (float)((-height / 4 + offSY) * f1), g1, (float)((-height / 4 + offSY) * f1));
                    grid.recagleTag = new RectangleF(g1, (float)((-height / 4 + offSY) * f1), (float)(30 * f1), (float)(150 * f1));
                    offSY = offSY - 10;
                    g2d.ScaleTransform((float)f1, (float)(-f1));
                    g2d.TranslateTransform((float)(g1 / f1), height / 4);
                    g2d.RotateTransform(90);
                    double val = UnitUtils.ConvertFromInternalUnits(grid.offsetFromGrid, bb);
                    string d_ = ("dx= " + (val).ToString("0.00"));
                    g2d.DrawString(d_, ff, sB, 0, 0);
                    g2d.RotateTransform(-90);
                    g2d.TranslateTransform((float)(-g1 / f1), -height / 4);
                    g2d.ScaleTransform((float)(1 / f1), (float)(-1 / f1));
                }


                ff2 = new Font("Arial", 8);
                int indexOfBar = lstGridsStaffe.Count -1;
                Pen pen = new Pen(Color.DeepPink, (float)(3 * f1));
                // Stirrup dimension at a fixed height 2/5 of the panel below the origin, from the
                // first to the last stirrup grid, shortened by one arrow length at each end. An
                // empty stirrup list throws just below, and the image is lost.
                float y = (float)((-height / 2.5 + dyWidow) * f1);
                float delta = (float)(20 * f1);
                lstGridsStaffe.Sort((a, b) => a.coord.CompareTo(b.coord));
                float endX = (float)lstGridsStaffe[lstGridsStaffe.Count-1].coord;
                float startX = (float)lstGridsStaffe[0].coord;
                g2d.DrawLine(pen, endX - delta, y, startX + delta, y);
                sB.Color = pen.Color;
                
                // One label and one hit rectangle per gap, with index i matching
                // lstStaffeSpacing[i]; a value of zero or less reads NO. Each rectangle is 100 by
                // 25 px in scaled units, starts 30 px left of the gap midpoint, and covers the 25
                // px below the dimension line, where the text is drawn.
                lstStaffeSpacingRecs.Clear();
                lstGridsStaffe.Sort((a, b) => a.getCoordinate().CompareTo(b.getCoordinate()));
                for (int i = 0; i < lstGridsStaffe.Count-1; i++)
                {
                    
                    CS_UtilityGrid g1 = lstGridsStaffe[i];
                    CS_UtilityGrid g2 = lstGridsStaffe[i+1];
                    double val0 = g1.getCoordinate();
                    double val1 = g2.getCoordinate();

                    drawArrow(g2d, (float)val0, y, 1, delta, sB);
                    drawArrow(g2d, (float)val1, y, -1, delta, sB);
                    double spaceVal = UnitUtils.ConvertFromInternalUnits(lstStaffeSpacing[i], bb);
                    g2d.ScaleTransform((float)f1, (float)(-f1));
                    string spaceName = spaceVal > 0 ? "Spacing: "+ spaceVal.ToString("0.000") + " (" + Cs_Costanti.UnitTypeIdAbbreviation[bb.GetHashCode()] + ")": "NO";
                    g2d.DrawString(spaceName, ff2, sB, (float)((val0/2+val1/2)/f1-30), (float)(-y/f1));
                    g2d.ScaleTransform((float)(1 / f1), (float)(-1 / f1));
                    lstStaffeSpacingRecs.Add(new RectangleF((float)((val0 / 2 + val1 / 2)- 30*f1), y - (float)(25 * f1), (float)(100*f1), (float)(25*f1)));
                }
                g2d.Dispose();
                ret = img;
            }
            catch (Exception ex) { ret = null; }
            return ret;
        }

        /// <summary>
        /// Horizontal arrow head with its tip at (xpos, hi) in model units; verso = 1 puts the body
        /// toward +x, -1 toward -x. lArrow is the length, each barb sits lArrow / 3 above or below,
        /// and the notch is at 0.75·lArrow. It is called with verso 1 at the left grid and -1 at
        /// the right, so both tips touch their grids.
        /// </summary>
        private void drawArrow(Graphics g2d, float xpos, double hi, int verso, float lArrow, Brush brush)
        {
            g2d.FillPolygon(brush, new PointF[4] { 
                new PointF(xpos, (float)hi), 
                new PointF(xpos + lArrow * verso, (float)hi +lArrow/3),
                new PointF(xpos + (float)(lArrow *0.75 * verso), (float)hi), 
                new PointF(xpos + lArrow * verso, (float)hi -lArrow/3)});
        }

        /// <summary>
        /// Repaints the elevation from the cached image, or from a fresh one disposed after use. It
        /// then overlays the snap marker, the stretch preview and the line of a grid being dragged.
        /// Only centring and the y flip apply here, not the 1/f1 scale, so model values are divided
        /// by f1.
        /// </summary>
        private void ridisegnaSezione(Panel pn)
        {
            try
            {
                Graphics g2d = pn.CreateGraphics();
                Image image = bufferedImage == null ? getImage(pn_grafica) : bufferedImage;
                g2d.DrawImage(image, new PointF(0, 0));
                if (image != bufferedImage) image.Dispose();
                setGraphicToCenter(g2d);

                if (this.snapPoint != null)
                {
                    Pen pen0 = new Pen(modeMoving == 1 ? Color.Green : Color.Violet, 2);
                    g2d.DrawEllipse(pen0, new RectangleF((float)(snapPoint.X / f1 - 5), (float)(snapPoint.Y / f1 - 5), 10, 10));
                }
                if (this.curvesConstrainTemp != null)
                {
                    Pen pnTmp = new Pen(Color.Aquamarine, 4);
                    foreach (Curve cr in curvesConstrainTemp)
                    {
                        if (cr is Line)
                        {
                            Line l = cr as Line;
                            g2d.DrawLine(pnTmp, (float)((l.GetEndPoint(0).X + dxyOrigin.X) / f1), (float)((l.GetEndPoint(0).Y + dxyOrigin.Y) / f1), (float)((l.GetEndPoint(1).X + dxyOrigin.X) / f1), (float)((l.GetEndPoint(1).Y + dxyOrigin.Y) / f1));
                        }
                    }
                }
                if(tmpGrid != null)
                {
                    // The dragged grid line spans half the panel height, centred on the origin.
                    g2d.DrawLine(new Pen(Color.Orange), (float)(tmpGrid.getCoordinate() / f1), (float)(pn.Height / 4), (float)(tmpGrid.getCoordinate() / f1), (float)(-pn.Height / 4));
                }
                g2d.Dispose();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Same repaint for the section panel, using f2 and the section's centring.
        /// </summary>
        private void ridisegnaStaffe(Panel pn)
        {
            try
            {
                Graphics g2d = pn.CreateGraphics();
                Image image = bufferedImageStaffe == null ? getImageStaffe(pn) : bufferedImageStaffe;
                g2d.DrawImage(image, new PointF(0, 0));
                if (image != bufferedImageStaffe) image.Dispose();
                setGraphicToCenterStaffe(g2d);

                if (this.snapPoint != null)
                {
                    Pen pen0 = new Pen(modeMoving == 1 ? Color.Green : Color.Violet, 2);
                    g2d.DrawEllipse(pen0, new RectangleF((float)(snapPoint.X / (f2 * 1) - 5), (float)(snapPoint.Y / (f2 * 1) - 5), 10, 10));
                }
                if (this.curvesConstrainStaffeTemp != null)
                {
                    Pen pnTmp = new Pen(Color.Aquamarine, 4);
                    foreach (Curve cr in curvesConstrainStaffeTemp)
                    {
                        if (cr is Line)
                        {
                            Line l = cr as Line;
                            g2d.DrawLine(pnTmp, (float)((l.GetEndPoint(0).X + dxyOrigin.X) / (f2 * 1)), (float)((l.GetEndPoint(0).Y + dxyOrigin.Y) / (f2 * 1)), (float)((l.GetEndPoint(1).X + dxyOrigin.X) / (f2 * 1)), (float)((l.GetEndPoint(1).Y + dxyOrigin.Y) / (f2 * 1)));
                        }
                    }
                }
                g2d.Dispose();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the index of the first frame whose start and end project along dirOrizzontale
        /// strictly on either side of dLsezione, start before and end after. Returns 0 when none
        /// does, including a section exactly on a frame end. Example: frames over [0, 5] and [5, 9]
        /// give 1 for 6 and 0 for 5.
        /// </summary>
        private int getIndexOfFrameSection(double dLsezione, XYZ origine)
        {
            foreach (FamilyInstance fi in lstFrames)
            {
                LocationCurve lc = fi.Location as LocationCurve;
                Curve line = lc.Curve;
                XYZ p0 = line.GetEndPoint(0);
                XYZ p1 = line.GetEndPoint(1);
                double a = (p0 - origine).DotProduct(dirOrizzontale);
                double b = (p1 - origine).DotProduct(dirOrizzontale);

                if (a < dLsezione && b > dLsezione) return lstFrames.IndexOf(fi);



            }
            return 0;
        }

        /// <summary>
        /// Builds the transverse section at dLSectionLong on black: the cut of the frame found
        /// there, the dashed line at dxSectionTrasv marking the elevation cut, the selected stirrup
        /// with its lock icon, the frame's cover outline, and a red dot for each dtGrid1 bar
        /// crossing the section. Grip rectangles are rebuilt with one start and one end entry per
        /// dtGrid1 row, empty when the bar misses the section, so list index equals row index.
        /// </summary>
        private Image getImageStaffe(Panel pn)
        {
            Image ret = null;
            try
            {
                // The cutting plane passes through the point dLSectionLong along and
                // dxSectionTrasv across the axis, with dirTrasversale as its horizontal direction.
                XYZ origin = this.xyzOrigin + dLSectionLong * dirOrizzontale + dxSectionTrasv * dirTrasversale;
                FamilyInstance fi = lstFrames[getIndexOfFrameSection(dLSectionLong, this.xyzOrigin)];
                // All frames are cut, and the loops of the frame found at the section are kept,
                // using the same index as fi.
                IList<CurveLoop> tmpLoop = getAllInstanceCurveLoops(lstFrames, origin, dirTrasversale, null, null)[getIndexOfFrameSection(dLSectionLong, xyzOrigin)];

                // Section x is the distance along dirTrasversale from the axis point at
                // dLSectionLong, so x = 0 lies on the axis.
                IList<GraphicsPath> path = getFramesSectionPath(new List<IList<CurveLoop>>() { tmpLoop }, dirTrasversale, xyzOrigin + dLSectionLong * dirOrizzontale)[0];
                
                Bitmap img = new Bitmap(pn.Width, pn.Height);
                Graphics g2d = Graphics.FromImage(img);
                g2d.Clear(Color.Black);
                this.setGraphicToCenterStaffe(g2d);
                f2 = getFattoreDiScalaStaffe(g2d, pn);
                g2d.ScaleTransform((float)(1 / f2), (float)(1 / f2));
                SolidBrush sB = new SolidBrush(Color.LightGray);
                foreach (GraphicsPath gp in path)
                    g2d.FillPath(sB, gp);

                Pen p = new Pen(Color.Green);
                p.Width = (float)(1 * f2);
                p.DashCap = DashCap.Round;
                p.DashPattern = new float[] { (float)(2 * f2), (float)(2 * f2) };
                g2d.DrawLine(p, (float)dxSectionTrasv, (float)(Hmin - 2), (float)(dxSectionTrasv), (float)(Hmax + 2));

                int selBarIndex = dtGrid_Staffe.SelectedRows.Count > 0 ? dtGrid_Staffe.SelectedRows[0].Index : -1;
                p = new Pen(Color.Blue, (float)(3 * f2));
                if (selBarIndex != -1)
                {
                    RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[selBarIndex].Cells["shape"].Value));
                    IList<Curve> curves = (IList<Curve>)dtGrid_Staffe.Rows[selBarIndex].Cells["curves"].Value;
                    foreach (Curve cr in getCurveConstrains(rs, curves))
                    {
                        Line l = cr as Line;
                        g2d.DrawLine(p, (float)(l.GetEndPoint(0).X + dxyOrigin.X), (float)(l.GetEndPoint(0).Y + dxyOrigin.Y), (float)(l.GetEndPoint(1).X + dxyOrigin.X), (float)(l.GetEndPoint(1).Y + dxyOrigin.Y));
                    }
                    int[] linkedCurve = (int[])dtGrid_Staffe.SelectedRows[0].Cells["linkPoint"].Value;
                    XYZ icoP = getLinkedPoint(curves, linkedCurve[0], linkedCurve[1]);
                    icoRec = new RectangleF((float)icoP.X, (float)icoP.Y, (float)(icoDim * f2), (float)(icoDim * f2));
                    g2d.DrawImage(ico, icoRec);

                }

                p = new Pen(Color.Green);
                p.Width = (float)(1 * f2);
                p.DashCap = DashCap.Round;
                p.DashPattern = new float[] { (float)(2 * f2), (float)(2 * f2) };
                IList<IList<Curve>> clCopr = getCurveCopriferroStaffe(fi, tmpLoop);
                foreach (IList<Curve> ilc in clCopr)
                {
                    foreach (Line l in ilc)
                    {
                        var p0 = l.GetEndPoint(0);
                        var p1 = l.GetEndPoint(1);
                        g2d.DrawLine(p, (float)p0.X, (float)p0.Y, (float)p1.X, (float)p1.Y);
                    }
                }

                sB = new SolidBrush(Color.Red);
                recSGripBarStart.Clear();
                recSGripBarENd.Clear();
                foreach (DataGridViewRow row in dtGrid1.Rows)
                {
                    IList<Curve> curvesRighi = (IList<Curve>)row.Cells["curves"].Value;
                    // Here the helper returns the bar's height at dLSectionLong, held in Y.
                    XYZ tmpp = getXBarraLongSezionata(curvesRighi, dLSectionLong);
                    if (tmpp == null)
                    {
                        recSGripBarStart.Add(RectangleF.Empty);
                        recSGripBarENd.Add(RectangleF.Empty);
                        continue;
                    }
                    int nSeg = (int)row.Cells["number"].Value;
                    RebarBarType rbt = lstBarTypes.Find(rh => rh.Name.Equals(row.Cells["barType"].Value));
                    double dia = rbt.BarDiameter;
                    DataGridViewCheckBoxCell cb1 = (DataGridViewCheckBoxCell)row.Cells["hideFirstLast"];
                    bool hideFirstLast = cb1.Value != null ? (bool)cb1.Value : false;

                    double p0 = ((double[])row.Cells["arrayPoint"].Value)[0];
                    double p1 = ((double[])row.Cells["arrayPoint"].Value)[1];

                    // Bars run across the member from arrayPoint[0] to arrayPoint[1] at that
                    // height, with nSeg - 1 equal gaps. The first and last rectangles become grips
                    // even when hideFirstLast hides their dots. Example: the default {0, 0.5} with
                    // 5 bars puts bars at 0, 0.125, 0.25, 0.375 and 0.5.
                    double ay = p1 - p0;
                    double dax = ay / (nSeg - 1);
                    for (int n = 0; n < nSeg; n++)
                    {
                        RectangleF re = new RectangleF((float)(p0 - dia/2), (float)(tmpp.Y -dia/2), (float)dia, (float)dia);
                        if(!hideFirstLast || (n != 0 & n != nSeg - 1))g2d.FillEllipse(sB, re);
                        if (n == 0) recSGripBarStart.Add(re);
                        if (n == nSeg - 1) recSGripBarENd.Add(re);
                        p0 += dax;
                    }
                }

                g2d.Dispose();
                ret = img;
            }
            catch (Exception ex)
            {
                ret = null;
            }
            return ret;
        }

        /// <summary>
        /// Returns the height of an elevation polyline at distance dLSezioneLong along the axis,
        /// held in Y. The first line whose x range contains that distance, ends included, is
        /// interpolated linearly. Returns null when no line reaches it. Example: (0, 1)-(4, 3) at 2
        /// gives 1 + 2/4·2 = 2.
        /// </summary>
        XYZ getXBarraLongSezionata(IList<Curve> curves, double dLSezioneLong)
        {
            foreach (Line l in curves)
            {
                double y0 = l.GetEndPoint(0).Y;
                double y1 = l.GetEndPoint(1).Y;
                double x0 = l.GetEndPoint(0).X;
                double x1 = l.GetEndPoint(1).X;
                double maxx = Max(x0, x1);
                double minx = Min(x0, x1);
                if (maxx < dLSezioneLong || minx > dLSezioneLong) continue;
                return new XYZ(0, y0 + (y1 - y0) / (x1 - x0) * (dLSezioneLong - x0), 0);
            }
            return null;
        }

        /// <summary>
        /// pn_graficaStaffe goes to the section repaint; any other panel goes to the elevation.
        /// </summary>
        private void ridisegna(Panel pn)
        {
            if (pn.Equals(pn_graficaStaffe))
                ridisegnaStaffe(pn);
            else ridisegnaSezione(pn);
        }

        /// <summary>
        /// Keeps a dtGrid1 row's curves in step with its shape, rotation and mirror cells, and its
        /// arrayLength with sameOf. A shape change rebuilds the curves from the shape's browser
        /// curves, using reference link {0, 0} for the rotation and the row's link for the mirror.
        /// A rotation or mirror change uses {0, 0} for both. Ticking sameOf locks arrayLength at 0;
        /// unticking unlocks it at 100 cm in CS_Variabili.RebarLengthUnitTypeId. Exceptions are
        /// swallowed, and the elevation is always rebuilt.
        /// </summary>
        private void dtGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int selRow = e.RowIndex;
            int cellSelect = e.ColumnIndex;
            try
            {
                RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid1.Rows[selRow].Cells["shape"].Value));
                if (cellSelect == dtGrid1.Columns["shape"].Index)
                {
                    var curves = rs.GetCurvesForBrowser();
                    double rotation = (double)dtGrid1.Rows[selRow].Cells["rotation"].Value;
                    curves = getRotatedCurves(curves, rotation, 0, 0);
                    DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dtGrid1.Rows[selRow].Cells["mirror"];
                    int[] linkedCurve = (int[])dtGrid1.Rows[selRow].Cells["linkPoint"].Value;
                    curves = getMirroredCurves(curves, cb.Value != null ? (bool)cb.Value : false, linkedCurve[0], linkedCurve[1]);
                    dtGrid1.Rows[selRow].Cells["curves"].Value = curves;
                    DataGridViewComboBoxCell cParam = (DataGridViewComboBoxCell)dtGrid1.Rows[selRow].Cells["stretchP"];
                    cParam.DataSource = getAllRebarShapeParameter(doc, new List<RebarShape>() { rs });
                }
                else if ((cellSelect == dtGrid1.Columns["rotation"].Index) || (cellSelect == dtGrid1.Columns["mirror"].Index))
                {
                    double rotation = (double)dtGrid1.Rows[selRow].Cells["rotation"].Value;
                    DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dtGrid1.Rows[selRow].Cells["mirror"];
                    var curves = rs.GetCurvesForBrowser();
                    curves = getRotatedCurves(curves, rotation, 0, 0);
                    curves = getMirroredCurves(curves, cb.Value != null ? (bool)cb.Value : false, 0, 0);
                    dtGrid1.Rows[selRow].Cells["curves"].Value = curves;
                }
                else if (cellSelect == dtGrid1.Columns["sameOf"].Index)
                {
                    DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dtGrid1.Rows[selRow].Cells["sameOf"];
                    if (cb.Value != null && (bool)cb.Value)
                    {
                        dtGrid1.Rows[selRow].Cells["arrayLength"].ReadOnly = true;
                        dtGrid1.Rows[selRow].Cells["arrayLength"].Style.ForeColor = Color.LightGray;
                        dtGrid1.Rows[selRow].Cells["arrayLength"].Value = 0;
                    }
                    else
                    {
                        dtGrid1.Rows[selRow].Cells["arrayLength"].ReadOnly = false;
                        dtGrid1.Rows[selRow].Cells["arrayLength"].Style.ForeColor = Color.Black;
                        double la = UnitUtils.Convert(100, UnitTypeId.Centimeters, CS_Variabili.RebarLengthUnitTypeId);
                        dtGrid1.Rows[selRow].Cells["arrayLength"].Value = la;
                    }
                }
            }
            catch (Exception)
            {
                // ignored
            }
            dtGrid1.Update();
            dtGrid1.Refresh();
            this.bufferedImage = null;
            this.ridisegna(pn_grafica);
        }

        /// <summary>
        /// When mir is false, the same list is returned. Otherwise each line is mirrored about x =
        /// 0 with Z dropped, and the result is shifted by the mirrored link point minus the
        /// original one.
        /// </summary>
        private IList<Curve> getMirroredCurves(IList<Curve> curves, bool mir, int seg, int nType)
        {
            XYZ linkPoint1 = getLinkedPoint(curves, seg, nType);
            if (!mir) return curves;
            IList<Curve> ret = new List<Curve>();
            foreach (Line l in curves)
            {
                XYZ start = l.GetEndPoint(0);
                XYZ end = l.GetEndPoint(1);
                XYZ start_ = new XYZ(start.X * (-1), start.Y, 0);
                XYZ end_ = new XYZ(end.X * (-1), end.Y, 0);
                Line l_ = Line.CreateBound(start_, end_);
                ret.Add(l_);
            }
            XYZ linkPoint2 = getLinkedPoint(ret, seg, nType);
            ret = getMovedCurves(ret, linkPoint2 - linkPoint1);
            return ret;
        }

        /// <summary>
        /// Rotates each line anticlockwise about (0, 0) by rotation degrees, dropping Z, then
        /// shifts the result by the rotated link point minus the original one. Example: 90° maps
        /// (1, 0) to (0, 1), up to rounding.
        /// </summary>
        private IList<Curve> getRotatedCurves(IList<Curve> curves, double rotation, int seg, int nType)
        {
            XYZ linkPoint1 = getLinkedPoint(curves, seg, nType);
            rotation = rotation / 180 * PI;
            IList<Curve> r = new List<Curve>();
            foreach (Line l in curves)
            {
                XYZ start = l.GetEndPoint(0);
                XYZ end = l.GetEndPoint(1);
                XYZ start_ = new XYZ(start.X * Cos(rotation) - start.Y * Sin(rotation), start.X * Sin(rotation) + start.Y * Cos(rotation), 0);
                XYZ end_ = new XYZ(end.X * Cos(rotation) - end.Y * Sin(rotation), end.X * Sin(rotation) + end.Y * Cos(rotation), 0);
                Line l_ = Line.CreateBound(start_, end_);
                r.Add(l_);
            }
            XYZ linkPoint2 = getLinkedPoint(r, seg, nType);
            r = getMovedCurves(r, linkPoint2 - linkPoint1);
            return r;
        }

        /// <summary>
        /// Resizes dtGrid1 to the control value. Growing adds default rows at the end; shrinking
        /// removes row np once per extra row, which drops rows from the end. Example: going from 5
        /// rows to 3 removes row 3 twice.
        /// </summary>
        private void numUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;
            int np = (int)num.Value;
            int nc = dtGrid1.RowCount;
            for (int i = 0; i < Math.Max(np, nc); i++)
            {
                if (i >= nc) addDefaultRow(dtGrid1);
                else if (i >= np) dtGrid1.Rows.RemoveAt(np);
            }
        }

        /// <summary>
        /// Appends a row with the first shape and bar type, rotation 0, link {0, 0} and no mirror.
        /// Stirrup rows keep the shape's browser curves as they are.
        /// </summary>
        private DataGridViewRow addDefaultRow(DataGridView dt)
        {
            dt.Rows.Add();
            DataGridViewRow newrow = dt.Rows[dt.Rows.Count - 1];
            newrow.Cells["shape"].Value = lstShape[0].Name;
            newrow.Cells["barType"].Value = lstBarTypes[0].Name;
            newrow.Cells["rotation"].Value = rotations[0];
            List<Curve> curves = (List<Curve>)lstShape[0].GetCurvesForBrowser();
            newrow.Cells["linkPoint"].Value = new int[] { 0, 0 };
            newrow.Cells["mirror"].Value = false;
            if (dt.Equals(dtGrid_Staffe))
            {
                newrow.Cells["curves"].Value = curves;
            }
            else
            {
                // Bar rows get 5 bars, sameOf ticked, hideFirstLast off, an array length of 200 cm
                // in the project length unit rounded to 3 decimals, and extents {0, 0.5}. Their
                // curves are shifted by (xyzOrigin·dirOrizzontale, xyzOrigin.Z), that is, raised
                // to the origin height with no shift along the axis.
                newrow.Cells["number"].Value = 5;
                newrow.Cells["sameOf"].Value = true;
                ForgeTypeId grUnitLenght = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
                double dd = UnitUtils.Convert(200, UnitTypeId.Centimeters, grUnitLenght);
                newrow.Cells["arrayLength"].Value = Math.Round(dd, 3);
                newrow.Cells["hideFirstLast"].Value = false;
                newrow.Cells["curves"].Value = getMovedCurves(curves, new XYZ(xyzOrigin.DotProduct(dirOrizzontale), xyzOrigin.Z, 0));
                newrow.Cells["arrayPoint"].Value = new double[] { 0, 0.5 };
            }
            return newrow;
        }
      
        /// <summary>
        /// Closes without opening a transaction, so nothing is written to the model.
        /// </summary>
        private void cancel_btn_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// On any row state change, selection included, locks and greys the parameter columns the
        /// selected shape does not drive and unlocks the rest, then rebuilds both images. With no
        /// selection the index is -1, the row lookup throws and nothing changes.
        /// </summary>
        private void dtGrid_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                int selBarIndex = dtGrid1.SelectedRows.Count > 0 ? dtGrid1.SelectedRows[0].Index : -1;
                RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid1.Rows[selBarIndex].Cells["shape"].Value));
                List<String> rp = getAllRebarShapeParameter(doc, new List<RebarShape>() { rs });
                foreach (String n in parameters)
                {
                    if (!rp.Contains(n))
                    {
                        dtGrid1.SelectedRows[0].Cells[n].ReadOnly = true;
                        dtGrid1.SelectedRows[0].Cells[n].Style.BackColor = Color.LightGray;
                        dtGrid1.SelectedRows[0].Cells[n].Style.ForeColor = Color.DarkGray;
                    }
                    else
                    {
                        dtGrid1.SelectedRows[0].Cells[n].ReadOnly = false;
                        dtGrid1.SelectedRows[0].Cells[n].Style.BackColor = Color.White;
                        dtGrid1.SelectedRows[0].Cells[n].Style.ForeColor = Color.Black;
                    }
                }
                
                bufferedImage = null;
                ridisegna(pn_grafica);
                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);
            }
            catch (Exception)
            {
                // ignored
            }
        }
        
        /// <summary>
        /// Commits check box and combo edits at once, so CellValueChanged fires as soon as the
        /// value changes rather than when the cell is left.
        /// </summary>
        private void dtGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            dtGrid1 = (DataGridView)sender;
            if (dtGrid1.IsCurrentCellDirty)
            {
                if (dtGrid1.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell) || dtGrid1.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell))
                    dtGrid1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Mouse-move dispatcher for the elevation panel. Active drags come first: lock icon,
        /// section line, new grid, shape drag with snapping, middle-button pan. Otherwise all hover
        /// state is cleared and the cursor is probed in turn against the lock icon, snap points of
        /// the selected bar, spacing labels, the section line, grid tags, grid lines and
        /// stretchable segments. A matching probe sets the cursor and the field that MouseDown or
        /// MouseClick then acts on. Any exception skips to the default cursor and a repaint.
        /// </summary>
        private void pn_grafica_MouseMove(object sender, MouseEventArgs e)
        {
            Panel pn = (Panel)sender;
            XYZ Coords = toRealCoord(e.X, e.Y, pn);
            XYZ centCoords = toWindowCenterdCoordinate(e.X, e.Y, pn_grafica);

            try
            {
                // SelectedRows[0] is read before anything else, so with no selected bar row the
                // catch skips every branch.
                RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid1.SelectedRows[0].Cells["shape"].Value));

                if (movingIco && e.Button == MouseButtons.Left && mouseDown)
                {
                    mouseMoveMovingIco(e, dtGrid1);
                    return;
                }
                if (this.movingSezione)
                {
                    dLSectionLong = Coords.X;
                    bufferedImage = null;
                    ridisegna(pn);
                    return;
                }
                // A grid being placed follows the cursor's x; only its overlay line moves, over
                // the existing image.
                if(this.tmpGrid != null)
                {
                    this.tmpGrid.setCoor(Coords.X);
                    ridisegna(pn);
                    return;
                }



                // During a shape drag the moving point snaps within 10 px to cover outlines and
                // grid segments, otherwise it follows the cursor. dxyOrigin is the resulting
                // displacement from startPoint, shown now and applied on mouse up.
                if (modeMoving == 1 && e.Button == MouseButtons.Left && mouseDown)
                {
                    int[] ints = new int[2] { 0, 0 };

                    foreach (FamilyInstance colonna in lstFrames)
                    {
                        snapPoint = getSnapPoint(toRealCoord(e.X, e.Y, pn_grafica), getCurveForStretch(), 10 * f1, out ints);
                        if (snapPoint != null) { break; }
                    }

                    if (snapPoint != null) endPoint = snapPoint;
                    else endPoint = toRealCoord(e.X, e.Y, pn_grafica);
                    this.dxyOrigin = endPoint - startPoint;
                    bufferedImage = null;
                    ridisegna(pn_grafica);
                    return;
                }
                if ((e.Button == MouseButtons.Middle) && mouseDown)
                {
                    // Example: pressed at x 100 with offset 20 and now at 130, the offset becomes
                    // 50, so the view follows the cursor one to one.
                    dxWidow = e.X - dxWindowBottonDown + dxWindowStart;
                    dyWidow = e.Y - dyWindowBottonDown + dyWindowStart;
                    bufferedImage = null;
                    ridisegna(pn);
                    return;
                }
                
                // Hover state is cleared before probing, so only the probe that matches leaves its
                // field set.
                snapPoint = null;
                curvesConstrainTemp = null;
                tmpGrid = null;
                tmpGrdUtility = null;
                nPassoStaffeSelected = -1;
                if (icoRec.Contains((float)Coords.X, (float)Coords.Y))
                {
                    Cursor.Current = Cursors.Hand;
                    return;
                }
                // Snaps to points of the selected bar within 8 px. The matched segment and end go
                // to linkedPointSnap for a later drag.
                var curvesSelezionate = ((IList<Curve>)dtGrid1.SelectedRows[0].Cells["curves"].Value);
                if (curvesSelezionate != null) snapPoint = getSnapPoint(toRealCoord(e.X, e.Y, pn), curvesSelezionate, 8 * f1, out linkedPointSnap);
                if (snapPoint != null) 
                {
                    Cursor.Current = Cursors.Cross;
                    ridisegna(pn);
                    return;
                }

                foreach(RectangleF rf in lstStaffeSpacingRecs)
                {
                    XYZ pp = toRealCoord(e.X, e.Y, pn_grafica);
                    if (rf.Contains((float)pp.X, (float)pp.Y)) 
                    {
                        Cursor.Current = Cursors.Hand;
                        nPassoStaffeSelected = lstStaffeSpacingRecs.IndexOf(rf);
                        return;
                    }
                }

                // Within 8 px of the section line the cursor shows a horizontal resize, and
                // MouseDown then starts moving the line.
                if (Abs(Coords.X - dLSectionLong) < 8 * f1)
                {
                    Cursor.Current = Cursors.SizeWE;
                    return;
                }
                foreach(CS_UtilityGrid g in lstGgridLong)
                    if(g.recagleTag.Contains((float)Coords.X, (float)Coords.Y))
                    {
                        Cursor.Current = Cursors.Hand;
                        tmpGrdUtility = g;
                        return;
                    }

                foreach (CS_UtilityGrid g in lstGgridLong)
                    if (Abs(Coords.X - g.getCoordinate()) < 8 * f1)
                    {
                        Cursor.Current = Cursors.SizeWE;
                        return;
                    }
                // Stretch probe. The first constraint line within 15 px is taken, with ip as its
                // nearer end. A bound line starts just past the other end and runs through the
                // nearer one to 1000 beyond it. Its crossings with the unbounded supports of all
                // cover and grid segments are the candidate targets, and the one chosen by
                // nItersectionP becomes the preview curvesConstrainTemp.
                if (rs != null)
                {
                    int ip;
                    IList<Curve> curvesConstrain = getCurveConstrains(rs, curvesSelezionate);

                    Line l = getSnapLine(toRealCoord(e.X, e.Y, pn), curvesConstrain, 15 * f1, out ip);
                    if (l != null)
                    {
                        var normdir = l.GetEndPoint(ip == 1 ? 1 : 0) - l.GetEndPoint(ip == 1 ? 0 : 1);

                        Line l2 = Line.CreateBound(l.GetEndPoint(ip == 1 ? 0 : 1) + normdir.Normalize() * 0.0001, l.GetEndPoint(ip == 1 ? 1 : 0) + normdir.Normalize() * 1000);
                        int nseg = curvesConstrain.IndexOf(l);
                        List<XYZ> intersections = new List<XYZ>();

                        IList<Curve> tmpLoop = getCurveForStretch();

                        foreach (Line lt in tmpLoop)
                        {
                            Line l2t = Line.CreateUnbound(lt.Origin, lt.Direction);
                            if (SetComparisonResult.Overlap == l2.Intersect(l2t, out IntersectionResultArray res))
                                intersections.Add(res[0].XYZPoint);

                        }
                        if (intersections.Count > 0)
                        {
                            // Wraps the candidate index back to 0 once Tab has gone past the last
                            // candidate.
                            if (nItersectionP > intersections.Count - 1) nItersectionP = 0;
                            int[] linkPoint = (int[])dtGrid1.SelectedRows[0].Cells["linkPoint"].Value;
                            curvesConstrainTemp = strecciaCurveConstrain(nseg, curvesConstrain, intersections[nItersectionP], ip, linkPoint);
                            ridisegna(pn);
                            return;
                        }
                        return;
                    }
                }
            }
            catch (Exception)
            {
                //ignored
            }
            Cursor.Current = Cursors.Default;
            ridisegna(pn);
        }

        /// <summary>
        /// Flattens the cover outlines of one frame's section into a single list of lines in
        /// section coordinates.
        /// </summary>
        private IList<Curve> getCurveForStretchStaffe(FamilyInstance frame, IList<CurveLoop> curveLoop)
        {
            var curves = new List<Curve>();
            var curvesCopriferro = getCurveCopriferroStaffe(frame, curveLoop);
            foreach(IList<Curve> crs in curvesCopriferro)
            {
                foreach (Curve cr in crs)
                {
                    curves.Add(cr);
                }
            }
            return curves;
        }


        /// <summary>
        /// Builds the snap and stretch targets for the elevation: every cover outline line of every
        /// frame, plus, for each long grid, a vertical segment between the first two cover-line
        /// supports found crossing that grid's vertical. Lines parallel to the grid give no
        /// crossing and are passed over.
        /// </summary>
        private IList<Curve> getCurveForStretch()
        {
            var curves = new List<Curve>();
            foreach (FamilyInstance colonna in lstFrames)
            {
                IList<IList<Curve>> curvesCopriferro = getCurveCopriferro(colonna);

                foreach (IList<Curve> crs in curvesCopriferro)
                {
                    foreach (Curve cr in crs)
                    {
                        curves.Add(cr);
                    }
                }
            }
            IList<Curve> gridLines = new List<Curve>();
            IntersectionResultArray results;
            foreach (CS_UtilityGrid fi in lstGgridLong)
            {
                Line l0 = Line.CreateUnbound(new XYZ(fi.getCoordinate(), 0, 0), XYZ.BasisY);
                XYZ start0 = null;
                XYZ end0 = null;
                foreach (Line li in curves)
                {
                    Line l1 = Line.CreateUnbound(li.GetEndPoint(0), li.Direction);
                    if (SetComparisonResult.Overlap == l0.Intersect(l1, out results))
                    {
                        if (start0 == null) start0 = results[0].XYZPoint;
                        else if (end0 == null)
                        {
                            end0 = results[0].XYZPoint;
                            Line nl = Line.CreateBound(start0, end0);
                            gridLines.Add(nl);
                            break;
                        }
                    }
                }
            }
            foreach (Line li in gridLines) curves.Add(li);
            return curves;
        }

        /// <summary>
        /// Returns the first level whose elevation, mapped to a panel y by toWindowCoordinate, lies
        /// within snap pixels of y; null if none does.
        /// </summary>
        private CS_UtilityLevel getSnapLevel(List<CS_UtilityLevel> lstLevel, int y, double snap, Panel pn)
        {
            for (int n = 0; n < lstLevel.Count; n++)
            {
                double val = lstLevel[n].getElevation(false);
                XYZ windC = toWindowCoordinate(0, val, pn);
                if (Abs(windC.Y - y) < snap) return lstLevel[n];
            }
            return null;
        }

        /// <summary>
        /// Moves the lock icon to the nearest anchor of the selected bar. For each line, the start,
        /// end and midpoint distances to the cursor are compared. One is recorded only when it is
        /// strictly the smallest of the three and closer than any earlier pick, giving the line
        /// index and 0 for start, 1 for end or 2 for midpoint. Ties leave that line out, and with
        /// no candidate {0, 0} is stored.
        /// </summary>
        private void mouseMoveMovingIco(MouseEventArgs e, DataGridView dtGrid)
        {

            var curves = (IList<Curve>)dtGrid.SelectedRows[0].Cells["curves"].Value;
            int index = 0;
            int endType = 0;
            double mxVal = Double.MaxValue;
            int ind = 0;
            XYZ Xp = toRealCoord(e.X, e.Y, pn_grafica);
            foreach (Line l in curves)
            {
                double d1 = l.GetEndPoint(0).DistanceTo(Xp);
                double d2 = l.GetEndPoint(1).DistanceTo(Xp);
                double d3 = ((l.GetEndPoint(0) + l.GetEndPoint(1)).Multiply(0.5)).DistanceTo(Xp);
                if (d1 < d2 && d1 < d3 && d1 < mxVal)
                {
                    mxVal = d1;
                    index = ind;
                    endType = 0;
                }
                else if (d2 < d1 && d2 < d3 && d2 < mxVal)
                {
                    mxVal = d2;
                    index = ind;
                    endType = 1;
                }
                else if (d3 < d1 && d3 < d2 && d3 < mxVal)
                {
                    mxVal = d3;
                    index = ind;
                    endType = 2;
                }
                ind++;
            }

            dtGrid.SelectedRows[0].Cells["linkPoint"].Value = new int[] { index, endType };
            bufferedImage = null;
            ridisegna(pn_grafica);
        }

        /// <summary>
        /// Same anchor search on the section panel, using section coordinates and dtGrid_Staffe.
        /// </summary>
        private void mouseMoveMovingIcoStaffe(MouseEventArgs e, DataGridView dtGrid)
        {

            var curves = (IList<Curve>)dtGrid.SelectedRows[0].Cells["curves"].Value;
            int index = 0;
            int endType = 0;
            double mxVal = Double.MaxValue;
            int ind = 0;
            XYZ Xp = toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe);
            foreach (Line l in curves)
            {
                double d1 = l.GetEndPoint(0).DistanceTo(Xp);
                double d2 = l.GetEndPoint(1).DistanceTo(Xp);
                double d3 = ((l.GetEndPoint(0) + l.GetEndPoint(1)).Multiply(0.5)).DistanceTo(Xp);
                if (d1 < d2 && d1 < d3 && d1 < mxVal)
                {
                    mxVal = d1;
                    index = ind;
                    endType = 0;
                }
                else if (d2 < d1 && d2 < d3 && d2 < mxVal)
                {
                    mxVal = d2;
                    index = ind;
                    endType = 1;
                }
                else if (d3 < d1 && d3 < d2 && d3 < mxVal)
                {
                    mxVal = d3;
                    index = ind;
                    endType = 2;
                }
                ind++;
            }

            dtGrid.SelectedRows[0].Cells["linkPoint"].Value = new int[] { index, endType };
            bufferedImageStaffe = null;
            ridisegna(pn_graficaStaffe);
        }

        /// <summary>
        /// Resolves a link: end type 0 gives the line's start, 1 its end, and any other value its
        /// midpoint. nSeg must index a Line, or the cast or indexer throws.
        /// </summary>
        XYZ getLinkedPoint(IList<Curve> curves, int nSeg, int endType)
        {
            Line l = (Line)curves[nSeg];
            if (endType == 0) return l.GetEndPoint(0);
            else if (endType == 1) return l.GetEndPoint(1);

            XYZ s = l.GetEndPoint(0);
            XYZ e = l.GetEndPoint(1);
            return (s + e).Multiply(0.5);
        }

        /// <summary>
        /// Returns the first line within snap of Xp and sets end to its nearer end point, with ties
        /// going to 1. Returns null with end 0 when no line is close enough.
        /// </summary>
        Line getSnapLine(XYZ Xp, IList<Curve> curves, double snap, out int end)
        {
            foreach (Curve c in curves)
            {
                if (!(c is Line)) continue;
                Line l = c as Line;
                double dist = l.Distance(Xp);
                if (dist < snap)
                {
                    double d1 = (l.GetEndPoint(0) - Xp).GetLength();
                    double d2 = (l.GetEndPoint(1) - Xp).GetLength();
                    if (d2 > d1) end = 0;
                    else end = 1;
                    return l;
                }
            }
            end = 0;
            return null;
        }

        /// <summary>
        /// Stretches constraint segment nseg so that the end chosen by end reaches inters, while
        /// the linked point stays put. The curves come back unchanged when the grabbed end is on
        /// the linked side: a start after the linked segment, an end before it, or the linked end
        /// itself. Otherwise earlier segments are copied, nseg's end point and all later segments
        /// move by dspot, and the whole polyline is shifted back so the link point returns to where
        /// it was.
        /// </summary>
        IList<Curve> strecciaCurveConstrain(int nseg, IList<Curve> startCurves, XYZ inters, int end, int[] linkedParam)
        {
            XYZ linkedPoint = getLinkedPoint(startCurves, linkedParam[0], linkedParam[1]);
            if ((nseg > linkedParam[0]) & end == 0) return startCurves;
            if ((nseg < linkedParam[0]) & end == 1) return startCurves;
            if ((nseg == linkedParam[0]) & (end == linkedParam[1])) return startCurves;
            try
            {
                Line l = (Line)startCurves[nseg];
                XYZ s = l.GetEndPoint(end);
                XYZ dspot = inters - s;
                dspot = end == 1 ? dspot : -dspot;
                var newCurves = new List<Curve>();
                for (int i = 0; i < startCurves.Count; i++)
                {
                    Line lt = (Line)startCurves[i];
                    Line lt2;
                    if (i < nseg)
                    {
                        lt2 = Line.CreateBound(lt.GetEndPoint(0), lt.GetEndPoint(1));
                    }
                    else if (i == nseg)
                    {
                        // When the link is the midpoint of this same segment, the move is doubled
                        // so both ends extend equally after the shift. Example: a segment from 0
                        // to 2, linked at its midpoint 1 and stretched to 3, becomes -1 to 3.
                        if (nseg == linkedParam[0] && linkedParam[1] == 2) dspot = 2 * dspot;
                        lt2 = Line.CreateBound(lt.GetEndPoint(0), lt.GetEndPoint(1) + dspot);
                    }
                    else
                    {
                        lt2 = Line.CreateBound(lt.GetEndPoint(0) + dspot, lt.GetEndPoint(1) + dspot);
                    }
                    newCurves.Add(lt2);
                }
                XYZ linkPoint2 = getLinkedPoint(newCurves, linkedParam[0], linkedParam[1]);
                return getMovedCurves(newCurves, (-1) * linkPoint2 + linkedPoint);
            }
            catch (Exception e)
            {
                // Any failure leaves the curves as they were.
                return startCurves;
            }
        }

        private void mouseMoveMovingShape(MouseEventArgs e, DataGridView dtGrid)
        {
            try
            {
                var tmpCurves = new List<Curve>();
                int[] ints;
                snapPoint = getSnapPoint(toRealCoord(e.X, e.Y, pn_grafica), tmpCurves, 10 * f1, out ints);
                if (snapPoint != null) endPoint = snapPoint;
                else endPoint = toRealCoord(e.X, e.Y, pn_grafica);
                this.dxyOrigin = endPoint - startPoint;
                bufferedImage = null;
                ridisegna(pn_grafica);
            }
            catch (Exception ee) { }

        }

        private void mouseMoveMovingShapeStaffe(MouseEventArgs e, DataGridView dtGrid)
        {
            try
            {
                var tmpCurves = new List<Curve>();
                int[] ints;
                snapPoint = getSnapPoint(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), tmpCurves, 10 * f2, out ints);
                if (snapPoint != null) endPoint = snapPoint;
                else endPoint = toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe);
                this.dxyOrigin = endPoint - startPoint;
                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);
            }
            catch (Exception ee) { }
        }

        /// <summary>
        /// Builds the cover outline of one frame in elevation coordinates. The frame is cut along
        /// the axis and across at its midpoint, and a vertical line through the midpoint, shifted
        /// by dxSectionTrasv, gives the lowest and highest Z of the cross-section. Elevation edges
        /// crossing that line at the lowest Z are offset by the bottom cover, those at the highest
        /// Z by the top cover, and the rest by the side cover. Neighbouring offset lines are
        /// intersected into corners and joined into closed outlines.
        /// </summary>
        private IList<IList<Curve>> getCurveCopriferro(FamilyInstance frame)
        {
            //aggiunta copriferro
            Parameter pC1 = frame.get_Parameter(BuiltInParameter.CLEAR_COVER_TOP);
            Parameter pC2 = frame.get_Parameter(BuiltInParameter.CLEAR_COVER_BOTTOM);
            Parameter pC3 = frame.get_Parameter(BuiltInParameter.CLEAR_COVER_OTHER);
            // Cover distances come from the RebarCoverType elements referenced by the frame's top,
            // bottom and other cover parameters.
            RebarCoverType pCType1 = doc.GetElement(pC1.AsElementId()) as RebarCoverType;
            RebarCoverType pCType2 = doc.GetElement(pC2.AsElementId()) as RebarCoverType;
            RebarCoverType pCType3 = doc.GetElement(pC3.AsElementId()) as RebarCoverType;
            double iP1 = pCType1.CoverDistance;//Copriferro superiore
            double iP2 = pCType2.CoverDistance;//Copriferro inferiore
            double iP3 = pCType3.CoverDistance;//Copriferro laterale
            IList<CurveLoop> loop = getAllInstanceCurveLoops(new List<FamilyInstance> { frame }, this.xyzOrigin, dirOrizzontale, null, null)[0];
            Curve l_ = (frame.Location as LocationCurve).Curve;
            XYZ pc0 = l_.GetEndPoint(0);
            XYZ ppos = pc0 + dirOrizzontale * l_.Length / 2;

            IList<CurveLoop> loop2 = getAllInstanceCurveLoops(new List<FamilyInstance> { frame }, ppos, dirTrasversale, null, null)[0];
            Line rett = Line.CreateUnbound(ppos + dxSectionTrasv * dirTrasversale, XYZ.BasisZ);
            IntersectionResultArray res;
            List<double> listaAltezze = new List<double>();
            foreach (CurveLoop lp2 in loop2)
            {
                foreach (Line li in lp2)
                {
                    if (SetComparisonResult.Overlap == li.Intersect(rett, out res))
                    {
                        XYZ p_ = res[0].XYZPoint;
                        listaAltezze.Add(p_.Z);
                    }
                }
            }
            listaAltezze.Sort();
            // The vertical line must cross the cross-section; otherwise the list is empty and
            // indexing it throws.
            double minz = listaAltezze[0];
            double maxz = listaAltezze[listaAltezze.Count - 1];
            double copriferro = 0;
            List<List<Line>> curvesOut = new List<List<Line>>();
            foreach (CurveLoop lp in loop)
            {
                List<Line> curvesOut2 = new List<Line>();
                foreach (Line l in lp)
                {

                    if (SetComparisonResult.Overlap == l.Intersect(rett, out res))
                    {
                        XYZ p_ = res[0].XYZPoint;
                        // Example: a cross-section from Z 2.5 to 3.0 gives bottom cover to the
                        // edge crossing at 2.5 and top cover to the one at 3.0.
                        if (Abs(p_.Z - minz) < 0.001) copriferro = iP2;
                        else if (Abs(p_.Z - maxz) < 0.001) copriferro = iP1;
                        else copriferro = iP3;
                    }
                    else
                        copriferro = iP3;

                    // Each edge becomes an unbounded line moved sideways by its cover along edge
                    // direction × dirTrasversale. The sign is set by the loop's winding about
                    // dirTrasversale, so every edge of a loop moves to the same side of it.
                    Line l1 = Line.CreateUnbound(l.GetEndPoint(0) + l.Direction.CrossProduct(dirTrasversale) * (lp.IsCounterclockwise(dirTrasversale) ? -copriferro : copriferro), l.Direction);
                    curvesOut2.Add(l1);
                }
                curvesOut.Add(curvesOut2);
            }
            // Corner k is where offset line k - 1 meets line k, with the last line meeting the
            // first for k = 0. Parallel neighbours give no corner and are skipped.
            IList<IList<XYZ>> listOfCorners = new List<IList<XYZ>>();
            foreach (List<Line> curvesA in curvesOut)
            {
                IList<XYZ> ilxyz = new List<XYZ>();
                for (int i = 0; i < curvesA.Count; i++)
                {
                    Line l0, l1;
                    if (i == 0)
                    {
                        l0 = curvesA[curvesA.Count - 1];
                        l1 = curvesA[0];
                    }
                    else
                    {
                        l0 = curvesA[i - 1];
                        l1 = curvesA[i];
                    }
                    if (SetComparisonResult.Overlap == l0.Intersect(l1, out res))
                    {
                        ilxyz.Add(res[0].XYZPoint);
                    }
                }
                listOfCorners.Add(ilxyz);
            }
            IList<IList<Curve>> ret = new List<IList<Curve>>();
            foreach (List<XYZ> xyzs in listOfCorners)
            {
                IList<Curve> crvs = new List<Curve>();
                for (int i = 0; i < xyzs.Count; i++)
                {
                    XYZ point0, point1;
                    if (i == xyzs.Count - 1)
                    {
                        point0 = xyzs[i];
                        point1 = xyzs[0];
                    }
                    else
                    {
                        point0 = xyzs[i];
                        point1 = xyzs[i + 1];
                    }
                    // Corners are converted to elevation coordinates: distance from xyzOrigin
                    // along dirOrizzontale as x, and Z as y.
                    crvs.Add(Line.CreateBound(new XYZ((point0 - xyzOrigin).DotProduct(dirOrizzontale), point0.Z, 0), new XYZ((point1 - xyzOrigin).DotProduct(dirOrizzontale), point1.Z, 0)));
                }
                ret.Add(crvs);
            }
            return ret;
        }

        /// <summary>
        /// Same offsetting for a cross-section loop, with top and bottom edges found by midpoint
        /// height. The bottom cover goes where it equals the lowest, the top cover where it equals
        /// the highest, and the side cover elsewhere. Corners come back as distance from xyzOrigin
        /// along dirTrasversale and Z. Example: a rectangle from Z 0 to 0.5 has horizontal edges at
        /// midpoint heights 0 and 0.5, and its sides at 0.25.
        /// </summary>
        private IList<IList<Curve>> getCurveCopriferroStaffe(FamilyInstance frame, IList<CurveLoop> lstLoop)
        {
            //aggiunta copriferro
            Parameter pC1 = frame.get_Parameter(BuiltInParameter.CLEAR_COVER_TOP);
            Parameter pC2 = frame.get_Parameter(BuiltInParameter.CLEAR_COVER_BOTTOM);
            Parameter pC3 = frame.get_Parameter(BuiltInParameter.CLEAR_COVER_OTHER);
            RebarCoverType pCType1 = doc.GetElement(pC1.AsElementId()) as RebarCoverType;
            RebarCoverType pCType2 = doc.GetElement(pC2.AsElementId()) as RebarCoverType;
            RebarCoverType pCType3 = doc.GetElement(pC3.AsElementId()) as RebarCoverType;
            double iP1 = pCType1.CoverDistance;//Copriferro superiore
            double iP2 = pCType2.CoverDistance;//Copriferro inferiore
            double iP3 = pCType3.CoverDistance;//Copriferro laterale
            List<double> listaAltezze = new List<double>();
            foreach (CurveLoop lp in lstLoop)
            {
                foreach (Line li in lp) listaAltezze.Add(li.GetEndPoint(0).Z / 2 + li.GetEndPoint(1).Z / 2);
            }
            listaAltezze.Sort();
            double minz = listaAltezze[0];
            double maxz = listaAltezze[listaAltezze.Count - 1];
            double copriferro = 0;
            List<List<Line>> curvesOut = new List<List<Line>>();
            foreach (CurveLoop lp in lstLoop)
            {
                List<Line> curvesOut2 = new List<Line>();
                foreach (Line l in lp)
                {
                    double mz = l.GetEndPoint(0).Z / 2 + l.GetEndPoint(1).Z / 2;
                    if (Abs(mz - minz) < 0.001) copriferro = iP2;
                    else if (Abs(mz - maxz) < 0.001) copriferro = iP1;
                    else copriferro = iP3;
                    // The offset direction uses dirOrizzontale, the normal of the section plane.
                    Line l1 = Line.CreateUnbound(l.GetEndPoint(0) + l.Direction.CrossProduct(dirOrizzontale) * (lp.IsCounterclockwise(dirOrizzontale) ? -copriferro : copriferro), l.Direction);
                    curvesOut2.Add(l1);
                }
                curvesOut.Add(curvesOut2);
            }
            IList<IList<XYZ>> listOfCorners = new List<IList<XYZ>>();
            IntersectionResultArray res;
            foreach (List<Line> curvesA in curvesOut)
            {
                IList<XYZ> ilxyz = new List<XYZ>();
                for (int i = 0; i < curvesA.Count; i++)
                {
                    Line l0, l1;
                    if (i == 0)
                    {
                        l0 = curvesA[curvesA.Count - 1];
                        l1 = curvesA[0];
                    }
                    else
                    {
                        l0 = curvesA[i - 1];
                        l1 = curvesA[i];
                    }
                    if (SetComparisonResult.Overlap == l0.Intersect(l1, out res))
                    {
                        ilxyz.Add(res[0].XYZPoint);
                    }
                }
                listOfCorners.Add(ilxyz);
            }
            IList<IList<Curve>> ret = new List<IList<Curve>>();
            foreach (List<XYZ> xyzs in listOfCorners)
            {
                IList<Curve> crvs = new List<Curve>();
                for (int i = 0; i < xyzs.Count; i++)
                {
                    XYZ point0, point1;
                    if (i == xyzs.Count - 1)
                    {
                        point0 = xyzs[i];
                        point1 = xyzs[0];
                    }
                    else
                    {
                        point0 = xyzs[i];
                        point1 = xyzs[i + 1];
                    }
                    crvs.Add(Line.CreateBound(new XYZ((point0 - xyzOrigin).DotProduct(dirTrasversale), point0.Z, 0), new XYZ((point1 - xyzOrigin).DotProduct(dirTrasversale), point1.Z, 0)));
                }
                ret.Add(crvs);
            }
            return ret;
        }

        /// <summary>
        /// Converts a model point to panel pixels: divide by f1, flip y, then add the centre
        /// translation and the pan. This is the inverse of toRealCoord.
        /// </summary>
        private XYZ toWindowCoordinate(double X, double Y, Panel pn_grafica)
        {
            Graphics g2d = pn_grafica.CreateGraphics();
            float[] centerTr = getCenterTraslation(g2d);

            float winWidth = g2d.VisibleClipBounds.Width;
            float winHeight = g2d.VisibleClipBounds.Height;
            return new XYZ((X) / f1 + centerTr[0] + dxWidow, (-Y) / f1 + centerTr[1] + dyWidow, 0);
        }

        private XYZ toWindowCoordinateStaffe(double X, double Y, double fscale, Panel pn_grafica)
        {
            Graphics g2d = pn_grafica.CreateGraphics();
            float[] centerTr = getCenterTraslationStaffe(g2d);

            float winWidth = g2d.VisibleClipBounds.Width;
            float winHeight = g2d.VisibleClipBounds.Height;
            return new XYZ((X) / fscale + centerTr[0] + dxWidowStaffe, (-Y) / fscale + centerTr[1] + dyWidowStaffe, 0);
        }

        private XYZ toRealCoord(int X, int Y, Panel pn_grafica)
        {
            return toRealCoord(X, Y, f1, pn_grafica);
        }

        /// <summary>
        /// Converts a panel pixel to model coordinates. Example: centre (400, 300), no pan and f1 =
        /// 0.01 map pixel (450, 250) to (0.5, 0.5).
        /// </summary>
        private XYZ toRealCoord(int X, int Y, double fScale, Panel pn_grafica)
        {
            Graphics g2d = pn_grafica.CreateGraphics();
            float[] centerTr = getCenterTraslation(g2d);
            return new XYZ((X - centerTr[0] - dxWidow) * fScale, (-(Y - centerTr[1] - dyWidow)) * fScale, 0);
        }

        /// <summary>
        /// Same conversion for the section panel, using f2 and the section's centre and pan.
        /// </summary>
        private XYZ toRealCoordStaffe(int X, int Y, Panel pn_grafica)
        {
            Graphics g2d = pn_grafica.CreateGraphics();
            float[] centerTr = getCenterTraslationStaffe(g2d);
            return new XYZ(((X) - centerTr[0] - dxWidowStaffe) * (f2 * 1), (-((Y) - centerTr[1] - dyWidowStaffe)) * (f2 * 1), 0);
        }

        /// <summary>
        /// Returns the offset from the panned origin in pixels, unscaled, with y up. It is used for
        /// wheel zoom and to tell whether a grid is dropped above or below the origin.
        /// </summary>
        private XYZ toWindowCenterdCoordinate(int X, int Y, Panel pn_grafica)
        {
            Graphics g2d = pn_grafica.CreateGraphics();
            float[] pos = getCenterTraslation(g2d);
            XYZ centCoords = new XYZ((X) - pos[0] - dxWidow, (-((Y) - pos[1] - dyWidow)), 0);
            return centCoords;
        }

        private XYZ toWindowCenterdCoordinateStaffe(int X, int Y, Panel pn_grafica)
        {
            Graphics g2d = pn_grafica.CreateGraphics();
            float[] pos = getCenterTraslationStaffe(g2d);
            XYZ centCoords = new XYZ((X) - pos[0] - dxWidowStaffe, (-((Y) - pos[1] - dyWidowStaffe)), 0);
            return centCoords;
        }

        /// <summary>
        /// Snap search over one polyline. For each line in order, the start, end and midpoint are
        /// tested, and the first within snap in XY is returned with {line index, 0, 1 or 2}. The
        /// index counts only lines, and an earlier line wins over a closer later one. With no hit,
        /// returns null and {0, 0}.
        /// </summary>
        private XYZ getSnapPoint(XYZ Xp, IList<Curve> curves, double snap, out int[] linkedPoint)
        {
            int count = 0;
            foreach (Curve c in curves)
            {
                if (!(c is Line)) continue;
                Line l = c as Line;
                double d1 = Pow(Pow(Xp.X - l.GetEndPoint(0).X, 2) + Pow(Xp.Y - l.GetEndPoint(0).Y, 2), 0.5);
                if (d1 < snap)
                {
                    linkedPoint = new int[] { count, 0 };
                    return l.GetEndPoint(0);
                }
                d1 = Pow(Pow(Xp.X - l.GetEndPoint(1).X, 2) + Pow(Xp.Y - l.GetEndPoint(1).Y, 2), 0.5);
                if (d1 < snap)
                {
                    linkedPoint = new int[] { count, 1 };
                    return l.GetEndPoint(1);
                }
                double xm = (l.GetEndPoint(1).X + l.GetEndPoint(0).X) / 2;
                double ym = (l.GetEndPoint(1).Y + l.GetEndPoint(0).Y) / 2;
                d1 = Pow(Pow(Xp.X - xm, 2) + Pow(Xp.Y - ym, 2), 0.5);
                if (d1 < snap)
                {
                    linkedPoint = new int[] { count, 2 };
                    return new XYZ(xm, ym, 0);
                }
                count++;
            }

            linkedPoint = new int[] { 0, 0 };
            return null;
        }

        /// <summary>
        /// Searches each outline in turn and returns the first hit; each inner list must be a
        /// List&lt;Curve&gt; for the cast in the loop.
        /// </summary>
        private XYZ getSnapPoint(XYZ Xp, IList<IList<Curve>> curvesListofLIst, double snap, out int[] linkedPoint)
        {
            XYZ ret = null;
            foreach (List<Curve> curves in curvesListofLIst)
            {
                ret = getSnapPoint(Xp, curves, snap, out linkedPoint);
                if (ret != null) return ret;
            }
            linkedPoint = new int[] { 0, 0 };
            return null;
        }

        /// <summary>
        /// A new panel size needs a fresh bitmap of that size.
        /// </summary>
        private void pn_grafica_SizeChanged(object sender, EventArgs e)
        {
            this.bufferedImage = null;
            ridisegna((Panel)sender);
        }

        /// <summary>
        /// A left click commits what the last mouse move prepared. A stretch preview replaces the
        /// selected row's curves, converted back to one line per segment. A hovered spacing label
        /// opens FRM_ImpostaPassoStaffe and stores its value. A hovered grid tag opens
        /// FRM_UtilityGridSet and deletes the grid when that dialog returns Abort; this grid branch
        /// always ends with a full rebuild.
        /// </summary>
        private void pn_grafica_MouseClick(object sender, MouseEventArgs e)
        {
            if (curvesConstrainTemp != null && e.Button == MouseButtons.Left)
            {
                try
                {
                    RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid1.SelectedRows[0].Cells["shape"].Value));
                    dtGrid1.SelectedRows[0].Cells["curves"].Value = getCurvesFromConstrain(curvesConstrainTemp, rs);
                    return;
                }
                catch (Exception ex) { }
            }
            if(nPassoStaffeSelected != -1 && e.Button == MouseButtons.Left)
            {
                ForgeTypeId spType = this.unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
                double dimSp = UnitUtils.ConvertFromInternalUnits(lstStaffeSpacing[nPassoStaffeSelected], spType);

                using (FRM_ImpostaPassoStaffe frm = new FRM_ImpostaPassoStaffe(this.doc, lstStaffeSpacing[nPassoStaffeSelected]))
                {
                    if(frm.ShowDialog()== DialogResult.OK)
                    {
                        try
                        {
                            lstStaffeSpacing[nPassoStaffeSelected] = frm.retVal;
                            ridisegna(pn_grafica);
                        }
                        catch (Exception ex) { }
                    }
                }
            }
            else if(tmpGrdUtility != null && e.Button == MouseButtons.Left)
            {
                using(FRM_UtilityGridSet frm = new FRM_UtilityGridSet(doc, lstGgridLong, tmpGrdUtility))
                    if(frm.ShowDialog() == DialogResult.Abort)
                    {
                        try
                        {
                            lstGgridLong.Remove(tmpGrdUtility);
                            tmpGrdUtility = null;
                            tmpGrid = null;
                            bufferedImage = null;
                            ridisegna(pn_grafica);
                        }
                        catch (Exception ex) { }
                    }
                tmpGrdUtility = null;
                tmpGrid = null;
                bufferedImage = null;
                ridisegna(pn_grafica);
            }
        }

        /// <summary>
        /// Inverse of getCurveConstrains, walking the constraint lines in step with the shape's
        /// segments. A segment with at most one length parameter keeps its line. One with two
        /// projected lengths merges the next two lines into a line from the first's start to (first
        /// end X, second end Y). Example: (0, 0)-(0.4, 0) and (0, 0)-(0, 0.3) become (0, 0)-(0.4,
        /// 0.3).
        /// </summary>
        private IList<Curve> getCurvesFromConstrain(IList<Curve> curvesConstrain, RebarShape rs)
        {
            int indC = 0;
            IList<Curve> ret = new List<Curve>();
            Line pending = null;
            foreach (Line li in curvesConstrain)
            {
                RebarShapeDefinitionBySegments rsbs = (rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments);
                RebarShapeSegment rss = rsbs.GetSegment(indC);
                IList<Parameter> parseg = findSegmentLengthFromConstrains(rss, rs);

                if (parseg == null || parseg.Count == 1)
                {
                    ret.Add(li);
                }
                else if (parseg.Count == 2)
                {
                    // The first line of a pair waits without advancing indC, so both halves are
                    // matched to the same segment.
                    if (pending == null) { pending = li; continue; }
                    XYZ start = pending.GetEndPoint(0);
                    XYZ end = new XYZ(pending.GetEndPoint(1).X, 0, 0) + new XYZ(0, li.GetEndPoint(1).Y, 0);
                    ret.Add(Line.CreateBound(start, end));
                    pending = null;
                }
                indC++;
            }
            return ret;
        }

        /// <summary>
        /// Marks keys as input so the panel receives them. Escape ends a shape drag. Tab moves to
        /// the next stretch candidate and replays a mouse move at the cursor, so the preview
        /// updates at once.
        /// </summary>
        private void pn_grafica_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            e.IsInputKey = true;
            if (sender == null) return;
            Panel pn = (Panel)sender;

            if (e.KeyCode == Keys.Escape)
            {
                this.modeMoving = 0;
                Cursor.Current = Cursors.Default;
            }
            else if (e.KeyCode == Keys.Tab)
            {
                e.IsInputKey = true;
                nItersectionP++;
                Point p_ = pn.PointToClient(Cursor.Position);
                pn_grafica_MouseMove(sender, new MouseEventArgs(MouseButtons.Left, 0, p_.X, p_.Y, 0));
                pn.Focus();
            }
        }

        /// <summary>
        /// Starts the interaction that matches the hover state; the first match wins. Middle button
        /// records the pan start. Left on the lock icon starts an icon drag. Left on a snap point
        /// with no drag starts a shape drag from it. Left within 8 px of the section line starts
        /// moving it. Left within 8 px of a grid creates tmpGrid from that grid, or from its parent
        /// when it is linked.
        /// </summary>
        private void pn_grafica_MouseDown(object sender, MouseEventArgs e)
        {
            Panel pn = (Panel)sender;
            XYZ Xc = toWindowCenterdCoordinate(e.X, e.Y, pn);
            XYZ Xr = toRealCoord(e.X, e.Y, pn);
            if (e.Button == MouseButtons.Middle)
            {
                this.dxWindowBottonDown = e.X;
                this.dyWindowBottonDown = e.Y;
                this.dxWindowStart = this.dxWidow;
                this.dyWindowStart = this.dyWidow;
                mouseDown = true;
            }
            else if(icoRec.Contains((float)Xr.X, (float)Xr.Y) == true && e.Button == MouseButtons.Left)
            {
                this.movingIco = true;
                mouseDown = true;
            }
            else if (e.Button == MouseButtons.Left && (snapPoint != null && this.modeMoving == 0) && snapPoint != null)
            {
                startPoint = snapPoint;
                this.modeMoving = 1;
                Cursor.Current = Cursors.Cross;
                mouseDown = true;
            }
            else if (Abs(Xr.X - dLSectionLong) < 8 * f1 && e.Button == MouseButtons.Left)
            {
                Cursor.Current = Cursors.SizeWE;
                movingSezione = true;
            }
            else if(e.Button == MouseButtons.Left)
            {
                foreach (CS_UtilityGrid g in lstGgridLong)
                    if (Abs(Xr.X - g.getCoordinate()) < 8 * f1)
                    {
                        Cursor.Current = Cursors.SizeWE;
                        tmpGrid = new CS_UtilityGrid((g.linkedGrid != null)?g.linkedGrid:g, 0);
                        return;
                    }
            }
        }

        private void pn_graficaStaffe_MouseWheel(object sender, MouseEventArgs e)
        {
            // Same zoom rule as the elevation, applied to scaleWindow3 and the section's own pan
            // offset.
            this.scaleWindow3 *= 1 - e.Delta / 1000d;
            //set dxWidow e dyWidow
            Panel pn = (Panel)sender;
            XYZ centCoords = toWindowCenterdCoordinateStaffe(e.X, e.Y, pn);
            XYZ scaledCoords = centCoords * (1 - e.Delta / 1000d);
            dxWidowStaffe += (int)(scaledCoords.X - centCoords.X);
            dyWidowStaffe -= (int)(scaledCoords.Y - centCoords.Y);
            this.bufferedImageStaffe = null;
            ridisegna(pn);
        }

        private void pn_grafica_MouseWheel(object sender, MouseEventArgs e)
        {
            // Each wheel notch (Delta 120) multiplies the zoom by 1 - 0.12 = 0.88: fewer units per
            // pixel, so a closer view. The pan changes by the difference between the cursor's
            // scaled and unscaled centred positions. Example: a cursor 100 px right of the origin
            // gives a shift of 88 - 100 = -12 px. y is subtracted because centred y grows upward.
            this.scaleWindow1 *= 1 - e.Delta / 1000d;
            //set dxWidow e dyWidow
            Panel pn = (Panel)sender;
            XYZ centCoords = toWindowCenterdCoordinate(e.X, e.Y, pn);
            XYZ scaledCoords = centCoords * (1 - e.Delta / 1000d);
            dxWidow += (int)(scaledCoords.X - centCoords.X);
            dyWidow -= (int)(scaledCoords.Y - centCoords.Y);
            this.bufferedImage = null;
            ridisegna(pn);
        }

        /// <summary>
        /// Ends whichever drag is active. A shape drag applies dxyOrigin to the selected row's
        /// curves, stores linkedPointSnap as its link point and resets the displacement. A section
        /// move rebuilds the section panel at the new position. A grid drop adds tmpGrid to the
        /// long grids above the origin, or to the stirrup boundaries below it.
        /// </summary>
        private void pn_grafica_MouseUp(object sender, MouseEventArgs e)
        {
            Panel pn = (Panel)sender;
            mouseDown = false;
            movingIco = false;
            try
            {
                if (this.modeMoving == 1)
                {
                    this.modeMoving = 0;
                    Cursor.Current = Cursors.Default;
                    IList<Curve> aSelected = (IList<Curve>)dtGrid1.SelectedRows[0].Cells["curves"].Value;
                    IList<Curve> newCurves = getMovedCurves(aSelected, dxyOrigin);
                    dtGrid1.SelectedRows[0].Cells["curves"].Value = newCurves;
                    dtGrid1.SelectedRows[0].Cells["linkPoint"].Value = linkedPointSnap;
                    bufferedImage = null;
                    this.dxyOrigin = new XYZ();
                    ridisegna(pn);
                }
                else if (this.movingSezione)
                {
                    this.movingSezione = false;
                    this.bufferedImageStaffe = null;
                    ridisegna(this.pn_graficaStaffe);
                }
                else if(tmpGrid != null)
                {
                    XYZ Xr = toWindowCenterdCoordinate(e.X, e.Y, pn);
                    if(Xr.Y > 0)
                    {
                        this.lstGgridLong.Add(tmpGrid);
                    }
                    else
                    {
                        // Inserts before the first boundary with a larger coordinate, or appends
                        // when there is none, with a spacing of 2.5 internal units at the same
                        // index so lstStaffeSpacing stays aligned. Example: boundaries 0, 4, 9 and
                        // a drop at 6 give index 2; a drop at 12 appends.
                        int idx = this.lstGridsStaffe.FindIndex(g => g.getCoordinate() > tmpGrid.getCoordinate());
                        if (idx < 0) idx = this.lstGridsStaffe.Count;
                        this.lstGridsStaffe.Insert(idx, tmpGrid);
                        this.lstStaffeSpacing.Insert(idx, 2.5);
                    }
                    tmpGrid = null;
                    bufferedImage = null;
                    ridisegna(this.pn_grafica);
                    
                }
                else
                    this.dxyOrigin = new XYZ();
            }
            catch (Exception ee) { }
        }

        /// <summary>
        /// Copies each Line shifted by dXY. Other curve types are dropped, so index-based lookups
        /// on the result see only lines.
        /// </summary>
        private IList<Curve> getMovedCurves(IList<Curve> curves, XYZ dXY)
        {
            IList<Curve> res = new List<Curve>();
            foreach (Curve c in curves)
            {
                if (!(c is Line)) continue;
                Line l = (Line)c;
                Line nl = Line.CreateBound(l.GetEndPoint(0) + dXY, l.GetEndPoint(1) + dXY);
                res.Add(nl);
            }
            return res;
        }

        /// <summary>
        /// Ritorna la lista dei vincoli geometrici dell'armatura.
        /// è rilevante per gestire gli stiramenti delle curve, come il sostituire una curva deg un arco circolare con diversi segmenti di retta, oppure unire due segmenti per formare una sola retta
        /// </summary>
        /// <param name="rs"></param>
        /// <param name="curves"></param>
        private IList<Curve> getCurveConstrains(RebarShape rs, IList<Curve> curves)
        {
            // Walks the lines in step with the shape's segments, with indC counting lines. A
            // segment with at most one length parameter keeps its line. One with two projected
            // lengths is replaced by two lines from its start, one ending at (end X, 0) and one at
            // (0, end Y). Example: (0, 0)-(0.4, 0.3) becomes (0, 0)-(0.4, 0) and (0, 0)-(0, 0.3).
            int indC = 0;
            IList<Curve> ret = new List<Curve>();
            foreach (Curve c in curves)
            {
                if (!(c is Line)) continue;
                Line li = (Line)c;

                RebarShapeDefinitionBySegments rsbs = (rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments);
                RebarShapeSegment rss = rsbs.GetSegment(indC);
                IList<Parameter> parseg = findSegmentLengthFromConstrains(rss, rs);
                if (parseg == null || parseg.Count == 1)
                {
                    ret.Add(li);
                }
                else if (parseg.Count == 2)
                {
                    Line l0 = Line.CreateBound(li.GetEndPoint(0), new XYZ(li.GetEndPoint(1).X, 0, 0));
                    Line l1 = Line.CreateBound(li.GetEndPoint(0), new XYZ(0, li.GetEndPoint(1).Y, 0));
                    ret.Add(l0);
                    ret.Add(l1);
                }
                indC++;
            }
            return ret;
        }

        public static IList<Parameter> findSegmentLengthFromConstrains(RebarShapeSegment seg, RebarShape rebar)
        {
            // Returns the parameters that drive one segment's length. That is either the single
            // shape parameter whose id matches the first segment-length constraint, or, once two
            // projected-length constraints are seen, the shape parameters matching either id.
            // Returns null when neither is found; other constraint types are ignored.
            IList<RebarShapeConstraint> rscList = seg.GetConstraints();
            IList<Parameter> ret = new List<Parameter>();
            RebarShapeConstraint rsc0 = null;
            RebarShapeConstraint rsc1 = null;

            foreach (RebarShapeConstraint rsc in rscList)
            {
                
                if (rsc.GetType() == typeof(RebarShapeConstraintSegmentLength))//è il caso del piegamento di gancio; è presente un solo vincolo in geometria, quello che mantiene cosatante una sola dimensione, la lunghezza del segmento
                {
                    ElementId id = rsc.GetParamId();
                    foreach (Parameter p in rebar.Parameters)
                    {
                        if (p.Id == id)
                        {
                            ret.Clear();
                            ret.Add(p);
                            return ret;
                        }
                    }
                }
                else if(rsc.GetType() == typeof(RebarShapeConstraintProjectedSegmentLength))//è il caso delle staffe; ci sono un paio di vincoli in geometria che mantengono costanti due dimensioni,rappresentanti la componente X e l'altra la Y della lunghezza diel segmento
                {
                    if (rsc0 == null) rsc0 = rsc;
                    else if(rsc1 == null)
                    {
                        rsc1 = rsc;
                        ElementId id0 = rsc0.GetParamId();
                        ElementId id1 = rsc1.GetParamId();
                        ret.Clear();
                        foreach (Parameter p in rebar.Parameters)
                        {
                            if (p.Id == id0 || p.Id == id1) ret.Add(p);
                            if (ret.Count == 2) return ret;
                        }
                    }
                }
                continue;
            }
            return null;
        }

        /// <summary>
        /// Gives the panel focus so PreviewKeyDown receives Tab and Escape, clears any drag, snap
        /// and stretch state left from before, then repaints.
        /// </summary>
        private void pn_grafica_MouseEnter(object sender, EventArgs e)
        {
            ((Panel)sender).Focus();
            modeMoving = 0;
            curvesConstrainTemp = null;
            movingIco = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            ridisegna((Panel)sender);
        }

        private double[] getShapeBoud(IList<Curve> curves)
        {
            float xmin = float.MaxValue;
            float ymin = float.MaxValue;
            foreach (Line li in curves)
            {
                XYZ p0 = li.GetEndPoint(0);
                XYZ p1 = li.GetEndPoint(1);
                if (p0.X < xmin) xmin = (float)p0.X;
                if (p0.Y < ymin) ymin = (float)p0.Y;

                if (p1.X < xmin) xmin = (float)p1.X;
                if (p1.Y < ymin) ymin = (float)p1.Y;
            }
            return new double[] { xmin, ymin };
        }

        /// <summary>
        /// Returns the distinct names of segment-length parameters over the given shapes, in
        /// first-seen order; shapes not defined by segments are skipped.
        /// </summary>
        internal static List<string> getAllRebarShapeParameter(Document doc, List<RebarShape> lstShape)
        {
            var ret = new List<string>();
            foreach (RebarShape rs in lstShape)
            {
                RebarShapeDefinitionBySegments rsbs = (rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments);
                if (rsbs == null) continue;
                for (int n = 0; n < rsbs.NumberOfSegments; n++)
                {
                    RebarShapeSegment rss = rsbs.GetSegment(n);
                    IList<Parameter> parseg = findSegmentLengthFromConstrains(rss, rs);
                    if (parseg == null) continue;
                    for (int i = 0; i < parseg.Count; i++)
                    {
                        String name = parseg[i].Definition.Name;
                        if (!ret.Contains(name)) ret.Add(name);
                    }
                }
            }
            return ret;

        }

        /// <summary>
        /// Same reset as MouseEnter, without taking focus; the elevation image is also rebuilt on
        /// the next repaint.
        /// </summary>
        private void pn_grafica_MouseLeave(object sender, EventArgs e)
        {
            modeMoving = 0;
            curvesConstrainTemp = null;
            movingIco = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            bufferedImage = null;
            ridisegna((Panel)sender);
        }

        private void txtOffset_TextChanged_1(object sender, EventArgs e)
        {
            TextBox tb = (TextBox)sender;
            double d;
            if (!double.TryParse(tb.Text, out d))
            {
                tb.BackColor = Color.Red;
            }
            else
            {
                tb.BackColor = Color.White;
                ForgeTypeId ff = unit.GetFormatOptions(SpecTypeId.ReinforcementCover).GetUnitTypeId();

            }
        }

        private void txtOffsetDir1_Leave(object sender, EventArgs e)
        {

        }

        private void dtGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            try
            {
                DataGridView dtGrid = (DataGridView)sender;
                dtGrid.Refresh();
            }
            catch (Exception ex)
            {
            }

        }

        private void btExport_Click(object sender, EventArgs e)
        {
        }

        private void btImport_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// A middle double-click resets the elevation's zoom and pan.
        /// </summary>
        private void pn_grafica_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Middle)
            {
                scaleWindow1 = 1;
                dxWidow = 0;
                dyWidow = 0;
                bufferedImage = null;
                ridisegna((Panel)sender);
            }
        }

        /// <summary>
        /// A click with any button on the section panel commits the stirrup stretch preview to the
        /// selected stirrup row.
        /// </summary>
        private void pn_grafica___MouseClick(object sender, MouseEventArgs e)
        {
            if (curvesConstrainStaffeTemp != null)
            {
                try
                {
                    RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.SelectedRows[0].Cells["shape"].Value));
                    dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value = getCurvesFromConstrain(curvesConstrainStaffeTemp, rs);
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// A middle double-click resets the section's zoom and pan.
        /// </summary>
        private void pn_graficaStaffe_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Middle)
            {
                scaleWindow3 = 1;
                dxWidowStaffe = 0;
                dyWidowStaffe = 0;
                bufferedImageStaffe = null;
                ridisegna((Panel)sender);
            }
        }

        /// <summary>
        /// Starts a section interaction; the first match wins: the lock icon, a grip set by the
        /// last move, a snap point with no drag, a middle-button pan, or the elevation cut line
        /// within 8 px.
        /// </summary>
        private void pn_graficaStaffe_MouseDown(object sender, MouseEventArgs e)
        {
            Panel pn = (Panel)sender;
            XYZ Xc = toWindowCenterdCoordinateStaffe(e.X, e.Y, pn);
            XYZ Xr = toRealCoordStaffe(e.X, e.Y, pn);
            if (icoRec.Contains((float)Xc.X, (float)Xc.Y) == true && e.Button == MouseButtons.Left)
            {
                this.movingIco = true;
                mouseDown = true;
            }
            else if(nGripStartSelected != -1)
            {
                mouseDown = true;
            }
            else if (nGripEndSelected != -1)
            {
                mouseDown = true;
            }
            else if (e.Button == MouseButtons.Left && (snapPoint != null && this.modeMoving == 0) && snapPoint != null)
            {
                startPoint = snapPoint;
                this.modeMoving = 1;
                Cursor.Current = Cursors.Cross;
                mouseDown = true;
            }
            else if (e.Button == MouseButtons.Middle)
            {
                this.dxWindowBottonDownStaffe = e.X;
                this.dyWindowBottonDownStaffe = e.Y;
                this.dxWindowStartStaffe = this.dxWidowStaffe;
                this.dyWindowStartStaffe = this.dyWidowStaffe;
                mouseDown = true;
            }
            else if (Abs(Xr.X - this.dxSectionTrasv) < 8 * (f2 * 1) && e.Button == MouseButtons.Left)
            {
                Cursor.Current = Cursors.SizeWE;
                movingSezione = true;
            }
        }

        /// <summary>
        /// Same focus and state reset as the elevation panel, with the stirrup preview cleared.
        /// </summary>
        private void pn_graficaStaffe_MouseEnter(object sender, EventArgs e)
        {
            ((Panel)sender).Focus();
            modeMoving = 0;
            curvesConstrainStaffeTemp = null;
            movingIco = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            ridisegna((Panel)sender);
        }

        private void pn_graficaStaffe_MouseLeave(object sender, EventArgs e)
        {
            modeMoving = 0;
            curvesConstrainStaffeTemp = null;
            movingIco = false;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new XYZ();
            ridisegna((Panel)sender);
        }

        /// <summary>
        /// Mouse-move dispatcher for the section panel. Active drags come first: icon drag, grip
        /// drags, shape drag, pan and cut-line move. Otherwise hover state is cleared and the
        /// cursor is probed against the grips, the lock icon, stirrup snap points, the cut line and
        /// stretchable segments.
        /// </summary>
        private void pn_graficaStaffe_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                Panel pn = (Panel)sender;
                XYZ Xr = toRealCoordStaffe(e.X, e.Y, pn);
                RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.SelectedRows[0].Cells["shape"].Value));

                if (movingIco && e.Button == MouseButtons.Left && mouseDown)
                {
                    mouseMoveMovingIcoStaffe(e, dtGrid_Staffe);
                    return;
                }
                else if(nGripStartSelected != -1 & e.Button == MouseButtons.Left && mouseDown)
                {
                    Cursor.Current = Cursors.SizeWE;
                    // A start grip drag rewrites arrayPoint[0] of that dtGrid1 row and keeps
                    // arrayPoint[1]. The cover outline of the frame at the section is recomputed,
                    // and the point snaps within 8 px to its corners or midpoints, otherwise it
                    // takes the cursor x.
                    double[] arrp = ((double[])dtGrid1.Rows[nGripStartSelected].Cells["arrayPoint"].Value);
                    XYZ newP_ = (this.xyzOrigin + dLSectionLong * this.dirOrizzontale + dxSectionTrasv * this.dirTrasversale);
                    FamilyInstance fi = lstFrames[getIndexOfFrameSection(dLSectionLong, this.xyzOrigin)];
                    IList<IList<CurveLoop>> currcl = getAllInstanceCurveLoops(lstFrames, newP_, dirTrasversale, null, null);
                    IList<CurveLoop> tmpLoop = currcl[getIndexOfFrameSection(dLSectionLong, xyzOrigin)];
                    IList<IList<Curve>> tmp2 = getCurveCopriferroStaffe(fi, tmpLoop);
                    snapPoint = getSnapPoint(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), tmp2, 8 * (f2 * 1), out this.linkedPointSnap);
                    dtGrid1.Rows[nGripStartSelected].Cells["arrayPoint"].Value = new double[] { snapPoint != null ? snapPoint.X : Xr.X, arrp[1] };
                    this.bufferedImageStaffe = null;
                    ridisegna(pn);
                    return;
                }
                else if (nGripEndSelected != -1 & e.Button == MouseButtons.Left && mouseDown)
                {
                    Cursor.Current = Cursors.SizeWE;
                    // End grip drag: same as the start grip, but rewrites arrayPoint[1] and keeps
                    // arrayPoint[0].
                    double[] arrp = ((double[])dtGrid1.Rows[nGripEndSelected].Cells["arrayPoint"].Value);
                    XYZ newP_ = (this.xyzOrigin + dLSectionLong * this.dirOrizzontale + dxSectionTrasv * this.dirTrasversale);
                    FamilyInstance fi = lstFrames[getIndexOfFrameSection(dLSectionLong, this.xyzOrigin)];
                    IList<IList<CurveLoop>> currcl = getAllInstanceCurveLoops(lstFrames, newP_, dirTrasversale, null, null);
                    IList<CurveLoop> tmpLoop = currcl[getIndexOfFrameSection(dLSectionLong, xyzOrigin)];
                    IList<IList<Curve>> tmp2 = getCurveCopriferroStaffe(fi, tmpLoop);
                    snapPoint = getSnapPoint(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), tmp2, 8 * (f2 * 1), out this.linkedPointSnap);
                    dtGrid1.Rows[nGripEndSelected].Cells["arrayPoint"].Value = new double[] { arrp[0], snapPoint != null ? snapPoint.X : Xr.X };
                    this.bufferedImageStaffe = null;
                    ridisegna(pn);
                    return;
                }
                else if (this.modeMoving == 1 & e.Button == MouseButtons.Left && mouseDown)
                {
                    XYZ newP_ = (this.xyzOrigin + dLSectionLong * this.dirOrizzontale + dxSectionTrasv * this.dirTrasversale);
                    FamilyInstance fi = lstFrames[getIndexOfFrameSection(dLSectionLong, this.xyzOrigin)];
                    IList<IList<CurveLoop>> currcl = getAllInstanceCurveLoops(lstFrames, newP_, dirTrasversale, null, null);
                    IList<CurveLoop> tmpLoop = currcl[getIndexOfFrameSection(dLSectionLong, xyzOrigin)];
                    IList<IList<Curve>> tmp2 = getCurveCopriferroStaffe(fi, tmpLoop);
                    int[] ints = new int[2] { 0, 0 };
                    snapPoint = getSnapPoint(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), tmp2, 10 * (f2 * 1), out ints);
                    if (snapPoint != null) endPoint = snapPoint;
                    else endPoint = toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe);
                    this.dxyOrigin = endPoint - startPoint;
                    this.bufferedImageStaffe = null;
                    ridisegna(pn_graficaStaffe);
                    return;
                }
                else if ((e.Button == MouseButtons.Middle) && mouseDown)
                {
                    this.dxWidowStaffe = e.X - this.dxWindowBottonDownStaffe + this.dxWindowStartStaffe;
                    this.dyWidowStaffe = e.Y - this.dyWindowBottonDownStaffe + this.dyWindowStartStaffe;
                    this.bufferedImageStaffe = null;
                    ridisegna(pn_graficaStaffe);
                    return;
                }
                else if(movingSezione)
                {
                    // The cut moves with the cursor's x, and the section image is rebuilt to
                    // redraw its line.
                    this.dxSectionTrasv = Xr.X;
                    this.bufferedImageStaffe = null;
                    ridisegna(pn);
                    return;
                }
                this.snapPoint = null;
                curvesConstrainStaffeTemp = null;
                nGripStartSelected = -1;
                nGripEndSelected = -1;
                // Grip rectangles are indexed like dtGrid1 rows, so the matched index is the row
                // to edit. Hovering a grip also sets mouseDown, so the next move with the left
                // button drags it.
                foreach(RectangleF rect in recSGripBarStart)
                {
                    if (rect.Contains((float)Xr.X, (float)Xr.Y))
                    {
                        mouseDown = true;
                        Cursor.Current = Cursors.SizeWE;
                        nGripStartSelected = recSGripBarStart.IndexOf(rect);
                        return;
                    }
                }
                foreach (RectangleF rect in recSGripBarENd)
                {
                    if (rect.Contains((float)Xr.X, (float)Xr.Y))
                    {
                        mouseDown = true;
                        Cursor.Current = Cursors.SizeWE;
                        nGripEndSelected = recSGripBarENd.IndexOf(rect);
                        return;
                    }
                }

                XYZ Xc = toWindowCenterdCoordinateStaffe(e.X, e.Y, pn_graficaStaffe);
                if (icoRec.Contains((float)Xc.X, (float)Xc.Y))
                {
                    Cursor.Current = Cursors.Hand;
                    return;
                }
                

                var curvesSelezionate = (IList<Curve>)dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value;
                if (curvesSelezionate != null)
                {
                    
                    snapPoint = getSnapPoint(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), curvesSelezionate, 8 * (f2 * 1), out this.linkedPointSnap);
                }
                if (snapPoint != null)
                {
                    Cursor.Current = Cursors.Cross;
                    ridisegna(pn_graficaStaffe);
                    return;
                }

                if (Abs(Xr.X - dxSectionTrasv) < 8 * (f2 * 1))
                {
                    Cursor.Current = Cursors.SizeWE;
                    return;
                }
                // Same stretch search as the elevation, with targets taken from the cover outline
                // of the frame cut at the current section point.
                if (rs != null)
                {
                    int ip;
                    var curvesConstrain = getCurveConstrains(rs, curvesSelezionate);

                    Line l = getSnapLine(toRealCoordStaffe(e.X, e.Y, pn_graficaStaffe), curvesConstrain, 15 * (f2 * 1), out ip);
                    if (l != null)
                    {
                        var normdir = l.GetEndPoint(ip == 1 ? 1 : 0) - l.GetEndPoint(ip == 1 ? 0 : 1);

                        Line l2 = Line.CreateBound(l.GetEndPoint(ip == 1 ? 0 : 1) + normdir.Normalize() * 0.0001, l.GetEndPoint(ip == 1 ? 1 : 0) + normdir.Normalize() * 1000);
                        int nseg = curvesConstrain.IndexOf(l);
                        List<XYZ> intersections = new List<XYZ>();
                        ////Punto di intersezione ferri - piano di taglio sezione
                        XYZ newP_ = (this.xyzOrigin + dLSectionLong * this.dirOrizzontale + dxSectionTrasv * this.dirTrasversale);
                        FamilyInstance fi = lstFrames[getIndexOfFrameSection(dLSectionLong, this.xyzOrigin)];
                        IList<IList<CurveLoop>> currcl = getAllInstanceCurveLoops(lstFrames, newP_, dirTrasversale, null, null);
                        IList<CurveLoop> tmpLoop = currcl[getIndexOfFrameSection(dLSectionLong, xyzOrigin)];
                        foreach (Line lt in getCurveForStretchStaffe(fi, tmpLoop))
                        {
                            Line l2t = Line.CreateUnbound(lt.Origin, lt.Direction);
                            IntersectionResultArray res;
                            if (SetComparisonResult.Overlap == l2.Intersect(l2t, out res))
                                intersections.Add(res[0].XYZPoint);
                        }

                        if (intersections.Count > 0)
                        {
                            if (nItersectionP > intersections.Count - 1) nItersectionP = 0;
                            int[] linkPoint = (int[])dtGrid_Staffe.SelectedRows[0].Cells["linkPoint"].Value;
                            curvesConstrainStaffeTemp = strecciaCurveConstrain(nseg, curvesConstrain, intersections[nItersectionP], ip, linkPoint);
                            ridisegna(pn_graficaStaffe);
                            return;
                        }
                        return;
                    }
                }
            }
            catch (Exception ee) { }
            Cursor.Current = Cursors.Default;
            ridisegna(pn_graficaStaffe);
            
        }

        /// <summary>
        /// Ends a stirrup shape drag by applying dxyOrigin and linkedPointSnap to the selected
        /// stirrup row, ends a cut-line move, or releases a grip.
        /// </summary>
        private void pn_graficaStaffe_MouseUp(object sender, MouseEventArgs e)
        {
            Panel pn = (Panel)sender;
            mouseDown = false;
            movingIco = false;
            try
            {
                if (this.modeMoving == 1)
                {
                    this.modeMoving = 0;
                    Cursor.Current = Cursors.Default;
                    IList<Curve> aSelected = (IList<Curve>)dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value;
                    IList<Curve> newCurves = getMovedCurves(aSelected, dxyOrigin);
                    RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[0].Cells["shape"].Value));
                    dtGrid_Staffe.SelectedRows[0].Cells["curves"].Value = newCurves;
                    dtGrid_Staffe.SelectedRows[0].Cells["linkPoint"].Value = linkedPointSnap;
                    bufferedImageStaffe = null;
                    this.dxyOrigin = new XYZ();
                    ridisegna(pn);
                }
                else if (this.movingSezione)
                {
                    this.movingSezione = false;
                    this.bufferedImageStaffe = null;
                    ridisegna(this.pn_graficaStaffe);
                }
                else if (this.nGripStartSelected != -1 || this.nGripEndSelected != -1)
                {
                    this.nGripStartSelected = -1;
                    this.nGripEndSelected = -1;
                    ridisegna(pn);
                }
            }
            catch (Exception ee) { }
        }

        /// <summary>
        /// Tab and Escape behave as on the elevation panel; the replayed move goes through the
        /// section dispatcher.
        /// </summary>
        private void pn_graficaStaffe_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Tab)
            {
                e.IsInputKey = true;
                Panel pn = (Panel)sender;
                nItersectionP++;
                Point p_ = pn.PointToClient(Cursor.Position);
                pn_graficaStaffe_MouseMove(sender, new MouseEventArgs(MouseButtons.Left, 0, p_.X, p_.Y, 0));
                pn.Focus();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.modeMoving = 0;
                Cursor.Current = Cursors.Default;
            }
        }

        private void pn_graficaStaffe_SizeChanged(object sender, EventArgs e)
        {
            this.bufferedImageStaffe = null;
            this.ridisegna(pn_graficaStaffe);
        }

        /// <summary>
        /// Resizes dtGrid_Staffe the same way numUpDown_ValueChanged resizes dtGrid1.
        /// </summary>
        private void numericUpDownStaffe_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown num = (NumericUpDown)sender;
            int np = (int)num.Value;
            int nc = dtGrid_Staffe.RowCount;
            for (int i = 0; i < Math.Max(np, nc); i++)
            {
                if (i >= nc) addDefaultRow(dtGrid_Staffe);
                else if (i >= np) dtGrid_Staffe.Rows.RemoveAt(np);
            }
        }
    

        /// <summary>
        /// Like the bar grid handler, except that shape, rotation and mirror all use the row's link
        /// point. A rotation or mirror change also translates the new curves so their link point
        /// lands on the old curves' one, keeping the stirrup in place.
        /// </summary>
        private void dtGrid_Staffe_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int selRow = e.RowIndex;
            int cellSelect = e.ColumnIndex;
            try
            {
                RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[selRow].Cells["shape"].Value));
                if (cellSelect == dtGrid_Staffe.Columns["shape"].Index)
                {
                    var curves = rs.GetCurvesForBrowser();
                    double rotation = (double)dtGrid_Staffe.Rows[selRow].Cells["rotation"].Value;
                    int[] ints = (int[])dtGrid_Staffe.Rows[selRow].Cells["linkPoint"].Value;
                    curves = getRotatedCurves(curves, rotation, ints[0], ints[1]);
                    DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dtGrid_Staffe.Rows[selRow].Cells["mirror"];
                    curves = getMirroredCurves(curves, cb.Value != null ? (bool)cb.Value : false, ints[0], ints[1]);
                    dtGrid_Staffe.Rows[selRow].Cells["curves"].Value = curves;
                    DataGridViewComboBoxCell cParam = (DataGridViewComboBoxCell)dtGrid_Staffe.Rows[selRow].Cells["stretchP"];
                    cParam.DataSource = getAllRebarShapeParameter(doc, new List<RebarShape>() { rs });
                }
                else if ((cellSelect == dtGrid_Staffe.Columns["rotation"].Index) || (cellSelect == dtGrid_Staffe.Columns["mirror"].Index))
                {
                    double rotation = (double)dtGrid_Staffe.Rows[selRow].Cells["rotation"].Value;
                    DataGridViewCheckBoxCell cb = (DataGridViewCheckBoxCell)dtGrid_Staffe.Rows[selRow].Cells["mirror"];
                    IList<Curve> oldCurves = (IList<Curve>)dtGrid_Staffe.Rows[selRow].Cells["curves"].Value;
                    int[] ints = (int[])dtGrid_Staffe.Rows[selRow].Cells["linkPoint"].Value;
                    IList<Curve> curves = rs.GetCurvesForBrowser();
                    curves = getRotatedCurves(curves, rotation, ints[0], ints[1]);
                    curves = getMirroredCurves(curves, cb.Value != null ? (bool)cb.Value : false, ints[0], ints[1]);
                    // Shift = old link point - new link point, so the link point ends exactly
                    // where it was.
                    curves = getMovedCurves(curves, getLinkedPoint(oldCurves, ints[0], ints[1]) - getLinkedPoint(curves, ints[0], ints[1]));
                    dtGrid_Staffe.Rows[selRow].Cells["curves"].Value = curves;
                }
            }
            catch(Exception ee) { }
            dtGrid_Staffe.Update();
            dtGrid_Staffe.Refresh();
            this.bufferedImageStaffe = null;
            this.ridisegna(pn_graficaStaffe);
        }

        private void dtGrid_Staffe_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            try
            {
                DataGridView dtGrid = (DataGridView)sender;
                dtGrid.Refresh();
            }
            catch (Exception ex)
            {
            }
        }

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
        /// Same locking of parameter columns for the stirrup grid; only the section image is
        /// rebuilt.
        /// </summary>
        private void dtGrid_Staffe_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                int selIndex = dtGrid_Staffe.SelectedRows.Count > 0 ? dtGrid_Staffe.SelectedRows[0].Index : -1;
                RebarShape rs = lstShape.Find(rh => rh.Name.Equals(dtGrid_Staffe.Rows[selIndex].Cells["shape"].Value));
                List<String> rp = getAllRebarShapeParameter(doc, new List<RebarShape>() { rs });
                foreach (String n in parameters)
                {
                    if (!rp.Contains(n))
                    {
                        dtGrid_Staffe.SelectedRows[0].Cells[n].ReadOnly = true;
                        dtGrid_Staffe.SelectedRows[0].Cells[n].Style.BackColor = Color.LightGray;
                        dtGrid_Staffe.SelectedRows[0].Cells[n].Style.ForeColor = Color.DarkGray;
                    }
                    else
                    {
                        dtGrid_Staffe.SelectedRows[0].Cells[n].ReadOnly = false;
                        dtGrid_Staffe.SelectedRows[0].Cells[n].Style.BackColor = Color.White;
                        dtGrid_Staffe.SelectedRows[0].Cells[n].Style.ForeColor = Color.Black;
                    }
                }
                
                bufferedImageStaffe = null;
                ridisegna(pn_graficaStaffe);
            }
            catch (Exception ee) { }
        }

        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            this.bufferedImageStaffe = null;
            this.ridisegna(pn_graficaStaffe);
        }

        /// <summary>
        /// Rebuilds the image for whichever grid was clicked, so check-box toggles show at once.
        /// </summary>
        private void dtGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dt = (DataGridView)sender;
            if(dt.Equals(dtGrid1))
            {
                this.dtGrid1 = dt;
                this.bufferedImage = null;
                this.ridisegna(pn_grafica);
            }
            else if (dt.Equals(dtGrid_Staffe))
            {
                this.bufferedImageStaffe = null;
                this.ridisegna(pn_graficaStaffe);
            }
            
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btImport = new System.Windows.Forms.Button();
            this.btExport = new System.Windows.Forms.Button();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.ok_btn = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblNumberOfBar1 = new System.Windows.Forms.Label();
            this.lblOffsetDir1 = new System.Windows.Forms.Label();
            this.numUpDown = new System.Windows.Forms.NumericUpDown();
            this.lbNbarDir1 = new System.Windows.Forms.Label();
            this.dtGrid1 = new System.Windows.Forms.DataGridView();
            this.pn_grafica = new System.Windows.Forms.Panel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.lblNumberOfBar2 = new System.Windows.Forms.Label();
            this.numericUpDownStaffe = new System.Windows.Forms.NumericUpDown();
            this.lblStaffe = new System.Windows.Forms.Label();
            this.dtGrid_Staffe = new System.Windows.Forms.DataGridView();
            this.pn_graficaStaffe = new System.Windows.Forms.Panel();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStaffe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid_Staffe)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btImport);
            this.groupBox2.Controls.Add(this.btExport);
            this.groupBox2.Controls.Add(this.cancel_btn);
            this.groupBox2.Controls.Add(this.ok_btn);
            this.groupBox2.Location = new System.Drawing.Point(12, 439);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(1310, 87);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // btImport
            // 
            this.btImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btImport.Location = new System.Drawing.Point(937, 52);
            this.btImport.Name = "btImport";
            this.btImport.Size = new System.Drawing.Size(84, 26);
            this.btImport.TabIndex = 3;
            this.btImport.Text = "Import";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // btExport
            // 
            this.btExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btExport.Location = new System.Drawing.Point(1027, 52);
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(84, 26);
            this.btExport.TabIndex = 2;
            this.btExport.Text = "Export";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // cancel_btn
            // 
            this.cancel_btn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel_btn.Location = new System.Drawing.Point(1126, 52);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(90, 26);
            this.cancel_btn.TabIndex = 1;
            this.cancel_btn.Text = "Cancel";
            this.cancel_btn.UseVisualStyleBackColor = true;
            this.cancel_btn.Click += new System.EventHandler(this.cancel_btn_Click);
            // 
            // ok_btn
            // 
            this.ok_btn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ok_btn.Location = new System.Drawing.Point(1222, 52);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(82, 26);
            this.ok_btn.TabIndex = 0;
            this.ok_btn.Text = "OK";
            this.ok_btn.UseVisualStyleBackColor = true;
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Location = new System.Drawing.Point(6, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblNumberOfBar1);
            this.splitContainer1.Panel1.Controls.Add(this.lblOffsetDir1);
            this.splitContainer1.Panel1.Controls.Add(this.numUpDown);
            this.splitContainer1.Panel1.Controls.Add(this.lbNbarDir1);
            this.splitContainer1.Panel1.Controls.Add(this.dtGrid1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pn_grafica);
            this.splitContainer1.Size = new System.Drawing.Size(863, 415);
            this.splitContainer1.SplitterDistance = 232;
            this.splitContainer1.TabIndex = 3;
            // 
            // lblNumberOfBar1
            // 
            this.lblNumberOfBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNumberOfBar1.AutoSize = true;
            this.lblNumberOfBar1.Location = new System.Drawing.Point(634, 9);
            this.lblNumberOfBar1.MinimumSize = new System.Drawing.Size(150, 0);
            this.lblNumberOfBar1.Name = "lblNumberOfBar1";
            this.lblNumberOfBar1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblNumberOfBar1.Size = new System.Drawing.Size(150, 13);
            this.lblNumberOfBar1.TabIndex = 17;
            this.lblNumberOfBar1.Text = "label1";
            // 
            // lblOffsetDir1
            // 
            this.lblOffsetDir1.AutoSize = true;
            this.lblOffsetDir1.Location = new System.Drawing.Point(3, 37);
            this.lblOffsetDir1.MinimumSize = new System.Drawing.Size(200, 0);
            this.lblOffsetDir1.Name = "lblOffsetDir1";
            this.lblOffsetDir1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblOffsetDir1.Size = new System.Drawing.Size(200, 13);
            this.lblOffsetDir1.TabIndex = 14;
            this.lblOffsetDir1.Text = "label2";
            // 
            // numUpDown
            // 
            this.numUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numUpDown.Location = new System.Drawing.Point(790, 7);
            this.numUpDown.Name = "numUpDown";
            this.numUpDown.Size = new System.Drawing.Size(62, 20);
            this.numUpDown.TabIndex = 12;
            this.numUpDown.ValueChanged += new System.EventHandler(this.numUpDown_ValueChanged);
            // 
            // lbNbarDir1
            // 
            this.lbNbarDir1.AutoSize = true;
            this.lbNbarDir1.Location = new System.Drawing.Point(3, 9);
            this.lbNbarDir1.MinimumSize = new System.Drawing.Size(120, 0);
            this.lbNbarDir1.Name = "lbNbarDir1";
            this.lbNbarDir1.Size = new System.Drawing.Size(120, 13);
            this.lbNbarDir1.TabIndex = 13;
            this.lbNbarDir1.Text = "label1";
            // 
            // dtGrid1
            // 
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dtGrid1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dtGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtGrid1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGrid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dtGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGrid1.Location = new System.Drawing.Point(3, 56);
            this.dtGrid1.Name = "dtGrid1";
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.RoyalBlue;
            this.dtGrid1.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dtGrid1.Size = new System.Drawing.Size(851, 171);
            this.dtGrid1.TabIndex = 11;
            this.dtGrid1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellContentClick);
            this.dtGrid1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellValueChanged);
            this.dtGrid1.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dtGrid_ColumnWidthChanged);
            this.dtGrid1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtGrid_CurrentCellDirtyStateChanged);
            this.dtGrid1.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtGrid_RowStateChanged);
            // 
            // pn_grafica
            // 
            this.pn_grafica.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pn_grafica.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_grafica.Location = new System.Drawing.Point(3, 3);
            this.pn_grafica.Name = "pn_grafica";
            this.pn_grafica.Size = new System.Drawing.Size(855, 172);
            this.pn_grafica.TabIndex = 3;
            this.pn_grafica.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseClick);
            this.pn_grafica.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseDoubleClick);
            this.pn_grafica.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseDown);
            this.pn_grafica.MouseEnter += new System.EventHandler(this.pn_grafica_MouseEnter);
            this.pn_grafica.MouseLeave += new System.EventHandler(this.pn_grafica_MouseLeave);
            this.pn_grafica.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseMove);
            this.pn_grafica.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseUp);
            this.pn_grafica.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseWheel);
            this.pn_grafica.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pn_grafica_PreviewKeyDown);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer3.Location = new System.Drawing.Point(12, 9);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer3.Size = new System.Drawing.Size(1314, 424);
            this.splitContainer3.SplitterDistance = 874;
            this.splitContainer3.TabIndex = 6;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer2.Location = new System.Drawing.Point(6, 3);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.lblNumberOfBar2);
            this.splitContainer2.Panel1.Controls.Add(this.numericUpDownStaffe);
            this.splitContainer2.Panel1.Controls.Add(this.lblStaffe);
            this.splitContainer2.Panel1.Controls.Add(this.dtGrid_Staffe);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.pn_graficaStaffe);
            this.splitContainer2.Size = new System.Drawing.Size(428, 416);
            this.splitContainer2.SplitterDistance = 141;
            this.splitContainer2.TabIndex = 6;
            // 
            // lblNumberOfBar2
            // 
            this.lblNumberOfBar2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNumberOfBar2.AutoSize = true;
            this.lblNumberOfBar2.Location = new System.Drawing.Point(183, 9);
            this.lblNumberOfBar2.MinimumSize = new System.Drawing.Size(150, 0);
            this.lblNumberOfBar2.Name = "lblNumberOfBar2";
            this.lblNumberOfBar2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblNumberOfBar2.Size = new System.Drawing.Size(150, 13);
            this.lblNumberOfBar2.TabIndex = 11;
            this.lblNumberOfBar2.Text = "label1";
            // 
            // numericUpDownStaffe
            // 
            this.numericUpDownStaffe.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownStaffe.Location = new System.Drawing.Point(362, 7);
            this.numericUpDownStaffe.Name = "numericUpDownStaffe";
            this.numericUpDownStaffe.Size = new System.Drawing.Size(61, 20);
            this.numericUpDownStaffe.TabIndex = 8;
            this.numericUpDownStaffe.ValueChanged += new System.EventHandler(this.numericUpDownStaffe_ValueChanged);
            // 
            // lblStaffe
            // 
            this.lblStaffe.AutoSize = true;
            this.lblStaffe.Location = new System.Drawing.Point(3, 9);
            this.lblStaffe.MinimumSize = new System.Drawing.Size(120, 0);
            this.lblStaffe.Name = "lblStaffe";
            this.lblStaffe.Size = new System.Drawing.Size(120, 13);
            this.lblStaffe.TabIndex = 9;
            this.lblStaffe.Text = "label1";
            // 
            // dtGrid_Staffe
            // 
            this.dtGrid_Staffe.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtGrid_Staffe.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGrid_Staffe.Location = new System.Drawing.Point(3, 56);
            this.dtGrid_Staffe.Name = "dtGrid_Staffe";
            this.dtGrid_Staffe.Size = new System.Drawing.Size(420, 80);
            this.dtGrid_Staffe.TabIndex = 0;
            this.dtGrid_Staffe.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellContentClick);
            this.dtGrid_Staffe.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_Staffe_CellValueChanged);
            this.dtGrid_Staffe.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dtGrid_Staffe_ColumnWidthChanged);
            this.dtGrid_Staffe.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtGrid_Staffe_CurrentCellDirtyStateChanged);
            this.dtGrid_Staffe.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtGrid_Staffe_RowStateChanged);
            this.dtGrid_Staffe.Enter += new System.EventHandler(this.dtGrid_Staffe_Enter);
            // 
            // pn_graficaStaffe
            // 
            this.pn_graficaStaffe.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pn_graficaStaffe.Location = new System.Drawing.Point(3, 3);
            this.pn_graficaStaffe.Name = "pn_graficaStaffe";
            this.pn_graficaStaffe.Size = new System.Drawing.Size(420, 263);
            this.pn_graficaStaffe.TabIndex = 0;
            this.pn_graficaStaffe.SizeChanged += new System.EventHandler(this.pn_graficaStaffe_SizeChanged);
            this.pn_graficaStaffe.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica___MouseClick);
            this.pn_graficaStaffe.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseDoubleClick);
            this.pn_graficaStaffe.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseDown);
            this.pn_graficaStaffe.MouseEnter += new System.EventHandler(this.pn_graficaStaffe_MouseEnter);
            this.pn_graficaStaffe.MouseLeave += new System.EventHandler(this.pn_graficaStaffe_MouseLeave);
            this.pn_graficaStaffe.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseMove);
            this.pn_graficaStaffe.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseUp);
            this.pn_graficaStaffe.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseWheel);
            this.pn_graficaStaffe.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pn_graficaStaffe_PreviewKeyDown);
            // 
            // FRM_AddFrameRebars
            // 
            this.ClientSize = new System.Drawing.Size(1334, 538);
            this.Controls.Add(this.splitContainer3);
            this.Controls.Add(this.groupBox2);
            this.Name = "FRM_AddFrameRebars";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.groupBox2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid1)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStaffe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid_Staffe)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
