/*
 * Turns a table of rebar rows, one grid per horizontal direction, into Rebar elements inside the
 * rectangular foundation instances given to the constructor. Each row keeps its sketch in hidden
 * cells, and getImage and ridisegna draw it on a fixed sketch section whose inner cover rectangle
 * comes from coprif1 or coprif2. The two panels share mouse state fields such as f, snapPoint,
 * modeMoving, dxyOrigin and curvesConstrainTemp, which are used to drag the sketch, stretch its
 * segments to the cover rectangle, or move the lock icon that marks the point kept fixed.
 * ok_btn_Click maps each sketch onto each foundation's real cover box and creates the bars in two
 * transactions. ExportFileFnn and importFileFnd save the grids as text and load them back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using RealCoord = Autodesk.Revit.DB.XYZ;
using windowCoord = Autodesk.Revit.DB.XYZ;
using Color = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;
using Panel = System.Windows.Forms.Panel;
using TextBox = System.Windows.Forms.TextBox;
using System.IO;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public partial class FRM_AddFoundationRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Foundation instances that receive the bars. The constructor replaces the caller's list
        /// with the subset whose two section loops are rectangular, and ok_btn_Click walks that
        /// subset.
        /// </summary>
        IList<FamilyInstance> fondazioni = null;
        Document doc = null;
        /// <summary>
        /// Static so that the static addDefaultRow can convert its default values. It holds the
        /// units of the document passed to the most recently constructed form.
        /// </summary>
        public static Units unit = null;
        /// <summary>
        /// Shared combo sources. addDefaultRow takes element 0 of lstShape and lstBarTypes as
        /// defaults, so both lists must be non-empty before a row is added. Shape and bar type
        /// cells store names, which are matched back with Name.Equals.
        /// </summary>
        public static List<RebarShape> lstShape = null;
        public static List<RebarBarType> lstBarTypes = null;
        /// <summary>
        /// Localized layout labels whose order is a contract. ok_btn_Click picks the Revit layout
        /// call by comparing the cell text with layouts[0] to layouts[4] (single, fixed number,
        /// maximum spacing, number with spacing, minimum clear spacing), and addDefaultRow starts
        /// every new row on layouts[0].
        /// </summary>
        public static List<string> layouts = null;
        /// <summary>
        /// Rotation choices in degrees for the rotation combo column; getRotatedCurves converts
        /// them to radians.
        /// </summary>
        private static List<double> rotations = null;
        /// <summary>
        /// Union of the length parameter names of the segment-defined shapes, built by
        /// getAllRebarShapeParameter. aggiornaLista adds one numeric column per name, and that name
        /// is both the column Name and the parameter looked up on the created bar.
        /// </summary>
        private static List<string> parameters = null;
        /// <summary>
        /// Cover used to draw the sketch of each direction, in feet. txtOffset_TextChanged_1 sets
        /// it to coprifStart plus the typed value, so the default 0.5 equals coprifStart and means
        /// no extra offset.
        /// </summary>
        double coprif1 = 0.5;
        double coprif2 = 0.5;

        /// <summary>
        /// Width and height of the fixed section the sketch is drawn in, in the same units as the
        /// shape browser curves. getImage frames the drawing on them, and ok_btn_Click treats the
        /// sketch cover rectangle as this size minus twice the cover.
        /// </summary>
        internal static double WfondaFittizia = 10;//NON TOCCARE 
        internal static double HfondaFittizia = 3;//NON TOCCARE 
        /// <summary>
        /// Base cover of the sketch. ok_btn_Click passes only coprif minus this value, as an extra
        /// offset, to the real foundation, whose own cover comes from its cover type parameters.
        /// </summary>
        internal static double coprifStart = 0.5;//NON TOCCARE 

        /// <summary>
        /// Rendered sketch of each panel. ridisegna calls getImage when the field is null, and the
        /// mouse enter and leave handlers set it to null.
        /// </summary>
        private Image bufferedImage1 = null;
        private Image bufferedImage2 = null;

        /// <summary>
        /// Zoom factor of each panel, changed by the mouse wheel. getImage multiplies the fit scale
        /// by it, so values below 1 enlarge the drawing.
        /// </summary>
        double scaleWindow1 = 1;
        double scaleWindow2 = 1;

        /// <summary>
        /// Lock icon drawn at a row's link point; icoDim is its side in pixels.
        /// </summary>
        private Bitmap ico = new Bitmap(Properties.Resources.Lock_32x32);
        float icoDim = 15;
        /// <summary>
        /// Icon rectangle in panel pixels, measured from the panel centre with Y up. getImage
        /// writes it and the mouse handlers hit-test it through toWindowCenterdCoordinate.
        /// </summary>
        private RectangleF icoRec;
        /// <summary>
        /// Sketch units per pixel of the last image built by getImage. toRealCoord and the snap
        /// tolerances (8, 10 and 15 pixels times f) depend on it. Both panels share it, so it
        /// reflects whichever panel was drawn last.
        /// </summary>
        private double f;

        /// <summary>
        /// True between a mouse down that started an icon drag or a sketch drag and the next mouse
        /// up.
        /// </summary>
        bool mouseDown = false;
        /// <summary>
        /// Offset added to every drawn sketch point while the sketch is dragged.
        /// mouseMoveMovingShape sets it, and pn_grafica_MouseUp applies it to the row's curves and
        /// then resets it.
        /// </summary>
        RealCoord dxyOrigin = new RealCoord();
        /// <summary>
        /// Point under the cursor within the snap tolerance, drawn as a circle by ridisegna.
        /// startPoint is the snap point when a sketch drag begins, and endPoint is the current drag
        /// target.
        /// </summary>
        RealCoord snapPoint = null;
        RealCoord startPoint = null;
        RealCoord endPoint = null;

        /// <summary>
        /// Cover rectangle in sketch units, rebuilt by getImage from the panel's cover.
        /// getCurveCopriferro turns it into the four lines used as stretch and snap targets.
        /// </summary>
        RectangleF recCopriferro = new System.Drawing.Rectangle(0, 0, 10, 10);
        /// <summary>
        /// Set to 1 while the sketch is dragged after a mouse down on a snap point, 0 otherwise.
        /// The enter, leave and up handlers reset it.
        /// </summary>
        int modeMoving = 0;

        /// <summary>
        /// Stretched constraint curves previewed by pn_grafica_MouseMove. pn_grafica_MouseClick
        /// converts them back to segment curves and stores them in the selected row.
        /// </summary>
        IList<Curve> curvesConstrainTemp = null;
        /// <summary>
        /// True while the lock icon is dragged. pn_grafica_MouseMove checks it before any other
        /// action.
        /// </summary>
        bool movingIco = false;

        /// <summary>
        /// The order of steps matters here. Controls must exist before labels are set, unit must be
        /// read before aggiornaLista builds headers with unit names, and lstShape, lstBarTypes,
        /// layouts and parameters must be filled before the columns bind to them.
        /// </summary>
        public FRM_AddFoundationRebars(Document doc, IList<FamilyInstance> fondazioni)
        {
            InitializeComponent();
            unit = doc.GetUnits();
            this.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Formtitle", Cs_PannelloSimplicity.cI);
            lbNbarDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir1", Cs_PannelloSimplicity.cI);
            lbNbarDir2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir2", Cs_PannelloSimplicity.cI);
            lbl_dir1bis.Text = lbNbarDir1.Text;
            lbl_dir2bis.Text = lbNbarDir2.Text;
            lblOffsetDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_OffsetCover", Cs_PannelloSimplicity.cI);
            // Unit of the cover text boxes. Its abbreviation is looked up by the unit id's hash
            // code and shown next to both boxes.
            ForgeTypeId fTypeId = doc.GetUnits().GetFormatOptions(SpecTypeId.ReinforcementCover).GetUnitTypeId();
            lblOffsetDir2.Text = lblOffsetDir1.Text;
            lblUnitRicop1.Text = Cs_Costanti.UnitTypeIdAbbreviation[fTypeId.GetHashCode()];
            lblUnitRicop2.Text = lblUnitRicop1.Text;
            ckSameOfDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_SameOfDir1", Cs_PannelloSimplicity.cI);
            this.fondazioni = fondazioni;
            this.doc = doc;

            // The document's shapes and bar types become the data sources of the shape and bar
            // type columns.
            lstShape = Cs_Filtri.getAllRebarShape(doc);
            lstBarTypes = Cs_Filtri.getAllRebarBarType(doc);
            layouts = new List<string>() {
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_single", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_FixNumb", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_MaxSapc", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_Mumb_Spacing", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_MinClearSapc", Cs_PannelloSimplicity.cI)};
            rotations = new List<double>() { 0, 90, 180 };
            // Computed after lstShape because the parameter columns are named after the length
            // parameters of those shapes.
            parameters = getAllRebarShapeParameter(doc, lstShape);
            // Single full-row selection lets the handlers treat SelectedRows[0] as the row being
            // edited and drawn.
            dtGrid1.MultiSelect = false;
            dtGrid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGrid2.MultiSelect = false;
            dtGrid2.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            this.fondazioni = getFondazioniRettangolari(this.fondazioni);

            // With no rectangular foundation left, the columns are never built: the warning is
            // shown and the form is disposed inside its own constructor.
            if (this.fondazioni != null && this.fondazioni.Count > 0)
            {
                aggiornaLista();
            }
            else
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_MessageNoRecFonda", Cs_PannelloSimplicity.cI));
                this.Dispose();
            }
        }

        /// <summary>
        /// Keeps an instance only if getSectionLoop yields a loop for both the major and the minor
        /// vertical section and both loops are rectangular in their own plane. A null loop (no
        /// solid found, or no horizontal top or bottom face) also counts as a reject and shows a
        /// warning naming the instance. Returns a new list, which is empty when nothing qualifies.
        /// </summary>
        private IList<FamilyInstance> getFondazioniRettangolari(IList<FamilyInstance> fondazioni)
        {
            IList<FamilyInstance> recFondazioni = new List<FamilyInstance>();
            foreach (FamilyInstance fa in fondazioni)
            {
                CurveLoop loop1 = getSectionLoop(fa, true); //direzione1
                CurveLoop loop2 = getSectionLoop(fa, false); //direzione 2
                if (loop1 == null || loop2 == null || !loop1.IsRectangular(loop1.GetPlane()) || !loop2.IsRectangular(loop2.GetPlane()))
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), fa.Name + ": " + Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_FondaIsNotRec", Cs_PannelloSimplicity.cI));
                }
                else
                    recFondazioni.Add(fa);
            }
            return recFondazioni;
        }

        /// <summary>
        /// Builds the same column set on both grids. Other methods address cells by each column's
        /// Name ("shape", "barType", "layout", "number", "spacing", "arrayLength", "sameOf",
        /// "rotation", "mirror", each parameter name, "curves", "curvesCostrain", "linkPoint").
        /// Renaming a column here therefore breaks reading, drawing, bar creation and the file
        /// format.
        /// </summary>
        private void aggiornaLista()
        {
            List<DataGridView> ldt = new List<DataGridView>();
            ldt.Add(dtGrid1);
            ldt.Add(dtGrid2);
            foreach (DataGridView dt in ldt)
            {
                //SHAPE COL
                DataGridViewComboBoxColumn col = new DataGridViewComboBoxColumn();
                col.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarShape", Cs_PannelloSimplicity.cI);
                col.DataSource = lstShape;
                col.Name = "shape";
                col.AutoComplete = true;
                col.DisplayMember = "Name";
                col.Width = 100;
                dt.Columns.Add(col);

                //BARTYPE COL
                DataGridViewComboBoxColumn colbt = new DataGridViewComboBoxColumn();
                colbt.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarType", Cs_PannelloSimplicity.cI);
                colbt.DataSource = lstBarTypes;
                colbt.Name = "barType";
                colbt.AutoComplete = true;
                colbt.DisplayMember = "Name";
                colbt.Width = 100;
                dt.Columns.Add(colbt);

                //LAYOUT COL
                DataGridViewComboBoxColumn col1 = new DataGridViewComboBoxColumn();
                col1.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Layout", Cs_PannelloSimplicity.cI);
                col1.Name = "layout";
                col1.DataSource = layouts;
                col1.Width = 150;
                dt.Columns.Add(col1);

                //NUMERO BARRE COL
                DataGridViewTextBoxColumn col2 = new DataGridViewTextBoxColumn();
                col2.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Number", Cs_PannelloSimplicity.cI);
                col2.Name = "number";
                col2.Width = 50;
                col2.ValueType = typeof(int);
                dt.Columns.Add(col2);

                //SAPCING
                DataGridViewTextBoxColumn col3 = new DataGridViewTextBoxColumn();
                // Spacing is kept in the document's reinforcement spacing unit and converted to
                // feet in ok_btn_Click; the header shows that unit.
                ForgeTypeId fTypeId = unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
                String header = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Sapcing", Cs_PannelloSimplicity.cI);
                header = header + " (" + Cs_Costanti.UnitTypeIdAbbreviation[fTypeId.GetHashCode()] + ")";
                col3.HeaderText = header;
                col3.Name = "spacing";
                col3.ValueType = typeof(double);
                col3.Width = 50;
                dt.Columns.Add(col3);

                //QUANTITA'
                DataGridViewTextBoxColumn col4 = new DataGridViewTextBoxColumn();
                // Array length is entered in the document's length unit and converted to feet in
                // ok_btn_Click.
                fTypeId = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
                header = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_ArrayLength", Cs_PannelloSimplicity.cI);
                header = header + " (" + Cs_Costanti.UnitTypeIdAbbreviation[fTypeId.GetHashCode()] + ")";
                col4.HeaderText = header;
                col4.Name = "arrayLength";
                col4.ValueType = typeof(double);
                col4.Width = 50;
                dt.Columns.Add(col4);

                //SAME OF
                DataGridViewCheckBoxColumn col5 = new DataGridViewCheckBoxColumn();
                // When this is checked, ok_btn_Click ignores arrayLength and spreads the bars over
                // the usable width of the other direction.
                col5.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_SameOfLength", Cs_PannelloSimplicity.cI);
                col5.Name = "sameOf";
                col5.Width = 50;
                dt.Columns.Add(col5);

                //ROTAZIONE
                DataGridViewComboBoxColumn col6 = new DataGridViewComboBoxColumn();
                col6.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Rotation", Cs_PannelloSimplicity.cI);
                col6.Name = "rotation";
                col6.DataSource = rotations;
                col6.Width = 50;
                col6.ValueType = typeof(double);
                dt.Columns.Add(col6);

                //MIRROR X
                DataGridViewCheckBoxColumn col7 = new DataGridViewCheckBoxColumn();
                col7.HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Mirror", Cs_PannelloSimplicity.cI);
                col7.Name = "mirror";
                col7.Width = 50;
                dt.Columns.Add(col7);

                //PARAMETERS
                fTypeId = unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();
                foreach (string para in parameters)
                {
                    DataGridViewTextBoxColumn col8 = new DataGridViewTextBoxColumn();
                    col8.HeaderText = para + " (" + Cs_Costanti.UnitTypeIdAbbreviation[fTypeId.GetHashCode()] + ")";
                    col8.Width = 50;
                    col8.Name = para;
                    col8.ValueType = typeof(double);
                    dt.Columns.Add(col8);
                }

                //COLONNE NON VISIBILI
                DataGridViewTextBoxColumn col9 = new DataGridViewTextBoxColumn();
                col9.HeaderText = "curves";
                col9.Name = "curves";
                col9.Width = 5;
                col9.Visible = false;
                dt.Columns.Add(col9);

                DataGridViewTextBoxColumn col10 = new DataGridViewTextBoxColumn();
                col10.HeaderText = "curvesCostrain";
                col10.Name = "curvesCostrain";
                col10.Width = 5;
                col10.Visible = false;
                dt.Columns.Add(col10);

                DataGridViewTextBoxColumn col11 = new DataGridViewTextBoxColumn();
                col11.HeaderText = "linkPoint";
                col11.Name = "linkPoint";
                col11.Width = 5;
                col11.Visible = false;
                dt.Columns.Add(col11);

                // Rows come only through addDefaultRow, from numUpDown_ValueChanged and
                // importFileFnd, so every row holds the hidden values the handlers cast.
                dt.AllowUserToAddRows = false;
            }
        }

        /// <summary>
        /// For each foundation, the two section loops give the real cover box of each direction.
        /// For each grid row, a bar is made from its shape, stretched from the sketch to that box,
        /// rotated, placed and given its parameters. A second transaction then moves it so its link
        /// point stays put and sets its layout and cover constraints, and the form is disposed at
        /// the end.
        /// </summary>
        private void ok_btn_Click(object sender, EventArgs e)
        {
            // Sketch cover box of each direction: with the defaults it is 10 - 2*0.5 = 9 wide and
            // 3 - 2*0.5 = 2 high.
            double Wl = WfondaFittizia - 2 * coprif1;
            double Hl = HfondaFittizia - 2 * coprif1;
            double Wl2 = WfondaFittizia - 2 * coprif2;
            double Hl2 = HfondaFittizia - 2 * coprif2;
            // A typed cover of 0 keeps coprif at coprifStart, so the offset is 0 and the real
            // cover comes only from the instance's cover types.
            double offset1 = coprif1 - coprifStart;
            double offset2 = coprif2 - coprifStart;
            Rebar r = null;
            int[] link=null;
            XYZ pLink = null;

            foreach (FamilyInstance fa in fondazioni)
            {

                // The three cover distances come from the cover types assigned to the top, bottom
                // and other faces of the instance.
                Parameter para1 = fa.get_Parameter(BuiltInParameter.CLEAR_COVER_TOP);
                Parameter para2 = fa.get_Parameter(BuiltInParameter.CLEAR_COVER_BOTTOM);
                Parameter para3 = fa.get_Parameter(BuiltInParameter.CLEAR_COVER_OTHER);
                RebarCoverType rt1 = doc.GetElement(para1.AsElementId()) as RebarCoverType;
                RebarCoverType rt2 = doc.GetElement(para2.AsElementId()) as RebarCoverType;
                RebarCoverType rt3 = doc.GetElement(para3.AsElementId()) as RebarCoverType;
                double dimTop = rt1.CoverDistance;
                double dimBot = rt2.CoverDistance;
                double dimOth = rt3.CoverDistance;

                // Section 1 is the vertical plane containing the longer plan side. Its normal pDir
                // is the direction the bars are arrayed along, and hDir (pDir crossed with Z) is
                // the horizontal axis of the section.
                CurveLoop lp = getSectionLoop(fa, true);
                // This check returns from the whole method, not just from this foundation.
                if (!lp.IsRectangular(lp.GetPlane())) return;
                Plane rectPlane = lp.GetPlane();
                XYZ pDir = rectPlane.Normal;
                XYZ hDir = pDir.CrossProduct(XYZ.BasisZ);
                double H1fondaFittizia = lp.GetRectangularHeight(rectPlane);
                double W1fondaFittizia = lp.GetRectangularWidth(rectPlane);
                // GetRectangularHeight and GetRectangularWidth follow the plane's own axes. When
                // the plane's Y axis is not vertical the two are swapped, so H1fondaFittizia is
                // the vertical size and W1fondaFittizia the horizontal one.
                bool lenIsW = !rectPlane.YVec.CrossProduct(XYZ.BasisZ).IsZeroLength();
                if (lenIsW)
                {
                    H1fondaFittizia = lp.GetRectangularWidth(rectPlane);
                    W1fondaFittizia = lp.GetRectangularHeight(rectPlane);
                }
                // Real cover box example: a section 2.0 wide and 1.0 high, with side cover 0.1,
                // top and bottom cover 0.15 and offset 0, gives W1 = 2.0 - 0.2 = 1.8 and H1 = 1.0
                // - 0.3 = 0.7.
                H1fondaFittizia = H1fondaFittizia - dimBot - dimTop - 2 * offset1;
                W1fondaFittizia = W1fondaFittizia - 2 * dimOth - 2 * offset1;

                // The origin is the loop corner lowest along hDir and Z. It is moved inward by
                // side cover plus offset and up by bottom cover plus offset, so it becomes the
                // lower-left corner of the real cover box.
                XYZ origin = getLoopOrigin(lp, hDir);
                origin = origin + hDir.Normalize() * (dimOth + offset1);
                origin = origin + XYZ.BasisZ * (dimBot + offset1);



                // Section 2 repeats the measurement on the perpendicular vertical section. hDir2
                // is built from hDir, not from the second plane, so the two horizontal axes stay
                // at right angles.
                CurveLoop lp2 = getSectionLoop(fa, false);
                if (!lp2.IsRectangular(lp2.GetPlane())) return; 
                Plane rectPlane2 = lp2.GetPlane();
                XYZ pDir2 = rectPlane2.Normal;
                XYZ hDir2 = hDir.CrossProduct(XYZ.BasisZ);
                double H1fondaFittizia2 = lp2.GetRectangularHeight(rectPlane2);
                double W1fondaFittizia2 = lp2.GetRectangularWidth(rectPlane2);
                bool lenIsW2 = !rectPlane2.YVec.CrossProduct(XYZ.BasisZ).IsZeroLength();
                if (lenIsW2)
                {
                    H1fondaFittizia2 = lp2.GetRectangularWidth(rectPlane2);
                    W1fondaFittizia2 = lp2.GetRectangularHeight(rectPlane2);
                }
                H1fondaFittizia2 = H1fondaFittizia2 - dimBot - dimTop - 2 * offset2;
                W1fondaFittizia2 = W1fondaFittizia2 - 2 * dimOth - 2 * offset2;
                XYZ origin2 = getLoopOrigin(lp2, hDir2);
                origin2 = origin2 + hDir2.Normalize() * (dimOth + offset2);
                origin2 = origin2 + XYZ.BasisZ * (dimBot + offset2);



                // Pass 0 places the direction 1 rows and pass 1 the direction 2 rows. When
                // ckSameOfDir1 is checked, both passes read dtGrid1, so its rows go into both
                // directions. xdWf2 is the other direction's real width, used by rows set to match
                // it.
                for (int i = 0; i < 2; i++)
                {
                    DataGridView dt = i == 0 ? dtGrid1 : ckSameOfDir1.Checked?dtGrid1:dtGrid2;
                    XYZ xHD = (i == 0 ? hDir : hDir2);
                    XYZ xPd = i == 0 ? pDir : pDir2;
                    double xWl = i == 0 ? Wl : Wl2;
                    double xHl = i == 0 ? Hl : Hl2;
                    double xdWf = i == 0 ? W1fondaFittizia : W1fondaFittizia2;
                    double xdHf = i == 0 ? H1fondaFittizia : H1fondaFittizia2;
                    double xdWf2 = i == 0 ? W1fondaFittizia2 : W1fondaFittizia;
                    double xoffset = i == 0 ? offset1 : offset2;
                    XYZ xorigin = i == 0 ? origin : origin2;


                    // The row count is read once; creation adds no rows to the grid.
                    int totRow = dt.RowCount;
                    for (int j = 0; j < totRow; j++)
                    {
                        // These casts rely on addDefaultRow and CellValidating having left an int
                        // in number and doubles in spacing and arrayLength.
                        string layout = (string)dt.Rows[j].Cells["layout"].Value;
                        int number = (int)dt.Rows[j].Cells["number"].Value;
                        double spacing = (double)dt.Rows[j].Cells["spacing"].Value;
                        spacing = UnitUtils.Convert(spacing, unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId(), UnitTypeId.Feet);
                        double arrayLength;

                        DataGridViewCheckBoxCell vSame = (DataGridViewCheckBoxCell)dt.Rows[j].Cells["sameOf"];

                        // A checked sameOf spreads the bars over the other direction's real width.
                        // An unchecked row with length 0 gets 100 cm; otherwise the typed length
                        // is converted from the document's length unit.
                        if (vSame.Value != null && (bool)(vSame.Value))
                        {
                            arrayLength = xdWf2;
                        }
                        else
                        {
                            arrayLength = (double)dt.Rows[j].Cells["arrayLength"].Value;
                            if (arrayLength == 0)
                            {
                                arrayLength = UnitUtils.Convert(100, UnitTypeId.Centimeters,  UnitTypeId.Feet);
                            }
                            else
                                arrayLength = UnitUtils.Convert(arrayLength, unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId(), UnitTypeId.Feet);
                        }

                        using (Transaction t = new Transaction(doc))
                        {
                            if (t.Start("AddRebarFonda") == TransactionStatus.Started)
                            {
                                // A single bar has no array length, so its origin is not shifted
                                // along the array direction.
                                if (layout == layouts[0])
                                    arrayLength = 0;
                                // Rows whose shape name matches no loaded RebarShape.Name are
                                // skipped.
                                RebarShape shape = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh) { return rh.Name.Equals(dt.Rows[j].Cells["shape"].Value); });

                                if (shape == null)
                                {
                                    continue;
                                }
                                RebarBarType barType = lstBarTypes.Find(delegate (Autodesk.Revit.DB.Structure.RebarBarType rh) { return rh.Name.Equals(dt.Rows[j].Cells["barType"].Value); });
                                IList<Curve> curves= (IList<Curve>)dt.Rows[j].Cells["curves"].Value;
                                
                                DataGridViewCheckBoxCell mirrx = (DataGridViewCheckBoxCell)dt.Rows[j].Cells["mirror"];
                                bool mirr = mirrx.Value != null && (bool)(mirrx.Value);
                                XYZ xHD2 = (mirr ? xHD * -1 : xHD);
                                // Start of the bar: the box origin moved half the array length
                                // along the array direction. Mirrored rows go backwards, and their
                                // horizontal axis xHD2 is also reversed.
                                XYZ origineRebar= xorigin + xPd.Normalize() * arrayLength/2 * (mirr?-1:1);

                                // The same segment index and end code are used again on the
                                // created bar's centerline curves further down.
                                link = (int[])dt.Rows[j].Cells["linkPoint"].Value;
                                // The sketch is first stretched about the link point from the
                                // sketch cover box (xWl by xHl) to the real one (xdWf by xdHf).
                                // modificaRebar then writes its line lengths into the shape's
                                // segment length parameters.
                                curves = getstretchCurvesFromRealFonda(shape, curves, xdWf, xdHf, xWl, xHl, link);
                                r = Rebar.CreateFromRebarShape(
                                    doc, shape, barType, fa, origineRebar, xHD2, XYZ.BasisZ);
                                modificaRebar(r, shape, curves);
                                double rotation = (double)dt.Rows[j].Cells["rotation"].Value;
                                Line axis = Line.CreateUnbound(origineRebar, xHD.CrossProduct(XYZ.BasisZ));
                                // Rotation is about an unbound axis through origineRebar along xHD
                                // crossed with Z; the row stores it in degrees.
                                r.Location.Rotate(axis, rotation / 180 * Math.PI);
                                // Target of the first curve's start point. It is the box origin
                                // plus half the real box, where the centred sketch origin maps to,
                                // plus the sketch coordinates of that start. The bar is then
                                // translated so its first centerline point lands there.
                                RealCoord pr = new RealCoord();
                                pr = origineRebar + xHD.Normalize() * xdWf / 2;
                                pr += XYZ.BasisZ * xdHf / 2;
                                pr += xHD.Normalize() * curves[0].GetEndPoint(0).X;
                                pr += XYZ.BasisZ * curves[0].GetEndPoint(0).Y;
                                // The centerline is read with hooks and bend radii suppressed (the
                                // two true flags), so its curves are straight segments that can be
                                // compared with the sketch lines.
                                IList<Curve> curves2 = r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                                RealCoord point1 = curves2[0].GetEndPoint(0);
                                r.Location.Move(-point1+pr);

                                curves = r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                                // Link point of the placed bar before its parameters change; the
                                // second transaction moves the bar back onto it.
                                pLink = getLinkedPoint(curves, link[0], link[1]);
                                // Parameter cells of 0 are skipped. A parameter the bar lacks
                                // makes the [0] access throw, and the catch moves on to the next
                                // name.
                                foreach (string ss in parameters)
                                {
                                    try
                                    {

                                        double value = (double)dt.Rows[j].Cells[ss].Value;
                                        if (value == 0)
                                        { continue; }
                                        value = UnitUtils.Convert(value, unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId(), UnitTypeId.Feet);
                                        Parameter param = r.GetParameters(ss)[0];
                                        param.Set(value);

                                    }
                                    catch (Exception) { }
                                }

                                t.Commit();
                            }
                            else
                            {
                                t.RollBack();
                            }
                        }
                        // The bar's geometry changed with its parameters, so its centerline is
                        // read again and the bar is translated by the shift of its link point
                        // before the layout is set.
                        using (Transaction ttt = new Transaction(doc))
                        {
                            if (ttt.Start("AddRebarFonda") == TransactionStatus.Started)
                            {
                                IList<Curve> curves = r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
                                RealCoord pLink1 = getLinkedPoint(curves, link[0], link[1]);

                                r.Location.Move(-pLink1 + pLink);


                                // The layout is chosen by comparing the row's text with the
                                // layouts list. A text matching none of the five leaves the layout
                                // the new bar was created with.
                                if (layout == layouts[0])
                                    r.GetShapeDrivenAccessor().SetLayoutAsSingle();
                                else if (layout == layouts[1])
                                    r.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(number, arrayLength, true, true, true);
                                else if (layout == layouts[2])
                                    r.GetShapeDrivenAccessor().SetLayoutAsMaximumSpacing(spacing, arrayLength, true, true, true);
                                else if (layout == layouts[3])
                                    r.GetShapeDrivenAccessor().SetLayoutAsNumberWithSpacing(number, spacing, true, true, true);
                                else if (layout == layouts[4])
                                    r.GetShapeDrivenAccessor().SetLayoutAsMinimumClearSpacing(spacing, arrayLength, true, true, true);
                                // For each edge handle, the first cover constraint whose distance
                                // is within 0.02 of the row offset is set exactly to that offset
                                // and made the handle's preferred constraint. Handles with no such
                                // candidate are left as they are.
                                RebarConstraintsManager rebarManager = r.GetRebarConstraintsManager();
                                foreach (RebarConstrainedHandle handle in rebarManager.GetAllHandles())
                                {
                                    RebarHandleType typeOfHandle = handle.GetHandleType();
                                    if (typeOfHandle == RebarHandleType.Edge)
                                    {
                                        IList<RebarConstraint> currentConstraints
                                                  = rebarManager.GetConstraintCandidatesForHandle(handle);
                                        foreach (RebarConstraint constraint in currentConstraints)
                                        {
                                            RebarConstraintType constraintType
                                                         = constraint.GetConstraintType();
                                            if (constraintType == RebarConstraintType.ToCover)
                                            {

                                                if (Math.Abs(constraint.GetDistanceToTargetCover() - xoffset) < 0.02)
                                                {
                                                    constraint.SetDistanceToTargetCover(xoffset);
                                                    rebarManager.SetPreferredConstraintForHandle(handle, constraint);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                ttt.Commit();
                            }
                            else
                            {
                                ttt.RollBack();
                            }
                        }
                    }
                }

            }
            this.Dispose();
        }

        /// <summary>
        /// Maps sketch curves from the sketch cover rectangle (wfondaFittizia by hfondaFittizia,
        /// centred on the origin) to the real cover box (Wl by Hl, also centred). First the whole
        /// sketch is shifted so that a link point lying on a sketch edge lies on the matching real
        /// edge. Then, going forward from the link segment and back from it, each segment end that
        /// lay on a sketch edge is stretched along its own line until it meets the matching real
        /// edge. The result is returned in segment form.
        /// </summary>
        private IList<Curve> getstretchCurvesFromRealFonda(RebarShape rs, IList<Curve> curves, double Wl, double Hl, double wfondaFittizia, double hfondaFittizia, int[] Linkedparam)
        {
            // Unbound lines along the real box edges: lDx at x = -Wl/2, lSx at x = +Wl/2, lTop at
            // y = -Hl/2 and lBot at y = +Hl/2.
            Line lDx = Line.CreateUnbound(new XYZ(-Wl / 2, -Hl / 2, 0), XYZ.BasisY);
            Line lSx = Line.CreateUnbound(new XYZ(Wl / 2, -Hl / 2, 0), XYZ.BasisY);
            Line lTop = Line.CreateUnbound(new XYZ(-Wl / 2, -Hl / 2, 0), XYZ.BasisX);
            Line lBot = Line.CreateUnbound(new XYZ(-Wl / 2, Hl / 2, 0), XYZ.BasisX);


            int nSeg = Linkedparam[0];
            RealCoord punto = getLinkedPoint(curves, Linkedparam[0], Linkedparam[1]);
            RealCoord desP = punto;
            // The edge tests use a 0.0001 tolerance. Example: with a sketch cover width of 9 and a
            // real width of 1.8, a link point at x = 4.5 moves to x = 0.9, and its Y is unchanged
            // unless it lies on a top or bottom edge.
            if (Math.Abs(punto.X - (wfondaFittizia / 2)) < 0.0001)
                desP = new XYZ(Wl / 2, desP.Y, 0);
            if (Math.Abs(punto.X + (wfondaFittizia / 2)) < 0.0001)
                desP = new XYZ(-Wl / 2, desP.Y, 0);
            if (Math.Abs(punto.Y + (hfondaFittizia / 2)) < 0.0001)
                desP = new XYZ(desP.X, -Hl / 2, 0);
            if (Math.Abs(punto.Y - (hfondaFittizia / 2)) < 0.0001)
                desP = new XYZ(desP.X, Hl / 2, 0);

            // curves2 starts as the input list itself when no shift is needed.
            IList<Curve> curves2 = curves;

            if (!punto.Equals(desP))
                curves2 = getMovedCurves(curves, desP - punto);

            // Stretching works on the constraint form, where a segment with two projected lengths
            // is split into two lines.
            IList<Curve> curvesC = getCurveConstrains(rs, curves2);

            // Segments from the link segment onward are handled first and those before it
            // afterwards, so stretches proceed outward from the link point. strecciaCurveConstrain
            // keeps the link point fixed and does not move ends on the link side.
            for (int i = nSeg; i < curves.Count; i++)
            {
                Line line = curves2[i] as Line;
                Line line0 = curves[i] as Line;

                // The edge tests use the original sketch ends, while the stretch line is taken
                // from the current, already moved segment: its start pt1 and its direction.
                RealCoord pt0 = line0.GetEndPoint(0);
                RealCoord pt0_2 = line0.GetEndPoint(1);

                RealCoord pt1 = line.GetEndPoint(0);

                for (int j = 0; j < 2; j++)
                {
                    RealCoord ptx = (j == 0 ? pt0 : pt0_2);
                    //DIREZIONI X
                    if (Math.Abs(ptx.X + (wfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lDx.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }

                    }
                    if (Math.Abs(ptx.X - (wfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lSx.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }
                    }

                    //DIREZIONI Y
                    if (Math.Abs(ptx.Y + (hfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lTop.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }
                    }
                    if (Math.Abs(ptx.Y - (hfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lBot.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }
                    }
                }
            }

            // The same tests for segments before the link segment, walked backwards toward the
            // start of the shape.
            for (int i = nSeg - 1; i >= 0; i--)
            {
                Line line = curves2[i] as Line;
                Line line0 = curves[i] as Line;

                RealCoord pt0 = line0.GetEndPoint(0);
                RealCoord pt0_2 = line0.GetEndPoint(1);
                RealCoord pt1 = line.GetEndPoint(0);
                for (int j = 0; j < 2; j++)
                {
                    RealCoord ptx = (j == 0 ? pt0 : pt0_2);
                    //DIREZIONI X
                    if (Math.Abs(ptx.X + (wfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lDx.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }
                    }
                    if (Math.Abs(ptx.X - (wfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lSx.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }
                    }

                    //DIREZIONI Y
                    if (Math.Abs(ptx.Y + (hfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lTop.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }
                    }
                    if (Math.Abs(ptx.Y - (hfondaFittizia / 2)) < 0.0001)
                    {
                        Line lOrtogonale = Line.CreateUnbound(pt1, line.Direction);
                        IntersectionResultArray results;
                        if (SetComparisonResult.Overlap == lBot.Intersect(lOrtogonale, out results))
                        {
                            XYZ intersPoint = results.get_Item(0).XYZPoint;
                            curvesC = strecciaCurveConstrain(i, curvesC, intersPoint, j, Linkedparam);
                            curves2 = getCurvesFromConstrain(curvesC, rs);
                        }
                    }
                }
            }

            return getCurvesFromConstrain(curvesC, rs);
        }

        /// <summary>
        /// Writes each new line length into the bar's parameter named like the first length
        /// parameter of the matching shape segment; segments with no length parameter are skipped.
        /// newCurves must hold one line per shape segment, in segment order.
        /// </summary>
        private void modificaRebar(Rebar createdRebar, RebarShape rs, IList<Curve> newCurves)
        {

            RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
            for (int i = 0; i < rsds.NumberOfSegments; i++)
            {
                RebarShapeSegment segment = rsds.GetSegment(i);
                Line line = (Line)newCurves[i];

                IList<Parameter> lparam = findSegmentLengthFromConstrains(segment, rs);
                if (lparam == null) continue;
                Parameter param = lparam[0];
                Parameter reinforcementParameter = createdRebar.GetParameters(param.Definition.Name)[0];
                reinforcementParameter.Set(line.Length);

            }
        }

        /// <summary>
        /// Among the loop's curve start points, keeps the one that is both no further along hDir
        /// and no higher than the best so far, measured from the plane origin. For a rectangle in a
        /// vertical plane, that is the bottom corner on the -hDir side. The first point always
        /// passes because both minima start at double.MaxValue.
        /// </summary>
        private XYZ getLoopOrigin(CurveLoop lp, XYZ hDir)
        {
            XYZ origin = lp.GetPlane().Origin;
            CurveLoopIterator loopItr = lp.GetCurveLoopIterator();
            double minDist = double.MaxValue;
            double minDistZ = double.MaxValue;
            XYZ minOrg = null;
            do
            {
                Curve cc = loopItr.Current;
                XYZ org1 = cc.GetEndPoint(0);
                XYZ dist = org1 - origin;
                double distDiso = dist.DotProduct(hDir);
                double distz = dist.DotProduct(new XYZ(0, 0, 1));
                if (distDiso <= minDist && distz <= minDistZ)
                {
                    minDist = distDiso;
                    minDistZ = distz;
                    minOrg = org1;
                }
            }
            while (loopItr.MoveNext());
            return minOrg;
        }

        /// <summary>
        /// Builds a vertical section loop of the instance. It takes the first solid with non-zero
        /// volume, looking inside geometry instances too, and uses its horizontal top face to find
        /// the two plan directions through the midpoints of the face's UV box. The section plane
        /// through the face centre contains Z and either the longer plan direction (mayorPlane
        /// true) or the shorter one. ExtrusionAnalyzer extrudes the solid across that plane, and
        /// the first edge loop of the extrusion base is returned. Returns null when no solid or no
        /// horizontal top or bottom face is found.
        /// </summary>
        private CurveLoop getSectionLoop(FamilyInstance fi, bool mayorPlane)
        {
            Autodesk.Revit.DB.Options geomOptions = doc.Application.Create.NewGeometryOptions();
            if (null != geomOptions)
            {
                geomOptions.ComputeReferences = false;
                geomOptions.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine;
            }
            Autodesk.Revit.DB.Options o = new Autodesk.Revit.DB.Options();
            // The geometry is read with the default Options object o.
            GeometryElement ge = fi.get_Geometry(o);
            Solid geomSolid = null;
            foreach (GeometryObject geomObj in ge)
            {
                geomSolid = geomObj as Solid;
                if (null != geomSolid && 0 != geomSolid.Volume) // should do extra precaution of check SolidFace count >0
                {
                    break;
                }

                GeometryInstance geomInst = geomObj as GeometryInstance;
                if (null != geomInst)
                {
                    GeometryElement instGeomElem = geomInst.GetInstanceGeometry();
                    foreach (GeometryObject instGeomObj in instGeomElem)
                    {
                        geomSolid = instGeomObj as Solid;
                        if (null != geomSolid && 0 != geomSolid.Volume) // should do extra precaution of check SolidFace count >0
                        {
                            break;
                        }
                    }
                    if (null != geomSolid && 0 != geomSolid.Volume)
                        break;
                }

            }

            if (geomSolid == null) return null;

            Face faceTop = getBottomTopSuface(geomSolid, true);

            Face faceBot = getBottomTopSuface(geomSolid, false);

            if (faceTop == null || faceBot == null) return null;


            // Points at the middle of each side of the face's UV box. direzioneH spans V and
            // direzioneV spans U, and their lengths tell which plan side is longer.
            BoundingBoxUV bb = faceTop.GetBoundingBox();
            UV max = bb.Max;
            UV min = bb.Min;
            XYZ centroid = faceTop.Evaluate(new UV((max.U + min.U) / 2, (max.V + min.V) / 2)); //centro
            XYZ bottomSx = faceTop.Evaluate(new UV((max.U + min.U) / 2, (min.V))); //bottom
            XYZ topDx = faceTop.Evaluate(new UV((max.U + min.U) / 2, (max.V))); //top
            XYZ leftDx = faceTop.Evaluate(new UV((min.U), (max.V + min.V) / 2)); //left
            XYZ rightSx = faceTop.Evaluate(new UV((max.U), (max.V + min.V) / 2));//right
            XYZ direzioneH = topDx - bottomSx;
            XYZ direzioneV = rightSx - leftDx;
            XYZ dirH = direzioneH.Normalize();
            XYZ dirW = direzioneV.Normalize();
            Plane geomPlane = null;
            Plane geomPlane2 = null;
            if (direzioneH.GetLength() > direzioneV.GetLength())
            {
                geomPlane = Plane.CreateByOriginAndBasis(centroid, dirH, XYZ.BasisZ);
                geomPlane2 = Plane.CreateByOriginAndBasis(centroid, dirW, XYZ.BasisZ);
                XYZ dirTmp = dirH; dirH = dirW; dirW = -dirTmp; // extrude across each plane; section 2 normal = section 1 normal x Z, as below
            }
            else
            {
                geomPlane = Plane.CreateByOriginAndBasis(centroid, dirW, XYZ.BasisZ);
                geomPlane2 = Plane.CreateByOriginAndBasis(centroid, dirH, XYZ.BasisZ);
            }



            ExtrusionAnalyzer extrusionAnalyzer = null;
            extrusionAnalyzer = ExtrusionAnalyzer.Create(geomSolid, mayorPlane ? geomPlane : geomPlane2, mayorPlane ? dirH : dirW);
            return extrusionAnalyzer.GetExtrusionBase().GetEdgesAsCurveLoops()[0];


        }

        /// <summary>
        /// Returns the first face whose normal at UV (0.5, 0.5) points exactly along +Z when bottom
        /// is true, or exactly along -Z when it is false. The angle must be exactly 0. Returns null
        /// when no face matches or the solid is null.
        /// </summary>
        public Face getBottomTopSuface(Solid geomSolid, bool bottom)
        {
            // source: http://adndevblog.typepad.com/aec/2015/04/creating-an-in-place-mass-and-placing-a-tapered-wall-on-its-sloped-face.html

            if (null != geomSolid)
            {
                foreach (Face geomFace in geomSolid.Faces)
                {
                    XYZ normal = geomFace.ComputeNormal(new UV(.5, .5));
                    if (normal.AngleTo(new XYZ(0, 0, 1)) == 0 && bottom == true)
                        return geomFace;
                    if (normal.AngleTo(new XYZ(0, 0, -1)) == 0 && bottom == false)
                        return geomFace;
                }
            }
            return null;
        }

        public List<Curve> getSectionCurvesLoop(Solid solid, Plane plane, XYZ direction)
        {
            ExtrusionAnalyzer extrusionAnalyzer = null;
            extrusionAnalyzer = ExtrusionAnalyzer.Create(solid, plane, direction);
            Face extrusionFace = extrusionAnalyzer.GetExtrusionBase();
            CurveLoop curLoop = extrusionFace.GetEdgesAsCurveLoops()[0];

            if (null != extrusionFace.EdgeLoops && extrusionFace.EdgeLoops.Size > 0)
            {
                // Face EdgeLoops is not curve loop, is an EdgeArray
                // which contains a series of Edges.

                EdgeArray edgeArray = extrusionFace.EdgeLoops.get_Item(0);
                int n = edgeArray.Size;
                List<Curve> curves = new List<Curve>(n);

                foreach (Edge edge in edgeArray)
                {
                    Curve c = edge.AsCurve();
                    curves.Add(c);
                }
                return curves;
            }
            return null;
        }

        /// <summary>
        /// Renders the selected row of one direction into a bitmap the size of its panel. Returns
        /// null when no row is selected or when any step throws. The origin is moved to the bitmap
        /// centre with Y up, so sketch coordinates divided by f become pixels.
        /// </summary>
        private Image getImage(bool mayorDir)
        {
            try
            {
                double coprif = 0;
                Panel pn_grafica = null;

                 DataGridView dtGrid;
                if (mayorDir)
                {
                    dtGrid = dtGrid1;
                    pn_grafica = pn_grafica1;
                    coprif = coprif1;
                }
                else
                {
                    dtGrid = dtGrid2;
                    pn_grafica = pn_grafica2;
                    coprif = coprif2;
                }

                int rowIndex = dtGrid.SelectedRows.Count > 0 ? dtGrid.SelectedRows[0].Index : -1;
                if (rowIndex == -1)
                {
                    return null;
                }

                // A shape name with no match gives a null rs; getCurveConstrains then throws, and
                // the catch returns null.
                RebarShape rs = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh)
                { return rh.Name.Equals(dtGrid.Rows[rowIndex].Cells["shape"].Value); });

                IList<Curve> curves = (IList<Curve>)dtGrid.Rows[rowIndex].Cells["curves"].Value;

                Bitmap image = new Bitmap(pn_grafica.Width, pn_grafica.Height);
                Graphics graph = Graphics.FromImage(image);
                RectangleF rec = CS_Grafica.GetShapeBound(curves);

                graph.Clear(System.Drawing.Color.White);
                // wWindow holds the height of the drawing area and hWindow its width.
                float wWindow = graph.VisibleClipBounds.Height;
                float hWindow = graph.VisibleClipBounds.Width;
                graph.TranslateTransform(hWindow / 2, wWindow / 2);
                graph.ScaleTransform(1, -1);
                float mWidth = hWindow - 10;
                float mHeight = wWindow - 10;
                // Fit scale example: for a 465 by 216 panel, 10/455 = 0.0220 and 3/206 = 0.0146,
                // so f = 0.0220 sketch units per pixel and the section is drawn about 455 by 136
                // pixels. scaleWindow then multiplies f.
                f = Math.Max((WfondaFittizia) / mWidth, (HfondaFittizia) / mHeight) * (mayorDir ? scaleWindow1 : scaleWindow2);
                Pen pe = new System.Drawing.Pen(System.Drawing.Color.Beige, 1);
                Rectangle r = new System.Drawing.Rectangle((int)(-WfondaFittizia / 2 / f), (int)(-HfondaFittizia / 2 / f), (int)(WfondaFittizia / f), (int)(HfondaFittizia / f));
                graph.DrawRectangle(pe, r);
                SolidBrush sb = new SolidBrush(System.Drawing.Color.LightGray);
                graph.FillRectangle(sb, r);

                // recCopriferro keeps the cover rectangle in sketch units for snapping and
                // stretching, while rb is its pixel form, drawn dashed.
                recCopriferro = new RectangleF((float)(-WfondaFittizia / 2 + coprif), (float)(-HfondaFittizia / 2 + coprif), (float)(WfondaFittizia - 2 * coprif), (float)(HfondaFittizia - 2 * coprif));
                Rectangle rb = new Rectangle((int)((-WfondaFittizia / 2 + coprif) / f), (int)((-HfondaFittizia / 2 + coprif) / f), (int)((WfondaFittizia - 2 * coprif) / f), (int)((HfondaFittizia - 2 * coprif) / f));
                System.Drawing.Pen p = new Pen(Color.Green);
                p.Width = 1;
                p.DashCap = System.Drawing.Drawing2D.DashCap.Round;
                p.DashPattern = new float[] { 2, 2 };
                graph.DrawRectangle(p, rb);

                pe = new System.Drawing.Pen(System.Drawing.Color.Aquamarine, 1);
                // The constraint form of the sketch is drawn first in aquamarine and the segment
                // form over it in blue. Both are shifted by dxyOrigin during a drag.
                foreach (Curve c in getCurveConstrains(rs, curves))
                {
                    if (c is Line)
                    {

                        Line lx = c as Line;
                        graph.DrawLine(pe, (float)((lx.GetEndPoint(0).X + dxyOrigin.X) / f),
                            (float)((lx.GetEndPoint(0).Y + dxyOrigin.Y) / f),
                            (float)((lx.GetEndPoint(1).X + dxyOrigin.X) / f),
                            (float)((lx.GetEndPoint(1).Y + dxyOrigin.Y) / f));

                    }
                }
                pe = new System.Drawing.Pen(System.Drawing.Color.Blue, 1);
                foreach (Curve c in curves)
                {
                    if (c is Line)
                    {

                        Line lx = c as Line;
                        graph.DrawLine(pe, (float)((lx.GetEndPoint(0).X + dxyOrigin.X) / f),
                            (float)((lx.GetEndPoint(0).Y + dxyOrigin.Y) / f),
                            (float)((lx.GetEndPoint(1).X + dxyOrigin.X) / f),
                            (float)((lx.GetEndPoint(1).Y + dxyOrigin.Y) / f));

                    }
                }


                //preparo il punto di aggancio ico
                int[] linkedParam = (int[])dtGrid.SelectedRows[0].Cells["linkPoint"].Value;
                // icoRec is placed with its corner on the link point, in the same centred pixel
                // space that toWindowCenterdCoordinate returns, so the mouse handlers can hit-test
                // it.
                RealCoord pLink = getLinkedPoint(curves, linkedParam[0], linkedParam[1]);
                icoRec = new RectangleF((float)(pLink.X / f), (float)(pLink.Y / f), icoDim, icoDim);
                graph.DrawImage(ico, icoRec);
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Paints a panel directly through CreateGraphics. It draws the row's bitmap from getImage
        /// when the buffer field is null, then the snap circle and the stretch preview on top.
        /// Panel 2 is just cleared while ckSameOfDir1 is checked, since its grid is then disabled
        /// and empty. Exceptions are swallowed, which leaves the panel as it was.
        /// </summary>
        private void ridisegna(Panel pn_grafica)
        {
            Image bufferedImage = pn_grafica.Equals(pn_grafica1) ? bufferedImage1 : bufferedImage2;
            try
            {
                if(pn_grafica.Equals(pn_grafica2) && ckSameOfDir1.Checked)
                {
                    pn_grafica.CreateGraphics().Clear(System.Drawing.Color.White);
                    return;
                }
                Graphics graph = pn_grafica.CreateGraphics();
                if (bufferedImage == null)
                    bufferedImage = getImage(pn_grafica.Equals(pn_grafica1));
                if (bufferedImage != null)
                    graph.DrawImage(bufferedImage, new PointF(0, 0));
                // Same centre and Y flip as getImage, so sketch points divided by f overlay the
                // bitmap.
                graph.TranslateTransform(pn_grafica.Width / 2, pn_grafica.Height / 2);
                graph.ScaleTransform(1, -1);

                if (snapPoint != null)
                {
                    // The snap circle is 10 pixels wide: green during a sketch drag, violet when
                    // the cursor only hovers.
                    Pen p = new Pen(modeMoving == 1 ? Color.Green : Color.Violet, 2);
                    graph.DrawEllipse(p, new RectangleF((float)((snapPoint.X) / f - 5), (float)(snapPoint.Y / f - 5), 10, 10));
                }


                if (curvesConstrainTemp != null)
                {
                    Pen p = new Pen(Color.Aquamarine, 4);
                    foreach (Curve c in curvesConstrainTemp)
                    {
                        if (c is Line)
                        {

                            Line lx = c as Line;
                            graph.DrawLine(p, (float)((lx.GetEndPoint(0).X + dxyOrigin.X) / f),
                                (float)((lx.GetEndPoint(0).Y + dxyOrigin.Y) / f),
                                (float)((lx.GetEndPoint(1).X + dxyOrigin.X) / f),
                                (float)((lx.GetEndPoint(1).Y + dxyOrigin.Y) / f));

                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps a row's sketch in step with its cells. A change of shape, rotation or mirror
        /// rebuilds the curves from the shape's browser curves, rotated first and mirrored second,
        /// which discards earlier moves and stretches of that row. A change of sameOf locks or
        /// unlocks arrayLength. The panel is then redrawn.
        /// </summary>
        private void dtGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dtGrid;
            Panel pn_grafica = null;
            Image bufferedImage = null;
            if (sender.Equals(dtGrid1))
            {
                bufferedImage = bufferedImage1;
                pn_grafica = pn_grafica1;
                dtGrid = dtGrid1;
            }
            else if (sender.Equals(dtGrid2))
            {
                bufferedImage = bufferedImage2;
                pn_grafica = pn_grafica2;
                dtGrid = dtGrid2;
            }
            else return;
            RebarShape rs = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh)
            { return rh.Name.Equals(dtGrid.Rows[e.RowIndex].Cells["shape"].Value); });
            int row = e.RowIndex;
            int col = e.ColumnIndex;

            // The try block absorbs failures such as unboxing a rotation cell that is still empty
            // while a row is being filled.
            try
            {
                if (col == dtGrid.Columns["shape"].Index) // cambia la shape
                {
                    IList<Curve> curves = rs.GetCurvesForBrowser();
                    double rot = (double)dtGrid.Rows[row].Cells["rotation"].Value;
                    curves = getRotatedCurves(curves, rot);
                    DataGridViewCheckBoxCell vmir = (DataGridViewCheckBoxCell)dtGrid.Rows[row].Cells["mirror"];
                    curves = getMirroredCurves(curves, vmir.Value != null && (bool)(vmir.Value));
                    dtGrid.Rows[row].Cells["curves"].Value = curves;
                }
                else if (col == dtGrid.Columns["rotation"].Index || col == dtGrid.Columns["mirror"].Index) // cambia la rotazione
                {
                    double rot = (double)dtGrid.Rows[row].Cells["rotation"].Value;
                    DataGridViewCheckBoxCell vmir = (DataGridViewCheckBoxCell)dtGrid.Rows[row].Cells["mirror"];

                    IList<Curve> curves = rs.GetCurvesForBrowser();
                    curves = getRotatedCurves(curves, rot);
                    curves = getMirroredCurves(curves, vmir.Value != null && (bool)(vmir.Value));
                    dtGrid.Rows[row].Cells["curves"].Value = curves;
                }
                else if (col == dtGrid.Columns["sameOf"].Index)
                {
                    // Checked: arrayLength becomes read-only, grey and 0, because ok_btn_Click
                    // takes the other direction's width instead. Unchecked: it becomes editable
                    // again and gets 100 cm converted into CS_Variabili.RebarLengthUnitTypeId.
                    DataGridViewCheckBoxCell vSame = (DataGridViewCheckBoxCell)dtGrid.Rows[row].Cells["sameOf"];
                    if (vSame.Value != null && (bool)(vSame.Value))
                    {
                        dtGrid.Rows[row].Cells["arrayLength"].ReadOnly = true;
                        dtGrid.Rows[row].Cells["arrayLength"].Style.ForeColor = Color.LightGray;
                        dtGrid.Rows[row].Cells["arrayLength"].Value =0;
                    }
                    else
                    {
                        dtGrid.Rows[row].Cells["arrayLength"].ReadOnly = false;
                        dtGrid.Rows[row].Cells["arrayLength"].Style.ForeColor = Color.Black;
                        double value = 100;
                        value = UnitUtils.Convert(value, UnitTypeId.Centimeters, CS_Variabili.RebarLengthUnitTypeId);
                        dtGrid.Rows[row].Cells["arrayLength"].Value = value;
                    }

                }
            }
            catch (System.Exception) { }
            dtGrid.Update();
            dtGrid.Refresh();
            bufferedImage = null;
            ridisegna(pn_grafica);

        }

        /// <summary>
        /// Reflects each line in the Y axis by negating X, so (2, 1) to (3, 0) becomes (-2, 1) to
        /// (-3, 0). Z is set to 0, each curve must be a Line, and false returns the same list
        /// unchanged.
        /// </summary>
        private IList<Curve> getMirroredCurves(IList<Curve> curves, bool mir)
        {
            if (!mir)
                return curves;
            IList<Curve> curves2 = new List<Curve>();
            foreach (Line curve in curves)
            {

                RealCoord p1 = curve.GetEndPoint(0);
                RealCoord p2 = curve.GetEndPoint(1);

                RealCoord dx1 = new RealCoord(-p1.X, p1.Y, 0);
                RealCoord sx1 = new RealCoord(-p2.X, p2.Y, 0);

                Line line = Line.CreateBound(dx1, sx1);

                curves2.Add(line);
            }

            return curves2;
        }
       
        /// <summary>
        /// Rotates each line counter-clockwise about the origin by the given degrees. At 90, the
        /// point (1, 0) becomes about (0, 1) and (0, 1) becomes (-1, 0). Each curve must be a Line,
        /// and Z is set to 0.
        /// </summary>
        private IList<Curve> getRotatedCurves(IList<Curve> curves, double rotation)
        {
            rotation = (rotation / 180) * Math.PI;
            IList<Curve> curves2 = new List<Curve>();
            foreach (Line curve in curves)
            {

                RealCoord p1 = curve.GetEndPoint(0);
                RealCoord p2 = curve.GetEndPoint(1);

                RealCoord dx1 = new RealCoord(p1.X * Math.Cos(rotation) - p1.Y * Math.Sin(rotation), p1.X * Math.Sin(rotation) + p1.Y * Math.Cos(rotation), 0);
                RealCoord sx1 = new RealCoord(p2.X * Math.Cos(rotation) - p2.Y * Math.Sin(rotation), p2.X * Math.Sin(rotation) + p2.Y * Math.Cos(rotation), 0);

                Line line = Line.CreateBound(dx1, sx1);

                curves2.Add(line);
            }

            return curves2;
        }

        /// <summary>
        /// Shared by both up-downs; makes the grid's row count equal the control's value. Growing
        /// from 2 to 4 adds two default rows. Shrinking from 5 to 2 runs i = 2, 3, 4 and removes
        /// index 2 three times.
        /// </summary>
        private void numUpDown_ValueChanged(object sender, EventArgs e)
        {

            NumericUpDown num = (NumericUpDown)sender;
            DataGridView dt;
            if (num.Equals(numUpDown)) dt = dtGrid1;
            else dt = dtGrid2;
            int nDt = (int)(num.Value);
            int totRiga = dt.RowCount;
            for (int i = 0; i < Math.Max(nDt, totRiga); i++)
            {
                if (i >= totRiga)
                {
                    addDefaultRow(dt);
                }

                else if (i >= nDt)
                {
                    dt.Rows.RemoveAt(nDt);
                }
            }
        }

        /// <summary>
        /// Appends a row and fills every cell the other methods cast. Defaults: first shape and bar
        /// type, layouts[0], number 1, spacing of 20 cm in the spacing unit rounded to 3 decimals,
        /// rotation 0, the first shape's browser curves, link point {0, 0} (start of segment 0),
        /// sameOf checked, no mirror, and an array length of 1000 cm in the length unit. Requires
        /// the static lists and unit set by a constructor.
        /// </summary>
        public static DataGridViewRow addDefaultRow(DataGridView dt)
        {
            dt.Rows.Add();
            DataGridViewRow r = dt.Rows[dt.Rows.Count - 1];

            r.Cells["shape"].Value = lstShape[0].Name;
            r.Cells["barType"].Value = lstBarTypes[0].Name;
            r.Cells["layout"].Value = layouts[0];
            r.Cells["number"].Value = 1;
            ForgeTypeId ffTypeId = unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
            double spacing = UnitUtils.Convert(20, UnitTypeId.Centimeters, ffTypeId);
            r.Cells["spacing"].Value = Math.Round(spacing, 3);
            r.Cells["rotation"].Value = rotations[0];
            r.Cells["curves"].Value = lstShape[0].GetCurvesForBrowser();
            r.Cells["linkPoint"].Value = new int[2];
            r.Cells["sameOf"].Value = true;
            r.Cells["mirror"].Value = false;
            ffTypeId = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
            double length = (double)UnitUtils.Convert(1000, UnitTypeId.Centimeters, ffTypeId);
            r.Cells["arrayLength"].Value = Math.Round(length, 3);
            return r;
        }

        private void cancel_btn_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Runs on row state changes such as selection. Parameter cells that the selected row's
        /// shape does not use become read-only and grey, the others editable and white, and then
        /// the panel is redrawn. With no selection rowIndex is -1, the Rows lookup throws and the
        /// catch skips the update.
        /// </summary>
        private void dtGrid_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            DataGridView dtGrid;
            Image bufferedImage = null;
            Panel pn_grafica = null;
            if (sender.Equals(dtGrid1))
            {
                pn_grafica = pn_grafica1;
                bufferedImage = bufferedImage1;
                dtGrid = dtGrid1;
            }
            else if (sender.Equals(dtGrid2))
            {
                pn_grafica = pn_grafica2;
                bufferedImage = bufferedImage2;
                dtGrid = dtGrid2;
            }
            else return;



            try
            {
                int rowIndex = dtGrid.SelectedRows.Count > 0 ? dtGrid.SelectedRows[0].Index : -1;
                RebarShape rs = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh)
                { return rh.Name.Equals(dtGrid.Rows[rowIndex].Cells["shape"].Value); });
                List<string> arp = getAllRebarShapeParameter(doc, new List<RebarShape>() { rs });
                foreach (string para in parameters)
                {
                    if (!arp.Contains(para))
                    {
                        dtGrid.SelectedRows[0].Cells[para].ReadOnly = true;
                        dtGrid.SelectedRows[0].Cells[para].Style.BackColor = Color.LightGray;
                        dtGrid.SelectedRows[0].Cells[para].Style.ForeColor = Color.DarkGray;
                    }
                    else
                    {
                        dtGrid.SelectedRows[0].Cells[para].ReadOnly = false;
                        dtGrid.SelectedRows[0].Cells[para].Style.BackColor = Color.White;
                        dtGrid.SelectedRows[0].Cells[para].Style.ForeColor = Color.Black;
                    }
                }
                bufferedImage = null;
                ridisegna(pn_grafica);
            }
            catch (System.Exception)
            {

            }

        }

        /// <summary>
        /// Commits check box and combo box edits as soon as they are made, so CellValueChanged
        /// fires at once and the sketch follows the click without waiting for the cell to lose
        /// focus.
        /// </summary>
        private void dtGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView dtGrid;
            if (sender.Equals(dtGrid1))
            {
                dtGrid = dtGrid1;
            }
            else if (sender.Equals(dtGrid2))
            {
                dtGrid = dtGrid2;
            }
            else return;

            if (dtGrid.IsCurrentCellDirty)
            {
                if (dtGrid.CurrentCell.GetType() == typeof(DataGridViewCheckBoxCell) || (dtGrid.CurrentCell.GetType() == typeof(DataGridViewComboBoxCell)))
                    dtGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }

        }

        /// <summary>
        /// Decides what the cursor does, in priority order: drag the lock icon, show a hand over
        /// the icon, drag the sketch, snap to a sketch point, or preview a stretch of a nearby
        /// constraint line to the cover rectangle. When none applies, or after an exception, the
        /// snap state and cursor are reset and the panel is redrawn.
        /// </summary>
        private void pn_grafica_MouseMove(object sender, MouseEventArgs e)
        {
            DataGridView dtGrid;
            Panel pn_grafica = null;
            Image bufferedImage = null;
            if (sender.Equals(pn_grafica1))
            {
                bufferedImage = bufferedImage1;
                dtGrid = dtGrid1;
                pn_grafica = pn_grafica1;
            }
            else if (sender.Equals(pn_grafica2))
            {
                bufferedImage = bufferedImage2;
                pn_grafica = pn_grafica2;
                dtGrid = dtGrid2;
            }
            else return;

            // A preview lasts for one move; it is rebuilt below while the cursor stays near a
            // line.
            curvesConstrainTemp = null;
            try
            {
                RebarShape rs = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh)
                { return rh.Name.Equals(dtGrid.SelectedRows[0].Cells["shape"].Value); });
                if (movingIco & e.Button == MouseButtons.Left & mouseDown)
                {
                    mouseMoveMovingIco(e, dtGrid);
                    return;
                }
                //controllo se non sono sull ico
                windowCoord coodIco = toWindowCenterdCoordinate(e.X, e.Y, pn_grafica);
                if (icoRec.Contains((float)coodIco.X, (float)coodIco.Y))
                {
                    Cursor.Current = Cursors.Hand;
                    return;
                }

                //controllo se non mi sto spostando
                if (modeMoving == 1 & e.Button == MouseButtons.Left & mouseDown)
                {
                    mouseMoveMovingShape(e, dtGrid);
                    return;
                }

                //controllo se non sono sopra un puntino acchiappo
                IList<Curve> curves = (IList<Curve>)dtGrid.SelectedRows[0].Cells["curves"].Value;
                if (curves != null)
                    snapPoint = getSnapPoint(toRealCoord(e.X, e.Y, pn_grafica), curves, 8 * f);
                if (snapPoint != null)
                {
                    Cursor.Current = Cursors.Cross;
                    ridisegna(pn_grafica);
                    return;
                }

                //mi preparo a tirare su pezzi se sono vicini a un line
                IList<Curve> curveConstrains = getCurveConstrains(rs, curves);
                int EndC = 0;
                // The line tolerance is 15 pixels; EndC is the end of that line nearer the cursor.
                Line line = getSnapLine(toRealCoord(e.X, e.Y, pn_grafica), curveConstrains, 15 * f, out EndC);
                if (line != null)
                {


                    // Ray from the far end through the near end. It starts 0.0001 past the far
                    // end, so that end cannot count as a hit, and runs 1000 units beyond the near
                    // end. Its first crossing with a side of the cover rectangle becomes the
                    // stretch target.
                    RealCoord pt = line.GetEndPoint(EndC == 1 ? 1 : 0) - line.GetEndPoint(EndC == 1 ? 0 : 1);
                    Line line2 = Line.CreateBound(line.GetEndPoint(EndC == 1 ? 0 : 1) + pt.Normalize() * 0.0001, line.GetEndPoint(EndC == 1 ? 1 : 0) + pt.Normalize() * 1000);
                    int nseg = curveConstrains.IndexOf(line);
                    IntersectionResultArray res;
                    foreach (Line linecop in getCurveCopriferro())
                    {
                        if (SetComparisonResult.Overlap == line2.Intersect(linecop, out res))
                        {
                            RealCoord pInterseca = res.get_Item(0).XYZPoint;

                            int[] linkedParam = (int[])dtGrid.SelectedRows[0].Cells["linkPoint"].Value;
                            curvesConstrainTemp = strecciaCurveConstrain(nseg, curveConstrains, pInterseca, EndC, linkedParam);

                            bufferedImage = null;
                            ridisegna(pn_grafica);
                            return;
                        }
                    }


                    return;
                }

            }
            catch (Exception)
            {
            }

            //setto il movimento di default
            snapPoint = null;
            Cursor.Current = Cursors.Default;
            ridisegna(pn_grafica);
        }

        /// <summary>
        /// Moves the link point to the candidate nearest the cursor among the start, end and
        /// midpoint of the sketch lines. A candidate counts only when it is strictly nearer than
        /// the other two points of its own line and than the best so far. The result {segment,
        /// 0/1/2} is written to the row.
        /// </summary>
        private void mouseMoveMovingIco(MouseEventArgs e, DataGridView dtGrid)
        {
            Image bufferedImage = dtGrid.Equals(dtGrid1) ? bufferedImage1 : bufferedImage2;
            Panel pn_grafica = dtGrid.Equals(dtGrid1) ? pn_grafica1 : pn_grafica2;
            IList<Curve> curves = (IList<Curve>)dtGrid.SelectedRows[0].Cells["curves"].Value;
            RealCoord pCli = toRealCoord(e.X, e.Y, pn_grafica);
            int link = 0;
            int LinkEnd = 0;
            double minDist = double.MaxValue;
            int count = 0;
            foreach (Curve cv in curves)
            {
                Line lLin = cv as Line;
                double dist1 = lLin.GetEndPoint(0).DistanceTo(pCli);
                double dist2 = lLin.GetEndPoint(1).DistanceTo(pCli);
                double dist3 = ((lLin.GetEndPoint(0) + lLin.GetEndPoint(1)).Multiply(0.5)).DistanceTo(pCli);

                if (dist1 < dist2 && dist1 < dist3 && dist1 < minDist)
                {
                    minDist = dist1;
                    link = count;
                    LinkEnd = 0;
                }
                else if (dist2 < dist1 && dist2 < dist3 && dist2 < minDist)
                {
                    minDist = dist2;
                    link = count;
                    LinkEnd = 1;
                }
                else if (dist3 < dist1 && dist3 < dist2 && dist3 < minDist)
                {
                    minDist = dist3;
                    link = count;
                    LinkEnd = 2;
                }
                count++;
            }

            dtGrid.SelectedRows[0].Cells["linkPoint"].Value = new int[] { link, LinkEnd };
            bufferedImage = null;
            ridisegna(dtGrid.Equals(dtGrid1) ? pn_grafica1 : pn_grafica2);

        }

        /// <summary>
        /// endType 0 gives the start, 1 the end, and any other value the midpoint; a line from (0,
        /// 0) to (4, 2) with type 2 gives (2, 1).
        /// </summary>
        private RealCoord getLinkedPoint(IList<Curve> curves, int nSeg, int endType)
        {
            Line lClick = (Line)curves[nSeg];
            if (endType == 0)
                return lClick.GetEndPoint(0);
            else if (endType == 1)
                return lClick.GetEndPoint(1);
            else
            {
                RealCoord pDist0 = lClick.GetEndPoint(0);
                RealCoord pDist1 = lClick.GetEndPoint(1);
                return pDist0 + (pDist1 - pDist0) * 0.5;
            }
        }

        /// <summary>
        /// Returns the first line within snap of Xp, using Line.Distance on the bound segment, and
        /// reports its nearer end in end (1 on a tie). Returns null with end 0 when no line is
        /// close enough.
        /// </summary>
        private Line getSnapLine(RealCoord Xp, IList<Curve> curves, double snap, out int end)
        {
            foreach (Curve cv in curves)
            {
                if (!(cv is Line)) continue;
                Line c = cv as Line;
                double dist = c.Distance(Xp);
                if (dist < snap)
                {
                    double dist1 = (c.GetEndPoint(0) - Xp).GetLength();
                    double dist2 = (c.GetEndPoint(1) - Xp).GetLength();
                    if (dist2 > dist1)
                        end = 0;
                    else
                        end = 1;
                    return c;
                }
            }
            end = 0;
            return null;
        }

        /// <summary>
        /// Stretches segment nseg so that its given end reaches inters while the link point stays
        /// where it was. Ends on the link side stay fixed: after the link segment, end 0 is
        /// refused; before it, end 1; on it, the link end itself. The segment's end is moved by
        /// delta, later segments are translated by delta, and the whole result is shifted back so
        /// the link point returns. On any exception the input is returned.
        /// </summary>
        private IList<Curve> strecciaCurveConstrain(int nseg, IList<Curve> startCurves, XYZ inters, int end, int[] linkedParam)
        {
            RealCoord pLinkNew = getLinkedPoint(startCurves, linkedParam[0], linkedParam[1]);

            if (nseg > linkedParam[0] & end == 0)
                return startCurves;
            else if (nseg < linkedParam[0] & end == 1)
                return startCurves;
            else if (nseg == linkedParam[0] & end == linkedParam[1])
                return startCurves;
            try
            {
                Line l = (Line)startCurves[nseg];
                XYZ startPoint = l.GetEndPoint(end);
                XYZ delta = inters - startPoint;

                // For end 0 the move is made at the far end with the opposite delta and undone by
                // the final shift. Example: segment (0, 0) to (4, 0) linked at end 1, with inters
                // (-1, 0), gives delta = (1, 0). The end goes to (5, 0), the link point moves by
                // (1, 0), and the shift back gives (-1, 0) to (4, 0).
                if (end != 1)
                {
                    delta = -delta;
                }

                IList<Curve> curves2 = new List<Curve>();
                for (int i = 0; i < startCurves.Count; i++)
                {
                    Line line;
                    Line line0 = (Line)startCurves[i];
                    if (i < nseg)
                    {
                        line = Line.CreateBound(line0.GetEndPoint(0), line0.GetEndPoint(1));
                    }
                    else if (i == nseg)
                    {
                        // A midpoint link doubles delta, so after the shift back both ends have
                        // moved and the midpoint has not. Example: (0, 0) to (4, 0) stretched at
                        // end 1 to (5, 0) becomes (-1, 0) to (5, 0), and the midpoint stays at (2,
                        // 0).
                        if (nseg == linkedParam[0] && linkedParam[1] == 2)
                            delta = 2 * delta;
                        line = Line.CreateBound(line0.GetEndPoint(0), line0.GetEndPoint(1) + delta);
                    }
                    else
                    {
                        line = Line.CreateBound(line0.GetEndPoint(0) + delta, line0.GetEndPoint(1) + delta);
                    }
                    curves2.Add(line);
                }
                RealCoord pLinkNew1 = getLinkedPoint(curves2, linkedParam[0], linkedParam[1]);

                return getMovedCurves(curves2, -pLinkNew1 + pLinkNew);
            }
            catch (Exception)
            {
                return startCurves;
            }
        }

       

        /// <summary>
        /// Sets the drag offset from the drag's start point to the cursor, or to a cover rectangle
        /// corner or side midpoint within 10 pixels. The snapped point is kept in snapPoint, which
        /// pn_grafica_MouseUp checks.
        /// </summary>
        private void mouseMoveMovingShape(MouseEventArgs e, DataGridView dtGrid)
        {
            try
            {
                Image bufferedImage = dtGrid.Equals(dtGrid1) ? bufferedImage1 : bufferedImage2;
                Panel pn_grafica = dtGrid.Equals(dtGrid1) ? pn_grafica1 : pn_grafica2;
                IList<Curve> curves = getCurveCopriferro();
                snapPoint = getSnapPoint(toRealCoord(e.X, e.Y, pn_grafica), curves, 10 * f);
                endPoint = snapPoint != null ? snapPoint : toRealCoord(e.X, e.Y, pn_grafica);
                dxyOrigin = endPoint - startPoint;
                bufferedImage = null;
                ridisegna(pn_grafica);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The four sides of recCopriferro as bound lines. RectangleF.Bottom is Y + Height, which
        /// is the upper side in the Y-up sketch, so the lines run around the rectangle starting
        /// from (Left, Bottom).
        /// </summary>
        private IList<Curve> getCurveCopriferro()
        {
            IList<Curve> curves = new List<Curve>() {
                Line.CreateBound(new XYZ(recCopriferro.Left, recCopriferro.Bottom, 0), new XYZ(recCopriferro.Right, recCopriferro.Bottom, 0)),
                 Line.CreateBound(new XYZ(recCopriferro.Right, recCopriferro.Bottom, 0), new XYZ(recCopriferro.Right, recCopriferro.Top, 0)),
                  Line.CreateBound(new XYZ(recCopriferro.Right, recCopriferro.Top, 0), new XYZ(recCopriferro.Left, recCopriferro.Top, 0)),
                   Line.CreateBound(new XYZ(recCopriferro.Left, recCopriferro.Top, 0), new XYZ(recCopriferro.Left, recCopriferro.Bottom, 0))
            };
            return curves;
        }

        private XYZ toWindowCoordinate(double X, double Y, Panel pn_grafica)
        {
            Graphics graph = pn_grafica.CreateGraphics();
            return new windowCoord(X * f + graph.VisibleClipBounds.Width / 2, Y * f + graph.VisibleClipBounds.Height / 2, 0);
        }

        /// <summary>
        /// Pixel to sketch: subtract the panel centre, flip Y and multiply by f. With a 465 by 216
        /// panel and f = 0.0220, pixel (332, 58) gives (99.5*0.0220, 50*0.0220), about (2.19,
        /// 1.10).
        /// </summary>
        private RealCoord toRealCoord(int X, int Y, Panel pn_grafica)
        {
            Graphics graph = pn_grafica.CreateGraphics();
            return new RealCoord((X - graph.VisibleClipBounds.Width / 2) * f, -(Y - graph.VisibleClipBounds.Height / 2) * f, 0);
        }

        /// <summary>
        /// Same centring and Y flip without the scale, matching the pixel space of icoRec.
        /// </summary>
        private XYZ toWindowCenterdCoordinate(int X, int Y, Panel pn_grafica)
        {
            Graphics graph = pn_grafica.CreateGraphics();
            return new XYZ(X - graph.VisibleClipBounds.Width / 2, (-(Y - graph.VisibleClipBounds.Height / 2)), 0);
        }
      

        /// <summary>
        /// Tests each line's start, end and midpoint in that order, by 2D distance, and returns the
        /// first point within snap, which need not be the nearest one. Returns null when no point
        /// is within snap.
        /// </summary>
        private XYZ getSnapPoint(RealCoord Xp, IList<Curve> curves, double snap)
        {

            foreach (Curve c in curves)
            {
                if (!(c is Line)) continue;
                Line l = c as Line;
                double dist = Math.Pow(Math.Pow(Xp.X - l.GetEndPoint(0).X, 2) + Math.Pow(Xp.Y - l.GetEndPoint(0).Y, 2), 0.5);
                if (dist < snap) return l.GetEndPoint(0);
                dist = Math.Pow(Math.Pow(Xp.X - l.GetEndPoint(1).X, 2) + Math.Pow(Xp.Y - l.GetEndPoint(1).Y, 2), 0.5);
                if (dist < snap) return l.GetEndPoint(1);
                double x = (l.GetEndPoint(1).X + l.GetEndPoint(0).X) / 2;
                double y = (l.GetEndPoint(1).Y + l.GetEndPoint(0).Y) / 2;
                dist = Math.Pow(Math.Pow(Xp.X - x, 2) + Math.Pow(Xp.Y - y, 2), 0.5);
                if (dist < snap) return new XYZ(x, y, 0);
            }
            return null;
        }

        private void pn_grafica_SizeChanged(object sender, EventArgs e)
        {
            if (sender.Equals(pn_grafica1))
                bufferedImage1 = null;
            else
                bufferedImage2 = null;
            ridisegna(sender.Equals(dtGrid1) ? pn_grafica1 : pn_grafica2);

        }

        /// <summary>
        /// A click while a stretch preview exists commits it: the preview is turned back into one
        /// line per shape segment and stored in the selected row's curves.
        /// </summary>
        private void pn_grafica_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView dtGrid;
            if (sender.Equals(pn_grafica1))
            {
                dtGrid = dtGrid1;
            }
            else if (sender.Equals(pn_grafica2))
            {
                dtGrid = dtGrid2;
            }
            else return;

            if (curvesConstrainTemp != null)
            {
                try
                {
                    RebarShape rs = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh)
                    { return rh.Name.Equals(dtGrid.SelectedRows[0].Cells["shape"].Value); });

                    dtGrid.SelectedRows[0].Cells["curves"].Value = getCurvesFromConstrain(curvesConstrainTemp, rs);
                }
                catch (System.Exception)
                {
                }
            }
        }

        /// <summary>
        /// Inverse of getCurveConstrains; walks the constraint lines while counting shape segments.
        /// A segment with one or no length parameter keeps its line. A segment with two projected
        /// lengths consumes two lines and yields one line, from the first line's start to the first
        /// line's end X and the second line's end Y. Example: (1, 1) to (3, 0) with (1, 1) to (0,
        /// 5) gives (1, 1) to (3, 5).
        /// </summary>
        private IList<Curve> getCurvesFromConstrain(IList<Curve> curvesConstrain, RebarShape rs)
        {
            int count = 0;
            IList<Curve> curves = new List<Curve>();
            Line pending = null;
            foreach (Line line in curvesConstrain)
            {
                RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
                RebarShapeSegment segment = rsds.GetSegment(count);

                IList<Parameter> lparam = findSegmentLengthFromConstrains(segment, rs);
                if (lparam == null || lparam.Count == 1)
                {
                    curves.Add(line);
                }
                else if (lparam.Count == 2)
                {
                    if (pending == null)
                    {
                        pending = line;
                        // The counter advances only after a pair is complete, so both lines of a
                        // pair are matched to the same segment.
                        continue;
                    }
                    RealCoord start = pending.GetEndPoint(0);
                    RealCoord end = new RealCoord(pending.GetEndPoint(1).X, 0, 0) + new RealCoord(0, line.GetEndPoint(1).Y, 0);
                    curves.Add(Line.CreateBound(start, end));
                    pending = null;
                }
                count++;
            }
            return curves;
        }

        private void pn_grafica_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                modeMoving = 0;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// A press on the icon starts an icon drag. Otherwise, when idle with a snap point showing,
        /// it starts a sketch drag from that point. A press elsewhere starts nothing.
        /// </summary>
        private void pn_grafica_MouseDown(object sender, MouseEventArgs e)
        {
            windowCoord coodIco = toWindowCenterdCoordinate(e.X, e.Y, (Panel)sender);
            if (icoRec.Contains((float)coodIco.X, (float)coodIco.Y))
            {
                movingIco = true;
                mouseDown = true;
            }
            else if (modeMoving == 0 && snapPoint != null)
            {
                startPoint = snapPoint;
                modeMoving = 1;
                Cursor.Current = Cursors.Cross;
                mouseDown = true;
            }
        }

        /// <summary>
        /// Each wheel notch of 120 multiplies the panel's zoom by 0.88, which enlarges the drawing;
        /// turning the other way multiplies it by 1.12. The panel is then redrawn.
        /// </summary>
        private void pn_grafica_MouseWheel(object sender, MouseEventArgs e)
        {
            Image bufferedImage = sender.Equals(pn_grafica1) ? bufferedImage1 : bufferedImage2;
            if (sender.Equals(pn_grafica1))
                scaleWindow1 *= 1 - e.Delta / 1000.0;
            else if (sender.Equals(pn_grafica2))
                scaleWindow2 *= 1 - e.Delta / 1000.0;
            bufferedImage = null;
            ridisegna((Panel)sender);
        }

        /// <summary>
        /// Ends any drag. A sketch drag is applied to the row only when its last step snapped to
        /// the cover rectangle; otherwise the offset is dropped and the sketch stays where it was.
        /// </summary>
        private void pn_grafica_MouseUp(object sender, MouseEventArgs e)
        {
            DataGridView dtGrid;
            Image bufferedImage = sender.Equals(pn_grafica1) ? bufferedImage1 : bufferedImage2;
            if (sender.Equals(pn_grafica1))
            {
                dtGrid = dtGrid1;
            }
            else if (sender.Equals(pn_grafica2))
            {
                dtGrid = dtGrid2;
            }
            else return;
            
            mouseDown = false;
            movingIco = false;
            try
            {
                if (modeMoving == 1)
                {
                    modeMoving = 0;
                    Cursor.Current = Cursors.Default;
                    if (snapPoint == null)
                        dxyOrigin = new RealCoord(0, 0, 0);
                    IList<Curve> curves = getMovedCurves((IList<Curve>)dtGrid.SelectedRows[0].Cells["curves"].Value, dxyOrigin);
                    dtGrid.SelectedRows[0].Cells["curves"].Value = curves;

                    dxyOrigin = new RealCoord();
                    bufferedImage = null;
                    ridisegna(dtGrid.Equals(dtGrid1) ? pn_grafica1 : pn_grafica2);
                }
                else
                {
                    dxyOrigin = new RealCoord();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Translates each line by dXY into a new list; non-line curves are left out.
        /// </summary>
        private IList<Curve> getMovedCurves(IList<Curve> curves, XYZ dXY)
        {
            IList<Curve> curves2 = new List<Curve>();
            foreach (Curve cv in curves)
            {
                if (!(cv is Line)) continue;
                Line line0 = (Line)cv;
                Line line = Line.CreateBound(line0.GetEndPoint(0) + dXY, line0.GetEndPoint(1) + dXY);
                curves2.Add(line);
            }
            return curves2;
        }

        /// <summary>
        /// Produces the constraint form of a sketch. A line whose shape segment has one or no
        /// length parameter is copied. One with two projected lengths is split into a line from its
        /// start to (end X, 0, 0) and a line from its start to (0, end Y, 0). The counter follows
        /// shape segments, so the curves must be in segment order; non-line curves are skipped
        /// without advancing it.
        /// </summary>
        private IList<Curve> getCurveConstrains(RebarShape rs, IList<Curve> curves)
        {

            int count = 0;
            IList<Curve> curves2 = new List<Curve>();
            foreach (Curve cv in curves)
            {
                if (!(cv is Line)) continue;
                Line l = (Line)cv;
                RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
                RebarShapeSegment segment = rsds.GetSegment(count);
                IList<Parameter> lparam = findSegmentLengthFromConstrains(segment, rs);
                if (lparam == null || lparam.Count == 1)
                {
                    curves2.Add(l);
                }
                else if (lparam.Count == 2)
                {
                    Line l1 = Line.CreateBound(l.GetEndPoint(0), new XYZ(l.GetEndPoint(1).X, 0, 0));
                    Line l2 = Line.CreateBound(l.GetEndPoint(0), new XYZ(0, l.GetEndPoint(1).Y, 0));
                    curves2.Add(l1);
                    curves2.Add(l2);
                }
                count++;
            }
            return curves2;
        }

        /// <summary>
        /// Returns the shape parameters that set a segment's length. That is one parameter for the
        /// first plain segment length constraint whose id matches a shape parameter, or two
        /// parameters for the first two projected length constraints once both are found. Returns
        /// null when neither case yields a result, and callers treat that as a segment with no
        /// length to set.
        /// </summary>
        public static IList<Parameter> findSegmentLengthFromConstrains(RebarShapeSegment seg, RebarShape rebar)
        {
            IList<RebarShapeConstraint> allConstraints = seg.GetConstraints();
            IList<Parameter> lp = new List<Parameter>();
            Autodesk.Revit.DB.Structure.RebarShapeConstraint c1 = null;
            Autodesk.Revit.DB.Structure.RebarShapeConstraint c2 = null;
            foreach (RebarShapeConstraint constraint in allConstraints)
            {
                if (constraint.GetType() == typeof(RebarShapeConstraintSegmentLength))
                {
                    ElementId paramId = constraint.GetParamId();
                    foreach (Parameter param in rebar.Parameters)
                    {
                        if (param.Id == paramId)
                        {
                            lp.Clear();
                            lp.Add(param);
                            return lp;
                        }
                    }
                }
                else if (constraint.GetType() == typeof(RebarShapeConstraintProjectedSegmentLength))
                {
                    if (c1 == null)
                        c1 = constraint;
                    else if (c2 == null)
                    {
                        c2 = constraint;
                        ElementId paramId = c1.GetParamId();
                        ElementId paramId2 = c2.GetParamId();
                        lp.Clear();
                        foreach (Parameter param in rebar.Parameters)
                        {
                            if (param.Id == paramId || param.Id == paramId2)
                                lp.Add(param);
                            if (lp.Count == 2)
                                return lp;
                        }
                    }
                }
            }
            return null;

        }

        /// <summary>
        /// Focus lets the panel receive wheel events. Entering also resets the drag, snap and
        /// preview state and the panel's buffer, then redraws.
        /// </summary>
        private void pn_grafica_MouseEnter(object sender, EventArgs e)
        {
            ((Panel)sender).Focus();
            modeMoving = 0;

            curvesConstrainTemp = null;
            movingIco = false;
            Cursor.Current = Cursors.Default;
            if (sender.Equals(pn_grafica1))
                bufferedImage1 = null;
            if (sender.Equals(pn_grafica2))
                bufferedImage2 = null;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new RealCoord(); ;

            ridisegna((Panel)sender);
        }

        private double[] getShapeBoud(IList<Curve> curves)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            foreach (Line l in curves)
            {
                RealCoord p1 = l.GetEndPoint(0);
                RealCoord p2 = l.GetEndPoint(1);
                if (p1.X < minX)
                    minX = (float)p1.X;
                if (p1.Y < minY)
                    minY = (float)p1.Y;
                if (p2.X < minX)
                    minX = (float)p2.X;
                if (p2.Y < minY)
                    minY = (float)p2.Y;
            }
            return new double[] { minX, minY };
        }

        /// <summary>
        /// Collects the segment length parameter names of the given shapes, in order of first
        /// appearance and without duplicates; shapes not defined by segments add nothing. Called
        /// with every shape to build the columns, and with one shape to find which columns apply to
        /// a row.
        /// </summary>
        internal static List<string> getAllRebarShapeParameter(Document doc, List<RebarShape> lstShape)
        {
            List<string> lstParaName = new List<string>();
            foreach (RebarShape rs in lstShape)
            {
                RebarShapeDefinitionBySegments rsds = rs.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;
                if (rsds == null)
                    continue;

                for (int i = 0; i < rsds.NumberOfSegments; i++)
                {
                    RebarShapeSegment segment = rsds.GetSegment(i);
                    IList<Parameter> lpar = findSegmentLengthFromConstrains(segment, rs);
                    if (lpar == null)
                        continue;
                    int count = lpar.Count;
                    for (int j = 0; j < count; j++)
                    {
                        string nomepara = lpar[j].Definition.Name;
                        if (!lstParaName.Contains(nomepara))
                            lstParaName.Add(nomepara);
                    }
                }
            }
            return lstParaName;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void splitContainer1_Panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Both branches empty dtGrid2. Checking disables direction 2, whose bars ok_btn_Click then
        /// takes from dtGrid1; unchecking enables it again with no rows.
        /// </summary>
        private void ckSameOfDir1_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ck = ((CheckBox)sender);
            if (ck.Checked)
            {
                numericUpDownDir2.Enabled = false;
                dtGrid2.Enabled = false;
                dtGrid2.Rows.Clear();
            }
            else
            {
                dtGrid2.Rows.Clear();
                numericUpDownDir2.Enabled = true;
                dtGrid2.Enabled = true;
            }
        }

        /// <summary>
        /// Same reset as pn_grafica_MouseEnter without taking focus, so a drag does not survive
        /// leaving the panel.
        /// </summary>
        private void pn_grafica_MouseLeave(object sender, EventArgs e)
        {
            modeMoving = 0;

            curvesConstrainTemp = null;
            movingIco = false;
            Cursor.Current = Cursors.Default;
            if (sender.Equals(pn_grafica1))
                bufferedImage1 = null;
            if (sender.Equals(pn_grafica2))
                bufferedImage2 = null;
            snapPoint = null;
            startPoint = null;
            endPoint = null;
            dxyOrigin = new RealCoord(); ;

            ridisegna((Panel)sender);
        }

        /// <summary>
        /// Shared by both grids. number must parse as an int, and spacing and arrayLength as
        /// doubles; otherwise the row shows an error and the edit is cancelled, so the cell stays
        /// in edit mode. Parameter cells that do not parse are set to 0 instead of blocking the
        /// edit.
        /// </summary>
        private void dtGrid1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            DataGridView dtGrid = (DataGridView)sender;
            if (e.ColumnIndex == dtGrid.Columns["number"].Index)
            {
                int number;
                if (!int.TryParse(e.FormattedValue.ToString(), out number))
                {
                    dtGrid.Rows[e.RowIndex].ErrorText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_InsertIntValue", Cs_PannelloSimplicity.cI);
                    e.Cancel = true;
                }
            }
            else if (e.ColumnIndex == dtGrid.Columns["spacing"].Index || e.ColumnIndex == dtGrid.Columns["arrayLength"].Index)
            {
                double value;
                if (!double.TryParse(e.FormattedValue.ToString(), out value))
                {
                    dtGrid.Rows[e.RowIndex].ErrorText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_InsertNumericValue", Cs_PannelloSimplicity.cI);
                    e.Cancel = true;
                }
            }
            else
            {

                foreach (string para in parameters)
                {
                    if (e.ColumnIndex == dtGrid.Columns[para].Index)
                    {
                        double value;
                        if (!double.TryParse(e.FormattedValue.ToString(), out value))
                        {
                            dtGrid.Rows[e.RowIndex].Cells[para].Value = (double)0;
                        }
                        return;
                    }
                    // The row's error text is cleared for each parameter column passed before the
                    // edited one is found.
                    dtGrid.Rows[e.RowIndex].ErrorText = "";
                }
            }
        }

        private void lblOffsetDir2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared by both cover boxes. Text that does not parse as a number in the current culture
        /// turns red and leaves the cover unchanged. Otherwise the cover becomes coprifStart plus
        /// the value in feet: if the cover unit is millimetres, 10 gives 0.5 + 0.0328 = 0.5328, an
        /// offset of 0.0328 in ok_btn_Click.
        /// </summary>
        private void txtOffset_TextChanged_1(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            double d;
            if (!double.TryParse(txt.Text, out d))
            {
                txt.BackColor = System.Drawing.Color.Red;
                return;
            }
            else
            {
                txt.BackColor = System.Drawing.Color.White;
                ForgeTypeId fTypeId = unit.GetFormatOptions(SpecTypeId.ReinforcementCover).GetUnitTypeId();

                if (txt.Equals(txtOffsetDir1))
                    coprif1 = coprifStart +
                   UnitUtils.Convert(d, fTypeId, UnitTypeId.Feet);
                else
                    coprif2 = coprifStart +
                  UnitUtils.Convert(d, fTypeId, UnitTypeId.Feet);
            }
        }

        private void txtOffsetDir1_Leave(object sender, EventArgs e)
        {

        }

        private void dtGrid1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            try
            {
                DataGridView dt = (DataGridView)sender;
                dt.Refresh();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Export runs even when the dialog is cancelled; the empty file name then makes
        /// ExportFileFnn return without writing.
        /// </summary>
        private void btExport_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "foundations rebar set file  (*.fnd)|*.fnd|All files (*.*)|*.*";
            sfd.Title = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_EXportDialogTitle", Cs_PannelloSimplicity.cI);

            sfd.ShowDialog();
            ExportFileFnn(sfd.FileName, true);
        }

        /// <summary>
        /// The first two lines hold the row counts of grid 1 and grid 2 (or "0" when bothDir is
        /// false). Then comes one line per row of grid 1, followed by grid 2. Each field is written
        /// as name&lt;value&gt;name, and the curves follow as nCurves&lt;n&gt;nCurves and n times
        /// XY&lt;x1/y1:x2/y2&gt;XY. Values use ToString in the current culture, and check boxes
        /// give True or False. The file is written in one call at the end, so a failure while
        /// building returns false with nothing written.
        /// </summary>
        private bool ExportFileFnn(string filePath, bool bothDir)
        {
            try
            {
                if (filePath == "") return false;
                List<string> filePiani = new List<string>();
                //DOPPIA DIREZIONE
                filePiani.Add(dtGrid1.RowCount.ToString());
                filePiani.Add(bothDir ? dtGrid2.RowCount.ToString() : "0");
                foreach (DataGridViewRow r in dtGrid1.Rows)
                {
                    string line = "shape<" + r.Cells["shape"].Value.ToString() + ">shape";
                    line = line + "barType<" + r.Cells["barType"].Value.ToString() + ">barType";
                    line = line + "layout<" + r.Cells["layout"].Value.ToString() + ">layout";
                    line = line + "number<" + r.Cells["number"].Value.ToString() + ">number";
                    line = line + "spacing<" + r.Cells["spacing"].Value.ToString() + ">spacing";
                    line = line + "arrayLength<" + r.Cells["arrayLength"].Value.ToString() + ">arrayLength";
                    line = line + "sameOf<" + r.Cells["sameOf"].Value.ToString() + ">sameOf";
                    line = line + "rotation<" + r.Cells["rotation"].Value.ToString() + ">rotation";
                    line = line + "mirror<" + r.Cells["mirror"].Value.ToString() + ">mirror";

                    foreach (string para in parameters)
                    {
                        try
                        {
                            // A parameter cell with no value throws on ToString and is left out of
                            // the line; importFileFnd then leaves that cell as it is.
                            line = line + para + "<" + r.Cells[para].Value.ToString() + ">" + para;
                        }
                        catch (Exception) { }
                    }
                    int[] link = (int[])r.Cells["linkPoint"].Value;
                    line = line + "linkPoint0<" + link[0].ToString() + ">linkPoint0";
                    line = line + "linkPoint1<" + link[1].ToString() + ">linkPoint1";
                    IList<Curve> curves = (IList<Curve>)r.Cells["curves"].Value;
                    line = line + "nCurves<" + curves.Count.ToString() + ">nCurves";
                    foreach (Line l in curves)
                    {
                        string XY = l.GetEndPoint(0).X.ToString() + "/" + l.GetEndPoint(0).Y.ToString() + ":" +
                            l.GetEndPoint(1).X.ToString() + "/" + l.GetEndPoint(1).Y.ToString();
                        line = line + "XY<" + XY + ">XY";
                    }

                    filePiani.Add(line);
                }


                if (bothDir)
                {
                    foreach (DataGridViewRow r in dtGrid2.Rows)
                    {
                        string line = "shape<" + r.Cells["shape"].Value.ToString() + ">shape";
                        line = line + "barType<" + r.Cells["barType"].Value.ToString() + ">barType";
                        line = line + "layout<" + r.Cells["layout"].Value.ToString() + ">layout";
                        line = line + "number<" + r.Cells["number"].Value.ToString() + ">number";
                        line = line + "spacing<" + r.Cells["spacing"].Value.ToString() + ">spacing";
                        line = line + "arrayLength<" + r.Cells["arrayLength"].Value.ToString() + ">arrayLength";
                        line = line + "sameOf<" + r.Cells["sameOf"].Value.ToString() + ">sameOf";
                        line = line + "rotation<" + r.Cells["rotation"].Value.ToString() + ">rotation";
                        line = line + "mirror<" + r.Cells["mirror"].Value.ToString() + ">mirror";

                        foreach (string para in parameters)
                        {
                            try
                            {
                                line = line + para + "<" + r.Cells[para].Value.ToString() + ">" + para;
                            }
                            catch (Exception) { }
                        }
                        int[] link = (int[])r.Cells["linkPoint"].Value;
                        line = line + "linkPoint0<" + link[0].ToString() + ">linkPoint0";
                        line = line + "linkPoint1<" + link[1].ToString() + ">linkPoint1";
                        IList<Curve> curves = (IList<Curve>)r.Cells["curves"].Value;
                        line = line + "nCurves<" + curves.Count.ToString() + ">nCurves";
                        foreach (Line l in curves)
                        {
                            string XY = l.GetEndPoint(0).X.ToString() + "/" + l.GetEndPoint(0).Y.ToString() + ":" +
                                l.GetEndPoint(1).X.ToString() + "/" + l.GetEndPoint(1).Y.ToString();
                            line = line + "XY<" + XY + ">XY";
                        }

                        filePiani.Add(line);
                    }
                }
                System.IO.File.WriteAllLines(filePath, filePiani);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Clears both grids, reads the two row counts, creates default rows through the up-downs,
        /// and then overwrites them from one line per row, grid 1 first. A line whose shape name is
        /// not loaded stops the import there, keeping the rows already read and the default rows
        /// after them. A parse failure, or a count beyond the up-down's range, ends in a message
        /// box.
        /// </summary>
        public void importFileFnd(System.IO.Stream myStream)
        {
            dtGrid1.Rows.Clear();
            dtGrid2.Rows.Clear();
            try
            {
                using (System.IO.StreamReader file = new System.IO.StreamReader(myStream))
                {
                    int nr;
                    if (!int.TryParse(file.ReadLine(), out nr)) throw new System.Exception();
                    int nr2;
                    if (!int.TryParse(file.ReadLine(), out nr2)) throw new System.Exception();
                    // Setting Value raises ValueChanged only when the value differs. The explicit
                    // call covers an unchanged value; otherwise it finds the row count already
                    // matching and does nothing.
                    numUpDown.Value=nr;
                    numUpDown_ValueChanged(numUpDown, EventArgs.Empty);
                    for (int i = 0; i < nr; i++)
                    {
                        string stream = file.ReadLine();
                        string shape = stream;
                        // "shape<" opens the line, so its index is 0 and the index of ">shape"
                        // serves as the length. The other fields use the closing index minus the
                        // opening index.
                        shape = shape.Substring(shape.IndexOf("shape<"), shape.IndexOf(">shape")); shape = shape.Replace("shape<", ""); shape = shape.Replace("shape>", "");
                        string barType = stream;
                        barType = barType.Substring(barType.IndexOf("barType<"), barType.IndexOf(">barType") - barType.IndexOf("barType<")); barType = barType.Replace("barType<", ""); barType = barType.Replace(">barType", "");
                        string layout = stream;
                        layout = layout.Substring(layout.IndexOf("layout<"), layout.IndexOf(">layout") - layout.IndexOf("layout<")); layout = layout.Replace("layout<", ""); layout = layout.Replace(">layout", "");
                        string number = stream;
                        number = number.Substring(number.IndexOf("number<"), number.IndexOf(">number") - number.IndexOf("number<")); number = number.Replace("number<", ""); number = number.Replace(">number", "");
                        string spacing = stream;
                        spacing = spacing.Substring(spacing.IndexOf("spacing<"), spacing.IndexOf(">spacing") - spacing.IndexOf("spacing<")); spacing = spacing.Replace("spacing<", ""); spacing = spacing.Replace(">spacing", "");
                        string arrayLength = stream;
                        arrayLength = arrayLength.Substring(arrayLength.IndexOf("arrayLength<"), arrayLength.IndexOf(">arrayLength") - arrayLength.IndexOf("arrayLength<")); arrayLength = arrayLength.Replace("arrayLength<", ""); arrayLength = arrayLength.Replace(">arrayLength", "");
                        string sameOf = stream;
                        sameOf = sameOf.Substring(sameOf.IndexOf("sameOf<"), sameOf.IndexOf(">sameOf") - sameOf.IndexOf("sameOf<")); sameOf = sameOf.Replace("sameOf<", ""); sameOf = sameOf.Replace(">sameOf", "");
                        string rotation = stream;
                        rotation = rotation.Substring(rotation.IndexOf("rotation<"), rotation.IndexOf(">rotation") - rotation.IndexOf("rotation<")); rotation = rotation.Replace("rotation<", ""); rotation = rotation.Replace(">rotation", "");
                        string mirror = stream;
                        mirror = mirror.Substring(mirror.IndexOf("mirror<"), mirror.IndexOf(">mirror") - mirror.IndexOf("mirror<")); mirror = mirror.Replace("mirror<", ""); mirror = mirror.Replace(">mirror", "");
                        string nCurves = stream;
                        nCurves = nCurves.Substring(nCurves.IndexOf("nCurves<"), nCurves.IndexOf(">nCurves") - nCurves.IndexOf("nCurves<")); nCurves = nCurves.Replace("nCurves<", ""); nCurves = nCurves.Replace(">nCurves", "");
                        string p0 = stream;
                        p0 = p0.Substring(p0.IndexOf("linkPoint0<"), p0.IndexOf(">linkPoint0") - p0.IndexOf("linkPoint0<")); p0 = p0.Replace("linkPoint0<", ""); p0 = p0.Replace(">linkPoint0", "");
                        string p1 = stream;
                        p1 = p1.Substring(p1.IndexOf("linkPoint1<"), p1.IndexOf(">linkPoint1") - p1.IndexOf("linkPoint1<")); p1 = p1.Replace("linkPoint1<", ""); p1 = p1.Replace(">linkPoint1", "");

                        int ncurv;
                        if (!int.TryParse(nCurves, out ncurv)) throw new System.Exception();

                        IList<Curve> curves = new List<Curve>();
                        IList<Curve> curvesConstr = new List<Curve>();

                        string sti = stream;
                        // Each pass cuts out the first XY<...>XY and removes that text from sti,
                        // so the next pass finds the following one. It then splits the text at ':'
                        // into two points and each point at '/' into X and Y.
                        for (int j = 0; j < ncurv; j++)
                        {
                            string xy = sti;
                            xy = xy.Substring(xy.IndexOf("XY<"), xy.IndexOf(">XY") - xy.IndexOf("XY<") + 3);
                            sti = sti.Replace(xy, ""); xy = xy.Replace("XY<", ""); xy = xy.Replace(">XY", "");
                            string p1_1_2 = xy.Substring(0, xy.IndexOf(":"));
                            string p2_1_2 = xy.Substring(xy.IndexOf(":") + 1, xy.Length - (xy.IndexOf(":") + 1));
                            string s_x1 = p1_1_2.Substring(0, p1_1_2.IndexOf("/")); string s_y1 = p1_1_2.Substring(p1_1_2.IndexOf("/") + 1, p1_1_2.Length - (p1_1_2.IndexOf("/") + 1));
                            string s_x2 = p2_1_2.Substring(0, p2_1_2.IndexOf("/")); string s_y2 = p2_1_2.Substring(p2_1_2.IndexOf("/") + 1, p2_1_2.Length - (p2_1_2.IndexOf("/") + 1));
                            double x1;
                            if (!double.TryParse(s_x1, out x1)) throw new System.Exception();
                            double x2;
                            if (!double.TryParse(s_x2, out x2)) throw new System.Exception();
                            double y1;
                            if (!double.TryParse(s_y1, out y1)) throw new System.Exception();
                            double y2;
                            if (!double.TryParse(s_y2, out y2)) throw new System.Exception();

                            Line line = Line.CreateBound(new RealCoord(x1, y1, 0), new RealCoord(x2, y2, 0));
                            curves.Add(line);

                        }
                        // The rows were created above, so row i exists for each of the nr lines.
                        DataGridViewRow r = dtGrid1.Rows[i];

                        RebarShape rs = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh)
                        { return rh.Name.Equals(shape); });
                        if (rs == null)
                        {
                            return;
                        }


                        r.Cells["shape"].Value = shape;
                        r.Cells["barType"].Value = barType;
                        r.Cells["layout"].Value = layout;
                        int inumber;
                        if (!int.TryParse(number, out inumber)) throw new System.Exception();
                        r.Cells["number"].Value = inumber;
                        double dspacing;
                        if (!double.TryParse(spacing, out dspacing)) throw new System.Exception();
                        r.Cells["spacing"].Value = dspacing;
                        double darrayLength;
                        if (!double.TryParse(arrayLength, out darrayLength)) throw new System.Exception();
                        r.Cells["arrayLength"].Value = darrayLength;
                        // The check matches the exact text that bool.ToString wrote on export.
                        if (sameOf.Equals("True"))
                            r.Cells["sameOf"].Value = true;
                        else
                            r.Cells["sameOf"].Value = false;
                        double drotation;
                        if (!double.TryParse(rotation, out drotation)) throw new System.Exception();
                        r.Cells["rotation"].Value = drotation;
                        if (mirror.Equals("True"))
                            r.Cells["mirror"].Value = true;
                        else
                            r.Cells["mirror"].Value = false;
                        // Curves are written after shape, rotation and mirror, whose change
                        // handler rebuilds curves, so the stored sketch is what stays in the row.
                        r.Cells["curves"].Value = curves;
                        curvesConstr = getCurveConstrains(rs, curves);
                        r.Cells["curvesCostrain"].Value = curvesConstr;
                        int ip0;
                        if (!int.TryParse(p0, out ip0)) throw new System.Exception();
                        int ip1;
                        if (!int.TryParse(p1, out ip1)) throw new System.Exception();
                        r.Cells["linkPoint"].Value = new int[] { ip0, ip1 };

                        //PARAMETERS
                        List<string> arp = getAllRebarShapeParameter(doc, new List<RebarShape>() { rs });
                        foreach (string para in arp)
                        {
                            try
                            {
                                string value = stream;
                                value = value.Substring(value.IndexOf(para + "<"), value.IndexOf(">" + para) - value.IndexOf(para + "<")); value = value.Replace(para + "<", ""); value = value.Replace(">" + para, "");
                                double idouble;
                                if (!double.TryParse(value, out idouble)) throw new System.Exception();
                                r.Cells[para].Value = idouble;
                            }
                            catch (Exception) { }
                        }
                    }
                    //FILE DUE
                    numericUpDownDir2.Value = nr2;
                    // Direction 2 is read the same way into dtGrid2 after its rows are created.
                    numUpDown_ValueChanged(numericUpDownDir2, EventArgs.Empty);
                    for (int i = 0; i < nr2; i++)
                    {
                        string stream = file.ReadLine();
                        string shape = stream;
                        shape = shape.Substring(shape.IndexOf("shape<"), shape.IndexOf(">shape")); shape = shape.Replace("shape<", ""); shape = shape.Replace("shape>", "");
                        string barType = stream;
                        barType = barType.Substring(barType.IndexOf("barType<"), barType.IndexOf(">barType") - barType.IndexOf("barType<")); barType = barType.Replace("barType<", ""); barType = barType.Replace(">barType", "");
                        string layout = stream;
                        layout = layout.Substring(layout.IndexOf("layout<"), layout.IndexOf(">layout") - layout.IndexOf("layout<")); layout = layout.Replace("layout<", ""); layout = layout.Replace(">layout", "");
                        string number = stream;
                        number = number.Substring(number.IndexOf("number<"), number.IndexOf(">number") - number.IndexOf("number<")); number = number.Replace("number<", ""); number = number.Replace(">number", "");
                        string spacing = stream;
                        spacing = spacing.Substring(spacing.IndexOf("spacing<"), spacing.IndexOf(">spacing") - spacing.IndexOf("spacing<")); spacing = spacing.Replace("spacing<", ""); spacing = spacing.Replace(">spacing", "");
                        string arrayLength = stream;
                        arrayLength = arrayLength.Substring(arrayLength.IndexOf("arrayLength<"), arrayLength.IndexOf(">arrayLength") - arrayLength.IndexOf("arrayLength<")); arrayLength = arrayLength.Replace("arrayLength<", ""); arrayLength = arrayLength.Replace(">arrayLength", "");
                        string sameOf = stream;
                        sameOf = sameOf.Substring(sameOf.IndexOf("sameOf<"), sameOf.IndexOf(">sameOf") - sameOf.IndexOf("sameOf<")); sameOf = sameOf.Replace("sameOf<", ""); sameOf = sameOf.Replace(">sameOf", "");
                        string rotation = stream;
                        rotation = rotation.Substring(rotation.IndexOf("rotation<"), rotation.IndexOf(">rotation") - rotation.IndexOf("rotation<")); rotation = rotation.Replace("rotation<", ""); ; rotation = rotation.Replace(">rotation", "");
                        string mirror = stream;
                        mirror = mirror.Substring(mirror.IndexOf("mirror<"), mirror.IndexOf(">mirror") - mirror.IndexOf("mirror<")); mirror = mirror.Replace("mirror<", ""); mirror = mirror.Replace(">mirror", "");
                        string nCurves = stream;
                        nCurves = nCurves.Substring(nCurves.IndexOf("nCurves<"), nCurves.IndexOf(">nCurves") - nCurves.IndexOf("nCurves<")); nCurves = nCurves.Replace("nCurves<", ""); nCurves = nCurves.Replace(">nCurves", "");
                        string p0 = stream;
                        p0 = p0.Substring(p0.IndexOf("linkPoint0<"), p0.IndexOf(">linkPoint0") - p0.IndexOf("linkPoint0<")); p0 = p0.Replace("linkPoint0<", ""); p0 = p0.Replace(">linkPoint0", "");
                        string p1 = stream;
                        p1 = p1.Substring(p1.IndexOf("linkPoint1<"), p1.IndexOf(">linkPoint1") - p1.IndexOf("linkPoint1<")); p1 = p1.Replace("linkPoint1<", ""); p1 = p1.Replace(">linkPoint1", "");

                        int ncurv;
                        if (!int.TryParse(nCurves, out ncurv)) throw new System.Exception();

                        IList<Curve> curves = new List<Curve>();
                        IList<Curve> curvesConstr = new List<Curve>();

                        string sti = stream;
                        for (int j = 0; j < ncurv; j++)
                        {
                            string xy = sti;
                            xy = xy.Substring(xy.IndexOf("XY<"), xy.IndexOf(">XY") - xy.IndexOf("XY<") + 3);
                            sti = sti.Replace(xy, ""); xy = xy.Replace("XY<", ""); xy = xy.Replace(">XY", "");
                            string p1_1_2 = xy.Substring(0, xy.IndexOf(":"));
                            string p2_1_2 = xy.Substring(xy.IndexOf(":") + 1, xy.Length - (xy.IndexOf(":") + 1));
                            string s_x1 = p1_1_2.Substring(0, p1_1_2.IndexOf("/")); string s_y1 = p1_1_2.Substring(p1_1_2.IndexOf("/") + 1, p1_1_2.Length - (p1_1_2.IndexOf("/") + 1));
                            string s_x2 = p2_1_2.Substring(0, p2_1_2.IndexOf("/")); string s_y2 = p2_1_2.Substring(p2_1_2.IndexOf("/") + 1, p2_1_2.Length - (p2_1_2.IndexOf("/") + 1));
                            double x1;
                            if (!double.TryParse(s_x1, out x1)) throw new System.Exception();
                            double x2;
                            if (!double.TryParse(s_x2, out x2)) throw new System.Exception();
                            double y1;
                            if (!double.TryParse(s_y1, out y1)) throw new System.Exception();
                            double y2;
                            if (!double.TryParse(s_y2, out y2)) throw new System.Exception();

                            Line line = Line.CreateBound(new RealCoord(x1, y1, 0), new RealCoord(x2, y2, 0));
                            curves.Add(line);

                        }
                        DataGridViewRow r = dtGrid2.Rows[i];

                        RebarShape rs = lstShape.Find(delegate (Autodesk.Revit.DB.Structure.RebarShape rh)
                        { return rh.Name.Equals(shape); });
                        if (rs == null)
                        {
                            return;
                        }

                        r.Cells["shape"].Value = shape;
                        r.Cells["barType"].Value = barType;
                        r.Cells["layout"].Value = layout;
                        int inumber;
                        if (!int.TryParse(number, out inumber)) throw new System.Exception();
                        r.Cells["number"].Value = inumber;
                        double dspacing;
                        if (!double.TryParse(spacing, out dspacing)) throw new System.Exception();
                        r.Cells["spacing"].Value = dspacing;
                        double darrayLength;
                        if (!double.TryParse(arrayLength, out darrayLength)) throw new System.Exception();
                        r.Cells["arrayLength"].Value = darrayLength;
                        if (sameOf.Equals("True"))
                            r.Cells["sameOf"].Value = true;
                        else
                            r.Cells["sameOf"].Value = false;
                        double drotation;
                        if (!double.TryParse(rotation, out drotation)) throw new System.Exception();
                        r.Cells["rotation"].Value = drotation;
                        if (mirror.Equals("True"))
                            r.Cells["mirror"].Value = true;
                        else
                            r.Cells["mirror"].Value = false;
                        r.Cells["curves"].Value = curves;
                        curvesConstr = getCurveConstrains(rs, curves);
                        r.Cells["curvesCostrain"].Value = curvesConstr;
                        int ip0;
                        if (!int.TryParse(p0, out ip0)) throw new System.Exception();
                        int ip1;
                        if (!int.TryParse(p1, out ip1)) throw new System.Exception();
                        r.Cells["linkPoint"].Value = new int[] { ip0, ip1 };

                        //PARAMETERS
                        List<string> arp = getAllRebarShapeParameter(doc, new List<RebarShape>() { rs });
                        foreach (string para in arp)
                        {
                            try
                            {
                                string value = stream;
                                value = value.Substring(value.IndexOf(para + "<"), value.IndexOf(">" + para) - value.IndexOf(para + "<")); value = value.Replace(para + "<", ""); value = value.Replace(">" + para, "");
                                double idouble;
                                if (!double.TryParse(value, out idouble)) throw new System.Exception();
                                r.Cells[para].Value = idouble;
                            }
                            catch (Exception) { }
                        }
                    }

                }
            }
            catch (System.Exception err)
            {
                MessageBox.Show("File non valido "+ err.Message);
            }
        }

        /// <summary>
        /// The opened stream is handed to importFileFnd, whose StreamReader disposes it.
        /// </summary>
        private void btImport_Click(object sender, EventArgs e)
        {
            System.IO.Stream myStream = null;
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "foundations rebar set file  (*.fnd)|*.fnd|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if ((myStream = openFileDialog.OpenFile()) != null)
                {
                    importFileFnd(myStream);
                }
            }
        }

        private void dtGrid1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dtGrid = (DataGridView)sender;
            dtGrid.Refresh();
        }

        private void btmPreset_Click(object sender, EventArgs e)
        {
            sendPreset();
        }

        /// <summary>
        /// Opens the preset dialog on this form and both grids. OK creates the bars at once through
        /// ok_btn_Click. Retry sets the up-downs to the grids' current row counts; since the counts
        /// already match, numUpDown_ValueChanged adds or removes nothing.
        /// </summary>
        public void sendPreset()
        {
            using (FRM_FoundationPreset frm_fundPreset = new FRM_FoundationPreset(this, doc, dtGrid1, dtGrid2))
            {
                DialogResult result = frm_fundPreset.ShowDialog();
                if (result == DialogResult.OK)
                {
                    ok_btn_Click(this, null);
                }

                else if (result == DialogResult.Retry)
                {
                    numUpDown.Value = dtGrid1.Rows.Count;
                    numericUpDownDir2.Value = dtGrid2.Rows.Count;
                }
            }
        }

        /// <summary>
        /// Same export as btExport_Click, but the save dialog starts in the preset directory. A
        /// cancelled dialog leaves the name empty, and nothing is written.
        /// </summary>
        private void cmdCreateTemplate_Click(object sender, EventArgs e)
        {

            string presetDir = CS_FileUtility.GetPresetDirectory();
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "foundations rebar set file  (*.fnd)|*.fnd|All files (*.*)|*.*";
            saveFileDialog1.Title = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_EXportDialogTitle", Cs_PannelloSimplicity.cI);
            saveFileDialog1.InitialDirectory = presetDir;

            
            saveFileDialog1.ShowDialog();

            string fileName = saveFileDialog1.FileName;
            ExportFileFnn(fileName, true);

        }
    }


}
