/*
 * Builds the rebar form and turns its grid rows into rebars on OK. The constructor loads the
 * document's shapes, bar types and levels into fields shared with the editing handlers. It keeps
 * only instances whose two section loops are rectangular, creates the grid columns and seeds three
 * fixed levels. The constructor must run before addDefaultRow, which reads the static lists it
 * fills. On OK, dtGrid1 rows apply to the first set of section loops, dtGrid2 rows to the second,
 * and dtGrid_Staffe rows to the first, with filtering by each row's barPosition.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Resources;
using Autodesk.Revit.DB.Structure;
using Simplicity.Properties;

namespace Simplicity
{
    public partial class FRM_AddColumnRebars : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaced in the constructor by the subset that getFondazioniRettangolari keeps.
        /// </summary>
        IList<FamilyInstance> colonne;
        Document doc;
        /// <summary>
        /// Static so the static addDefaultRow can read them; each constructor call replaces them
        /// for every open form.
        /// </summary>
        public static List<RebarShape> lstShape;
        public static List<RebarBarType> lstBarTypes;
        /// <summary>
        /// barPosition values that ok_btn_Click filters on; rows with any other value are never
        /// skipped.
        /// </summary>
        public const string STANDARD_POS = "Standard";
        public const string RICHIAMI_POS = "Richiami";
        public const string CHIUSURA_POS = "Chiusura";
        List<Level> lstLevels;
        /// <summary>
        /// The level that a left drag moves; set and cleared by hover detection.
        /// </summary>
        CS_UtilityLevel tmpLev;
        CS_UtilityLevel tmpLevUtility;
        /// <summary>
        /// Tested first by getSnapLevel and used as bases by the createUtilityLevel methods.
        /// </summary>
        static CS_UtilityLevel levelBottomPilastro;
        static CS_UtilityLevel levelTopPilastro;
        public static List<string> layouts;
        private static List<double> rotations;
        /// <summary>
        /// Every parameter name of every shape; each becomes a column in all three grids.
        /// </summary>
        List<string> parameters;
        /// <summary>
        /// Index into lstStaffeSpacingRecs of the hovered rectangle, or -1 for none.
        /// </summary>
        private int nPassoStaffeSelected = -1;
        int[] linkedPointSnap = new int[2];
        private System.Drawing.Image bufferedImage;
        private System.Drawing.Image bufferedImageStaffe;
        private XYZ snapPoint;
        private XYZ startPoint;
        private XYZ endPoint;
        private IList<Curve> curvesConstrainTemp;
        private IList<Curve> curvesConstrainStaffeTemp;
        double f;
        double scaleWindow1 = 1.0;
        double scaleWindow2 = 1.0;
        int dxWidowStaffe = 0;
        int dyWidowStaffe = 0;
        int dxWindowStartStaffe = 0;
        int dyWindowStartStaffe = 0;
        int dxWindowBottonDownStaffe = 0;
        int dyWindowBottonDownStaffe = 0;
        /// <summary>
        /// Pan state for pn_grafica: dxWidow is the offset in use, dxWindowBottonDown the pointer
        /// position when the middle button went down, and dxWindowStart the offset at that moment.
        /// The Staffe set above is the counterpart for pn_graficaStaffe.
        /// </summary>
        int dxWidow = 0;
        int dyWidow = 0;
        int dxWindowBottonDown = 0;
        int dyWindowBottonDown = 0;
        int dxWindowStart = 0;
        int dyWindowStart = 0;
        /// <summary>
        /// Grid touched most recently by a grid event; the mouse handlers read its selected row.
        /// </summary>
        System.Windows.Forms.DataGridView currentGrid;
        RectangleF icoRec;
        System.Drawing.Bitmap ico = new System.Drawing.Bitmap(Resources.Lock_32x32);
        XYZ dxyOrigin = new XYZ();
        XYZ dxyStaffe = new XYZ();
        /// <summary>
        /// When this is 1, a left drag on the panel moves the whole shape through
        /// mouseMoveMovingShape.
        /// </summary>
        int modeMoving = 0;
        public static Autodesk.Revit.DB.Units unit;
        float icoDim = 15;
        bool mouseDown = false;
        bool movingIco = false;
        bool utilityLevelStaffe = false;
        /// <summary>
        /// Index of the intersection used by the stretch; reset to 0 when past the end of the list.
        /// </summary>
        int nItersectionP = 0;
        public System.Windows.Forms.TextBox txtOffsetDir1;
        double scaleWindow3 = 1.0;
        /// <summary>
        /// quotaSezioneOrizzontale is the line's Y; larghezzaSezioneOrizzontale bounds hover
        /// detection on both sides of x 0.
        /// </summary>
        double quotaSezioneOrizzontale = 3;
        double larghezzaSezioneOrizzontale = 200;
        bool movingSezioneOrizzontale = false;
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupBox2;
        private Button cancel_btn;
        private Button ok_btn;
        private SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pn_grafica;
        private Label lbNbarDir1;
        private DataGridView dtGrid1;
        private SplitContainer splitContainer3;
        private SplitContainer splitContainer2;
        private CheckBox ckSameOfDir1;
        private Label lbNbarDir2;
        private DataGridView dtGrid2;
        private Label lblOffsetDir1;
        private System.Windows.Forms.TextBox txtOffsetDir2;
        private Label lblOffsetDir2;
        private Label lblUnitRicop1;
        private Label lblUnitRicop2;
        private Button btExport;
        private Button btImport;
        private CheckedListBox ckLisBoxLevel;
        private Label lblSelectLevels;
        private SplitContainer splitContainer4;
        private Label lblStaffe;
        private DataGridView dtGrid_Staffe;
        private Label lblGrid;
        private NumericUpDown nmrUDX;
        private NumericUpDown nmrUDY;
        private System.Windows.Forms.Panel pn_graficaStaffe;
        private Button btDir1Remove;
        private Button btDir1Add;
        private Button btDir2Remove;
        private Button btDir2Add;
        private Button btmStaffeRemove;
        private Button btmStaffeAdd;
        private Button btmTemplate;
        /// <summary>
        /// Order matters here. unit is read by aggiornaLista and addDefaultRow, and lstShape must
        /// be loaded before parameters is built from it.
        /// </summary>
        public FRM_AddColumnRebars(Document doc, IList<FamilyInstance> colonne)
        {
            InitializeComponent();
            // lstLevelsUtility is static, since the static createUtilityLevel methods add to it,
            // so clearing it drops levels left by an earlier form.
            lstLevelsUtility.Clear();
            lstLevelsStaffe.Clear();
            currentGrid = this.dtGrid1;
            unit = doc.GetUnits();
            this.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_Formtitle", Cs_PannelloSimplicity.cI);
            lbNbarDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir1", Cs_PannelloSimplicity.cI);
            lbNbarDir2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir2", Cs_PannelloSimplicity.cI);
            lblStaffe.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Staffe", Cs_PannelloSimplicity.cI);
            var numberColString = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_NumberOfBar", Cs_PannelloSimplicity.cI);
            lblGrid.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_Grids", Cs_PannelloSimplicity.cI);
            lblOffsetDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_OffsetCover", Cs_PannelloSimplicity.cI);
            var units = doc.GetUnits();
            var covType = units.GetFormatOptions(SpecTypeId.ReinforcementCover).GetUnitTypeId();
            lblOffsetDir2.Text = lblOffsetDir1.Text;
            // The unit label is looked up in Cs_Costanti.UnitTypeIdAbbreviation by the hash code
            // of the cover unit's ForgeTypeId.
            lblUnitRicop1.Text = Cs_Costanti.UnitTypeIdAbbreviation[covType.GetHashCode()];
            lblUnitRicop2.Text = lblUnitRicop1.Text;
            // A default spacing of 20 cm in internal units, which is 20 / 30.48 ≈ 0.656 ft.
            lstStaffeSpacing.Add(UnitUtils.ConvertToInternalUnits(20.0, UnitTypeId.Centimeters));
            ckSameOfDir1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_SameOfDir1", Cs_PannelloSimplicity.cI);
            this.colonne = colonne;
            this.doc = doc;
            lstShape = Cs_Filtri.getAllRebarShape(doc);
            lstBarTypes = Cs_Filtri.getAllRebarBarType(doc);
            lstLevels = Cs_Filtri.getAllLevels(doc);
            ckLisBoxLevel.DisplayMember = "Name";
            for (int i = 0; i < lstLevels.Count; i++)
            {
                ckLisBoxLevel.Items.Add(lstLevels[i]);
            }
            // Rotation choices in degrees; addDefaultRow uses 0.
            rotations = new List<double> { 0, 90, 180 };
            parameters = getAllRebarShapeParameter(doc, lstShape);
            layouts = new List<string>
            {
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_single", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_FixNumb", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_MaxSapc", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_Mumb_Spacing", Cs_PannelloSimplicity.cI),
                Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebLayout_MinClearSapc", Cs_PannelloSimplicity.cI)
            };

            dtGrid1.MultiSelect = false;
            dtGrid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGrid2.MultiSelect = false;
            dtGrid2.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGrid_Staffe.MultiSelect = false;
            dtGrid_Staffe.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGrid_Staffe.MultiSelect = false;
            dtGrid_Staffe.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            // Rejected instances are dropped with a warning each, and columns are built only if
            // some remain. Dispose does not leave the constructor, so the level setup below still
            // runs in the empty case.
            this.colonne = getFondazioniRettangolari(this.colonne);
            if (colonne != null && colonne.Count > 0)
            {
                aggiornaLista();
            }
            else
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_MessageNoColumn", Cs_PannelloSimplicity.cI));
                this.Dispose();
            }
            lstLevelsUtility.Clear();
            lstLevelsSelected.Clear();
            // levelBottomPilastro sits at 0, levelTopPilastro at HpilastroFittizio and the third
            // level at -HFondaFittizia, each created with a final argument of true.
            levelBottomPilastro = new CS_UtilityLevel(null, 0, 0, Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_BottomLevel", Cs_PannelloSimplicity.cI), true);
            levelTopPilastro = new CS_UtilityLevel(null, HpilastroFittizio, 0, Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_TopLeve", Cs_PannelloSimplicity.cI), true);
            lstLevelsSelected.Add(levelTopPilastro);
            lstLevelsSelected.Add(levelBottomPilastro);
            lstLevelsSelected.Add(new CS_UtilityLevel(null, -HFondaFittizia, 0, Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_FoundationLevel", Cs_PannelloSimplicity.cI), true));
        }

        /// <summary>
        /// Adds a utility level offset from levelBottomPilastro to the static lstLevelsUtility and
        /// returns it. levelBottomPilastro must already exist, so a constructor must have run
        /// first.
        /// </summary>
        public static CS_UtilityLevel createUtilityLevel_BottomFondationOffset(double offset)
        {
            var utilityLevel = new CS_UtilityLevel(levelBottomPilastro, true);
            utilityLevel.offsetFromLevel = offset;
            lstLevelsUtility.Add(utilityLevel);
            return utilityLevel;
        }
        /// <summary>
        /// Same as the bottom variant, but based on levelTopPilastro.
        /// </summary>
        public static CS_UtilityLevel createUtilityLevel_TopFondationOffset(double offset)
        {
            var utilityLevel = new CS_UtilityLevel(levelTopPilastro, true);
            utilityLevel.offsetFromLevel = offset;
            lstLevelsUtility.Add(utilityLevel);
            return utilityLevel;
        }
        /// <summary>
        /// Keeps an instance only when the first loop from getSectionLoop exists in both directions
        /// and is rectangular in its own plane. Each rejected instance gets a warning naming it,
        /// and input order is preserved. Note that ok_btn_Click iterates every loop, not just the
        /// first.
        /// </summary>
        private IList<FamilyInstance> getFondazioniRettangolari(IList<FamilyInstance> fondazioni)
        {
            IList<FamilyInstance> fondazioniRettangolari = new List<FamilyInstance>();
            foreach (FamilyInstance istanza in fondazioni)
            {
                var loops1 = getSectionLoop(istanza, true);
                var loops2 = getSectionLoop(istanza, false);
                var loop1 = loops1 != null && loops1.Count > 0 ? loops1[0] : null;
                var loop2 = loops2 != null && loops2.Count > 0 ? loops2[0] : null;
                if (loop1 == null || loop2 == null || !loop1.IsRectangular(loop1.GetPlane()) || !loop2.IsRectangular(loop2.GetPlane()))
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), istanza.Name + ": " + Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_FondaIsNotRec", Cs_PannelloSimplicity.cI));
                }
                else fondazioniRettangolari.Add(istanza);
            }
            return fondazioniRettangolari;
        }

        /// <summary>
        /// Column Name values are the keys every handler uses to read cells, so renaming one breaks
        /// those lookups. dtGrid1 and dtGrid2 get identical columns. dtGrid_Staffe gets only shape,
        /// barType, rotation, mirror, the parameter columns and the hidden columns.
        /// </summary>
        private void aggiornaLista()
        {
            var grids = new List<DataGridView> { dtGrid1, dtGrid2 };
            foreach (var grid in grids)
            {
                {
                    DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarShape", Cs_PannelloSimplicity.cI),
                        DataSource = lstShape,
                        Name = "shape",
                        AutoComplete = true,
                        DisplayMember = "Name",
                        Width = 100
                    };
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarType", Cs_PannelloSimplicity.cI),
                        DataSource = lstBarTypes,
                        Name = "barType",
                        AutoComplete = true,
                        DisplayMember = "Name",
                        Width = 100
                    };
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Number", Cs_PannelloSimplicity.cI),
                        Name = "number",
                        Width = 50,
                        ValueType = typeof(int)
                    };
                    grid.Columns.Add(column);
                }

                // This ReinforcementLength unit is replaced by the Length unit before use. The
                // arrayLength header therefore shows the Length unit, matching the value
                // addDefaultRow writes.
                ForgeTypeId unitLength = unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    unitLength = unit.GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();

                    string headerText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_ArrayLength", Cs_PannelloSimplicity.cI);
                    headerText = headerText + " (" + Cs_Costanti.UnitTypeIdAbbreviation[unitLength.GetHashCode()] + ")";
                    column.HeaderText = headerText;
                    column.Name = "arrayLength";
                    column.ValueType = typeof(double);
                    column.Width = 50;

                    grid.Columns.Add(column);
                }

                {
                    DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_SameOfLength", Cs_PannelloSimplicity.cI),
                        Name = "sameOf",
                        Width = 50
                    };
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_HideFirstLast", Cs_PannelloSimplicity.cI),
                        Name = "hideFirstLast",
                        Width = 50
                    };
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Rotation", Cs_PannelloSimplicity.cI),
                        Name = "rotation",
                        Width = 50,
                        ValueType = typeof(double)
                    };
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Mirror", Cs_PannelloSimplicity.cI),
                        Name = "mirror",
                        Width = 50
                    };
                    grid.Columns.Add(column);
                }

                // Parameter columns show the ReinforcementLength unit here, while dtGrid_Staffe
                // uses ReinforcementSpacing.
                ForgeTypeId unitLocation = unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();

                foreach (string s in parameters)
                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                    column.HeaderText = s + " (" + Cs_Costanti.UnitTypeIdAbbreviation[unitLocation.GetHashCode()] + ")";
                    column.Width = 50;
                    column.Name = s;
                    column.ValueType = typeof(double);
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn
                    {
                        HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarLocation", Cs_PannelloSimplicity.cI),
                        DataSource = lstRebarPosition,
                        Name = "barPosition",
                        AutoComplete = true,
                        Width = 100
                    };
                    grid.Columns.Add(column);
                }

                {
                    // Hidden columns hold objects rather than text: "curves" holds an IList<Curve>
                    // and "linkPoint" an int[2] of {segment, kind}.
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                    {
                        HeaderText = "curves",
                        Name = "curves",
                        Width = 5,
                        Visible = false
                    };
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                    {
                        HeaderText = "curvesCostrain",
                        Name = "curvesCostrain",
                        Width = 5,
                        Visible = false
                    };
                    grid.Columns.Add(column);
                }

                {
                    DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                    {
                        HeaderText = "linkPoint",
                        Name = "linkPoint",
                        Width = 5,
                        Visible = false
                    };
                    grid.Columns.Add(column);
                }

                // Hides the empty new-row line, whose null cells the handlers would cast.
                grid.AllowUserToAddRows = false;
            }

            {
                DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn
                {
                    HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarShape", Cs_PannelloSimplicity.cI),
                    DataSource = lstShape,
                    Name = "shape",
                    AutoComplete = true,
                    DisplayMember = "Name",
                    Width = 100
                };
                dtGrid_Staffe.Columns.Add(column);
            }

            {
                DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn
                {
                    HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarType", Cs_PannelloSimplicity.cI),
                    DataSource = lstBarTypes,
                    Name = "barType",
                    AutoComplete = true,
                    DisplayMember = "Name",
                    Width = 100
                };
                dtGrid_Staffe.Columns.Add(column);
            }

            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Rotation", Cs_PannelloSimplicity.cI),
                    Name = "rotation",
                    Width = 50,
                    ValueType = typeof(double)
                };
                dtGrid_Staffe.Columns.Add(column);
            }

            {
                DataGridViewCheckBoxColumn column = new DataGridViewCheckBoxColumn
                {
                    HeaderText = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Mirror", Cs_PannelloSimplicity.cI),
                    Name = "mirror",
                    Width = 50
                };
                dtGrid_Staffe.Columns.Add(column);
            }

            ForgeTypeId unitLocationStaffe = unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();

            foreach (string s in parameters)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.HeaderText = s + " (" + Cs_Costanti.UnitTypeIdAbbreviation[unitLocationStaffe.GetHashCode()] + ")";
                column.Width = 50;
                column.Name = s;
                column.ValueType = typeof(double);
                dtGrid_Staffe.Columns.Add(column);
            }

            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    HeaderText = "curves",
                    Name = "curves",
                    Width = 5,
                    Visible = false
                };
                dtGrid_Staffe.Columns.Add(column);
            }

            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    HeaderText = "curvesCostrain",
                    Name = "curvesCostrain",
                    Width = 5,
                    Visible = false
                };
                dtGrid_Staffe.Columns.Add(column);
            }

            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn
                {
                    HeaderText = "linkPoint",
                    Name = "linkPoint",
                    Width = 5,
                    Visible = false
                };
                dtGrid_Staffe.Columns.Add(column);
            }

            dtGrid_Staffe.AllowUserToAddRows = false;
        }




        /// <summary>
        /// Returns the clear covers as {top, bottom, other + offset}. A null instance gives {0, 0,
        /// 0}, and a cover type that is not found gives 0 for that slot. Covers 0.10, 0.15 and 0.08
        /// with offset 0.02 give {0.10, 0.15, 0.10}.
        /// </summary>
        private double[] getCopriferroReal(FamilyInstance istanza, double offset)
        {
            if (istanza == null) return new double[3];
            var cover13 = istanza.get_Parameter(BuiltInParameter.CLEAR_COVER_TOP);
            var cover2 = istanza.get_Parameter(BuiltInParameter.CLEAR_COVER_BOTTOM);
            var cover46 = istanza.get_Parameter(BuiltInParameter.CLEAR_COVER_OTHER);
            RebarCoverType cover13val = doc.GetElement(cover13.AsElementId()) as RebarCoverType;
            RebarCoverType cover2val = doc.GetElement(cover2.AsElementId()) as RebarCoverType;
            RebarCoverType cover46val = doc.GetElement(cover46.AsElementId()) as RebarCoverType;

            double cover13value = cover13val != null ? cover13val.CoverDistance : 0;
            double cover2value = cover2val != null ? cover2val.CoverDistance : 0;
            double cover46value = cover46val != null ? cover46val.CoverDistance : 0;
            return new double[] { cover13value, cover2value, cover46value + offset };
        }
        /// <summary>
        /// For each kept instance, longitudinal rows are applied per section loop, and
        /// dtGrid_Staffe rows once per loop of the first set. The form is disposed at the end.
        /// </summary>
        private void ok_btn_Click(object sender, EventArgs e)
        {
            foreach (FamilyInstance istanza in colonne)
            {
                var isChiusura = isPilastroChiusura(istanza);
                var attachedFonda = getAttachedFonda(doc, istanza);

                // Only the bottom entry, index 1, of the attachedFonda covers is used:
                // getHfondazione subtracts it.
                double[] coprifValue1 = getCopriferroReal(attachedFonda, Offsetcoprif1);

                var hFonda = getHfondazione(attachedFonda, coprifValue1[1]);
                IList<CurveLoop> loops1 = getSectionLoop(istanza, true);
                IList<CurveLoop> loops2 = getSectionLoop(istanza, false);
                foreach (CurveLoop loop1 in loops1)
                {
                    // When loops1 has a single loop, it is both top and bottom.
                    bool isTop = isTopLoop(loops1, loop1);
                    bool IsBottom = isBottomLoop(loops1, loop1);

                    {
                        foreach (DataGridViewRow row in dtGrid1.Rows)
                        {
                            var posizione = row.Cells["barPosition"].Value as string;
                            // Richiami rows apply only to the bottom loop of an instance with an
                            // attachedFonda. Chiusura rows apply only to the top loop when
                            // isPilastroChiusura is true. Standard rows apply everywhere except
                            // that same top loop. A one-loop instance with isChiusura true gets
                            // Chiusura rows and no Standard rows.
                            if (posizione == RICHIAMI_POS && (attachedFonda == null || !IsBottom)) continue;
                            if (posizione == CHIUSURA_POS && (!isTop || !isChiusura)) continue;
                            if (posizione == STANDARD_POS && (isTop && isChiusura)) continue;
                            // Each loops1 loop is paired with loops2[0], using WpilastroFittizio,
                            // coprif1 and Offsetcoprif1.
                            addLongitudinalRebars(istanza, loop1, loops2[0], row, getCopriferroReal(istanza, Offsetcoprif1), new double[] { coprifTopBottom, coprifTopBottom, coprif1 }, Offsetcoprif1, WpilastroFittizio, hFonda);
                        }
                    }
                }
                foreach (CurveLoop loop1 in loops2)
                {
                    bool isTop = isTopLoop(loops2, loop1);
                    bool IsBottom = isBottomLoop(loops2, loop1);
                    {
                        foreach (DataGridViewRow row in dtGrid2.Rows)
                        {
                            var posizione = row.Cells["barPosition"].Value as string;
                            if (posizione == RICHIAMI_POS && (attachedFonda == null || !IsBottom)) continue;
                            if (posizione == CHIUSURA_POS && (!isTop || !isChiusura)) continue;
                            if (posizione == STANDARD_POS && (isTop && isChiusura)) continue;
                            // Roles are swapped: loops1[0] is the partner loop, with
                            // LpilastroFittizio, coprif2 and Offsetcoprif2.
                            addLongitudinalRebars(istanza, loop1, loops1[0], row, getCopriferroReal(istanza, Offsetcoprif2), new double[] { coprifTopBottom, coprifTopBottom, coprif2 }, Offsetcoprif2, LpilastroFittizio, hFonda);
                        }
                    }
                }

                foreach (CurveLoop loop1 in loops1)
                {
                    foreach (DataGridViewRow row in dtGrid_Staffe.Rows)
                    {
                        // addStaffe receives covers computed with Offsetcoprif2.
                        addStaffe(istanza, loop1, loops2[0], row, getCopriferroReal(istanza, Offsetcoprif2));
                    }
                }
            }
            this.Dispose();
        }

        /// <summary>
        /// Returns the rectangle size minus copriferroBotom, or 0 with no attachedFonda or a
        /// non-rectangular first loop. The height is used when the plane's YVec is parallel to Z,
        /// meaning its cross product with Z is shorter than 0.01; otherwise the width is used. A
        /// size of 1.0 with cover 0.05 gives 0.95.
        /// </summary>
        private double getHfondazione(FamilyInstance attachedFonda, double copriferroBotom)
        {
            if (attachedFonda != null)
            {
                CurveLoop loopIntern = getSectionLoop(attachedFonda, true)[0];
                if (loopIntern.IsRectangular(loopIntern.GetPlane()))
                {
                    var plane = loopIntern.GetPlane();
                    var normal = plane.Normal;
                    var z = normal.CrossProduct(XYZ.BasisZ);
                    double H = Math.Abs(plane.YVec.CrossProduct(XYZ.BasisZ).GetLength()) < 0.01 ? loopIntern.GetRectangularHeight(plane) : loopIntern.GetRectangularWidth(plane);
                    return H - copriferroBotom;
                }
            }
            else return 0;
            return 0;
        }

        /// <summary>
        /// Finds each loop's origin Z through getLoopOrigin, using the axis normal × (-Z). The
        /// comparison with the minimum is exact equality, so several loops at the same Z all count
        /// as bottom.
        /// </summary>
        private bool isBottomLoop(IList<CurveLoop> loops, CurveLoop loop)
        {
            double min = double.MaxValue;
            foreach (CurveLoop loop1 in loops)
            {
                var plane = loop1.GetPlane();
                var normal = plane.Normal;
                var yaxis = normal.CrossProduct(-XYZ.BasisZ);
                var column1Origin = getLoopOrigin(loop1, yaxis);
                var column1OriginZ = column1Origin.Z;
                if (column1OriginZ < min) min = column1OriginZ;
            }

            var plane1 = loop.GetPlane();
            var normal1 = plane1.Normal;
            var yaxis1 = normal1.CrossProduct(-XYZ.BasisZ);
            var column2Origin = getLoopOrigin(loop, yaxis1);
            var column2OriginZ = column2Origin.Z;
            return column2OriginZ == min;
        }
        private bool isTopLoop(IList<CurveLoop> loops, CurveLoop loop)
        {
            double max = double.MinValue;
            foreach (CurveLoop loop1 in loops)
            {
                var plane = loop1.GetPlane();
                var normal = plane.Normal;
                var yaxis = normal.CrossProduct(-XYZ.BasisZ);
                var column1Origin = getLoopOrigin(loop1, yaxis);
                var column1OriginZ = column1Origin.Z;
                if (column1OriginZ > max) max = column1OriginZ;
            }

            var plane1 = loop.GetPlane();
            var normal1 = plane1.Normal;
            var yaxis1 = normal1.CrossProduct(-XYZ.BasisZ);
            var column2Origin = getLoopOrigin(loop, yaxis1);
            var column2OriginZ = column2Origin.Z;
            // With a single loop, both this and isBottomLoop return true.
            return column2OriginZ == max;
        }
    }
}
