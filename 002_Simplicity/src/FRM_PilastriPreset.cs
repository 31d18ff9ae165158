using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Resources;
using System.Collections;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Drawing.Drawing2D;
using System.IO;

namespace Simplicity
{
    /// <summary>
    /// Modal preset dialog for column bars. It holds references to the parent form's grids, so
    /// every row it writes lands directly in the grids the parent form displays.
    /// </summary>
    public class FRM_PilastriPreset : System.Windows.Forms.Form
    {
        /// <summary>
        /// Pixel padding around the shape image in the owner-drawn direction combos; drawItem and
        /// MeasureItem both add it twice per axis, so changing it changes both the measured item
        /// size and the drawn image box.
        /// </summary>
        private int MarginHeight = 5, MarginWidth = 5;

        private Document doc;

        /// <summary>
        /// Grid for direction 1 rows; preset1_Fonda clears it, then preset1_FerriLong and
        /// preset1_FerriChiusura append pairs of rows to whatever it holds.
        /// </summary>
        private System.Windows.Forms.DataGridView datagrid1;

        /// <summary>
        /// Grid for direction 2 rows, filled in the same order and by the same builders as
        /// datagrid1, but with hideFirstLast set to true.
        /// </summary>
        private System.Windows.Forms.DataGridView datagrid2;

        /// <summary>
        /// Stirrup grid; preset1_Staffe clears it and leaves exactly one row.
        /// </summary>
        private System.Windows.Forms.DataGridView datagridStaffe;

        /// <summary>
        /// Parent form: receives imported template streams and is reopened modally by the
        /// back-to-board and skip handlers.
        /// </summary>
        private FRM_AddColumnRebars frmRebar;

        /// <summary>
        /// Full paths of the .clm preset files, kept in the same order as the file names shown in
        /// cmbTemplate, so a combo index selects the matching path.
        /// </summary>
        private IList<string> listtFileFnd;

        private System.Windows.Forms.GroupBox groupBox1;

        private System.Windows.Forms.TextBox txtNumber1;

        private System.Windows.Forms.Label lbl_barType;

        private System.Windows.Forms.Label lbl_number1;

        private System.Windows.Forms.GroupBox groupBox2;

        private System.Windows.Forms.TextBox txtNumber2;

        private System.Windows.Forms.Label lbl_bartype2;

        private System.Windows.Forms.Label lbl_number2;

        private System.Windows.Forms.Button btm_OK;

        private System.Windows.Forms.Button btm_CANCEL;

        private System.Windows.Forms.ComboBox cmb_BarType1;

        private System.Windows.Forms.ComboBox cmb_BarType2;

        private System.Windows.Forms.TextBox txt_L1_1;

        private System.Windows.Forms.Label lbl_L1_1;

        private System.Windows.Forms.ComboBox cmbTypeDir1;

        private System.Windows.Forms.ComboBox cmbTypeDir2;

        private System.Windows.Forms.Button btmFinish;

        private System.Windows.Forms.TextBox txt_L1_2;

        private System.Windows.Forms.Label lbl_L1_2;

        private System.Windows.Forms.CheckBox ckNone1;

        private System.Windows.Forms.CheckBox ckNone2;

        private System.Windows.Forms.Label lblFerrilong;

        private System.Windows.Forms.ComboBox cmbTypeDir1_FerriLong;

        private System.Windows.Forms.TextBox txt_L1_1_FerriLong;

        private System.Windows.Forms.Label lbl_L1_1_FerriLong;

        private System.Windows.Forms.ComboBox cmb_BarType1_FerriLong;

        private System.Windows.Forms.TextBox txtNumber1_FerriLong;

        private System.Windows.Forms.Label label4;

        private System.Windows.Forms.Label label5;

        private System.Windows.Forms.Label lblRiprese;

        private System.Windows.Forms.Label lblFerrilong2;

        private System.Windows.Forms.Label lblRiprese2;

        private System.Windows.Forms.TextBox txt_L1_2_FerriLong;

        private System.Windows.Forms.Label lbl_L1_2_FerriLong;

        private System.Windows.Forms.ComboBox cmbTypeDir2_FerriLong;

        private System.Windows.Forms.ComboBox cmb_BarType2_FerriLong;

        private System.Windows.Forms.TextBox txtNumber2_FerriLong;

        private System.Windows.Forms.Label label15;

        private System.Windows.Forms.Label label16;

        /// <summary>
        /// When checked, GOpreset copies every direction 1 count, length and bar type into
        /// direction 2 and skips parsing the direction 2 boxes.
        /// </summary>
        private System.Windows.Forms.CheckBox ckSameOf;

        private System.Windows.Forms.TextBox txt_L2_1;

        private System.Windows.Forms.Label lbl_L2_1;

        private System.Windows.Forms.TextBox txt_L2_2;

        private System.Windows.Forms.Label lbl_L2_2;

        private System.Windows.Forms.Label lblferrichiusura;

        private System.Windows.Forms.ComboBox cmbTypeDir1_FerriChiusura;

        private System.Windows.Forms.TextBox txt_L1_1_FerriChiusura;

        private System.Windows.Forms.Label lbl_L1_1_FerriChiusura;

        private System.Windows.Forms.ComboBox cmb_BarType1_FerriChiusura;

        private System.Windows.Forms.TextBox txtNumber1_FerriChiusura;

        private System.Windows.Forms.Label label7;

        private System.Windows.Forms.Label label8;

        private System.Windows.Forms.Label lblferrichiusura2;

        private System.Windows.Forms.TextBox txt_L1_2_FerriChiusura;

        private System.Windows.Forms.Label lbl_L1_2_FerriChiusura;

        private System.Windows.Forms.ComboBox cmbTypeDir2_FerriChiusura;

        private System.Windows.Forms.ComboBox cmb_BarType2_FerriChiusura;

        private System.Windows.Forms.TextBox txtNumber2_FerriChiusura;

        private System.Windows.Forms.Label label17;

        private System.Windows.Forms.Label label18;

        private System.Windows.Forms.CheckBox ckNone2_FC;

        private System.Windows.Forms.CheckBox ckNone2_FL;

        private System.Windows.Forms.CheckBox ckNone1_FC;

        private System.Windows.Forms.CheckBox ckNone1_FL;

        private System.Windows.Forms.TextBox txt_Spacing2_ST;

        private System.Windows.Forms.Label label13;

        private System.Windows.Forms.CheckBox ckNoneST;

        private System.Windows.Forms.ComboBox cmbType_ST;

        private System.Windows.Forms.TextBox txt_L2_ST;

        private System.Windows.Forms.Label lbl_L2_Staffe;

        private System.Windows.Forms.ComboBox cmb_BarType_ST;

        private System.Windows.Forms.TextBox txt_L1_ST;

        private System.Windows.Forms.TextBox txt_Spacing_ST;

        private System.Windows.Forms.Label label10;

        private System.Windows.Forms.Label lbl_L1_Staffe;

        private System.Windows.Forms.Label label12;

        private System.Windows.Forms.GroupBox groupBox3;

        private System.Windows.Forms.GroupBox groupBox4;

        /// <summary>
        /// Lists only file names; the matching full path is taken from listtFileFnd by the same
        /// index.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbTemplate;

        /// <summary>
        /// Switches Go between building rows from the form fields and importing the selected
        /// template file.
        /// </summary>
        private System.Windows.Forms.CheckBox ckTemplate;

        /// <summary>
        /// Wires the dialog to the parent's grids and fills every input with defaults; it reads the
        /// static FRM_AddColumnRebars.lstBarTypes and unit, so the parent must have set them before
        /// this form is created.
        /// </summary>
        public FRM_PilastriPreset(
            FRM_AddColumnRebars frmRebar,
            Document doc,
            DataGridView datagrid1,
            DataGridView datagrid2,
            DataGridView datagridStaffe)
        {
            // Must run first: it creates every control that the rest of the constructor fills.
            InitializeComponent();

            this.frmRebar = frmRebar;
            this.doc = doc;
            this.datagrid1 = datagrid1;
            this.datagrid2 = datagrid2;
            this.datagridStaffe = datagridStaffe;

            // Clearing first guarantees the combos hold only the current bar type list, even if
            // the designer left items behind.
            this.cmb_BarType1.Items.Clear();
            this.cmb_BarType2.Items.Clear();

            // The combos store the RebarBarType objects themselves, so GOpreset can cast
            // SelectedItem back to RebarBarType and read Name and BarDiameter.
            foreach (RebarBarType item in FRM_AddColumnRebars.lstBarTypes)
                this.cmb_BarType1.Items.Add(item);

            foreach (RebarBarType item in FRM_AddColumnRebars.lstBarTypes)
                this.cmb_BarType2.Items.Add(item);

            // Needs at least one bar type: with an empty lstBarTypes, setting index 0 throws
            // ArgumentOutOfRangeException and the form cannot be built.
            this.cmb_BarType1.SelectedIndex = 0;
            this.cmb_BarType2.SelectedIndex = 0;

            // Shows each bar type by its Name property instead of by the object's ToString text.
            this.cmb_BarType1.DisplayMember = "Name";
            this.cmb_BarType2.DisplayMember = "Name";

            // Captions come from the shared resource manager in the plugin's chosen culture, not
            // from the designer texts.
            lbl_number1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Number", Cs_PannelloSimplicity.cI);
            lbl_number2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Number", Cs_PannelloSimplicity.cI);

            ForgeTypeId reinforcementSpacingFormatOption = FRM_AddColumnRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();

            // -----------------------------------------------------------------------------------------------

            txtNumber1.Text = 10.ToString();
            // Default starter bar count per direction is 10; GOpreset reads it back with
            // int.Parse, so it must stay a whole number.
            txtNumber2.Text = 10.ToString();

            // The direction combos hold Image items, not strings; drawItem and MeasureItem cast
            // each item to Image, and GOpreset only builds rows when index 0 is selected.
            cmbTypeDir1.Items.Add(Simplicity.Properties.Resources.ColumnRebarBottom_Type1);
            cmbTypeDir1.Items.Add(Simplicity.Properties.Resources.ColumnRebarBottom_Type1);

            cmbTypeDir1.SelectedIndex = 0;

            cmbTypeDir2.Items.Add(Simplicity.Properties.Resources.ColumnRebarBottom_Type1);
            cmbTypeDir2.Items.Add(Simplicity.Properties.Resources.ColumnRebarBottom_Type1);

            cmbTypeDir2.SelectedIndex = 0;

            // Display unit the project uses for reinforcement lengths; every length typed in this
            // dialog is read in this unit and converted to feet by the builders.
            ForgeTypeId lenghtFormatOption = FRM_AddColumnRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();

            // Defaults are stored in centimetres and converted to the display unit, then rounded
            // to 3 decimals; for example, 40 cm shows as 400 in millimetres or 0.4 in metres.
            txt_L1_1.Text = Math.Round(UnitUtils.Convert(40, UnitTypeId.Centimeters, lenghtFormatOption), 3).ToString();
            txt_L1_2.Text = txt_L1_1.Text;

            // The unit suffix is looked up in Cs_Costanti.UnitTypeIdAbbreviation, keyed by the
            // hash code of the display unit's ForgeTypeId.
            lbl_L1_1.Text = "L1  (" + Cs_Costanti.UnitTypeIdAbbreviation[lenghtFormatOption.GetHashCode()] + ")";
            lbl_L1_2.Text = lbl_L1_1.Text;

            // The second starter length defaults to 100 cm in the display unit, for example 1000
            // in millimetres.
            txt_L2_1.Text = Math.Round(UnitUtils.Convert(100, UnitTypeId.Centimeters, lenghtFormatOption), 3).ToString();
            txt_L2_2.Text = txt_L2_1.Text;

            lbl_L2_1.Text = "L2  (" + Cs_Costanti.UnitTypeIdAbbreviation[lenghtFormatOption.GetHashCode()] + ")";
            lbl_L2_2.Text = lbl_L2_1.Text;

            // -----------------------------------------------------------------------------------------------

            txt_L1_1_FerriLong.Text = Math.Round(UnitUtils.Convert(40, UnitTypeId.Centimeters, lenghtFormatOption), 3).ToString();
            // Direction 2 longitudinal defaults mirror direction 1, since the text is copied after
            // conversion.
            txt_L1_2_FerriLong.Text = txt_L1_1_FerriLong.Text;

            lbl_L1_1_FerriLong.Text = "L1  (" + Cs_Costanti.UnitTypeIdAbbreviation[lenghtFormatOption.GetHashCode()] + ")";
            lbl_L1_2_FerriLong.Text = lbl_L1_1.Text;

            // Default of 5 longitudinal bars per direction, read back with int.Parse.
            txtNumber1_FerriLong.Text = 5.ToString();
            txtNumber2_FerriLong.Text = 5.ToString();

            // Holds a single shape image, so index 0 is the only choice and GOpreset's index 0
            // test always passes for this combo.
            cmbTypeDir1_FerriLong.Items.Add(Simplicity.Properties.Resources.ColumnRebarStandard_Type1);

            cmbTypeDir1_FerriLong.SelectedIndex = 0;

            cmbTypeDir2_FerriLong.Items.Add(Simplicity.Properties.Resources.ColumnRebarStandard_Type1);

            cmbTypeDir2_FerriLong.SelectedIndex = 0;

            this.cmb_BarType1_FerriLong.Items.Clear();
            this.cmb_BarType2_FerriLong.Items.Clear();

            // Longitudinal bar type combos are filled from the same list as the starter combos, so
            // an empty list fails here as well.
            foreach (RebarBarType item in FRM_AddColumnRebars.lstBarTypes)
                this.cmb_BarType1_FerriLong.Items.Add(item);

            foreach (RebarBarType item in FRM_AddColumnRebars.lstBarTypes)
                this.cmb_BarType2_FerriLong.Items.Add(item);

            this.cmb_BarType1_FerriLong.SelectedIndex = 0;
            this.cmb_BarType2_FerriLong.SelectedIndex = 0;

            this.cmb_BarType1_FerriLong.DisplayMember = "Name";
            this.cmb_BarType2_FerriLong.DisplayMember = "Name";


            // -----------------------------------------------------------------------------------------------

            txt_L1_1_FerriChiusura.Text = Math.Round(UnitUtils.Convert(40, UnitTypeId.Centimeters, lenghtFormatOption), 3).ToString();
            // Closing bar defaults follow the same 40 cm length and count of 5 as the longitudinal
            // bars.
            txt_L1_2_FerriChiusura.Text = txt_L1_1_FerriChiusura.Text;

            lbl_L1_1_FerriChiusura.Text = "L1  (" + Cs_Costanti.UnitTypeIdAbbreviation[lenghtFormatOption.GetHashCode()] + ")";
            lbl_L1_2_FerriChiusura.Text = lbl_L1_1.Text;

            txtNumber1_FerriChiusura.Text = 5.ToString();
            txtNumber2_FerriChiusura.Text = 5.ToString();

            // Single closing shape image; as with the other type combos, only index 0 leads to
            // rows being built.
            cmbTypeDir1_FerriChiusura.Items.Add(Simplicity.Properties.Resources.ColumnRebarChiusura_Type1);

            cmbTypeDir1_FerriChiusura.SelectedIndex = 0;

            cmbTypeDir2_FerriChiusura.Items.Add(Simplicity.Properties.Resources.ColumnRebarChiusura_Type1);

            cmbTypeDir2_FerriChiusura.SelectedIndex = 0;

            this.cmb_BarType1_FerriChiusura.Items.Clear();
            this.cmb_BarType2_FerriChiusura.Items.Clear();

            // The closing bar combos also hold RebarBarType objects so that their Name can be
            // written into the grid.
            foreach (RebarBarType item in FRM_AddColumnRebars.lstBarTypes)
                this.cmb_BarType1_FerriChiusura.Items.Add(item);

            foreach (RebarBarType item in FRM_AddColumnRebars.lstBarTypes)
                this.cmb_BarType2_FerriChiusura.Items.Add(item);

            this.cmb_BarType1_FerriChiusura.SelectedIndex = 0;
            this.cmb_BarType2_FerriChiusura.SelectedIndex = 0;

            this.cmb_BarType1_FerriChiusura.DisplayMember = "Name";
            this.cmb_BarType2_FerriChiusura.DisplayMember = "Name";
            // Staffe

            txt_L1_ST.Text = Math.Round(UnitUtils.Convert(100, UnitTypeId.Centimeters, lenghtFormatOption), 3).ToString();
            txt_L2_ST.Text = txt_L1_ST.Text;

            lbl_L1_Staffe.Text = "L1  (" + Cs_Costanti.UnitTypeIdAbbreviation[lenghtFormatOption.GetHashCode()] + ")";
            lbl_L2_Staffe.Text = "L2  (" + Cs_Costanti.UnitTypeIdAbbreviation[lenghtFormatOption.GetHashCode()] + ")";

            // Stirrup spacings default to 15 cm and 20 cm, converted to the display unit;
            // preset1_Staffe converts them back to feet.
            txt_Spacing_ST.Text = Math.Round(UnitUtils.Convert(15, UnitTypeId.Centimeters, lenghtFormatOption), 3).ToString();
            txt_Spacing2_ST.Text = Math.Round(UnitUtils.Convert(20, UnitTypeId.Centimeters, lenghtFormatOption), 3).ToString();

            // Single stirrup shape image; GOpreset builds stirrup rows only while this index stays
            // 0.
            cmbType_ST.Items.Add(Simplicity.Properties.Resources.ColumnRebarStaffe_Type1);
            cmbType_ST.SelectedIndex = 0;

            this.cmb_BarType_ST.Items.Clear();

            foreach (RebarBarType item in FRM_AddColumnRebars.lstBarTypes)
                this.cmb_BarType_ST.Items.Add(item);

            // Stirrup bar type selection also feeds the cover offsets set in GOpreset from
            // BarDiameter.
            this.cmb_BarType_ST.SelectedIndex = 0;

            this.cmb_BarType_ST.DisplayMember = "Name";

            // Button captions from the resource manager replace the designer's placeholder texts.
            btmFinish.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_BackToBlackBoard", Cs_PannelloSimplicity.cI);
            btm_OK.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_BackToRevit", Cs_PannelloSimplicity.cI);

            // CheckBox
            this.ckNone1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_None", Cs_PannelloSimplicity.cI);
            // Every "none" check box shares the one localized caption read for ckNone1.
            this.ckNone2.Text = this.ckNone1.Text;
            this.ckNone1_FC.Text = this.ckNone1.Text;
            this.ckNone1_FL.Text = this.ckNone1.Text;
            this.ckNone2_FC.Text = this.ckNone1.Text;
            this.ckNone2_FL.Text = this.ckNone1.Text;
            this.ckNoneST.Text = this.ckNone1.Text;

            // GroupBox
            this.groupBox1.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir1", Cs_PannelloSimplicity.cI);

            this.groupBox2.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Dir2", Cs_PannelloSimplicity.cI);

            this.groupBox3.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_Staffe", Cs_PannelloSimplicity.cI);

            // Labels

            this.lblferrichiusura.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_FerriChiusura", Cs_PannelloSimplicity.cI);
            this.lblferrichiusura2.Text = this.lblferrichiusura.Text;

            this.lblFerrilong.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_FerriLong", Cs_PannelloSimplicity.cI);
            this.lblFerrilong2.Text = this.lblFerrilong.Text;

            this.lblRiprese.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_Riprese", Cs_PannelloSimplicity.cI);
            this.lblRiprese2.Text = this.lblRiprese.Text;

            this.ckSameOf.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_SameOfDir1", Cs_PannelloSimplicity.cI);


            // ----------------------------------------------------------------

            string filePresetDir = CS_FileUtility.GetPresetDirectory();

            // Directory.GetFiles searches only the top level of the preset directory, not
            // subfolders.
            string[] dirs = Directory.GetFiles(filePresetDir, "*.clm");
            // Keeping full paths in a list parallel to the combo lets GOpresetUtente open the file
            // without rebuilding its path.
            this.listtFileFnd = dirs.ToList();

            foreach (var item in this.listtFileFnd)
                this.cmbTemplate.Items.Add(Path.GetFileName(item));

            // With no .clm files, the combo keeps SelectedIndex -1, and GOpresetUtente then fails
            // on the list index and returns false.
            if (this.cmbTemplate.Items.Count > 0)
                this.cmbTemplate.SelectedIndex = 0;
        }

        /// <summary>
        /// btm_OK has DialogResult.OK set in the designer, so the dialog closes after the click
        /// unless the result is reset; setting it to None on failure keeps the form open for
        /// correction.
        /// </summary>
        private void btm_OK_Click(object sender, EventArgs e)
        {
            if (!Go())
            {
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Reads a disabled box as 0 without parsing; otherwise it parses with int.Parse, so
        /// decimal text such as "1.5" fails. On failure it warns, focuses the box and returns false
        /// with val 0.
        /// </summary>
        private bool checkValues(System.Windows.Forms.TextBox txt, out double val)
        {
            try
            {
                val = txt.Enabled ? int.Parse(txt.Text) : 0;
            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));

                txt.Focus();

                val = 0;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Imports the template chosen in cmbTemplate into the parent form; any exception,
        /// including a missing selection or one thrown by import, is caught and reported only as
        /// false, with no message shown.
        /// </summary>
        private bool GOpresetUtente()
        {
            try
            {
                int a = cmbTemplate.SelectedIndex;
                // SelectedIndex -1 (no template listed) makes this indexer throw, which lands in
                // the catch below.
                string f = listtFileFnd[a];
                // File.Open with FileMode.Open requires the file to still exist; if it was deleted
                // after the constructor listed it, this throws and the method returns false.
                Stream stream = File.Open(f, FileMode.Open);
                if (stream != null)
                {
                    frmRebar.import(stream);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// ckTemplate decides the path: unchecked builds rows from the form fields, checked imports
        /// the selected file. Both return false to keep the dialog open.
        /// </summary>
        private bool Go()
        {
            if (!ckTemplate.Checked)
                return GOpreset();
            return GOpresetUtente();
        }

        /// <summary>
        /// Parses every input first and then builds grid rows. A parse failure shows a warning,
        /// focuses the offending box and returns false before any grid or static offset is changed.
        /// Disabled boxes count as 0 without being parsed.
        /// </summary>
        private bool GOpreset()
        {
            int n1;

            double L1_1;

            double L2_1;

            double L1_2;

            double L2_2;

            int n1_Ferri_Long;

            double L1_1_Ferri_Long;


            double L1_2_Ferri_Long;

            int n1_Ferri_Chiusura;

            double L1_1_Ferri_Chiusura;


            double L1_2_Ferri_Chiusura;

            double L_SP_Staffe;


            double L_SP2_Staffe;

            double L1_Staffe;


            double L2_Staffe;

            ForgeTypeId lenghtFormatOption = FRM_AddColumnRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();

            try
            {
                // Counts use int.Parse and lengths use double.Parse, both culture sensitive; the
                // constructor writes defaults with the same culture, so they parse back unchanged.
                n1 = this.txtNumber1.Enabled ? int.Parse(this.txtNumber1.Text) : 0;
            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txtNumber1.Focus();
                return false;
            }

            try
            {
                L1_1 = this.txt_L1_1.Enabled ? double.Parse(this.txt_L1_1.Text) : 0;
            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_L1_1.Focus();
                return false;
            }

            try
            {
                L2_1 = this.txt_L2_1.Enabled ? double.Parse(this.txt_L2_1.Text) : 0;

            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_L2_1.Focus();
                return false;
            }

            // --------------------------------
            // Longitudinali
            // --------------------------------

            try
            {
                // Direction 1 longitudinal inputs are parsed here, still before any grid is
                // touched.
                n1_Ferri_Long = this.txtNumber1_FerriLong.Enabled ? int.Parse(this.txtNumber1_FerriLong.Text) : 0;

            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txtNumber1_FerriLong.Focus();
                return false;
            }

            try
            {
                L1_1_Ferri_Long = this.txt_L1_1_FerriLong.Enabled ? double.Parse(this.txt_L1_1_FerriLong.Text) : 0;

            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_L1_1_FerriLong.Focus();
                return false;
            }

            // ----------------------


            // --------------------------------
            // Chiusura
            // --------------------------------

            try
            {
                // Direction 1 closing bar inputs come next in the same parse-then-build sequence.
                n1_Ferri_Chiusura = this.txtNumber1_FerriChiusura.Enabled ? int.Parse(this.txtNumber1_FerriChiusura.Text) : 0;
            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txtNumber1_FerriChiusura.Focus();
                return false;
            }

            try
            {
                L1_1_Ferri_Chiusura = this.txt_L1_1_FerriChiusura.Enabled ? double.Parse(this.txt_L1_1_FerriChiusura.Text) : 0;

            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_L1_1_FerriChiusura.Focus();
                return false;
            }


            // ------------------------
            // Staffe
            // ------------------------



            try
            {
                // The two stirrup spacings and two lengths are read in display units and converted
                // to feet inside preset1_Staffe.
                L_SP_Staffe = this.txt_Spacing_ST.Enabled ? double.Parse(this.txt_Spacing_ST.Text) : 0;

            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_Spacing_ST.Focus();
                return false;
            }

            try
            {
                L_SP2_Staffe = this.txt_Spacing2_ST.Enabled ? double.Parse(this.txt_Spacing2_ST.Text) : 0;
            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_Spacing2_ST.Focus();
                return false;
            }


            try
            {
                L1_Staffe = this.txt_L1_ST.Enabled ? double.Parse(this.txt_L1_ST.Text) : 0;

            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_L1_ST.Focus();
                return false;
            }

            try
            {
                L2_Staffe = this.txt_L2_ST.Enabled ? double.Parse(this.txt_L2_ST.Text) : 0;

            }
            catch (Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                this.txt_L2_ST.Focus();
                return false;
            }
            // The selected objects are cast back to RebarBarType; only their Name reaches the grid
            // rows, while the stirrup type also supplies BarDiameter below.
            RebarBarType barType_ST = cmb_BarType_ST.SelectedItem as RebarBarType;

            RebarBarType barType = cmb_BarType1.SelectedItem as RebarBarType;

            RebarBarType barType_1_FerriLong = cmb_BarType1_FerriLong.SelectedItem as RebarBarType;

            RebarBarType barType_1_Ferri_Chiusura = cmb_BarType1_FerriChiusura.SelectedItem as RebarBarType;

            // Direction 2 counts start at 0 so that they have a value on both branches of the
            // ckSameOf test.
            int n2 = 0;

            int n2_Ferri_Long = 0;

            int n2_Ferri_Chiusura = 0;

            RebarBarType barType2;
            RebarBarType barType2_Ferri_Long;
            RebarBarType barType2_Ferri_Chiusura;

            // The stirrup diameter is passed to both cover offset setters before any builder runs,
            // so the builders see the offsets for this stirrup size.
            if (barType_ST != null)
            {
                FRM_AddColumnRebars.setOffsetCopriferro1(barType_ST.BarDiameter);
                FRM_AddColumnRebars.setOffsetCopriferro2(barType_ST.BarDiameter);
            }


            // In this branch the direction 2 boxes, which checkBox5_CheckedChanged disabled, are
            // never read; the ckNone2* and cmbTypeDir2* checks below still apply separately to
            // direction 2.
            if (this.ckSameOf.Checked)
            {
                L1_2 = L1_1;
                L2_2 = L2_1;
                n2 = n1;
                n2_Ferri_Long = n1_Ferri_Long;
                n2_Ferri_Chiusura = n1_Ferri_Chiusura;
                L1_2_Ferri_Long = L1_1_Ferri_Long;
                barType2 = barType;
                barType2_Ferri_Chiusura = barType_1_Ferri_Chiusura;
                barType2_Ferri_Long = barType_1_FerriLong;
                L1_2_Ferri_Chiusura = L1_1_Ferri_Chiusura;
            }
            else
            {

                // Without ckSameOf, direction 2 has its own bar types and parsed values, with the
                // same warn, focus and return false rule on bad text.
                barType2 = cmb_BarType2.SelectedItem as RebarBarType;

                barType2_Ferri_Long = cmb_BarType2_FerriLong.SelectedItem as RebarBarType;

                barType2_Ferri_Chiusura = cmb_BarType2_FerriChiusura.SelectedItem as RebarBarType;

                try
                {
                    n2 = this.txtNumber2.Enabled ? int.Parse(this.txtNumber2.Text) : 0;
                }
                catch (Exception)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                    this.txtNumber2.Focus();
                    return false;
                }

                try
                {
                    L1_2 = this.txt_L1_2.Enabled ? double.Parse(this.txt_L1_2.Text) : 0;
                }
                catch (Exception)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                    this.txt_L1_2.Focus();
                    return false;
                }

                try
                {
                    L2_2 = this.txt_L2_2.Enabled ? double.Parse(this.txt_L2_2.Text) : 0;
                }
                catch (Exception)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                    this.txt_L2_2.Focus();
                    return false;
                }

                // -----------------------
                // Longitudinali
                // -----------------------

                try
                {
                    n2_Ferri_Long = this.txtNumber2_FerriLong.Enabled ? int.Parse(this.txtNumber2_FerriLong.Text) : 0;
                }
                catch (Exception)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                    this.txtNumber2_FerriLong.Focus();
                    return false;
                }

                try
                {
                    L1_2_Ferri_Long = this.txt_L1_2_FerriLong.Enabled ? double.Parse(this.txt_L1_2_FerriLong.Text) : 0;
                }
                catch (Exception)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                    this.txt_L1_2_FerriLong.Focus();
                    return false;
                }

                // -----------------------
                // Chiusura
                // -----------------------

                try
                {
                    n2_Ferri_Chiusura = this.txtNumber2_FerriChiusura.Enabled ? int.Parse(this.txtNumber2_FerriChiusura.Text) : 0;
                }
                catch (Exception)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                    this.txtNumber2_FerriChiusura.Focus();
                    return false;
                }

                try
                {
                    L1_2_Ferri_Chiusura = this.txt_L1_2_FerriChiusura.Enabled ? double.Parse(this.txt_L1_2_FerriChiusura.Text) : 0;
                }
                catch (Exception)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_CheckNumericValue", Cs_PannelloSimplicity.cI));
                    this.txt_L1_2_FerriChiusura.Focus();
                    return false;
                }
            }

            // Starter rows come first because preset1_Fonda clears the grid. If ckNone1 is checked
            // the grid is left as it was, and the later builders append to its existing rows.
            if (!this.ckNone1.Checked)
            {
                if (this.cmbTypeDir1.SelectedIndex == 0)
                {
                    this.preset1_Fonda(this.datagrid1, barType.Name, n1, L1_1, L2_1);
                }
            }

            // Direction 2 starter rows use the direction 2 values, which are the copied direction
            // 1 values when ckSameOf is checked.
            if (!this.ckNone2.Checked)
            {
                if (this.cmbTypeDir2.SelectedIndex == 0)
                {
                    this.preset1_Fonda(this.datagrid2, barType2.Name, n2, L1_2, L2_2);
                }
            }


            if (!this.ckNone1_FL.Checked)
            {
                if (this.cmbTypeDir1_FerriLong.SelectedIndex == 0)
                {
                    // The last argument is hideFirstLast: false for direction 1 and true for
                    // direction 2, here and for the closing bars.
                    this.preset1_FerriLong(this.datagrid1, barType_1_FerriLong.Name, n1_Ferri_Long, L1_1_Ferri_Long, false);
                }
            }

            if (!this.ckNone2_FL.Checked)
            {
                if (this.cmbTypeDir2_FerriLong.SelectedIndex == 0)
                {
                    // Appends the direction 2 longitudinal pair after the starter rows already
                    // placed in datagrid2.
                    this.preset1_FerriLong(this.datagrid2, barType2_Ferri_Long.Name, n2_Ferri_Long, L1_2_Ferri_Long, true);
                }
            }

            // ----

            if (!this.ckNone1_FC.Checked)
            {
                if (this.cmbTypeDir1_FerriChiusura.SelectedIndex == 0)
                {
                    // Closing bars append four rows (two L bars and two straight bars) after the
                    // longitudinal pair.
                    this.preset1_FerriChiusura(this.datagrid1, barType_1_Ferri_Chiusura.Name, n1_Ferri_Chiusura, L1_1_Ferri_Chiusura, false);
                }
            }

            if (!this.ckNone2_FC.Checked)
            {
                if (this.cmbTypeDir2_FerriChiusura.SelectedIndex == 0)
                {
                    this.preset1_FerriChiusura(this.datagrid2, barType2_Ferri_Chiusura.Name, n2_Ferri_Chiusura, L1_2_Ferri_Chiusura, true);
                }
            }

            // Stirrup rows go to their own grid; preset1_Staffe clears it, so earlier stirrup rows
            // are replaced.
            if (!this.ckNoneST.Checked)
            {
                if (this.cmbType_ST.SelectedIndex == 0)
                {
                    this.preset1_Staffe(
                        this.datagridStaffe,
                        barType_ST.Name,
                        L_SP_Staffe,
                        L_SP2_Staffe,
                        L1_Staffe,
                        L2_Staffe);
                }
            }

            // True signals the caller to let the dialog close or to hide it before reopening the
            // parent.
            return true;
        }

        /// <summary>
        /// Replaces the stirrup grid with a single row: a rectangular closed loop sized to the
        /// dummy column minus twice the stirrup cover, oriented to match the winding of the
        /// document's stirrup shape. It then registers the stirrup level set in feet.
        /// </summary>
        private void preset1_Staffe(DataGridView datagrid, string barType, double spacing1, double spacing2, double lenght1, double lenght2)
        {
            datagrid.Rows.Clear();

            // One default row is added after clearing, so the last row is row 0; if no stirrup
            // shape is found, that default row stays in the grid as is.
            FRM_AddColumnRebars.addDefaultRow(datagrid);

            int lastRowIndex = datagrid.RowCount;

            DataGridViewRow row1 = datagrid.Rows[lastRowIndex - 1];

            RebarShape item1 = Cs_Filtri.getStirrupShape(doc);

            if (item1 == null)
                return;

            // The shape's browser curves must include at least four segments, since indices 0 to 3
            // are read as lines.
            IList<Curve> curves = item1.GetCurvesForBrowser();

            Line line_Stirrup = curves[0] as Line;

            Line line2_Stirrup = curves[1] as Line;

            Line line3_Stirrup = curves[2] as Line;

            Line line4_Stirrup = curves[3] as Line;

            // Verifico che la cL sia a sinistra o a destra?

            double angleStirrup = line_Stirrup.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

            // The cross product of the first segment with -Z gives the in-plane side vector. For
            // example, a first segment along +X gives X × (-Z) = +Y, so a second segment heading
            // -Y gives a negative dot product and rtTopBottom is true.
            XYZ crossProd = line_Stirrup.Direction.CrossProduct(-XYZ.BasisZ);

            double dotProd = line2_Stirrup.Direction.DotProduct(crossProd);
            bool rtTopBottom = dotProd < 0;
            row1.Cells["mirror"].Value = false;
            // The radian angle is negated and converted to degrees; for example, an angle of π/2
            // stores a rotation of -90.
            row1.Cells["rotation"].Value = -angleStirrup / Math.PI * 180;
            row1.Cells["shape"].Value = item1.Name;
            row1.Cells["barType"].Value = barType;

            double height = FRM_AddColumnRebars.HpilastroFittizio - FRM_AddColumnRebars.coprif1;
            // Width and length are the dummy column plan sizes less cover on both sides; for
            // example, a width of 1.0 with a cover of 0.1 leaves 0.8.
            double width = FRM_AddColumnRebars.WpilastroFittizio - 2 * FRM_AddColumnRebars.copriferroStaffe;

            double length = FRM_AddColumnRebars.LpilastroFittizio - 2 * FRM_AddColumnRebars.copriferroStaffe;

            double level = FRM_AddColumnRebars.HlevelMin;

            Line topFace;
            Line bottomFace;
            Line leftFace;
            Line rightFace;

            // For rtTopBottom the loop runs from (-w/2, l/2) to (w/2, l/2), then down to (w/2,
            // -l/2), then left and back up: clockwise seen from +Z. The else branch starts at
            // (-w/2, -l/2) and runs counterclockwise, matching the shape's other winding.
            if (rtTopBottom)
            {
                topFace = Line.CreateBound(new XYZ(-width / 2, length / 2, 0), new XYZ(width / 2, length / 2, 0));

                bottomFace = Line.CreateBound(topFace.GetEndPoint(1), new XYZ(width / 2, -length / 2, 0));

                rightFace = Line.CreateBound(bottomFace.GetEndPoint(1), new XYZ(-width / 2, -length / 2, 0));

                leftFace = Line.CreateBound(rightFace.GetEndPoint(1), topFace.GetEndPoint(0));
            }
            else
            {

                topFace = Line.CreateBound(new XYZ(-width / 2, -length / 2, 0), new XYZ(width / 2, -length / 2, 0));

                bottomFace = Line.CreateBound(topFace.GetEndPoint(1), new XYZ(width / 2, length / 2, 0));

                rightFace = Line.CreateBound(bottomFace.GetEndPoint(1), new XYZ(-width / 2, length / 2, 0));

                leftFace = Line.CreateBound(rightFace.GetEndPoint(1), topFace.GetEndPoint(0));

            }

            // The four lines form a closed loop in sequence, each starting at the previous one's
            // end point, which the rectangle construction above guarantees.
            IList<Curve> newCurves = new List<Curve> { topFace, bottomFace, rightFace, leftFace };

            row1.Cells["curves"].Value = newCurves;
            row1.Cells["linkPoint"].Value = new int[] { 0, 0 };

            ForgeTypeId lenghtFormatOption = FRM_AddColumnRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();

            // The dialog values are in the display unit, but Revit geometry and the level helpers
            // work in feet, Revit's internal length unit.
            double lenghtValue = UnitUtils.Convert(lenght1, lenghtFormatOption, UnitTypeId.Feet);
            double lenghtValue2 = UnitUtils.Convert(lenght2, lenghtFormatOption, UnitTypeId.Feet);

            double spacingValue = UnitUtils.Convert(spacing1, lenghtFormatOption, UnitTypeId.Feet);

            double spacingValue2 = UnitUtils.Convert(spacing2, lenghtFormatOption, UnitTypeId.Feet);

            // L2 is passed negated, while L1 and both spacings are passed as given, all in feet.
            FRM_AddColumnRebars.addLevelStaffeSet1(lenghtValue, -lenghtValue2, spacingValue, spacingValue2);

        }

        /// <summary>
        /// Appends four rows without clearing: two mirrored L bars across the top of the dummy
        /// column, with their legs turned down by L1, and two straight bars along both sides. Each
        /// row carries the "Chiusura" position, the given count and hideFirstLast.
        /// </summary>
        private void preset1_FerriChiusura(DataGridView datagrid, string barType, int number, double lenght1, bool hideLastFirst)
        {
            FRM_AddColumnRebars.addDefaultRow(datagrid);

            FRM_AddColumnRebars.addDefaultRow(datagrid);

            int lastRowIndex = datagrid.RowCount;

            // The two new rows are the last two in the grid, which is why both rows are added
            // before the indices are read.
            DataGridViewRow row1 = datagrid.Rows[lastRowIndex - 2];
            DataGridViewRow row2 = datagrid.Rows[lastRowIndex - 1];

            RebarShape item1 = Cs_Filtri.getLShape(doc);

            if (item1 == null)
                return;

            IList<Curve> curves = item1.GetCurvesForBrowser();

            Line line0 = curves[0] as Line;

            Line line1 = curves[1] as Line;

            // Both segment angles are measured on the plane with normal -Z; the sign of their
            // folded difference says which way the L shape turns.
            double r1 = line0.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

            double r2 = line1.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

            double result = r2 - r1;

            if (result > Math.PI) result = Math.PI - result;
            if (result < -Math.PI) result = -Math.PI - result;

            bool rtTopBottom = result > 0;

            // The two rows get opposite mirror flags, so the pair forms left and right versions of
            // the same L shape.
            row1.Cells["mirror"].Value = !rtTopBottom;
            row2.Cells["mirror"].Value = rtTopBottom;

            // AngleTo returns between 0 and π, so rt lies between 180 and 360 degrees; for
            // example, a first segment along +X gives 180 and one along -X gives 360.
            double rt = line0.Direction.AngleTo(XYZ.BasisX) * 180 / Math.PI + 180;
            if (rt < 0) { rt = 360 + rt; }
            if (rt > 360) { rt = 360 - rt; }

            row1.Cells["rotation"].Value = (double)(rt);
            row2.Cells["rotation"].Value = (double)(rt);

            row1.Cells["rotation"].Value = (double)(rt);
            row2.Cells["rotation"].Value = (double)(rt);
            row1.Cells["shape"].Value = item1.Name;
            row1.Cells["barType"].Value = barType;
            row1.Cells["number"].Value = number;
            row1.Cells["barPosition"].Value = "Chiusura";
            row1.Cells["hideFirstLast"].Value = hideLastFirst;

            row2.Cells["shape"].Value = item1.Name;
            row2.Cells["barType"].Value = barType;
            row2.Cells["number"].Value = number;
            row2.Cells["barPosition"].Value = "Chiusura";
            row2.Cells["hideFirstLast"].Value = hideLastFirst;


            // Height excludes the top and bottom cover, and width excludes coprif1 on both sides.
            double height = FRM_AddColumnRebars.HpilastroFittizio - FRM_AddColumnRebars.coprifTopBottom;

            double width = FRM_AddColumnRebars.WpilastroFittizio - 2 * FRM_AddColumnRebars.coprif1;

            double level = FRM_AddColumnRebars.HlevelMin;

            ForgeTypeId lenghtFormatOption = FRM_AddColumnRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();

            double lenghtValue = UnitUtils.Convert(lenght1, lenghtFormatOption, UnitTypeId.Feet);

            // Registers a top offset level from L1 in feet with the parent form; the returned
            // object is not used here.
            CS_UtilityLevel topFondationOffset = FRM_AddColumnRebars.createUtilityLevel_TopFondationOffset(lenghtValue);

            // With width 1, level 0, height 10 and L1 2, row 1 runs (0.5, 10) to (-0.5, 10) and
            // then down to (-0.5, 8); row 2 mirrors it on the right. The second coordinate is the
            // vertical axis of the sketch.
            Line topFace = Line.CreateBound(new XYZ(width / 2, level + height, 0),
                new XYZ(-width / 2, level + height, 0));

            Line leftFace = Line.CreateBound(topFace.GetEndPoint(1),
                new XYZ(-width / 2, level + height - lenghtValue, 0));

            IList<Curve> curves1 = new List<Curve> { topFace, leftFace };

            row1.Cells["curves"].Value = curves1;
            row1.Cells["linkPoint"].Value = new int[] { 0, 0 };
            row1.Cells["sameOf"].Value = true;

            Line topFace_2 = Line.CreateBound(new XYZ(-width / 2, level + height, 0),
                new XYZ(width / 2, level + height, 0));

            Line rightFace = Line.CreateBound(topFace_2.GetEndPoint(1),
                new XYZ(width / 2, level + height - lenghtValue, 0));

            IList<Curve> curves2 = new List<Curve> { topFace_2, rightFace };

            row2.Cells["curves"].Value = curves2;
            row2.Cells["linkPoint"].Value = new int[] { 0, 0 };
            row2.Cells["sameOf"].Value = true;

            // riprese
            row1.Cells["arrayLength"].Value = 1;
            row2.Cells["arrayLength"].Value = 1;

            // If the L shape is defined by exactly two segments, the length parameter constraining
            // the second segment is found and lenght1 is written in display units into the grid
            // column named after that parameter. The grid must have such a column.
            RebarShapeDefinitionBySegments definition = item1.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;

            if ((definition != null) && definition.NumberOfSegments == 2)
            {
                RebarShapeSegment segment2 = definition.GetSegment(1);

                var constraints = segment2.GetConstraints();

                foreach (var item in constraints)
                {
                    if (item.GetType() == typeof(RebarShapeConstraintSegmentLength))
                    {

                        ElementId paramId = item.GetParamId();

                        foreach (Parameter parameter in item1.Parameters)

                            if (parameter.Id == paramId)
                            {
                                row1.Cells[parameter.Definition.Name].Value = lenght1;

                                row2.Cells[parameter.Definition.Name].Value = lenght1;
                            }

                    }
                }
            }

            // Two more rows are added for the straight side bars; their indices are read again
            // from the new row count.
            FRM_AddColumnRebars.addDefaultRow(datagrid);

            FRM_AddColumnRebars.addDefaultRow(datagrid);

            //Lato lungo

            lastRowIndex = datagrid.RowCount;

            DataGridViewRow row3 = datagrid.Rows[lastRowIndex - 2];
            DataGridViewRow row4 = datagrid.Rows[lastRowIndex - 1];

            item1 = Cs_Filtri.getIShape(doc);

            if (item1 == null)
                return;

            IList<Curve> curves3 = item1.GetCurvesForBrowser();

            Line line1_3 = curves3[0] as Line;

            // The rotation is the angle from +Y in degrees, plus 180 when the segment points
            // toward -X; for example, a segment along +X gives 90 and one along -X gives 270.
            double rt1 = line1_3.Direction.AngleTo(XYZ.BasisY) * 180 / Math.PI;

            if (rt1 < 0) rt1 = Math.PI * 2 + rt1;

            if (line1_3.Direction.DotProduct(XYZ.BasisX) < 0)
                rt1 = rt1 + 180;

            row3.Cells["rotation"].Value = (double)(rt1);
            row4.Cells["rotation"].Value = (double)(rt1);
            row3.Cells["shape"].Value = item1.Name;
            row3.Cells["barType"].Value = barType;
            row3.Cells["number"].Value = number;
            row3.Cells["barPosition"].Value = "Chiusura";
            row3.Cells["hideFirstLast"].Value = hideLastFirst;

            row4.Cells["shape"].Value = item1.Name;
            row4.Cells["barType"].Value = barType;
            row4.Cells["number"].Value = number;
            row4.Cells["barPosition"].Value = "Chiusura";
            row4.Cells["hideFirstLast"].Value = hideLastFirst;

            // Straight bars run vertically at x = ±w/2 from the level up to the reduced height,
            // for example from 0 to 10 with the values above.
            Line newLine_H = Line.CreateBound(new XYZ(width / 2, level, 0),
                new XYZ(width / 2, level + height, 0));

            IList<Curve> curves3_H = new List<Curve> { newLine_H };

            row3.Cells["curves"].Value = curves3_H;
            row3.Cells["linkPoint"].Value = new int[] { 0, 0 };
            row3.Cells["sameOf"].Value = true;

            Line newLine_H2 = Line.CreateBound(new XYZ(-width / 2, level, 0),
                new XYZ(-width / 2, level + height, 0));

            IList<Curve> curves4_H = new List<Curve> { newLine_H2 };

            row4.Cells["curves"].Value = curves4_H;
            row4.Cells["linkPoint"].Value = new int[] { 0, 0 };
            row4.Cells["sameOf"].Value = true;

            //Riprese
            row3.Cells["arrayLength"].Value = 1;
            row4.Cells["arrayLength"].Value = 1;

        }

        /// <summary>
        /// Builds a single stirrup row for a foundation grid, using the FRM_AddFoundationRebars
        /// dummy sizes: a rectangle of width wf (width minus twice the start cover) and height hf,
        /// centred at the origin, with the given spacing and count.
        /// </summary>
        private void preset2(DataGridView datagrid, double spacing, string barType, int number)
        {
            datagrid.Rows.Clear();

            FRM_AddFoundationRebars.addDefaultRow(datagrid);


            DataGridViewRow row1 = datagrid.Rows[0];

            RebarShape item1 = Cs_Filtri.getStirrupShape(doc);

            if (item1 == null)
                return;

            IList<Curve> curves = item1.GetCurvesForBrowser();

            Line line_Stirrup = curves[0] as Line;

            Line line2_Stirrup = curves[1] as Line;

            // As in the other builders, the folded difference of the first two segment angles sets
            // the mirror flag.
            double r1 = line_Stirrup.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

            double r2 = line2_Stirrup.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

            double result = r2 - r1;

            if (result > Math.PI) result = Math.PI - result;
            if (result < -Math.PI) result = -Math.PI - result;

            bool rtTopBottom = result > 0;

            row1.Cells["mirror"].Value = !rtTopBottom;

            // The rotation is the negated angle, in degrees, between the first segment and -X.
            double rt = -line_Stirrup.Direction.AngleTo(XYZ.BasisX * -1) * 180 / Math.PI;

            if (rt < 0) { rt = Math.PI * 2 + rt; }

            row1.Cells["rotation"].Value = (double)(rt);

            row1.Cells["shape"].Value = item1.Name;
            row1.Cells["barType"].Value = barType;
            row1.Cells["number"].Value = number;

            row1.Cells["spacing"].Value = spacing;

            double wf = FRM_AddFoundationRebars.WfondaFittizia - 2 * FRM_AddFoundationRebars.coprifStart;

            double hf = FRM_AddFoundationRebars.HfondaFittizia;

            // Loop order: right to left along y = hf/2, down the left side, right along y = -hf/2,
            // and back up to the start, so it closes on itself.
            Line line_0_B = Line.CreateBound(new XYZ(wf / 2, hf / 2, 0),
                new XYZ(-wf / 2, hf / 2, 0));

            Line line_0_R = Line.CreateBound(line_0_B.GetEndPoint(1),
                new XYZ(-wf / 2, -hf / 2, 0));

            Line line_0_T = Line.CreateBound(line_0_R.GetEndPoint(1),
                new XYZ(wf / 2, -hf / 2, 0));

            Line line_0_L = Line.CreateBound(line_0_T.GetEndPoint(1),
                line_0_B.GetEndPoint(0));

            IList<Curve> newCurves = new List<Curve>()
                        { line_0_B, line_0_R, line_0_T, line_0_L };

            row1.Cells["curves"].Value = (object)newCurves;
            row1.Cells["linkPoint"].Value = new int[] { 0, 0 };

            row1.Cells["sameOf"].Value = true;
            // riprese
            row1.Cells["arrayLength"].Value = 1;
        }

        /// <summary>
        /// Replaces the grid with two mirrored L starter bars ("Richiami"): each has a horizontal
        /// foot of length L1 at the foundation bottom and a vertical leg rising L2 above the column
        /// base level.
        /// </summary>
        private void preset1_Fonda(DataGridView datagrid, string barType, int number, double lenght1, double lenght2)
        {
            datagrid.Rows.Clear();

            FRM_AddColumnRebars.addDefaultRow(datagrid);

            FRM_AddColumnRebars.addDefaultRow(datagrid);


            // After clearing and adding two rows, the rows are at fixed indices 0 and 1; with no L
            // shape found, both stay as default rows.
            DataGridViewRow row1 = datagrid.Rows[0];

            DataGridViewRow row2 = datagrid.Rows[1];

            RebarShape item1 = Cs_Filtri.getLShape(doc);

            if (item1 == null)
                return;

            IList<Curve> curves = item1.GetCurvesForBrowser();

            Line line_HookArm1 = curves[0] as Line;

            Line line_HookArm2 = curves[1] as Line;

            double r1 = line_HookArm1.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

            double r2 = line_HookArm2.Direction.AngleOnPlaneTo(XYZ.BasisX, -XYZ.BasisZ);

            double result = r2 - r1;

            if (result > Math.PI) result = Math.PI - result;
            if (result < -Math.PI) result = -Math.PI - result;

            bool rtTopBottom = result > 0;

            row1.Cells["mirror"].Value = !rtTopBottom;
            row2.Cells["mirror"].Value = rtTopBottom;

            // AngleTo gives 0 to π, so r is 0 to 180 degrees; for example, a first segment along
            // +Y stores 90.
            double r = line_HookArm1.Direction.AngleTo(XYZ.BasisX) * 180 / Math.PI;

            if (r < 0) { r = Math.PI * 2 + r; }

            row1.Cells["rotation"].Value = (double)(r);
            row2.Cells["rotation"].Value = (double)(r);

            row1.Cells["shape"].Value = item1.Name;
            row1.Cells["barType"].Value = barType;
            row1.Cells["number"].Value = number;
            row1.Cells["barPosition"].Value = "Richiami";

            row2.Cells["shape"].Value = item1.Name;
            row2.Cells["barType"].Value = barType;
            row2.Cells["number"].Value = number;
            row2.Cells["barPosition"].Value = "Richiami";

            // Height is the dummy foundation depth, so the foot sits that far below HlevelMin.
            double height = FRM_AddColumnRebars.HFondaFittizia;

            double width = FRM_AddColumnRebars.WpilastroFittizio - 2 * FRM_AddColumnRebars.coprif1;

            double level = FRM_AddColumnRebars.HlevelMin;

            ForgeTypeId lenghtFormatOption = FRM_AddColumnRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();

            // lenghtValue is L2 (vertical leg) and lenghtValue2 is L1 (foot), both in feet; the
            // names are crossed relative to the parameters.
            double lenghtValue = UnitUtils.Convert(lenght2, lenghtFormatOption, UnitTypeId.Feet);

            double lenghtValue2 = UnitUtils.Convert(lenght1, lenghtFormatOption, UnitTypeId.Feet);

            // Registers a bottom foundation offset level from the L2 leg length in feet; the
            // returned object is not used here.
            CS_UtilityLevel bottomFondationOffset = FRM_AddColumnRebars.createUtilityLevel_BottomFondationOffset(lenghtValue);

            // With width 1, level 0, depth 3, L1 2 and L2 4, row 1 runs (-1.5, -3) to (0.5, -3)
            // and then up to (0.5, 4); row 2 mirrors it as (1.5, -3) to (-0.5, -3) to (-0.5, 4).
            Line bottomFace = Line.CreateBound(new XYZ(width / 2 - lenghtValue2, level - height, 0),
                new XYZ(width / 2, level - height, 0));

            Line leftFace = Line.CreateBound(bottomFace.GetEndPoint(1),
                new XYZ(width / 2, level + lenghtValue, 0));

            IList<Curve> curves1 = new List<Curve> { bottomFace, leftFace };

            row1.Cells["curves"].Value = curves1;
            // These rows use link point {1, 0}, whereas the other builders write {0, 0}.
            row1.Cells["linkPoint"].Value = new int[] { 1, 0 };
            row1.Cells["sameOf"].Value = true;

            Line bottomFace_2 = Line.CreateBound(new XYZ(-width / 2 + lenghtValue2, level - height, 0),
                new XYZ(-width / 2, level - height, 0));

            Line rightFace = Line.CreateBound(bottomFace_2.GetEndPoint(1),
                new XYZ(-width / 2, level + lenghtValue, 0));

            IList<Curve> curves2 = new List<Curve> { bottomFace_2, rightFace };

            row2.Cells["curves"].Value = curves2;
            row2.Cells["linkPoint"].Value = new int[] { 1, 0 };
            row2.Cells["sameOf"].Value = true;
            // riprese
            row1.Cells["arrayLength"].Value = 1;
            row2.Cells["arrayLength"].Value = 1;

            // For a two-segment L shape, the length parameter of the first segment receives
            // lenght1 in display units, in the grid column named after that parameter.
            RebarShapeDefinitionBySegments definition = item1.GetRebarShapeDefinition() as RebarShapeDefinitionBySegments;

            if ((definition != null) && definition.NumberOfSegments == 2)
            {
                RebarShapeSegment segment1 = definition.GetSegment(0);

                RebarShapeSegment segment2 = definition.GetSegment(1);

                var constraints = segment1.GetConstraints();

                foreach (var item in constraints)
                {
                    if (item.GetType() == typeof(RebarShapeConstraintSegmentLength))
                    {

                        ElementId paramId = item.GetParamId();

                        foreach (Parameter parameter in item1.Parameters)

                            if (parameter.Id == paramId)
                            {
                                row1.Cells[parameter.Definition.Name].Value = lenght1;

                                row2.Cells[parameter.Definition.Name].Value = lenght1;
                            }

                    }
                }
            }
        }


        /// <summary>
        /// Appends two straight longitudinal bars at x = ±w/2, running from the base level to the
        /// column height plus L1, and registers a top offset level from L1 in feet.
        /// </summary>
        private void preset1_FerriLong(DataGridView datagrid, string barType, int number, double lenght1, bool HideFirstLast)
        {
            FRM_AddColumnRebars.addDefaultRow(datagrid);
            FRM_AddColumnRebars.addDefaultRow(datagrid);

            int lastRowIndex = datagrid.RowCount;

            DataGridViewRow row1 = datagrid.Rows[lastRowIndex - 2];
            DataGridViewRow row2 = datagrid.Rows[lastRowIndex - 1];

            RebarShape item1 = Cs_Filtri.getIShape(doc);

            if (item1 == null)
                return;

            IList<Curve> curves = item1.GetCurvesForBrowser();

            Line line_0 = curves[0] as Line;

            // The rotation is the angle from +Y in degrees, plus 180 for segments pointing toward
            // -X, as in the closing bars' straight rows.
            double rt = line_0.Direction.AngleTo(XYZ.BasisY) * 180 / Math.PI;

            if (rt < 0) rt = Math.PI * 2 + rt;

            if (line_0.Direction.DotProduct(XYZ.BasisX) < 0)
                rt = rt + 180;

            row1.Cells["rotation"].Value = (double)(rt);
            row2.Cells["rotation"].Value = (double)(rt);
            row1.Cells["shape"].Value = item1.Name;
            row1.Cells["barType"].Value = barType;
            row1.Cells["number"].Value = number;
            row1.Cells["hideFirstLast"].Value = HideFirstLast;

            row2.Cells["shape"].Value = item1.Name;
            row2.Cells["barType"].Value = barType;
            row2.Cells["number"].Value = number;
            row2.Cells["hideFirstLast"].Value = HideFirstLast;

            double height = FRM_AddColumnRebars.HpilastroFittizio;

            double width = FRM_AddColumnRebars.WpilastroFittizio - 2 * FRM_AddColumnRebars.coprif1;

            double level = FRM_AddColumnRebars.HlevelMin;

            ForgeTypeId lenghtFormatOption = FRM_AddColumnRebars.unit.GetFormatOptions(SpecTypeId.ReinforcementLength).GetUnitTypeId();

            double lenghtValue = UnitUtils.Convert(lenght1, lenghtFormatOption, UnitTypeId.Feet);

            CS_UtilityLevel topFondationOffset = FRM_AddColumnRebars.createUtilityLevel_TopFondationOffset(lenghtValue);

            // With level 0, height 10 and L1 1.3 (in feet after conversion), each bar runs from 0
            // to 11.3, so it projects L1 above the dummy column top.
            Line newLine = Line.CreateBound(new XYZ(width / 2, level, 0),
                new XYZ(width / 2, level + height + lenghtValue, 0));

            IList<Curve> curves_1 = new List<Curve> { newLine };


            row1.Cells["curves"].Value = curves_1;
            row1.Cells["linkPoint"].Value = new int[] { 0, 0 };
            row1.Cells["sameOf"].Value = true;

            Line newLine_2 = Line.CreateBound(new XYZ(-width / 2, level, 0),
                new XYZ(-width / 2, level + height + lenghtValue, 0));

            IList<Curve> curves_2 = new List<Curve> { newLine_2 };


            row2.Cells["curves"].Value = curves_2;
            row2.Cells["linkPoint"].Value = new int[] { 0, 0 };
            row2.Cells["sameOf"].Value = true;

            //Riprese

            row1.Cells["arrayLength"].Value = 1;
            row2.Cells["arrayLength"].Value = 1;
        }

        /// <summary>
        /// Empty because btm_CANCEL has DialogResult.Cancel set in the designer, which closes the
        /// dialog without touching the grids.
        /// </summary>
        private void btm_CANCEL_Click(object sender, EventArgs e) { }

        /// <summary>
        /// Draws the item's image scaled to the item height minus margins, keeping its aspect
        /// ratio; index -1 means there is no item to draw, so nothing is drawn.
        /// </summary>
        private void cmbTypeDir1_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            e.DrawBackground();

            // Get the Image and item text for drawing. 
            System.Windows.Forms.ComboBox cd = sender as System.Windows.Forms.ComboBox;
            Image dirImage = (Image)cd.Items[e.Index];

            // For example, an 80 px item with a margin of 5 gives a target height of 70; a 200×100
            // image then scales by 0.7 to 140×70 and is drawn at (X+5, Y+5).
            float targetHeight = e.Bounds.Height - (2 * MarginHeight);
            float ratio = (float)(targetHeight / dirImage.Height);

            float targetWidth = (float)(dirImage.Width * ratio);

            RectangleF newBound = new RectangleF((float)(e.Bounds.X + MarginWidth),
                (float)(e.Bounds.Y + MarginHeight),
                targetWidth,
                targetHeight);

            // High-quality bilinear interpolation is set before drawing, to smooth the downscaled
            // image.
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            e.Graphics.DrawImage(dirImage, newBound);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// With OwnerDrawVariable, each item's size comes from here: image size plus twice the
        /// margin, for example 110 px tall for a 100 px image.
        /// </summary>
        private void cmbTypeDir1_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Set item height and width based upon image
            System.Windows.Forms.ComboBox cd = sender as System.Windows.Forms.ComboBox;
            Image dirImage = (Image)cd.Items[e.Index];

            e.ItemHeight = dirImage.Height + (2 * MarginHeight);
            e.ItemWidth = dirImage.Width + (2 * MarginWidth);
        }

        /// <summary>
        /// Same drawing rule as cmbTypeDir1_DrawItem, applied to the direction 2 combo.
        /// </summary>
        private void cmbTypeDir2_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            e.DrawBackground();

            // Get the Image and item text for drawing. 
            System.Windows.Forms.ComboBox cd = sender as System.Windows.Forms.ComboBox;
            Image dirImage = (Image)cd.Items[e.Index];

            float targetHeight = e.Bounds.Height - (2 * MarginHeight);
            float ratio = (float)(targetHeight / dirImage.Height);

            float targetWidth = (float)(dirImage.Width * ratio);

            RectangleF newBound = new RectangleF((float)(e.Bounds.X + MarginWidth),
                (float)(e.Bounds.Y + MarginHeight),
                targetWidth,
                targetHeight);

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            e.Graphics.DrawImage(dirImage, newBound);

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// btmFinish has DialogResult.Retry set in the designer. On success the form is hidden
        /// before the parent opens; on failure the form stays visible, but frmRebar.ShowDialog is
        /// still called.
        /// </summary>
        private void btmFinish_Click(object sender, EventArgs e)
        {
            if (Go())
                this.Visible = false;

            frmRebar.ShowDialog();
        }

        /// <summary>
        /// L1 is editable only while the first direction 1 shape is selected, which is the only
        /// index GOpreset turns into rows.
        /// </summary>
        private void cmbTypeDir1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txt_L1_1.Enabled = this.cmbTypeDir1.SelectedIndex == 0;
        }

        /// <summary>
        /// Same rule as direction 1, for the direction 2 L1 box.
        /// </summary>
        private void cmbTypeDir2_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.txt_L1_2.Enabled = this.cmbTypeDir2.SelectedIndex == 0;
        }

        /// <summary>
        /// Reopens the parent modally without calling Go, so the grids keep their current rows.
        /// </summary>
        private void btm_skip_Click(object sender, EventArgs e)
        {
            frmRebar.ShowDialog();
        }

        /// <summary>
        /// Disabling these inputs also makes GOpreset read them as 0; the starter rows themselves
        /// are skipped by the ckNone1 test.
        /// </summary>
        private void ckNone1_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNumber1.Enabled = !this.ckNone1.Checked;
            this.txt_L1_1.Enabled = !this.ckNone1.Checked;
            this.txt_L2_1.Enabled = !this.ckNone1.Checked;
            this.cmbTypeDir1.Enabled = !this.ckNone1.Checked;
        }

        private void ckNone2_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNumber2.Enabled = !this.ckNone2.Checked;
            this.txt_L1_2.Enabled = !this.ckNone2.Checked;
            this.txt_L2_2.Enabled = !this.ckNone2.Checked;
            this.cmbTypeDir2.Enabled = !this.ckNone2.Checked;
        }

        /// <summary>
        /// Handler for ckSameOf: it disables every direction 2 input that GOpreset copies from
        /// direction 1; the direction 2 "none" check boxes stay active.
        /// </summary>
        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {
            this.txt_L2_2.Enabled = !this.ckSameOf.Checked;
            this.txt_L1_2.Enabled = !this.ckSameOf.Checked;
            this.cmbTypeDir2.Enabled = !this.ckSameOf.Checked;
            this.cmb_BarType2.Enabled = !this.ckSameOf.Checked;
            this.txtNumber2.Enabled = !this.ckSameOf.Checked;

            this.txt_L1_2_FerriLong.Enabled = !this.ckSameOf.Checked;
            this.cmbTypeDir2_FerriLong.Enabled = !this.ckSameOf.Checked;
            this.cmb_BarType2_FerriLong.Enabled = !this.ckSameOf.Checked;
            this.txtNumber2_FerriLong.Enabled = !this.ckSameOf.Checked;

            this.txt_L1_2_FerriChiusura.Enabled = !this.ckSameOf.Checked;
            this.cmbTypeDir2_FerriChiusura.Enabled = !this.ckSameOf.Checked;
            this.cmb_BarType2_FerriChiusura.Enabled = !this.ckSameOf.Checked;
            this.txtNumber2_FerriChiusura.Enabled = !this.ckSameOf.Checked;
        }

        private void cmbTypeDir1_FerriLong_DrawItem(object sender, DrawItemEventArgs e)
        {
            drawItem(sender, e);
        }

        private void cmbTypeDir1_FerriChiusura_DrawItem(object sender, DrawItemEventArgs e)
        {
            drawItem(sender, e);
        }

        private void cmbTypeDir1_FerriChiusura_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MeasureItem(sender, e);
        }

        private void cmbTypeDir2_FerriLong_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MeasureItem(sender, e);
        }

        private void cmbTypeDir2_FerriChiusura_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MeasureItem(sender, e);
        }

        private void cmbTypeDir2_FerriLong_DrawItem(object sender, DrawItemEventArgs e)
        {
            drawItem(sender, e);
        }

        private void cmbTypeDir2_FerriChiusura_DrawItem(object sender, DrawItemEventArgs e)
        {
            drawItem(sender, e);
        }

        private void lblStaffe_Click(object sender, EventArgs e) { }

        private void cmbTypeDir2_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MeasureItem(sender, e);
        }

        /// <summary>
        /// Shared measuring rule used by the longitudinal, closing and stirrup combos; it reads
        /// cd.Items[e.Index] with no index check.
        /// </summary>
        private void MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Set item height and width based upon image
            System.Windows.Forms.ComboBox cd = sender as System.Windows.Forms.ComboBox;
            Image dirImage = (Image)cd.Items[e.Index];

            e.ItemHeight = dirImage.Height + (2 * MarginHeight);
            e.ItemWidth = dirImage.Width + (2 * MarginWidth);
        }

        /// <summary>
        /// Disables the direction 2 longitudinal inputs; GOpreset then skips that pair of rows
        /// through ckNone2_FL.
        /// </summary>
        private void ckNone2_FL_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNumber2_FerriLong.Enabled = !this.ckNone2_FL.Checked;
            this.txt_L1_2_FerriLong.Enabled = !this.ckNone2_FL.Checked;
            this.cmbTypeDir2_FerriLong.Enabled = !this.ckNone2_FL.Checked;
        }

        private void ckNone2_FC_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNumber2_FerriChiusura.Enabled = !this.ckNone2_FC.Checked;
            this.txt_L1_2_FerriChiusura.Enabled = !this.ckNone2_FC.Checked;
            this.cmbTypeDir2_FerriChiusura.Enabled = !this.ckNone2_FC.Checked;
        }

        private void ckNone1_FL_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNumber1_FerriLong.Enabled = !this.ckNone1_FL.Checked;
            this.txt_L1_1_FerriLong.Enabled = !this.ckNone1_FL.Checked;
            this.cmbTypeDir1_FerriLong.Enabled = !this.ckNone1_FL.Checked;
        }

        /// <summary>
        /// Disables the direction 1 closing inputs; the four closing rows are skipped through
        /// ckNone1_FC.
        /// </summary>
        private void ckNone1_FC_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNumber1_FerriChiusura.Enabled = !this.ckNone1_FC.Checked;
            this.txt_L1_1_FerriChiusura.Enabled = !this.ckNone1_FC.Checked;
            this.cmbTypeDir1_FerriChiusura.Enabled = !this.ckNone1_FC.Checked;
        }

        private void comboBox4_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void comboBox4_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MeasureItem(sender, e);
        }

        private void comboBox4_DrawItem(object sender, DrawItemEventArgs e)
        {
            drawItem(sender, e);
        }

        private void label25_Click(object sender, EventArgs e)
        {

        }

        private void lblStaffe_Click_1(object sender, EventArgs e)
        {

        }

        private void lblferrichiusura_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disables the stirrup inputs except the bar type combo, which GOpreset still reads to set
        /// the cover offsets.
        /// </summary>
        private void ckNoneST_CheckedChanged(object sender, EventArgs e)
        {
            this.txt_L1_ST.Enabled = !this.ckNoneST.Checked;
            this.txt_L2_ST.Enabled = !this.ckNoneST.Checked;
            this.txt_Spacing_ST.Enabled = !this.ckNoneST.Checked;
            this.txt_Spacing2_ST.Enabled = !this.ckNoneST.Checked;
            this.cmbType_ST.Enabled = !this.ckNoneST.Checked;
        }

        /// <summary>
        /// Turns every control inside the three parameter group boxes on or off together, including
        /// the "none" check boxes. Unchecking re-enables all of them whatever those check boxes
        /// say, and cmbTemplate is usable only while templates are chosen.
        /// </summary>
        private void ckTemplate_CheckedChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.Control.ControlCollection controlCollection = this.groupBox1.Controls;
            foreach (System.Windows.Forms.Control item in controlCollection)
                item.Enabled = !this.ckTemplate.Checked;

            controlCollection = this.groupBox2.Controls;
            foreach (System.Windows.Forms.Control item in controlCollection)
                item.Enabled = !this.ckTemplate.Checked;

            controlCollection = this.groupBox3.Controls;
            foreach (System.Windows.Forms.Control item in controlCollection)
                item.Enabled = !this.ckTemplate.Checked;

            this.cmbTemplate.Enabled = this.ckTemplate.Checked;
        }

        /// <summary>
        /// Shared drawing rule for the longitudinal, closing and stirrup combos, identical to
        /// cmbTypeDir1_DrawItem.
        /// </summary>
        private void drawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
                return;
            e.DrawBackground();

            // Get the Image and item text for drawing. 
            System.Windows.Forms.ComboBox cd = sender as System.Windows.Forms.ComboBox;
            Image dirImage = (Image)cd.Items[e.Index];

            float targetHeight = e.Bounds.Height - (2 * MarginHeight);
            float ratio = (float)(targetHeight / dirImage.Height);

            float targetWidth = (float)(dirImage.Width * ratio);

            RectangleF newBound = new RectangleF((float)(e.Bounds.X + MarginWidth),
                (float)(e.Bounds.Y + MarginHeight),
                targetWidth,
                targetHeight);

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            e.Graphics.DrawImage(dirImage, newBound);

            e.DrawFocusRectangle();
        }

        private void cmbTypeDir1_FerriLong_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MeasureItem(sender, e);
        }

        #region Codice generato da Progettazione Windows Form
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components container when disposing; base.Dispose then
            // releases the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out every control. It gives btm_OK, btm_CANCEL and btmFinish the dialog
        /// results OK, Cancel and Retry, makes the shape combos owner-drawn with variable height
        /// and wires their draw and measure handlers, and starts cmbTemplate disabled until
        /// ckTemplate is checked.
        /// </summary>
        private void InitializeComponent()
        {
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ckNone1_FC = new System.Windows.Forms.CheckBox();
			this.ckNone1_FL = new System.Windows.Forms.CheckBox();
			this.lblferrichiusura = new System.Windows.Forms.Label();
			this.cmbTypeDir1_FerriChiusura = new System.Windows.Forms.ComboBox();
			this.txt_L1_1_FerriChiusura = new System.Windows.Forms.TextBox();
			this.lbl_L1_1_FerriChiusura = new System.Windows.Forms.Label();
			this.cmb_BarType1_FerriChiusura = new System.Windows.Forms.ComboBox();
			this.txtNumber1_FerriChiusura = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.txt_L2_1 = new System.Windows.Forms.TextBox();
			this.lbl_L2_1 = new System.Windows.Forms.Label();
			this.lblFerrilong = new System.Windows.Forms.Label();
			this.cmbTypeDir1_FerriLong = new System.Windows.Forms.ComboBox();
			this.txt_L1_1_FerriLong = new System.Windows.Forms.TextBox();
			this.lbl_L1_1_FerriLong = new System.Windows.Forms.Label();
			this.cmb_BarType1_FerriLong = new System.Windows.Forms.ComboBox();
			this.txtNumber1_FerriLong = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lblRiprese = new System.Windows.Forms.Label();
			this.ckNone1 = new System.Windows.Forms.CheckBox();
			this.cmbTypeDir1 = new System.Windows.Forms.ComboBox();
			this.txt_L1_1 = new System.Windows.Forms.TextBox();
			this.lbl_L1_1 = new System.Windows.Forms.Label();
			this.cmb_BarType1 = new System.Windows.Forms.ComboBox();
			this.txtNumber1 = new System.Windows.Forms.TextBox();
			this.lbl_barType = new System.Windows.Forms.Label();
			this.lbl_number1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.ckNone2_FC = new System.Windows.Forms.CheckBox();
			this.ckNone2_FL = new System.Windows.Forms.CheckBox();
			this.lblferrichiusura2 = new System.Windows.Forms.Label();
			this.txt_L1_2_FerriChiusura = new System.Windows.Forms.TextBox();
			this.lbl_L1_2_FerriChiusura = new System.Windows.Forms.Label();
			this.cmbTypeDir2_FerriChiusura = new System.Windows.Forms.ComboBox();
			this.cmb_BarType2_FerriChiusura = new System.Windows.Forms.ComboBox();
			this.txtNumber2_FerriChiusura = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.label18 = new System.Windows.Forms.Label();
			this.txt_L2_2 = new System.Windows.Forms.TextBox();
			this.lbl_L2_2 = new System.Windows.Forms.Label();
			this.lblFerrilong2 = new System.Windows.Forms.Label();
			this.ckSameOf = new System.Windows.Forms.CheckBox();
			this.lblRiprese2 = new System.Windows.Forms.Label();
			this.txt_L1_2_FerriLong = new System.Windows.Forms.TextBox();
			this.lbl_L1_2_FerriLong = new System.Windows.Forms.Label();
			this.cmbTypeDir2_FerriLong = new System.Windows.Forms.ComboBox();
			this.cmb_BarType2_FerriLong = new System.Windows.Forms.ComboBox();
			this.txtNumber2_FerriLong = new System.Windows.Forms.TextBox();
			this.label15 = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.ckNone2 = new System.Windows.Forms.CheckBox();
			this.txt_L1_2 = new System.Windows.Forms.TextBox();
			this.lbl_L1_2 = new System.Windows.Forms.Label();
			this.cmbTypeDir2 = new System.Windows.Forms.ComboBox();
			this.cmb_BarType2 = new System.Windows.Forms.ComboBox();
			this.txtNumber2 = new System.Windows.Forms.TextBox();
			this.lbl_bartype2 = new System.Windows.Forms.Label();
			this.lbl_number2 = new System.Windows.Forms.Label();
			this.btm_OK = new System.Windows.Forms.Button();
			this.btm_CANCEL = new System.Windows.Forms.Button();
			this.btmFinish = new System.Windows.Forms.Button();
			this.txt_Spacing2_ST = new System.Windows.Forms.TextBox();
			this.label13 = new System.Windows.Forms.Label();
			this.ckNoneST = new System.Windows.Forms.CheckBox();
			this.cmbType_ST = new System.Windows.Forms.ComboBox();
			this.txt_L2_ST = new System.Windows.Forms.TextBox();
			this.lbl_L2_Staffe = new System.Windows.Forms.Label();
			this.cmb_BarType_ST = new System.Windows.Forms.ComboBox();
			this.txt_L1_ST = new System.Windows.Forms.TextBox();
			this.txt_Spacing_ST = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.lbl_L1_Staffe = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.ckTemplate = new System.Windows.Forms.CheckBox();
			this.cmbTemplate = new System.Windows.Forms.ComboBox();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.ckNone1_FC);
			this.groupBox1.Controls.Add(this.ckNone1_FL);
			this.groupBox1.Controls.Add(this.lblferrichiusura);
			this.groupBox1.Controls.Add(this.cmbTypeDir1_FerriChiusura);
			this.groupBox1.Controls.Add(this.txt_L1_1_FerriChiusura);
			this.groupBox1.Controls.Add(this.lbl_L1_1_FerriChiusura);
			this.groupBox1.Controls.Add(this.cmb_BarType1_FerriChiusura);
			this.groupBox1.Controls.Add(this.txtNumber1_FerriChiusura);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.txt_L2_1);
			this.groupBox1.Controls.Add(this.lbl_L2_1);
			this.groupBox1.Controls.Add(this.lblFerrilong);
			this.groupBox1.Controls.Add(this.cmbTypeDir1_FerriLong);
			this.groupBox1.Controls.Add(this.txt_L1_1_FerriLong);
			this.groupBox1.Controls.Add(this.lbl_L1_1_FerriLong);
			this.groupBox1.Controls.Add(this.cmb_BarType1_FerriLong);
			this.groupBox1.Controls.Add(this.txtNumber1_FerriLong);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.lblRiprese);
			this.groupBox1.Controls.Add(this.ckNone1);
			this.groupBox1.Controls.Add(this.cmbTypeDir1);
			this.groupBox1.Controls.Add(this.txt_L1_1);
			this.groupBox1.Controls.Add(this.lbl_L1_1);
			this.groupBox1.Controls.Add(this.cmb_BarType1);
			this.groupBox1.Controls.Add(this.txtNumber1);
			this.groupBox1.Controls.Add(this.lbl_barType);
			this.groupBox1.Controls.Add(this.lbl_number1);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(577, 264);
			this.groupBox1.TabIndex = 11;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Dir 1";
			// 
			// ckNone1_FC
			// 
			this.ckNone1_FC.AutoSize = true;
			this.ckNone1_FC.Location = new System.Drawing.Point(401, 132);
			this.ckNone1_FC.Name = "ckNone1_FC";
			this.ckNone1_FC.Size = new System.Drawing.Size(80, 17);
			this.ckNone1_FC.TabIndex = 61;
			this.ckNone1_FC.Text = "checkBox1";
			this.ckNone1_FC.UseVisualStyleBackColor = true;
			this.ckNone1_FC.CheckedChanged += new System.EventHandler(this.ckNone1_FC_CheckedChanged);
			// 
			// ckNone1_FL
			// 
			this.ckNone1_FL.AutoSize = true;
			this.ckNone1_FL.Location = new System.Drawing.Point(205, 132);
			this.ckNone1_FL.Name = "ckNone1_FL";
			this.ckNone1_FL.Size = new System.Drawing.Size(80, 17);
			this.ckNone1_FL.TabIndex = 60;
			this.ckNone1_FL.Text = "checkBox1";
			this.ckNone1_FL.UseVisualStyleBackColor = true;
			this.ckNone1_FL.CheckedChanged += new System.EventHandler(this.ckNone1_FL_CheckedChanged);
			// 
			// lblferrichiusura
			// 
			this.lblferrichiusura.AutoSize = true;
			this.lblferrichiusura.Location = new System.Drawing.Point(395, 19);
			this.lblferrichiusura.Name = "lblferrichiusura";
			this.lblferrichiusura.Size = new System.Drawing.Size(78, 13);
			this.lblferrichiusura.TabIndex = 59;
			this.lblferrichiusura.Text = "lblFerriChiusura";
			this.lblferrichiusura.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lblferrichiusura.Click += new System.EventHandler(this.lblferrichiusura_Click);
			// 
			// cmbTypeDir1_FerriChiusura
			// 
			this.cmbTypeDir1_FerriChiusura.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbTypeDir1_FerriChiusura.DropDownHeight = 600;
			this.cmbTypeDir1_FerriChiusura.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDir1_FerriChiusura.DropDownWidth = 300;
			this.cmbTypeDir1_FerriChiusura.FormattingEnabled = true;
			this.cmbTypeDir1_FerriChiusura.IntegralHeight = false;
			this.cmbTypeDir1_FerriChiusura.ItemHeight = 80;
			this.cmbTypeDir1_FerriChiusura.Location = new System.Drawing.Point(397, 35);
			this.cmbTypeDir1_FerriChiusura.Name = "cmbTypeDir1_FerriChiusura";
			this.cmbTypeDir1_FerriChiusura.Size = new System.Drawing.Size(166, 86);
			this.cmbTypeDir1_FerriChiusura.TabIndex = 58;
			this.cmbTypeDir1_FerriChiusura.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir1_FerriChiusura_DrawItem);
			this.cmbTypeDir1_FerriChiusura.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir1_FerriChiusura_MeasureItem);
			// 
			// txt_L1_1_FerriChiusura
			// 
			this.txt_L1_1_FerriChiusura.Location = new System.Drawing.Point(475, 217);
			this.txt_L1_1_FerriChiusura.Name = "txt_L1_1_FerriChiusura";
			this.txt_L1_1_FerriChiusura.Size = new System.Drawing.Size(89, 20);
			this.txt_L1_1_FerriChiusura.TabIndex = 57;
			this.txt_L1_1_FerriChiusura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L1_1_FerriChiusura
			// 
			this.lbl_L1_1_FerriChiusura.AutoSize = true;
			this.lbl_L1_1_FerriChiusura.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L1_1_FerriChiusura.Location = new System.Drawing.Point(398, 216);
			this.lbl_L1_1_FerriChiusura.Name = "lbl_L1_1_FerriChiusura";
			this.lbl_L1_1_FerriChiusura.Size = new System.Drawing.Size(15, 13);
			this.lbl_L1_1_FerriChiusura.TabIndex = 56;
			this.lbl_L1_1_FerriChiusura.Text = "l1";
			// 
			// cmb_BarType1_FerriChiusura
			// 
			this.cmb_BarType1_FerriChiusura.FormattingEnabled = true;
			this.cmb_BarType1_FerriChiusura.Location = new System.Drawing.Point(475, 161);
			this.cmb_BarType1_FerriChiusura.Name = "cmb_BarType1_FerriChiusura";
			this.cmb_BarType1_FerriChiusura.Size = new System.Drawing.Size(89, 21);
			this.cmb_BarType1_FerriChiusura.TabIndex = 55;
			// 
			// txtNumber1_FerriChiusura
			// 
			this.txtNumber1_FerriChiusura.Location = new System.Drawing.Point(475, 188);
			this.txtNumber1_FerriChiusura.Name = "txtNumber1_FerriChiusura";
			this.txtNumber1_FerriChiusura.Size = new System.Drawing.Size(89, 20);
			this.txtNumber1_FerriChiusura.TabIndex = 54;
			this.txtNumber1_FerriChiusura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label7.Location = new System.Drawing.Point(395, 160);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(42, 13);
			this.label7.TabIndex = 53;
			this.label7.Text = "bartype";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label8.Location = new System.Drawing.Point(395, 188);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(42, 13);
			this.label8.TabIndex = 52;
			this.label8.Text = "number";
			// 
			// txt_L2_1
			// 
			this.txt_L2_1.Location = new System.Drawing.Point(100, 238);
			this.txt_L2_1.Name = "txt_L2_1";
			this.txt_L2_1.Size = new System.Drawing.Size(69, 20);
			this.txt_L2_1.TabIndex = 15;
			this.txt_L2_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L2_1
			// 
			this.lbl_L2_1.AutoSize = true;
			this.lbl_L2_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L2_1.Location = new System.Drawing.Point(8, 241);
			this.lbl_L2_1.Name = "lbl_L2_1";
			this.lbl_L2_1.Size = new System.Drawing.Size(19, 13);
			this.lbl_L2_1.TabIndex = 51;
			this.lbl_L2_1.Text = "L2";
			// 
			// lblFerrilong
			// 
			this.lblFerrilong.AutoSize = true;
			this.lblFerrilong.Location = new System.Drawing.Point(203, 19);
			this.lblFerrilong.Name = "lblFerrilong";
			this.lblFerrilong.Size = new System.Drawing.Size(61, 13);
			this.lblFerrilong.TabIndex = 37;
			this.lblFerrilong.Text = "lblFerriLong";
			this.lblFerrilong.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cmbTypeDir1_FerriLong
			// 
			this.cmbTypeDir1_FerriLong.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbTypeDir1_FerriLong.DropDownHeight = 600;
			this.cmbTypeDir1_FerriLong.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDir1_FerriLong.DropDownWidth = 300;
			this.cmbTypeDir1_FerriLong.FormattingEnabled = true;
			this.cmbTypeDir1_FerriLong.IntegralHeight = false;
			this.cmbTypeDir1_FerriLong.ItemHeight = 80;
			this.cmbTypeDir1_FerriLong.Location = new System.Drawing.Point(205, 35);
			this.cmbTypeDir1_FerriLong.Name = "cmbTypeDir1_FerriLong";
			this.cmbTypeDir1_FerriLong.Size = new System.Drawing.Size(166, 86);
			this.cmbTypeDir1_FerriLong.TabIndex = 35;
			this.cmbTypeDir1_FerriLong.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir1_FerriLong_DrawItem);
			this.cmbTypeDir1_FerriLong.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir1_FerriLong_MeasureItem);
			// 
			// txt_L1_1_FerriLong
			// 
			this.txt_L1_1_FerriLong.Location = new System.Drawing.Point(283, 217);
			this.txt_L1_1_FerriLong.Name = "txt_L1_1_FerriLong";
			this.txt_L1_1_FerriLong.Size = new System.Drawing.Size(89, 20);
			this.txt_L1_1_FerriLong.TabIndex = 34;
			this.txt_L1_1_FerriLong.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L1_1_FerriLong
			// 
			this.lbl_L1_1_FerriLong.AutoSize = true;
			this.lbl_L1_1_FerriLong.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L1_1_FerriLong.Location = new System.Drawing.Point(206, 216);
			this.lbl_L1_1_FerriLong.Name = "lbl_L1_1_FerriLong";
			this.lbl_L1_1_FerriLong.Size = new System.Drawing.Size(15, 13);
			this.lbl_L1_1_FerriLong.TabIndex = 33;
			this.lbl_L1_1_FerriLong.Text = "l1";
			// 
			// cmb_BarType1_FerriLong
			// 
			this.cmb_BarType1_FerriLong.FormattingEnabled = true;
			this.cmb_BarType1_FerriLong.Location = new System.Drawing.Point(283, 161);
			this.cmb_BarType1_FerriLong.Name = "cmb_BarType1_FerriLong";
			this.cmb_BarType1_FerriLong.Size = new System.Drawing.Size(89, 21);
			this.cmb_BarType1_FerriLong.TabIndex = 32;
			// 
			// txtNumber1_FerriLong
			// 
			this.txtNumber1_FerriLong.Location = new System.Drawing.Point(283, 188);
			this.txtNumber1_FerriLong.Name = "txtNumber1_FerriLong";
			this.txtNumber1_FerriLong.Size = new System.Drawing.Size(89, 20);
			this.txtNumber1_FerriLong.TabIndex = 31;
			this.txtNumber1_FerriLong.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label4.Location = new System.Drawing.Point(203, 160);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(42, 13);
			this.label4.TabIndex = 28;
			this.label4.Text = "bartype";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label5.Location = new System.Drawing.Point(203, 188);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(42, 13);
			this.label5.TabIndex = 27;
			this.label5.Text = "number";
			// 
			// lblRiprese
			// 
			this.lblRiprese.AccessibleRole = System.Windows.Forms.AccessibleRole.IpAddress;
			this.lblRiprese.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.lblRiprese.AutoSize = true;
			this.lblRiprese.Location = new System.Drawing.Point(3, 19);
			this.lblRiprese.Name = "lblRiprese";
			this.lblRiprese.Size = new System.Drawing.Size(53, 13);
			this.lblRiprese.TabIndex = 24;
			this.lblRiprese.Text = "lblRiprese";
			this.lblRiprese.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ckNone1
			// 
			this.ckNone1.AutoSize = true;
			this.ckNone1.Location = new System.Drawing.Point(6, 132);
			this.ckNone1.Name = "ckNone1";
			this.ckNone1.Size = new System.Drawing.Size(80, 17);
			this.ckNone1.TabIndex = 11;
			this.ckNone1.Text = "checkBox1";
			this.ckNone1.UseVisualStyleBackColor = true;
			this.ckNone1.CheckedChanged += new System.EventHandler(this.ckNone1_CheckedChanged);
			// 
			// cmbTypeDir1
			// 
			this.cmbTypeDir1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbTypeDir1.DropDownHeight = 600;
			this.cmbTypeDir1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDir1.DropDownWidth = 300;
			this.cmbTypeDir1.FormattingEnabled = true;
			this.cmbTypeDir1.IntegralHeight = false;
			this.cmbTypeDir1.ItemHeight = 80;
			this.cmbTypeDir1.Location = new System.Drawing.Point(3, 35);
			this.cmbTypeDir1.Name = "cmbTypeDir1";
			this.cmbTypeDir1.Size = new System.Drawing.Size(164, 86);
			this.cmbTypeDir1.TabIndex = 10;
			this.cmbTypeDir1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir1_DrawItem);
			this.cmbTypeDir1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir1_MeasureItem);
			this.cmbTypeDir1.SelectedIndexChanged += new System.EventHandler(this.cmbTypeDir1_SelectedIndexChanged);
			// 
			// txt_L1_1
			// 
			this.txt_L1_1.Location = new System.Drawing.Point(100, 211);
			this.txt_L1_1.Name = "txt_L1_1";
			this.txt_L1_1.Size = new System.Drawing.Size(69, 20);
			this.txt_L1_1.TabIndex = 14;
			this.txt_L1_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L1_1
			// 
			this.lbl_L1_1.AutoSize = true;
			this.lbl_L1_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L1_1.Location = new System.Drawing.Point(8, 214);
			this.lbl_L1_1.Name = "lbl_L1_1";
			this.lbl_L1_1.Size = new System.Drawing.Size(19, 13);
			this.lbl_L1_1.TabIndex = 20;
			this.lbl_L1_1.Text = "L1";
			// 
			// cmb_BarType1
			// 
			this.cmb_BarType1.FormattingEnabled = true;
			this.cmb_BarType1.Location = new System.Drawing.Point(100, 158);
			this.cmb_BarType1.Name = "cmb_BarType1";
			this.cmb_BarType1.Size = new System.Drawing.Size(69, 21);
			this.cmb_BarType1.TabIndex = 12;
			// 
			// txtNumber1
			// 
			this.txtNumber1.Location = new System.Drawing.Point(100, 186);
			this.txtNumber1.Name = "txtNumber1";
			this.txtNumber1.Size = new System.Drawing.Size(69, 20);
			this.txtNumber1.TabIndex = 13;
			this.txtNumber1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_barType
			// 
			this.lbl_barType.AutoSize = true;
			this.lbl_barType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_barType.Location = new System.Drawing.Point(5, 158);
			this.lbl_barType.Name = "lbl_barType";
			this.lbl_barType.Size = new System.Drawing.Size(42, 13);
			this.lbl_barType.TabIndex = 14;
			this.lbl_barType.Text = "bartype";
			// 
			// lbl_number1
			// 
			this.lbl_number1.AutoSize = true;
			this.lbl_number1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_number1.Location = new System.Drawing.Point(5, 186);
			this.lbl_number1.Name = "lbl_number1";
			this.lbl_number1.Size = new System.Drawing.Size(42, 13);
			this.lbl_number1.TabIndex = 13;
			this.lbl_number1.Text = "number";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.ckNone2_FC);
			this.groupBox2.Controls.Add(this.ckNone2_FL);
			this.groupBox2.Controls.Add(this.lblferrichiusura2);
			this.groupBox2.Controls.Add(this.txt_L1_2_FerriChiusura);
			this.groupBox2.Controls.Add(this.lbl_L1_2_FerriChiusura);
			this.groupBox2.Controls.Add(this.cmbTypeDir2_FerriChiusura);
			this.groupBox2.Controls.Add(this.cmb_BarType2_FerriChiusura);
			this.groupBox2.Controls.Add(this.txtNumber2_FerriChiusura);
			this.groupBox2.Controls.Add(this.label17);
			this.groupBox2.Controls.Add(this.label18);
			this.groupBox2.Controls.Add(this.txt_L2_2);
			this.groupBox2.Controls.Add(this.lbl_L2_2);
			this.groupBox2.Controls.Add(this.lblFerrilong2);
			this.groupBox2.Controls.Add(this.ckSameOf);
			this.groupBox2.Controls.Add(this.lblRiprese2);
			this.groupBox2.Controls.Add(this.txt_L1_2_FerriLong);
			this.groupBox2.Controls.Add(this.lbl_L1_2_FerriLong);
			this.groupBox2.Controls.Add(this.cmbTypeDir2_FerriLong);
			this.groupBox2.Controls.Add(this.cmb_BarType2_FerriLong);
			this.groupBox2.Controls.Add(this.txtNumber2_FerriLong);
			this.groupBox2.Controls.Add(this.label15);
			this.groupBox2.Controls.Add(this.label16);
			this.groupBox2.Controls.Add(this.ckNone2);
			this.groupBox2.Controls.Add(this.txt_L1_2);
			this.groupBox2.Controls.Add(this.lbl_L1_2);
			this.groupBox2.Controls.Add(this.cmbTypeDir2);
			this.groupBox2.Controls.Add(this.cmb_BarType2);
			this.groupBox2.Controls.Add(this.txtNumber2);
			this.groupBox2.Controls.Add(this.lbl_bartype2);
			this.groupBox2.Controls.Add(this.lbl_number2);
			this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox2.Location = new System.Drawing.Point(12, 282);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(577, 276);
			this.groupBox2.TabIndex = 19;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Direction 2";
			// 
			// ckNone2_FC
			// 
			this.ckNone2_FC.AutoSize = true;
			this.ckNone2_FC.Location = new System.Drawing.Point(401, 152);
			this.ckNone2_FC.Name = "ckNone2_FC";
			this.ckNone2_FC.Size = new System.Drawing.Size(80, 17);
			this.ckNone2_FC.TabIndex = 63;
			this.ckNone2_FC.Text = "checkBox1";
			this.ckNone2_FC.UseVisualStyleBackColor = true;
			this.ckNone2_FC.CheckedChanged += new System.EventHandler(this.ckNone2_FC_CheckedChanged);
			// 
			// ckNone2_FL
			// 
			this.ckNone2_FL.AutoSize = true;
			this.ckNone2_FL.Location = new System.Drawing.Point(210, 151);
			this.ckNone2_FL.Name = "ckNone2_FL";
			this.ckNone2_FL.Size = new System.Drawing.Size(80, 17);
			this.ckNone2_FL.TabIndex = 62;
			this.ckNone2_FL.Text = "checkBox1";
			this.ckNone2_FL.UseVisualStyleBackColor = true;
			this.ckNone2_FL.CheckedChanged += new System.EventHandler(this.ckNone2_FL_CheckedChanged);
			// 
			// lblferrichiusura2
			// 
			this.lblferrichiusura2.AutoSize = true;
			this.lblferrichiusura2.Location = new System.Drawing.Point(399, 43);
			this.lblferrichiusura2.Name = "lblferrichiusura2";
			this.lblferrichiusura2.Size = new System.Drawing.Size(78, 13);
			this.lblferrichiusura2.TabIndex = 61;
			this.lblferrichiusura2.Text = "lblFerriChiusura";
			this.lblferrichiusura2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// txt_L1_2_FerriChiusura
			// 
			this.txt_L1_2_FerriChiusura.Location = new System.Drawing.Point(476, 229);
			this.txt_L1_2_FerriChiusura.Name = "txt_L1_2_FerriChiusura";
			this.txt_L1_2_FerriChiusura.Size = new System.Drawing.Size(88, 20);
			this.txt_L1_2_FerriChiusura.TabIndex = 60;
			this.txt_L1_2_FerriChiusura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L1_2_FerriChiusura
			// 
			this.lbl_L1_2_FerriChiusura.AutoSize = true;
			this.lbl_L1_2_FerriChiusura.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L1_2_FerriChiusura.Location = new System.Drawing.Point(399, 232);
			this.lbl_L1_2_FerriChiusura.Name = "lbl_L1_2_FerriChiusura";
			this.lbl_L1_2_FerriChiusura.Size = new System.Drawing.Size(15, 13);
			this.lbl_L1_2_FerriChiusura.TabIndex = 59;
			this.lbl_L1_2_FerriChiusura.Text = "l1";
			// 
			// cmbTypeDir2_FerriChiusura
			// 
			this.cmbTypeDir2_FerriChiusura.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbTypeDir2_FerriChiusura.DropDownHeight = 600;
			this.cmbTypeDir2_FerriChiusura.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDir2_FerriChiusura.DropDownWidth = 300;
			this.cmbTypeDir2_FerriChiusura.FormattingEnabled = true;
			this.cmbTypeDir2_FerriChiusura.IntegralHeight = false;
			this.cmbTypeDir2_FerriChiusura.ItemHeight = 80;
			this.cmbTypeDir2_FerriChiusura.Location = new System.Drawing.Point(398, 59);
			this.cmbTypeDir2_FerriChiusura.Name = "cmbTypeDir2_FerriChiusura";
			this.cmbTypeDir2_FerriChiusura.Size = new System.Drawing.Size(166, 86);
			this.cmbTypeDir2_FerriChiusura.TabIndex = 58;
			this.cmbTypeDir2_FerriChiusura.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir2_FerriChiusura_DrawItem);
			this.cmbTypeDir2_FerriChiusura.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir2_FerriChiusura_MeasureItem);
			// 
			// cmb_BarType2_FerriChiusura
			// 
			this.cmb_BarType2_FerriChiusura.FormattingEnabled = true;
			this.cmb_BarType2_FerriChiusura.Location = new System.Drawing.Point(476, 175);
			this.cmb_BarType2_FerriChiusura.Name = "cmb_BarType2_FerriChiusura";
			this.cmb_BarType2_FerriChiusura.Size = new System.Drawing.Size(90, 21);
			this.cmb_BarType2_FerriChiusura.TabIndex = 57;
			// 
			// txtNumber2_FerriChiusura
			// 
			this.txtNumber2_FerriChiusura.Location = new System.Drawing.Point(476, 202);
			this.txtNumber2_FerriChiusura.Name = "txtNumber2_FerriChiusura";
			this.txtNumber2_FerriChiusura.Size = new System.Drawing.Size(89, 20);
			this.txtNumber2_FerriChiusura.TabIndex = 56;
			this.txtNumber2_FerriChiusura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label17
			// 
			this.label17.AutoSize = true;
			this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label17.Location = new System.Drawing.Point(399, 178);
			this.label17.Name = "label17";
			this.label17.Size = new System.Drawing.Size(42, 13);
			this.label17.TabIndex = 55;
			this.label17.Text = "bartype";
			// 
			// label18
			// 
			this.label18.AutoSize = true;
			this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label18.Location = new System.Drawing.Point(399, 205);
			this.label18.Name = "label18";
			this.label18.Size = new System.Drawing.Size(42, 13);
			this.label18.TabIndex = 54;
			this.label18.Text = "number";
			// 
			// txt_L2_2
			// 
			this.txt_L2_2.Location = new System.Drawing.Point(101, 254);
			this.txt_L2_2.Name = "txt_L2_2";
			this.txt_L2_2.Size = new System.Drawing.Size(69, 20);
			this.txt_L2_2.TabIndex = 22;
			this.txt_L2_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L2_2
			// 
			this.lbl_L2_2.AutoSize = true;
			this.lbl_L2_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L2_2.Location = new System.Drawing.Point(12, 257);
			this.lbl_L2_2.Name = "lbl_L2_2";
			this.lbl_L2_2.Size = new System.Drawing.Size(19, 13);
			this.lbl_L2_2.TabIndex = 53;
			this.lbl_L2_2.Text = "L2";
			// 
			// lblFerrilong2
			// 
			this.lblFerrilong2.AutoSize = true;
			this.lblFerrilong2.Location = new System.Drawing.Point(207, 43);
			this.lblFerrilong2.Name = "lblFerrilong2";
			this.lblFerrilong2.Size = new System.Drawing.Size(61, 13);
			this.lblFerrilong2.TabIndex = 52;
			this.lblFerrilong2.Text = "lblFerriLong";
			this.lblFerrilong2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lblFerrilong2.Click += new System.EventHandler(this.label25_Click);
			// 
			// ckSameOf
			// 
			this.ckSameOf.AutoSize = true;
			this.ckSameOf.Location = new System.Drawing.Point(9, 19);
			this.ckSameOf.Name = "ckSameOf";
			this.ckSameOf.Size = new System.Drawing.Size(88, 17);
			this.ckSameOf.TabIndex = 16;
			this.ckSameOf.Text = "ck_sameDir1";
			this.ckSameOf.UseVisualStyleBackColor = true;
			this.ckSameOf.CheckedChanged += new System.EventHandler(this.checkBox5_CheckedChanged);
			// 
			// lblRiprese2
			// 
			this.lblRiprese2.AutoSize = true;
			this.lblRiprese2.Location = new System.Drawing.Point(6, 43);
			this.lblRiprese2.Name = "lblRiprese2";
			this.lblRiprese2.Size = new System.Drawing.Size(53, 13);
			this.lblRiprese2.TabIndex = 51;
			this.lblRiprese2.Text = "lblRiprese";
			this.lblRiprese2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// txt_L1_2_FerriLong
			// 
			this.txt_L1_2_FerriLong.Location = new System.Drawing.Point(284, 229);
			this.txt_L1_2_FerriLong.Name = "txt_L1_2_FerriLong";
			this.txt_L1_2_FerriLong.Size = new System.Drawing.Size(88, 20);
			this.txt_L1_2_FerriLong.TabIndex = 37;
			this.txt_L1_2_FerriLong.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L1_2_FerriLong
			// 
			this.lbl_L1_2_FerriLong.AutoSize = true;
			this.lbl_L1_2_FerriLong.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L1_2_FerriLong.Location = new System.Drawing.Point(207, 232);
			this.lbl_L1_2_FerriLong.Name = "lbl_L1_2_FerriLong";
			this.lbl_L1_2_FerriLong.Size = new System.Drawing.Size(15, 13);
			this.lbl_L1_2_FerriLong.TabIndex = 36;
			this.lbl_L1_2_FerriLong.Text = "l1";
			// 
			// cmbTypeDir2_FerriLong
			// 
			this.cmbTypeDir2_FerriLong.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbTypeDir2_FerriLong.DropDownHeight = 600;
			this.cmbTypeDir2_FerriLong.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDir2_FerriLong.DropDownWidth = 300;
			this.cmbTypeDir2_FerriLong.FormattingEnabled = true;
			this.cmbTypeDir2_FerriLong.IntegralHeight = false;
			this.cmbTypeDir2_FerriLong.ItemHeight = 80;
			this.cmbTypeDir2_FerriLong.Location = new System.Drawing.Point(206, 59);
			this.cmbTypeDir2_FerriLong.Name = "cmbTypeDir2_FerriLong";
			this.cmbTypeDir2_FerriLong.Size = new System.Drawing.Size(166, 86);
			this.cmbTypeDir2_FerriLong.TabIndex = 35;
			this.cmbTypeDir2_FerriLong.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir2_FerriLong_DrawItem);
			this.cmbTypeDir2_FerriLong.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir2_FerriLong_MeasureItem);
			// 
			// cmb_BarType2_FerriLong
			// 
			this.cmb_BarType2_FerriLong.FormattingEnabled = true;
			this.cmb_BarType2_FerriLong.Location = new System.Drawing.Point(284, 175);
			this.cmb_BarType2_FerriLong.Name = "cmb_BarType2_FerriLong";
			this.cmb_BarType2_FerriLong.Size = new System.Drawing.Size(90, 21);
			this.cmb_BarType2_FerriLong.TabIndex = 34;
			// 
			// txtNumber2_FerriLong
			// 
			this.txtNumber2_FerriLong.Location = new System.Drawing.Point(284, 202);
			this.txtNumber2_FerriLong.Name = "txtNumber2_FerriLong";
			this.txtNumber2_FerriLong.Size = new System.Drawing.Size(89, 20);
			this.txtNumber2_FerriLong.TabIndex = 33;
			this.txtNumber2_FerriLong.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label15.Location = new System.Drawing.Point(207, 178);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(42, 13);
			this.label15.TabIndex = 30;
			this.label15.Text = "bartype";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label16.Location = new System.Drawing.Point(207, 205);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(42, 13);
			this.label16.TabIndex = 29;
			this.label16.Text = "number";
			// 
			// ckNone2
			// 
			this.ckNone2.AutoSize = true;
			this.ckNone2.Location = new System.Drawing.Point(12, 151);
			this.ckNone2.Name = "ckNone2";
			this.ckNone2.Size = new System.Drawing.Size(80, 17);
			this.ckNone2.TabIndex = 18;
			this.ckNone2.Text = "checkBox1";
			this.ckNone2.UseVisualStyleBackColor = true;
			this.ckNone2.CheckedChanged += new System.EventHandler(this.ckNone2_CheckedChanged);
			// 
			// txt_L1_2
			// 
			this.txt_L1_2.Location = new System.Drawing.Point(100, 229);
			this.txt_L1_2.Name = "txt_L1_2";
			this.txt_L1_2.Size = new System.Drawing.Size(70, 20);
			this.txt_L1_2.TabIndex = 21;
			this.txt_L1_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L1_2
			// 
			this.lbl_L1_2.AutoSize = true;
			this.lbl_L1_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L1_2.Location = new System.Drawing.Point(12, 232);
			this.lbl_L1_2.Name = "lbl_L1_2";
			this.lbl_L1_2.Size = new System.Drawing.Size(15, 13);
			this.lbl_L1_2.TabIndex = 24;
			this.lbl_L1_2.Text = "l1";
			// 
			// cmbTypeDir2
			// 
			this.cmbTypeDir2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbTypeDir2.DropDownHeight = 600;
			this.cmbTypeDir2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbTypeDir2.DropDownWidth = 300;
			this.cmbTypeDir2.FormattingEnabled = true;
			this.cmbTypeDir2.IntegralHeight = false;
			this.cmbTypeDir2.ItemHeight = 80;
			this.cmbTypeDir2.Location = new System.Drawing.Point(6, 59);
			this.cmbTypeDir2.Name = "cmbTypeDir2";
			this.cmbTypeDir2.Size = new System.Drawing.Size(164, 86);
			this.cmbTypeDir2.TabIndex = 17;
			this.cmbTypeDir2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir2_DrawItem);
			this.cmbTypeDir2.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir2_MeasureItem);
			this.cmbTypeDir2.SelectedIndexChanged += new System.EventHandler(this.cmbTypeDir2_SelectedIndexChanged);
			// 
			// cmb_BarType2
			// 
			this.cmb_BarType2.FormattingEnabled = true;
			this.cmb_BarType2.Location = new System.Drawing.Point(101, 175);
			this.cmb_BarType2.Name = "cmb_BarType2";
			this.cmb_BarType2.Size = new System.Drawing.Size(69, 21);
			this.cmb_BarType2.TabIndex = 19;
			// 
			// txtNumber2
			// 
			this.txtNumber2.Location = new System.Drawing.Point(101, 202);
			this.txtNumber2.Name = "txtNumber2";
			this.txtNumber2.Size = new System.Drawing.Size(69, 20);
			this.txtNumber2.TabIndex = 20;
			this.txtNumber2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_bartype2
			// 
			this.lbl_bartype2.AutoSize = true;
			this.lbl_bartype2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_bartype2.Location = new System.Drawing.Point(9, 178);
			this.lbl_bartype2.Name = "lbl_bartype2";
			this.lbl_bartype2.Size = new System.Drawing.Size(42, 13);
			this.lbl_bartype2.TabIndex = 14;
			this.lbl_bartype2.Text = "bartype";
			// 
			// lbl_number2
			// 
			this.lbl_number2.AutoSize = true;
			this.lbl_number2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_number2.Location = new System.Drawing.Point(9, 205);
			this.lbl_number2.Name = "lbl_number2";
			this.lbl_number2.Size = new System.Drawing.Size(42, 13);
			this.lbl_number2.TabIndex = 13;
			this.lbl_number2.Text = "number";
			// 
			// btm_OK
			// 
			this.btm_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btm_OK.Location = new System.Drawing.Point(469, 753);
			this.btm_OK.Name = "btm_OK";
			this.btm_OK.Size = new System.Drawing.Size(120, 30);
			this.btm_OK.TabIndex = 20;
			this.btm_OK.Text = "OK";
			this.btm_OK.UseVisualStyleBackColor = true;
			this.btm_OK.Click += new System.EventHandler(this.btm_OK_Click);
			// 
			// btm_CANCEL
			// 
			this.btm_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btm_CANCEL.Location = new System.Drawing.Point(469, 680);
			this.btm_CANCEL.Name = "btm_CANCEL";
			this.btm_CANCEL.Size = new System.Drawing.Size(120, 30);
			this.btm_CANCEL.TabIndex = 21;
			this.btm_CANCEL.Text = "CANCEL";
			this.btm_CANCEL.UseVisualStyleBackColor = true;
			this.btm_CANCEL.Click += new System.EventHandler(this.btm_CANCEL_Click);
			// 
			// btmFinish
			// 
			this.btmFinish.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.btmFinish.Location = new System.Drawing.Point(469, 717);
			this.btmFinish.Name = "btmFinish";
			this.btmFinish.Size = new System.Drawing.Size(120, 30);
			this.btmFinish.TabIndex = 22;
			this.btmFinish.Text = "back to ";
			this.btmFinish.UseVisualStyleBackColor = true;
			this.btmFinish.Click += new System.EventHandler(this.btmFinish_Click);
			// 
			// txt_Spacing2_ST
			// 
			this.txt_Spacing2_ST.Location = new System.Drawing.Point(284, 47);
			this.txt_Spacing2_ST.Name = "txt_Spacing2_ST";
			this.txt_Spacing2_ST.Size = new System.Drawing.Size(66, 20);
			this.txt_Spacing2_ST.TabIndex = 76;
			this.txt_Spacing2_ST.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label13.Location = new System.Drawing.Point(184, 50);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(50, 13);
			this.label13.TabIndex = 75;
			this.label13.Text = "spacing2";
			// 
			// ckNoneST
			// 
			this.ckNoneST.AutoSize = true;
			this.ckNoneST.Location = new System.Drawing.Point(12, 116);
			this.ckNoneST.Name = "ckNoneST";
			this.ckNoneST.Size = new System.Drawing.Size(80, 17);
			this.ckNoneST.TabIndex = 73;
			this.ckNoneST.Text = "checkBox2";
			this.ckNoneST.UseVisualStyleBackColor = true;
			this.ckNoneST.CheckedChanged += new System.EventHandler(this.ckNoneST_CheckedChanged);
			// 
			// cmbType_ST
			// 
			this.cmbType_ST.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.cmbType_ST.DropDownHeight = 600;
			this.cmbType_ST.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbType_ST.DropDownWidth = 300;
			this.cmbType_ST.FormattingEnabled = true;
			this.cmbType_ST.IntegralHeight = false;
			this.cmbType_ST.ItemHeight = 80;
			this.cmbType_ST.Location = new System.Drawing.Point(6, 24);
			this.cmbType_ST.Name = "cmbType_ST";
			this.cmbType_ST.Size = new System.Drawing.Size(166, 86);
			this.cmbType_ST.TabIndex = 72;
			this.cmbType_ST.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox4_DrawItem);
			this.cmbType_ST.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.comboBox4_MeasureItem);
			this.cmbType_ST.SelectedIndexChanged += new System.EventHandler(this.comboBox4_SelectedIndexChanged);
			// 
			// txt_L2_ST
			// 
			this.txt_L2_ST.Location = new System.Drawing.Point(285, 134);
			this.txt_L2_ST.Name = "txt_L2_ST";
			this.txt_L2_ST.Size = new System.Drawing.Size(65, 20);
			this.txt_L2_ST.TabIndex = 71;
			this.txt_L2_ST.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_L2_Staffe
			// 
			this.lbl_L2_Staffe.AutoSize = true;
			this.lbl_L2_Staffe.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L2_Staffe.Location = new System.Drawing.Point(184, 137);
			this.lbl_L2_Staffe.Name = "lbl_L2_Staffe";
			this.lbl_L2_Staffe.Size = new System.Drawing.Size(19, 13);
			this.lbl_L2_Staffe.TabIndex = 70;
			this.lbl_L2_Staffe.Text = "L2";
			// 
			// cmb_BarType_ST
			// 
			this.cmb_BarType_ST.FormattingEnabled = true;
			this.cmb_BarType_ST.Location = new System.Drawing.Point(284, 77);
			this.cmb_BarType_ST.Name = "cmb_BarType_ST";
			this.cmb_BarType_ST.Size = new System.Drawing.Size(66, 21);
			this.cmb_BarType_ST.TabIndex = 69;
			// 
			// txt_L1_ST
			// 
			this.txt_L1_ST.Location = new System.Drawing.Point(284, 105);
			this.txt_L1_ST.Name = "txt_L1_ST";
			this.txt_L1_ST.Size = new System.Drawing.Size(66, 20);
			this.txt_L1_ST.TabIndex = 68;
			this.txt_L1_ST.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// txt_Spacing_ST
			// 
			this.txt_Spacing_ST.Location = new System.Drawing.Point(284, 21);
			this.txt_Spacing_ST.Name = "txt_Spacing_ST";
			this.txt_Spacing_ST.Size = new System.Drawing.Size(66, 20);
			this.txt_Spacing_ST.TabIndex = 67;
			this.txt_Spacing_ST.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label10.Location = new System.Drawing.Point(184, 80);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(42, 13);
			this.label10.TabIndex = 66;
			this.label10.Text = "bartype";
			// 
			// lbl_L1_Staffe
			// 
			this.lbl_L1_Staffe.AutoSize = true;
			this.lbl_L1_Staffe.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_L1_Staffe.Location = new System.Drawing.Point(184, 108);
			this.lbl_L1_Staffe.Name = "lbl_L1_Staffe";
			this.lbl_L1_Staffe.Size = new System.Drawing.Size(19, 13);
			this.lbl_L1_Staffe.TabIndex = 65;
			this.lbl_L1_Staffe.Text = "L1";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label12.Location = new System.Drawing.Point(184, 24);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(44, 13);
			this.label12.TabIndex = 64;
			this.label12.Text = "spacing";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lbl_L2_Staffe);
			this.groupBox3.Controls.Add(this.txt_Spacing2_ST);
			this.groupBox3.Controls.Add(this.lbl_L1_Staffe);
			this.groupBox3.Controls.Add(this.cmbType_ST);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.ckNoneST);
			this.groupBox3.Controls.Add(this.txt_L2_ST);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.cmb_BarType_ST);
			this.groupBox3.Controls.Add(this.txt_Spacing_ST);
			this.groupBox3.Controls.Add(this.txt_L1_ST);
			this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBox3.Location = new System.Drawing.Point(12, 564);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(374, 159);
			this.groupBox3.TabIndex = 77;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "groupBox3";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cmbTemplate);
			this.groupBox4.Controls.Add(this.ckTemplate);
			this.groupBox4.Location = new System.Drawing.Point(15, 728);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(371, 55);
			this.groupBox4.TabIndex = 79;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "groupBox4";
			// 
			// ckTemplate
			// 
			this.ckTemplate.AutoSize = true;
			this.ckTemplate.Location = new System.Drawing.Point(6, 25);
			this.ckTemplate.Name = "ckTemplate";
			this.ckTemplate.Size = new System.Drawing.Size(70, 17);
			this.ckTemplate.TabIndex = 0;
			this.ckTemplate.Text = "Template";
			this.ckTemplate.UseVisualStyleBackColor = true;
			this.ckTemplate.CheckedChanged += new System.EventHandler(this.ckTemplate_CheckedChanged);
			// 
			// cmbTemplate
			// 
			this.cmbTemplate.Enabled = false;
			this.cmbTemplate.FormattingEnabled = true;
			this.cmbTemplate.Location = new System.Drawing.Point(121, 23);
			this.cmbTemplate.Name = "cmbTemplate";
			this.cmbTemplate.Size = new System.Drawing.Size(226, 21);
			this.cmbTemplate.TabIndex = 1;
			// 
			// FRM_PilastriPreset
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(597, 795);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.btmFinish);
			this.Controls.Add(this.btm_OK);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.btm_CANCEL);
			this.Controls.Add(this.groupBox1);
			this.Name = "FRM_PilastriPreset";
			this.Text = "Column Preset";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

        }

        #endregion
    }


}
