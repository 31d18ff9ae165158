/*
 * Fills the two rebar grids of the parent FRM_AddFoundationRebars form, one per foundation
 * direction, with preset rows, or loads a saved .fnd template into that form instead. The
 * constructor loads bar types, layouts, shape images and unit-converted defaults into the
 * controls. The OK and "back to" buttons call Go, which reads the "Load from template" checkbox.
 * When it is clear, GOpreset parses the text boxes through readTextBox into the shared fields and
 * writes the rows with preset1 (two U bars) or preset2 (one closed tie) for each direction not
 * marked None. When it is set, GOpresetUtente hands the chosen file to the parent form.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Simplicity
{
    public partial class FRM_FoundationPreset : System.Windows.Forms.Form
    {
        /// <summary>
        /// Revit document passed to the Cs_Filtri shape lookups in preset1 and preset2.
        /// </summary>
        Document doc;
        /// <summary>
        /// Grids owned by the parent form; preset1 and preset2 clear them and write new rows in
        /// place.
        /// </summary>
        DataGridView datagrid1, datagrid2;
        FRM_AddFoundationRebars frmRebar;
        /// <summary>
        /// Full paths of the .fnd files, in the same order as the file names shown in
        /// cmbUserDefined, so GOpresetUtente can turn the selected index back into a path.
        /// </summary>
        List<string> listtFileFnd;

        /// <summary>
        /// Written only by readTextBox, in the project's display units; a disabled text box gives 0
        /// instead of being parsed.
        /// </summary>
        double spacing1, spacing2, lenght1, lenght2;
        int number1, number2;

        /// <summary>
        /// Pixel padding around the shape images in the owner-drawn combos, used the same way by
        /// MeasureItem and DrawItem.
        /// </summary>
        private int MarginHeight = 5;
        private int MarginWidth = 5;


        public FRM_FoundationPreset(FRM_AddFoundationRebars frmRebar, Document doc, DataGridView datagrid1, DataGridView datagrid2)
        {
            // InitializeComponent must run first, because every statement below uses controls it
            // creates.
            InitializeComponent();
            this.frmRebar = frmRebar;
            this.doc = doc;
            this.datagrid1 = datagrid1;
            this.datagrid2 = datagrid2;

            // Both bar-type combos need at least one entry in lstBarTypes, since setting
            // SelectedIndex to 0 on an empty ComboBox throws.
            foreach (RebarBarType s in FRM_AddFoundationRebars.lstBarTypes)
                cmb_BarType1.Items.Add(s);
            foreach (RebarBarType s in FRM_AddFoundationRebars.lstBarTypes)
                cmb_BarType2.Items.Add(s);
            cmb_BarType1.SelectedIndex = 0;
            cmb_BarType2.SelectedIndex = 0;
            // The items are RebarBarType objects, so DisplayMember makes the list show each one's
            // Name property while SelectedItem still returns the object.
            cmb_BarType1.DisplayMember = "Name";
            cmb_BarType2.DisplayMember = "Name";

            lbl_layout1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarType", Cs_PannelloSimplicity.cI);
            lbl_layout2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarBarType", Cs_PannelloSimplicity.cI);
            lbl_number1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Number", Cs_PannelloSimplicity.cI);
            lbl_number2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Number", Cs_PannelloSimplicity.cI);


            // Selecting index 2 fires cmbLayout1/2_SelectedIndexChanged, which enables spacing and
            // disables number; the layouts list must therefore hold at least three entries.
            cmbLayout1.Items.Clear();
            cmbLayout2.Items.Clear();
            foreach (string s in FRM_AddFoundationRebars.layouts)
                cmbLayout1.Items.Add(s);
            foreach (string s in FRM_AddFoundationRebars.layouts)
                cmbLayout2.Items.Add(s);
            cmbLayout1.SelectedIndex = 2;
            cmbLayout2.SelectedIndex = 2;

            // Spacing
            ForgeTypeId unit = FRM_AddFoundationRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
            // The default spacing of 20 cm is converted into the unit the project shows for
            // reinforcement spacing and rounded to three decimals; with millimetres the box reads
            // 200. The label's unit abbreviation is looked up by the unit id's hash code.
            txtSpacing1.Text = Math.Round(UnitUtils.Convert(20, UnitTypeId.Centimeters, unit), 3).ToString();
            txtSpacing2.Text = txtSpacing1.Text;
            lbl_spacing1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Sapcing", Cs_PannelloSimplicity.cI);
            lbl_spacing2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Sapcing", Cs_PannelloSimplicity.cI);
            lbl_spacing1.Text = lbl_spacing1.Text + " (" + Cs_Costanti.UnitTypeIdAbbreviation[unit.GetHashCode()] + ")";
            lbl_spacing2.Text = lbl_spacing2.Text + " (" + Cs_Costanti.UnitTypeIdAbbreviation[unit.GetHashCode()] + ")";

            // Number
            txtNumber1.Text = 10.ToString();
            txtNumber2.Text = 10.ToString();

            // L1 Direzione 1
            cmbTypeDir1.Items.Add(Properties.Resources.FoundationRebar_Type1);
            cmbTypeDir1.Items.Add(Properties.Resources.FoundationRebar_Type2);
            cmbTypeDir1.SelectedIndex = 0;

            // L1 Direzione 2
            cmbTypeDir2.Items.Add(Properties.Resources.FoundationRebar_Type1);
            cmbTypeDir2.Items.Add(Properties.Resources.FoundationRebar_Type2);
            cmbTypeDir2.SelectedIndex = 0;

            // Preset utente
            string dir = CS_FileUtility.GetPresetDirectory();
            string[] fs = Directory.GetFiles(dir, "*.fnd");
            listtFileFnd = fs.ToList<string>();
            foreach (string f in listtFileFnd)
                cmbUserDefined.Items.Add(Path.GetFileName(f));

            if (cmbUserDefined.Items.Count > 0)
                cmbUserDefined.SelectedIndex = 0;

            // Lor
            ForgeTypeId unit2 = FRM_AddFoundationRebars.unit.GetFormatOptions(Autodesk.Revit.DB.SpecTypeId.ReinforcementLength).GetUnitTypeId();
            txt_L1_1.Text = Math.Round(UnitUtils.Convert(40, UnitTypeId.Centimeters, unit2), 3).ToString();
            txt_L1_2.Text = txt_L1_1.Text;
            lbl_L1_1.Text = "L1  (" + Cs_Costanti.UnitTypeIdAbbreviation[unit2.GetHashCode()] + ")";
            lbl_L1_2.Text = lbl_L1_1.Text;

            // Testo dei pulsanti
            btmFinish.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_BackToBlackBoard", Cs_PannelloSimplicity.cI);
            btm_OK.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_BackToRevit", Cs_PannelloSimplicity.cI);
            btm_skip.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_SkipBackToBlackBoard", Cs_PannelloSimplicity.cI);
            ckNone1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_None", Cs_PannelloSimplicity.cI);
            ckNone2.Text = ckNone1.Text;
            groupBox1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir1", Cs_PannelloSimplicity.cI);
            groupBox2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir2", Cs_PannelloSimplicity.cI);
        }



        /// <summary>
        /// The button's DialogResult is OK, so a click would close the dialog; setting it back to
        /// None when Go fails keeps the form open for the user to correct the input.
        /// </summary>
        private void btm_OK_Click(object sender, EventArgs e)
        {
            if(!Go())
                DialogResult = DialogResult.None;

        }

        /// <summary>
        /// Parses all six boxes for both directions on every call. A disabled box is not parsed and
        /// gives 0, so the layout choice and the None checkboxes decide which values are read. At
        /// the first box that fails to parse, a warning is shown, that box gets focus and the
        /// method returns false; fields after it keep their old values.
        /// </summary>
        private bool readTextBox()
        {
            try { spacing1 = txtSpacing1.Enabled ? double.Parse(txtSpacing1.Text) : 0; } catch (Exception) {
                Autodesk.Revit.UI.TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI)); txtSpacing1.Focus(); return false; }
            try { number1   = txtNumber1.Enabled ? int.Parse(txtNumber1.Text) : 0; } catch (Exception) {
                Autodesk.Revit.UI.TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));    txtNumber1.Focus();  return false; }
            try { lenght1 = txt_L1_1.Enabled ? double.Parse(txt_L1_1.Text) : 0.0; } catch (Exception) {
                Autodesk.Revit.UI.TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));     txt_L1_1.Focus(); return false; }

            try { spacing2 = txtSpacing2.Enabled ? double.Parse(txtSpacing2.Text) : 0; } catch (Exception) {
                Autodesk.Revit.UI.TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI)); txtSpacing2.Focus(); return false; }
            try { number2   = txtNumber2.Enabled ? int.Parse(txtNumber2.Text) : 0; } catch (Exception) {
                Autodesk.Revit.UI.TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));    txtNumber2.Focus();  return false; }
            try { lenght2 = txt_L1_2.Enabled ? double.Parse(txt_L1_2.Text) : 0.0; } catch (Exception) {
                Autodesk.Revit.UI.TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));     txt_L1_2.Focus(); return false; }

            return true;
        }

        /// <summary>
        /// The template checkbox picks the source: hand-entered presets when clear, a saved .fnd
        /// file when set.
        /// </summary>
        private bool Go()
        {
            if(!ckUserDefined.Checked)
                return GOpreset();
            else
                return GOpresetUtente();
        }

        /// <summary>
        /// Each direction not marked None is handled on its own. Type 0 sets the parent's row count
        /// to 2 and calls preset1; type 1 sets it to 1 and calls preset2, so the count matches the
        /// rows written. With both None boxes checked nothing changes and true is returned.
        /// readTextBox runs again for direction 2, but it always re-parses the same boxes.
        /// </summary>
        private bool GOpreset()
        {
            if (!ckNone1.Checked) {
                // Set datagrid Barre con dimensioni base in formato testuale.
                if (cmbTypeDir1.SelectedIndex == 0)
                {        //rebar shape U
                    if(!readTextBox())
                        return false;
                    frmRebar.numUpDown.Value = 2;
                    preset1(datagrid1, spacing1, (cmb_BarType1.SelectedItem as RebarBarType).Name, number1, lenght1, FRM_AddFoundationRebars.layouts[cmbLayout1.SelectedIndex]);

                }
                else if (cmbTypeDir1.SelectedIndex == 1)
                {
                    if (!readTextBox())
                        return false;
                    frmRebar.numUpDown.Value = 1;
                    preset2(datagrid1, spacing1, (cmb_BarType1.SelectedItem as RebarBarType).Name, number1, FRM_AddFoundationRebars.layouts[cmbLayout1.SelectedIndex]);

                    //rebar shape stirrup/tie
                }
            }


            if (!ckNone2.Checked) {
                // Direzione 2
                if (cmbTypeDir2.SelectedIndex == 0)
                {
                    if(!readTextBox())
                        return false;
                    frmRebar.numericUpDownDir2.Value = 2;
                    preset1(datagrid2, spacing2, (cmb_BarType2.SelectedItem as RebarBarType).Name, number2, lenght2, FRM_AddFoundationRebars.layouts[cmbLayout2.SelectedIndex]);

                }
                else if (cmbTypeDir2.SelectedIndex == 1)
                {
                    if (!readTextBox())
                        return false;
                    frmRebar.numericUpDownDir2.Value = 1;
                    preset2(datagrid2, spacing2, (cmb_BarType2.SelectedItem as RebarBarType).Name, number2, FRM_AddFoundationRebars.layouts[cmbLayout2.SelectedIndex]);

                }
            }
            return true;
        }

        /// <summary>
        /// Any exception, such as having no selection or being unable to open the file, is
        /// swallowed and reported as false, which keeps the dialog open when called from
        /// btm_OK_Click.
        /// </summary>
        private bool GOpresetUtente()
        {
            try
            {
                int i = cmbUserDefined.SelectedIndex;
                string fileName = listtFileFnd[i];
                // The open stream is passed to the parent form's importFileFnd, which fills the
                // grids from it.
                Stream stream = File.Open(fileName, FileMode.Open);
                if (stream != null)
                {
                    frmRebar.importFileFnd(stream);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Imposta una preset
        /// </summary>
        private void preset2(DataGridView datagrid, double spacing, String barType, int number, String layout)
        {
            // Replaces the grid's contents with a single default row, then fills row 0 with one
            // closed rectangular tie.
            datagrid.Rows.Clear();
            FRM_AddFoundationRebars.addDefaultRow(datagrid);


            DataGridViewRow r = datagrid.Rows[0];

            // T
            RebarShape shape = Cs_Filtri.getStirrupShape(doc);
            // If the document has no suitable tie shape, the default row is left as added and
            // GOpreset still reports success.
            if (shape == null) return;
            IList<Curve> curves = shape.GetCurvesForBrowser();

            // Reads the shape's first two browser segments as lines. Their signed angles from X,
            // measured about -Z, show which way the shape turns. For example, angle1 = 0 and
            // angle2 = π/2 give diff = π/2 > 0, so mirror is true and the cell stores false.
            Autodesk.Revit.DB.Line line1 = (curves[0] as Autodesk.Revit.DB.Line);
            Autodesk.Revit.DB.Line line2 = (curves[1] as Autodesk.Revit.DB.Line);

            double angle1 = line1.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
            double angle2 = line2.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
            double diffAngle = angle2 - angle1;
            if (diffAngle > Math.PI) diffAngle = Math.PI - diffAngle;
            if (diffAngle < -Math.PI) diffAngle = -Math.PI - diffAngle;
            bool mirror = diffAngle > 0;

            r.Cells["mirror"].Value = !mirror;
            // Rotation is minus the unsigned angle between the first segment and -X, in degrees,
            // shifted by 360 when negative. A first segment pointing along +Y gives 90°, then -90,
            // then 270.
            double rotation = -line1.Direction.AngleTo(XYZ.BasisX * (-1)) * 180 / Math.PI;
            if (rotation < 0) rotation = 360 + rotation;
            r.Cells["rotation"].Value = rotation;
            r.Cells["shape"].Value = shape.Name;
            r.Cells["barType"].Value = barType;
            r.Cells["layout"].Value = layout;
            r.Cells["number"].Value = number;

            r.Cells["spacing"].Value = spacing;

            // The rectangle is the fictitious foundation's width and height less the cover on each
            // side, centred on the origin. For W = 1.0 and cover 0.1, the corners sit at ±0.4 in
            // X.
            double wF = FRM_AddFoundationRebars.WfondaFittizia - 2 * FRM_AddFoundationRebars.coprifStart;
            double hF = FRM_AddFoundationRebars.HfondaFittizia - 2 * FRM_AddFoundationRebars.coprifStart;
            // The four segments run top right to left, down the left side, bottom left to right,
            // and up the right side back to the start, so the loop closes.
            Autodesk.Revit.DB.Line l1 = Autodesk.Revit.DB.Line.CreateBound(new XYZ(wF / 2, hF / 2, 0), new XYZ(-wF / 2, hF / 2, 0)) as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line l2 = Autodesk.Revit.DB.Line.CreateBound(l1.GetEndPoint(1), new XYZ(-wF / 2, -hF / 2, 0)) as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line l3 = Autodesk.Revit.DB.Line.CreateBound(l2.GetEndPoint(1), new XYZ(wF / 2, -hF / 2, 0)) as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line l4 = Autodesk.Revit.DB.Line.CreateBound(l3.GetEndPoint(1), l1.GetEndPoint(0)) as Autodesk.Revit.DB.Line;

            IList<Curve> lstCurves = new List<Curve>() { l1, l2, l3, l4 };
            r.Cells["curves"].Value = lstCurves;

            // Link point {0,0}, same-of flag and an array length of 1 are the values this single
            // row keeps; preset1 gives its second row {1,0}.
            r.Cells["linkPoint"].Value = new int[2];
            r.Cells["sameOf"].Value = true;
            r.Cells["arrayLength"].Value = 1;
        }

        private void preset1(DataGridView datagrid, double spacing, String barType, int number, double lenght1, String layout)
        {
            // Two default rows hold two U bars of the same shape, bar type, layout, number and
            // spacing, which together enclose the section.
            datagrid.Rows.Clear();
            FRM_AddFoundationRebars.addDefaultRow(datagrid);
            FRM_AddFoundationRebars.addDefaultRow(datagrid);


            DataGridViewRow r = datagrid.Rows[0];
            DataGridViewRow r2 = datagrid.Rows[1];

            // U1
            RebarShape shape1 = Cs_Filtri.getUShape(doc);
            if (shape1 == null) return;
            IList<Curve> curves1 = shape1.GetCurvesForBrowser();
            Autodesk.Revit.DB.Line l1_1 = (curves1[0] as Autodesk.Revit.DB.Line);
            Autodesk.Revit.DB.Line l2_1 = (curves1[1] as Autodesk.Revit.DB.Line);
            double a1 = l1_1.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
            double a2 = l2_1.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);
            double d = a2 - a1;
            if (d > Math.PI) d = Math.PI - d;
            if (d < -Math.PI) d = -Math.PI - d;
            bool m1 = d > 0;


            r.Cells["mirror"].Value = !m1;
            r2.Cells["mirror"].Value = !m1;
            // Same rotation rule as preset2, but measured from -Y. The second row is turned a
            // further 180° so its U faces the first.
            double rot1 = -l1_1.Direction.AngleTo(XYZ.BasisY * (-1)) * 180 / Math.PI;
            if (rot1 < 0) rot1 = 360 + rot1;
            r.Cells["rotation"].Value = rot1;
            r2.Cells["rotation"].Value = rot1 + 180;

            r.Cells["shape"].Value = shape1.Name;
            r.Cells["barType"].Value = barType;
            r.Cells["layout"].Value = layout;
            r.Cells["number"].Value = number;

            r2.Cells["shape"].Value = shape1.Name;
            r2.Cells["barType"].Value = barType;
            r2.Cells["layout"].Value = layout;
            r2.Cells["number"].Value = number;

            r.Cells["spacing"].Value = spacing;
            r2.Cells["spacing"].Value = spacing;

            double wF = FRM_AddFoundationRebars.WfondaFittizia - 2 * FRM_AddFoundationRebars.coprifStart;
            double hF = FRM_AddFoundationRebars.HfondaFittizia - 2 * FRM_AddFoundationRebars.coprifStart;
            // The first U goes down the left side, along the bottom and up the right side, so it
            // is open at the top and spans the full inner width and height.
            Autodesk.Revit.DB.Line l1_2 = Autodesk.Revit.DB.Line.CreateBound(new XYZ(-wF / 2, hF / 2, 0), new XYZ(-wF / 2, -hF / 2, 0)) as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line l2_2 = Autodesk.Revit.DB.Line.CreateBound(l1_2.GetEndPoint(1), new XYZ(wF / 2, -hF / 2, 0)) as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line l3_2 = Autodesk.Revit.DB.Line.CreateBound(l2_2.GetEndPoint(1), new XYZ(wF / 2, hF / 2, 0)) as Autodesk.Revit.DB.Line;

            IList<Curve> lstCurves1 = new List<Curve>() { l1_2, l2_2, l3_2 };
            r.Cells["curves"].Value = lstCurves1;

            r.Cells["linkPoint"].Value = new int[2];
            r.Cells["sameOf"].Value = true;


            // l1
            // Dalla Preset l'utente mette lenght1 = spostamento lungo l'asse Y
            // Adesso aggiorno la U2 per far si che ci sia una l1=XX.
            // U2
            ForgeTypeId unit = FRM_AddFoundationRebars.unit.GetFormatOptions(Autodesk.Revit.DB.SpecTypeId.ReinforcementLength).GetUnitTypeId();
            // Resets direction 1's L1 box to its 40 cm default on every call, including calls for
            // direction 2. lenght1 was already read, so this only changes what the box shows
            // afterwards.
            txt_L1_1.Text = Math.Round(UnitUtils.Convert(40, UnitTypeId.Centimeters, unit), 3).ToString();
            double Dl = UnitUtils.Convert(lenght1, unit, UnitTypeId.Feet);
            // The second U runs up the right leg from Dl below the top, across the top to the left
            // and down the left leg by Dl, so it is open downward and its legs are Dl long.
            Autodesk.Revit.DB.Line l1_3 = Autodesk.Revit.DB.Line.CreateBound(new XYZ(wF / 2, hF / 2 - Dl, 0), new XYZ(wF / 2, hF / 2, 0)) as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line l2_3 = Autodesk.Revit.DB.Line.CreateBound(l1_3.GetEndPoint(1), new XYZ(-wF / 2, hF / 2, 0)) as Autodesk.Revit.DB.Line;
            Autodesk.Revit.DB.Line l3_3 = Autodesk.Revit.DB.Line.CreateBound(l2_3.GetEndPoint(1), new XYZ(-wF / 2, hF / 2 - Dl, 0)) as Autodesk.Revit.DB.Line;

            IList<Curve> lstCurves2 = new List<Curve>() { l1_3, l2_3, l3_3 };
            r2.Cells["curves"].Value = lstCurves2;


            // Unlike the first row's {0,0}, the second row's link point is {1,0}.
            r2.Cells["linkPoint"].Value = new int[] { 1,0};
            r2.Cells["sameOf"].Value = true;

            r.Cells["arrayLength"].Value = 1;
            r2.Cells["arrayLength"].Value = 1;
        }

        /// <summary>
        /// Empty on purpose in effect: the button's DialogResult of Cancel already closes the
        /// dialog, and the grids are left unchanged.
        /// </summary>
        private void btm_CANCEL_Click(object sender, EventArgs e)
        {
        }

        private void cmbTypeDir1_DrawItem(object sender, DrawItemEventArgs e)
        {
            // A negative index means there is no item to draw, for example when the list is empty,
            // so nothing is painted.
            if (e.Index < 0)
                return;

            e.DrawBackground();

            ComboBox cmb = sender as ComboBox;
            System.Drawing.Image item = (System.Drawing.Image)cmb.Items[e.Index];
            // The image is scaled to the item height less the margins, keeping its aspect ratio.
            // With bounds 80 high and a margin of 5, the height is 70; a 140×100 image then scales
            // by 0.7 to 98 wide.
            float itemHeight = e.Bounds.Height - 2 * MarginHeight;
            float scaleFactor = itemHeight / item.Height;
            float itemWidth = item.Width * scaleFactor;

            RectangleF drawArea = new RectangleF(
               e.Bounds.X + MarginWidth,
               e.Bounds.Y + MarginHeight,
               itemWidth,
               itemHeight);
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.DrawImage(item, drawArea);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// With OwnerDrawVariable the control asks for each item's size. Each one is the image's
        /// natural size plus the margins, so a 140×100 image asks for 150×110; DrawItem then fits
        /// the image into whatever bounds it is given.
        /// </summary>
        private void cmbTypeDir1_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            System.Drawing.Image item = (System.Drawing.Image)cmb.Items[e.Index];
            e.ItemHeight = item.Height + 2 * MarginHeight;
            e.ItemWidth = item.Width + 2 * MarginWidth;
        }

        /// <summary>
        /// Same drawing as cmbTypeDir1_DrawItem, for the direction-2 combo.
        /// </summary>
        private void cmbTypeDir2_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;

            e.DrawBackground();

            ComboBox cmb = sender as ComboBox;
            System.Drawing.Image item = (System.Drawing.Image)cmb.Items[e.Index];
            float itemHeight = e.Bounds.Height - 2 * MarginHeight;
            float scaleFactor = itemHeight / item.Height;
            float itemWidth = item.Width * scaleFactor;

            RectangleF drawArea = new RectangleF(
               e.Bounds.X + MarginWidth,
               e.Bounds.Y + MarginHeight,
               itemWidth,
               itemHeight);
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
            e.Graphics.DrawImage(item, drawArea);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// The form is hidden only when Go succeeds. The parent is then shown modally whatever the
        /// result, so this handler waits until the parent closes.
        /// </summary>
        private void btmFinish_Click(object sender, EventArgs e)
        {
            if (Go())
                this.Visible = false;
            frmRebar.ShowDialog();
        }

        /// <summary>
        /// The chosen layout sets which of spacing and number are enabled, and readTextBox parses
        /// only enabled boxes. An index above 4 leaves both flags as they were.
        /// </summary>
        private void cmbLayout1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbLayout1.SelectedIndex == 0)
            {
                // 0 = Maximum spacing;
                txtSpacing1.Enabled = false;
                txtNumber1.Enabled  = false;
            }
            else if (cmbLayout1.SelectedIndex == 1)
            {
                // 1 = Fixed Number
                txtSpacing1.Enabled = false;
                txtNumber1.Enabled = true;
            }
            else if (cmbLayout1.SelectedIndex == 2)
            {
                // 2 = Fixed Spacing
                txtSpacing1.Enabled = true;
                txtNumber1.Enabled = false;
            }
            else if (cmbLayout1.SelectedIndex == 3)
            {
                // 3 = Fixed Number with Spacing 
                txtSpacing1.Enabled = true;
                txtNumber1.Enabled = true;
            }
            else if (cmbLayout1.SelectedIndex == 4)
            {
                // 4 = Minimum Clear Spacing
                txtSpacing1.Enabled = true;
                txtNumber1.Enabled = false;
            }
        }

        /// <summary>
        /// Same mapping as cmbLayout1_SelectedIndexChanged, for direction 2.
        /// </summary>
        private void cmbLayout2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbLayout2.SelectedIndex == 0)
            {
                // 0 = Maximum spacing;
                txtSpacing2.Enabled = false;
                txtNumber2.Enabled = false;
            }
            else if (cmbLayout2.SelectedIndex == 1)
            {
                // 1 = Fixed Number
                txtSpacing2.Enabled = false;
                txtNumber2.Enabled = true;
            }
            else if (cmbLayout2.SelectedIndex == 2)
            {
                // 2 = Fixed Spacing
                txtSpacing2.Enabled = true;
                txtNumber2.Enabled = false;
            }
            else if (cmbLayout2.SelectedIndex == 3)
            {
                // 3 = Fixed Number with Spacing 
                txtSpacing2.Enabled = true;
                txtNumber2.Enabled = true;
            }
            else if (cmbLayout2.SelectedIndex == 4)
            {
                // 4 = Minimum Clear Spacing
                txtSpacing2.Enabled = true;
                txtNumber2.Enabled = false;
            }
        }

        private void cmbTypeDir1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the U preset (type 0) uses an L1 length; preset2 ignores it, so the box is
            // disabled for the tie.
            txt_L1_1.Enabled = cmbTypeDir1.SelectedIndex == 0 ? true : false;
        }

        /// <summary>
        /// Checking the box disables every control in both direction groups and enables the
        /// template list. Unchecking re-enables all of them, including boxes the layout or None
        /// options had disabled, so those boxes are parsed again by readTextBox.
        /// </summary>
        private void ckUserDefined_CheckedChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.Control.ControlCollection controls = this.groupBox1.Controls;
            foreach (System.Windows.Forms.Control c in controls)
                c.Enabled = !this.ckUserDefined.Checked;
            controls = this.groupBox2.Controls;
            foreach (System.Windows.Forms.Control c in controls)
                c.Enabled = !this.ckUserDefined.Checked;

            cmbUserDefined.Enabled = this.ckUserDefined.Checked;
        }

        private void cmbTypeDir2_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_L1_2.Enabled = cmbTypeDir2.SelectedIndex == 0 ? true : false;
        }

        /// <summary>
        /// Reopens the parent form without calling Go, so the grids keep their current rows.
        /// </summary>
        private void btm_skip_Click(object sender, EventArgs e)
        {
            frmRebar.ShowDialog();
        }

        /// <summary>
        /// A checked None box disables all of direction 1's inputs except the bar-type combo, and
        /// GOpreset then leaves datagrid1 unchanged. Unchecking it enables both number and spacing
        /// whatever layout is selected.
        /// </summary>
        private void ckNone1_CheckedChanged(object sender, EventArgs e)
        {
            txtNumber1.Enabled = !ckNone1.Checked;
            txt_L1_1.Enabled = !ckNone1.Checked;
            txtSpacing1.Enabled = !ckNone1.Checked;
            cmbLayout1.Enabled = !ckNone1.Checked;
            cmbTypeDir1.Enabled = !ckNone1.Checked;
        }

        /// <summary>
        /// Same as ckNone1_CheckedChanged, applied to direction 2 and datagrid2.
        /// </summary>
        private void ckNone2_CheckedChanged(object sender, EventArgs e)
        {
            txtNumber2.Enabled = !ckNone2.Checked;
            txt_L1_2.Enabled = !ckNone2.Checked;
            txtSpacing2.Enabled = !ckNone2.Checked;
            cmbLayout2.Enabled = !ckNone2.Checked;
            cmbTypeDir2.Enabled = !ckNone2.Checked;
        }

        /// <summary>
        /// Same sizing as cmbTypeDir1_MeasureItem, for the direction-2 combo.
        /// </summary>
        private void cmbTypeDir2_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            ComboBox cmb = sender as ComboBox;
            System.Drawing.Image item = (System.Drawing.Image)cmb.Items[e.Index];
            e.ItemHeight = item.Height + 2 * MarginHeight;
            e.ItemWidth = item.Width + 2 * MarginWidth;
        }
    }
}
