/*
 * Settings dialog for rebar length formatting, variable-length labels, hook annotations, image
 * text height and segment dimension type. The constructor builds the controls, fills their
 * captions from the Cs_PannelloSimplicity resource manager and culture, and loads the current
 * values from the static CS_Variabili fields. While the dialog is open, TextChanged and
 * CheckedChanged handlers keep two preview labels in step with the inputs. Clicking OK parses the
 * inputs back into CS_Variabili. It then writes each value under its Cs_Costanti key to a file
 * beside the executing assembly and disposes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Simplicity.Properties;

namespace Simplicity
{
	/// <summary>
	/// Modal-style settings form; it owns no settings itself, and every value lives in
	/// CS_Variabili, which other code reads after the form is gone.
	/// </summary>
	public class FRM_impostazioni : Form
	{
		private System.Windows.Forms.Label lblRebarUnit;

		private System.Windows.Forms.Label lblDecimal;

		private System.Windows.Forms.ComboBox cmbUnit;

		private System.Windows.Forms.Button button1;

		private System.Windows.Forms.Label lblPrefixVariableLength;

		private System.Windows.Forms.TextBox txtVariableLength;

		private System.Windows.Forms.Label lblDefaultDim;

		private System.Windows.Forms.TextBox txtDefaultDim;

		private System.Windows.Forms.CheckBox ckDimHook;

		private System.Windows.Forms.CheckBox ckAngoloHook;

		private System.Windows.Forms.Label lblFormatHook;
		/// <summary>
		/// Hook length format; must contain '#', which the preview replaces with a sample length.
		/// </summary>
		private System.Windows.Forms.TextBox txtL;

		/// <summary>
		/// Hook angle format; must contain '#', which the preview replaces with a sample angle.
		/// </summary>
		private System.Windows.Forms.TextBox txtAlfa;

		private System.Windows.Forms.Label label1;

		private System.Windows.Forms.Label label2;

		private System.Windows.Forms.Label lblPrev1;

		private System.Windows.Forms.Label lblPrev2;

		private System.Windows.Forms.Label lblUnitSymbol;
		/// <summary>
		/// Raw text for the rounding accuracy; it is parsed only when OK is clicked.
		/// </summary>
		private System.Windows.Forms.TextBox txtDecimal;

		private System.Windows.Forms.TextBox textImageTxtH;

		private System.Windows.Forms.Label lblImageTxtH;

		private System.Windows.Forms.Label label4;

		private System.Windows.Forms.Label lbl_variableLenghtTitle;

		private System.Windows.Forms.Label lblFormat;

		private System.Windows.Forms.TextBox txtSuffixVariableLength;

		private System.Windows.Forms.Label lblSuffixVariableLength;

		private System.Windows.Forms.TextBox txtMidVariableLength;

		private System.Windows.Forms.Label lblMidVariableLength;

		private System.Windows.Forms.Label lblSegmentDimension;

		private System.Windows.Forms.Label lblHooks;

		private System.Windows.Forms.Label lblImage;

		private System.Windows.Forms.Label lblPrevvariable2;

		private System.Windows.Forms.Label lblPrevvariable;

		private System.Windows.Forms.Label lblDimension;

		/// <summary>
		/// Together with rdExterior, this picks which Cs_Costanti segment dimension constant is
		/// stored.
		/// </summary>
		private System.Windows.Forms.RadioButton rdMidPlane;

		private System.Windows.Forms.RadioButton rdExterior;

		/// <summary>
		/// Disabled in the designer, so the user cannot edit it, but OK still saves whatever text
		/// it holds.
		/// </summary>
		private System.Windows.Forms.TextBox txtUnitSymbol;

		private IContainer components = null;

		public FRM_impostazioni()
		{
			// Must run first: every later line touches controls created here, and it also wires
			// the change handlers that the assignments below trigger.
			this.InitializeComponent();
			this.lblFormat.Text = Cs_PannelloSimplicity.rm.GetString("DLG_Format", Cs_PannelloSimplicity.cI);
			this.FillcmbUnit();
			// Selects the label of the stored unit; a selection happens only when that label is
			// one of the length units added by FillcmbUnit.
			this.cmbUnit.SelectedItem = LabelUtils.GetLabelForUnit(CS_Variabili.RebarLengthUnitTypeId);
			FormatOptions formatOptions = new FormatOptions(CS_Variabili.RebarLengthUnitTypeId);
			this.txtUnitSymbol.Text = CS_Variabili.RebarUnitSymbol;
			this.txtDecimal.Text = CS_Variabili.RebarLengthDecimalPlace.ToString();
			this.lblRebarUnit.Text = Cs_PannelloSimplicity.rm.GetString("DLGRebarLengthUnit", Cs_PannelloSimplicity.cI);
			this.lblDecimal.Text = Cs_PannelloSimplicity.rm.GetString("DLGRebarLengthDecimalPlace", Cs_PannelloSimplicity.cI);
			this.lblUnitSymbol.Text = Cs_PannelloSimplicity.rm.GetString("DLG_lblUnit", Cs_PannelloSimplicity.cI);
			this.lbl_variableLenghtTitle.Text = Cs_PannelloSimplicity.rm.GetString("DLGvariableLenght", Cs_PannelloSimplicity.cI);
			this.lblPrefixVariableLength.Text = Cs_PannelloSimplicity.rm.GetString("DLG_PrefixVariableLength", Cs_PannelloSimplicity.cI);
			this.lblMidVariableLength.Text = Cs_PannelloSimplicity.rm.GetString("DLG_MidVariableLength", Cs_PannelloSimplicity.cI);
			this.lblSuffixVariableLength.Text = Cs_PannelloSimplicity.rm.GetString("DLG_SuffixVariableLength", Cs_PannelloSimplicity.cI);
			this.lblPrevvariable.Text = Cs_PannelloSimplicity.rm.GetString("DLG_Preview", Cs_PannelloSimplicity.cI);
			// Computed while the three text boxes are still empty; the assignments just below fire
			// their TextChanged handlers, which rebuild the preview whenever the text actually
			// changes.
			this.lblPrevvariable2.Text = this.GetVariableLenghtPreview();
			this.txtVariableLength.Text = CS_Variabili.PrefissoVariableLength;
			this.txtMidVariableLength.Text = CS_Variabili.MidVariableLength;
			this.txtSuffixVariableLength.Text = CS_Variabili.SuffissoVariableLength;
			this.lblSegmentDimension.Text = Cs_PannelloSimplicity.rm.GetString("DLG_Dimension", Cs_PannelloSimplicity.cI);
			this.lblDefaultDim.Text = Cs_PannelloSimplicity.rm.GetString("DLG_DefaultDim", Cs_PannelloSimplicity.cI);
			this.lblHooks.Text = Cs_PannelloSimplicity.rm.GetString("DLG_Hooks", Cs_PannelloSimplicity.cI);
			this.ckDimHook.Text = Cs_PannelloSimplicity.rm.GetString("DLG_ckDimHook", Cs_PannelloSimplicity.cI);
			this.ckAngoloHook.Text = Cs_PannelloSimplicity.rm.GetString("DLG_ckAngleHook", Cs_PannelloSimplicity.cI);
			this.lblPrev1.Text = Cs_PannelloSimplicity.rm.GetString("DLG_PrevDimHooklbl1", Cs_PannelloSimplicity.cI);
			this.lblFormatHook.Text = Cs_PannelloSimplicity.rm.GetString("DLG_FormatDimHooklbl", Cs_PannelloSimplicity.cI);
			// Built from designer defaults; the following Text and Checked assignments fire the
			// hook handlers, which refresh this preview whenever a value differs.
			this.lblPrev2.Text = this.getHookStringPreview(this.ckDimHook.Checked ? this.txtL.Text : "", this.ckAngoloHook.Checked ? this.txtAlfa.Text : "");
			this.txtAlfa.Text = CS_Variabili.hookangleFormat;
			this.ckDimHook.Checked = CS_Variabili.hookLengthShow;
			this.ckAngoloHook.Checked = CS_Variabili.hookAngleShow;
			this.txtL.Text = CS_Variabili.hookLengthFormat;
			this.lblImageTxtH.Text = Cs_PannelloSimplicity.rm.GetString("DLG_ImageTxtHeight", Cs_PannelloSimplicity.cI);
			this.textImageTxtH.Text = CS_Variabili.imageTxtHeight.ToString();
			// defaultRebarLength is kept in Revit internal units and converted here into the
			// chosen display unit, e.g. 1 internal foot shows as 304.8 when the unit is
			// millimeters.
			double num = UnitUtils.ConvertFromInternalUnits(CS_Variabili.defaultRebarLength, CS_Variabili.RebarLengthUnitTypeId);
			this.txtDefaultDim.Text = num.ToString();
			this.Text = Cs_PannelloSimplicity.rm.GetString("DLG_Setting", Cs_PannelloSimplicity.cI);
			this.rdExterior.Text = Cs_PannelloSimplicity.rm.GetString("DLG_rdExterior", Cs_PannelloSimplicity.cI);
			this.rdMidPlane.Text = Cs_PannelloSimplicity.rm.GetString("DLG_rdMidPlane", Cs_PannelloSimplicity.cI);
			// If the stored type matches neither constant, both radios stay unchecked and OK will
			// then save the external value.
			this.rdExterior.Checked = CS_Variabili.rebarSegmentDimensionType == Cs_Costanti.SegmentDimensionExternal;
			this.rdMidPlane.Checked = CS_Variabili.rebarSegmentDimensionType == Cs_Costanti.SegmentDimensionMidPlane;
		}

		/// <summary>
		/// Fills each '#' with a fixed sample value and joins the two parts with a space, e.g.
		/// "L=#" and "#°" give "L=120 90°"; a disabled part arrives as "" and leaves a leading or
		/// trailing space.
		/// </summary>
		private string getHookStringPreview(string l, string alfa)
		{
			string text = l.Replace("#", "120");
			string text2 = alfa.Replace("#", "90");
			string result = text + " " + text2;
			return result;
		}

		/// <summary>
		/// Lists the display labels of the units Revit accepts for lengths; the combo box holds
		/// strings only, so OK maps a label back to its unit.
		/// </summary>
		private void FillcmbUnit()
		{
			this.cmbUnit.Items.Clear();
			foreach (ForgeTypeId current in from frg in UnitUtils.GetValidUnits(SpecTypeId.Length)
											select frg)
			{
				this.cmbUnit.Items.Add(LabelUtils.GetLabelForUnit(current));
			}
		}

		/// <summary>
		/// Shows prefix, middle and suffix around two sample values, e.g. "L=", "/" and "cm" give
		/// "L=100/100cm".
		/// </summary>
		private string GetVariableLenghtPreview()
		{
			return this.txtVariableLength.Text + "100" + this.txtMidVariableLength.Text + "100" + this.txtSuffixVariableLength.Text;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			string name = (string)this.cmbUnit.SelectedItem;
			IList<ForgeTypeId> allUnits = UnitUtils.GetAllUnits();
			// Takes the first unit in Revit's full list whose label equals the selected text.
			CS_Variabili.RebarLengthUnitTypeId = allUnits.Where((ForgeTypeId frg) => LabelUtils.GetLabelForUnit(frg) == name).FirstOrDefault<ForgeTypeId>();
			FormatValueOptions formatValueOption = new FormatValueOptions();
			FormatOptions formatOptions = new FormatOptions(CS_Variabili.RebarLengthUnitTypeId);
			double num = 1.0;
			// On failed parsing TryParse sets num to 0, so the 1.0 above does not survive; the
			// next line turns both unreadable text and an entered "0" into an accuracy of 1.
			double.TryParse(this.txtDecimal.Text, out num);
			num = ((num == 0.0) ? 1.0 : num);
			CS_Variabili.RebarLengthDecimalPlace = num;
			// The parsed number is used as Revit's rounding accuracy, not as a digit count: "0.01"
			// rounds to hundredths.
			formatOptions.Accuracy = num;
			formatValueOption.SetFormatOptions(formatOptions);
			CS_Variabili.FormatValueOptions = formatValueOption;
			CS_Variabili.PrefissoVariableLength = this.txtVariableLength.Text;
			CS_Variabili.MidVariableLength = this.txtMidVariableLength.Text;
			CS_Variabili.SuffissoVariableLength = this.txtSuffixVariableLength.Text;
			double num2 = 0.0;
			double.TryParse(this.txtDefaultDim.Text, out num2);
			// The typed value is read in the chosen unit and stored internally, e.g. 500
			// millimeters becomes about 1.64 feet; unreadable text stays 0.
			num2 = UnitUtils.ConvertToInternalUnits(num2, CS_Variabili.RebarLengthUnitTypeId);
			CS_Variabili.defaultRebarLength = num2;
			CS_Variabili.hookLengthShow = this.ckDimHook.Checked;
			CS_Variabili.hookAngleShow = this.ckAngoloHook.Checked;
			CS_Variabili.hookLengthFormat = this.txtL.Text;
			CS_Variabili.hookangleFormat = this.txtAlfa.Text;
			CS_Variabili.RebarUnitSymbol = this.txtUnitSymbol.Text;
			int num3 = 0;
			// Unreadable text stores a height of 0.
			int.TryParse(this.textImageTxtH.Text, out num3);
			CS_Variabili.imageTxtHeight = num3;
			string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			string text = directoryName + "\\" + Resources.DEFAULT_LanguageFileName;
			// Anything other than mid plane, including neither radio being checked, is saved as
			// external.
			CS_Variabili.rebarSegmentDimensionType = ((this.rdMidPlane.Checked) ? Cs_Costanti.SegmentDimensionMidPlane : Cs_Costanti.SegmentDimensionExternal);
			if (!File.Exists(text))
			{
				base.Dispose();
			}
			// Each setting is written as its own keyed entry, so the order of these calls does not
			// link them; the unit is saved by its ForgeTypeId string.
			CS_FileUtility.WriteParameter(text, Cs_Costanti.RebarLengthUnitTypeId, CS_Variabili.RebarLengthUnitTypeId.TypeId);
			CS_FileUtility.WriteParameter(text, Cs_Costanti.RebarNumberDecimalPlace, CS_Variabili.RebarLengthDecimalPlace.ToString());
			CS_FileUtility.WriteParameter(text, Cs_Costanti.RebarSymbolType, this.txtUnitSymbol.Text);
			CS_FileUtility.WriteParameter(text, Cs_Costanti.RebarPrefixVaryingLength, CS_Variabili.PrefissoVariableLength);
			CS_FileUtility.WriteParameter(text, Cs_Costanti.RebarMidVaryingLength, CS_Variabili.MidVariableLength);
			CS_FileUtility.WriteParameter(text, Cs_Costanti.RebarSuffixVaryingLength, CS_Variabili.SuffissoVariableLength);
			// Saved in internal units, matching the constructor, which converts back when the form
			// next opens.
			CS_FileUtility.WriteParameter(text, Cs_Costanti.DefaultRebarDim, CS_Variabili.defaultRebarLength.ToString());
			CS_FileUtility.WriteParameter(text, Cs_Costanti.hookangleFormat, CS_Variabili.hookangleFormat);
			CS_FileUtility.WriteParameter(text, Cs_Costanti.hookLengthFormat, CS_Variabili.hookLengthFormat);
			CS_FileUtility.WriteParameter(text, Cs_Costanti.hookLengthShow, CS_Variabili.hookLengthShow.ToString());
			CS_FileUtility.WriteParameter(text, Cs_Costanti.hookanglehShow, CS_Variabili.hookAngleShow.ToString());
			CS_FileUtility.WriteParameter(text, Cs_Costanti.imageTextHeight, CS_Variabili.imageTxtHeight.ToString());
			CS_FileUtility.WriteParameter(text, Cs_Costanti.rebarSegmentDimensionType, CS_Variabili.rebarSegmentDimensionType.ToString());
			// Closes the form once all values are stored and written.
			base.Dispose();
		}

		private void cmbUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			string name = (string)this.cmbUnit.SelectedItem;
			IList<ForgeTypeId> allUnits = UnitUtils.GetAllUnits();
			ForgeTypeId selectedUnitTypeId = allUnits.Where((ForgeTypeId frg) => LabelUtils.GetLabelForUnit(frg) == name).FirstOrDefault<ForgeTypeId>();
			FormatOptions formatOptions = new FormatOptions(selectedUnitTypeId);
		}

		/// <summary>
		/// CheckedChanged handler of ckDimHook; an unchecked box drops its part from the hook
		/// preview.
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e)
		{
			this.lblPrev2.Text = this.getHookStringPreview(this.ckDimHook.Checked ? this.txtL.Text : "", this.ckAngoloHook.Checked ? this.txtAlfa.Text : "");
		}

		private void txtL_TextChanged(object sender, EventArgs e)
		{
			this.lblPrev2.Text = this.getHookStringPreview(this.ckDimHook.Checked ? this.txtL.Text : "", this.ckAngoloHook.Checked ? this.txtAlfa.Text : "");
		}

		private void txtAlfa_TextChanged(object sender, EventArgs e)
		{
			this.lblPrev2.Text = this.getHookStringPreview(this.ckDimHook.Checked ? this.txtL.Text : "", this.ckAngoloHook.Checked ? this.txtAlfa.Text : "");
		}

		/// <summary>
		/// Same preview rebuild for the angle checkbox, so both boxes and both format fields stay
		/// in sync.
		/// </summary>
		private void ckAngoloHook_CheckedChanged(object sender, EventArgs e)
		{
			this.lblPrev2.Text = this.getHookStringPreview(this.ckDimHook.Checked ? this.txtL.Text : "", this.ckAngoloHook.Checked ? this.txtAlfa.Text : "");
		}

		/// <summary>
		/// Rejects a length format without the '#' placeholder by warning and pulling focus back to
		/// the field.
		/// </summary>
		private void txtL_Leave(object sender, EventArgs e)
		{
			int num = this.txtL.Text.IndexOf("#");
			if (num < 0)
			{
				TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_needCancelletto", Cs_PannelloSimplicity.cI));
				this.txtL.Focus();
			}
		}

		/// <summary>
		/// Same '#' check for the angle format.
		/// </summary>
		private void txtAlfa_Leave(object sender, EventArgs e)
		{
			int num = this.txtAlfa.Text.IndexOf("#");
			if (num < 0)
			{
				TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_needCancelletto", Cs_PannelloSimplicity.cI));
				this.txtAlfa.Focus();
			}
		}

		private void lblPrefixVariableLength_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The three variable-length fields share GetVariableLenghtPreview, so a change to any of
		/// them refreshes the same label.
		/// </summary>
		private void txtVariableLength_TextChanged(object sender, EventArgs e)
		{
			this.lblPrevvariable2.Text = this.GetVariableLenghtPreview();
		}

		private void txtMidVariableLength_TextChanged(object sender, EventArgs e)
		{
			this.lblPrevvariable2.Text = this.GetVariableLenghtPreview();
		}

		private void txtSuffixVariableLength_TextChanged(object sender, EventArgs e)
		{
			this.lblPrevvariable2.Text = this.GetVariableLenghtPreview();
		}

		/// <summary>
		/// Releases the designer container's components before the base form's disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: creates and places the controls and attaches every event handler used
		/// above. Its default texts "50", "#" and "30" are overwritten by the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblRebarUnit = new System.Windows.Forms.Label();
			this.lblDecimal = new System.Windows.Forms.Label();
			this.cmbUnit = new System.Windows.Forms.ComboBox();
			this.button1 = new System.Windows.Forms.Button();
			this.lblPrefixVariableLength = new System.Windows.Forms.Label();
			this.txtVariableLength = new System.Windows.Forms.TextBox();
			this.lblDefaultDim = new System.Windows.Forms.Label();
			this.txtDefaultDim = new System.Windows.Forms.TextBox();
			this.ckDimHook = new System.Windows.Forms.CheckBox();
			this.ckAngoloHook = new System.Windows.Forms.CheckBox();
			this.lblFormatHook = new System.Windows.Forms.Label();
			this.txtL = new System.Windows.Forms.TextBox();
			this.txtAlfa = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lblPrev1 = new System.Windows.Forms.Label();
			this.lblPrev2 = new System.Windows.Forms.Label();
			this.lblUnitSymbol = new System.Windows.Forms.Label();
			this.txtDecimal = new System.Windows.Forms.TextBox();
			this.textImageTxtH = new System.Windows.Forms.TextBox();
			this.lblImageTxtH = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbl_variableLenghtTitle = new System.Windows.Forms.Label();
			this.lblFormat = new System.Windows.Forms.Label();
			this.txtSuffixVariableLength = new System.Windows.Forms.TextBox();
			this.lblSuffixVariableLength = new System.Windows.Forms.Label();
			this.txtMidVariableLength = new System.Windows.Forms.TextBox();
			this.lblMidVariableLength = new System.Windows.Forms.Label();
			this.lblSegmentDimension = new System.Windows.Forms.Label();
			this.lblHooks = new System.Windows.Forms.Label();
			this.lblImage = new System.Windows.Forms.Label();
			this.lblPrevvariable2 = new System.Windows.Forms.Label();
			this.lblPrevvariable = new System.Windows.Forms.Label();
			this.lblDimension = new System.Windows.Forms.Label();
			this.rdMidPlane = new System.Windows.Forms.RadioButton();
			this.rdExterior = new System.Windows.Forms.RadioButton();
			this.txtUnitSymbol = new System.Windows.Forms.TextBox();
			base.SuspendLayout();
			this.lblRebarUnit.AutoSize = true;
			this.lblRebarUnit.Location = new System.Drawing.Point(19, 34);
			this.lblRebarUnit.Name = "lblRebarUnit";
			this.lblRebarUnit.Size = new System.Drawing.Size(36, 13);
			this.lblRebarUnit.TabIndex = 0;
			this.lblRebarUnit.Text = "lblUnit";
			this.lblDecimal.AutoSize = true;
			this.lblDecimal.Location = new System.Drawing.Point(19, 60);
			this.lblDecimal.Name = "lblDecimal";
			this.lblDecimal.Size = new System.Drawing.Size(55, 13);
			this.lblDecimal.TabIndex = 1;
			this.lblDecimal.Text = "lblDecimal";
			this.cmbUnit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cmbUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbUnit.FormattingEnabled = true;
			this.cmbUnit.Location = new System.Drawing.Point(164, 31);
			this.cmbUnit.Name = "cmbUnit";
			this.cmbUnit.Size = new System.Drawing.Size(123, 21);
			this.cmbUnit.TabIndex = 2;
			this.cmbUnit.SelectedIndexChanged += new EventHandler(this.cmbUnit_SelectedIndexChanged);
			this.button1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.button1.Location = new System.Drawing.Point(166, 604);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(121, 28);
			this.button1.TabIndex = 4;
			this.button1.Text = "OK";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.lblPrefixVariableLength.AutoSize = true;
			this.lblPrefixVariableLength.Location = new System.Drawing.Point(19, 152);
			this.lblPrefixVariableLength.Name = "lblPrefixVariableLength";
			this.lblPrefixVariableLength.Size = new System.Drawing.Size(32, 13);
			this.lblPrefixVariableLength.TabIndex = 5;
			this.lblPrefixVariableLength.Text = "prefix";
			this.lblPrefixVariableLength.Click += new EventHandler(this.lblPrefixVariableLength_Click);
			this.txtVariableLength.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.txtVariableLength.Location = new System.Drawing.Point(166, 145);
			this.txtVariableLength.Name = "txtVariableLength";
			this.txtVariableLength.Size = new System.Drawing.Size(121, 20);
			this.txtVariableLength.TabIndex = 6;
			this.txtVariableLength.TextChanged += new EventHandler(this.txtVariableLength_TextChanged);
			this.lblDefaultDim.AutoSize = true;
			this.lblDefaultDim.Location = new System.Drawing.Point(19, 303);
			this.lblDefaultDim.Name = "lblDefaultDim";
			this.lblDefaultDim.Size = new System.Drawing.Size(58, 13);
			this.lblDefaultDim.TabIndex = 7;
			this.lblDefaultDim.Text = "default dim";
			this.txtDefaultDim.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.txtDefaultDim.Location = new System.Drawing.Point(166, 300);
			this.txtDefaultDim.Name = "txtDefaultDim";
			this.txtDefaultDim.Size = new System.Drawing.Size(121, 20);
			this.txtDefaultDim.TabIndex = 8;
			this.txtDefaultDim.Text = "50";
			this.ckDimHook.AutoSize = true;
			this.ckDimHook.Location = new System.Drawing.Point(22, 367);
			this.ckDimHook.Name = "ckDimHook";
			this.ckDimHook.Size = new System.Drawing.Size(73, 17);
			this.ckDimHook.TabIndex = 9;
			this.ckDimHook.Text = "dim uncini";
			this.ckDimHook.UseVisualStyleBackColor = true;
			this.ckDimHook.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
			this.ckAngoloHook.AutoSize = true;
			this.ckAngoloHook.Location = new System.Drawing.Point(22, 390);
			this.ckAngoloHook.Name = "ckAngoloHook";
			this.ckAngoloHook.Size = new System.Drawing.Size(89, 17);
			this.ckAngoloHook.TabIndex = 10;
			this.ckAngoloHook.Text = "angolo uncini";
			this.ckAngoloHook.UseVisualStyleBackColor = true;
			this.ckAngoloHook.CheckedChanged += new EventHandler(this.ckAngoloHook_CheckedChanged);
			this.lblFormatHook.AutoSize = true;
			this.lblFormatHook.Location = new System.Drawing.Point(20, 420);
			this.lblFormatHook.Name = "lblFormatHook";
			this.lblFormatHook.Size = new System.Drawing.Size(36, 13);
			this.lblFormatHook.TabIndex = 11;
			this.lblFormatHook.Text = "format";
			this.txtL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtL.Location = new System.Drawing.Point(164, 420);
			this.txtL.Name = "txtL";
			this.txtL.Size = new System.Drawing.Size(50, 20);
			this.txtL.TabIndex = 12;
			this.txtL.Text = "#";
			this.txtL.TextChanged += new EventHandler(this.txtL_TextChanged);
			this.txtL.Leave += new EventHandler(this.txtL_Leave);
			this.txtAlfa.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.txtAlfa.Location = new System.Drawing.Point(229, 420);
			this.txtAlfa.Name = "txtAlfa";
			this.txtAlfa.Size = new System.Drawing.Size(50, 20);
			this.txtAlfa.TabIndex = 14;
			this.txtAlfa.Text = "#";
			this.txtAlfa.TextChanged += new EventHandler(this.txtAlfa_TextChanged);
			this.txtAlfa.Leave += new EventHandler(this.txtAlfa_Leave);
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(165, 404);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(22, 13);
			this.label1.TabIndex = 13;
			this.label1.Text = "L =";
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(226, 404);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 13);
			this.label2.TabIndex = 15;
			this.label2.Text = "alfa";
			this.lblPrev1.AutoSize = true;
			this.lblPrev1.Location = new System.Drawing.Point(20, 448);
			this.lblPrev1.Name = "lblPrev1";
			this.lblPrev1.Size = new System.Drawing.Size(44, 13);
			this.lblPrev1.TabIndex = 16;
			this.lblPrev1.Text = "preview";
			this.lblPrev2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblPrev2.AutoSize = true;
			this.lblPrev2.Location = new System.Drawing.Point(165, 448);
			this.lblPrev2.Name = "lblPrev2";
			this.lblPrev2.Size = new System.Drawing.Size(28, 13);
			this.lblPrev2.TabIndex = 17;
			this.lblPrev2.Text = "prev";
			this.lblUnitSymbol.AutoSize = true;
			this.lblUnitSymbol.Enabled = false;
			this.lblUnitSymbol.Location = new System.Drawing.Point(18, 86);
			this.lblUnitSymbol.Name = "lblUnitSymbol";
			this.lblUnitSymbol.Size = new System.Drawing.Size(61, 13);
			this.lblUnitSymbol.TabIndex = 21;
			this.lblUnitSymbol.Text = "Unit symbol";
			this.txtDecimal.Location = new System.Drawing.Point(166, 58);
			this.txtDecimal.Name = "txtDecimal";
			this.txtDecimal.Size = new System.Drawing.Size(121, 20);
			this.txtDecimal.TabIndex = 22;
			this.textImageTxtH.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.textImageTxtH.Location = new System.Drawing.Point(166, 497);
			this.textImageTxtH.Name = "textImageTxtH";
			this.textImageTxtH.Size = new System.Drawing.Size(50, 20);
			this.textImageTxtH.TabIndex = 24;
			this.textImageTxtH.Text = "30";
			this.lblImageTxtH.AutoSize = true;
			this.lblImageTxtH.Location = new System.Drawing.Point(14, 500);
			this.lblImageTxtH.Name = "lblImageTxtH";
			this.lblImageTxtH.Size = new System.Drawing.Size(88, 13);
			this.lblImageTxtH.TabIndex = 23;
			this.lblImageTxtH.Text = "Image text height";
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(222, 500);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(28, 13);
			this.label4.TabIndex = 25;
			this.label4.Text = "pixel";
			this.lbl_variableLenghtTitle.AutoSize = true;
			this.lbl_variableLenghtTitle.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lbl_variableLenghtTitle.Location = new System.Drawing.Point(8, 122);
			this.lbl_variableLenghtTitle.Name = "lbl_variableLenghtTitle";
			this.lbl_variableLenghtTitle.Size = new System.Drawing.Size(88, 13);
			this.lbl_variableLenghtTitle.TabIndex = 26;
			this.lbl_variableLenghtTitle.Text = "Varibile lenght";
			this.lblFormat.AutoSize = true;
			this.lblFormat.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblFormat.Location = new System.Drawing.Point(8, 9);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new System.Drawing.Size(66, 13);
			this.lblFormat.TabIndex = 27;
			this.lblFormat.Text = "Formatting";
			this.txtSuffixVariableLength.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.txtSuffixVariableLength.Location = new System.Drawing.Point(166, 195);
			this.txtSuffixVariableLength.Name = "txtSuffixVariableLength";
			this.txtSuffixVariableLength.Size = new System.Drawing.Size(121, 20);
			this.txtSuffixVariableLength.TabIndex = 29;
			this.txtSuffixVariableLength.TextChanged += new EventHandler(this.txtSuffixVariableLength_TextChanged);
			this.lblSuffixVariableLength.AutoSize = true;
			this.lblSuffixVariableLength.Location = new System.Drawing.Point(19, 202);
			this.lblSuffixVariableLength.Name = "lblSuffixVariableLength";
			this.lblSuffixVariableLength.Size = new System.Drawing.Size(31, 13);
			this.lblSuffixVariableLength.TabIndex = 28;
			this.lblSuffixVariableLength.Text = "suffix";
			this.txtMidVariableLength.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.txtMidVariableLength.Location = new System.Drawing.Point(166, 170);
			this.txtMidVariableLength.Name = "txtMidVariableLength";
			this.txtMidVariableLength.Size = new System.Drawing.Size(121, 20);
			this.txtMidVariableLength.TabIndex = 31;
			this.txtMidVariableLength.TextChanged += new EventHandler(this.txtMidVariableLength_TextChanged);
			this.lblMidVariableLength.AutoSize = true;
			this.lblMidVariableLength.Location = new System.Drawing.Point(19, 177);
			this.lblMidVariableLength.Name = "lblMidVariableLength";
			this.lblMidVariableLength.Size = new System.Drawing.Size(34, 13);
			this.lblMidVariableLength.TabIndex = 30;
			this.lblMidVariableLength.Text = "inside";
			this.lblSegmentDimension.AutoSize = true;
			this.lblSegmentDimension.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblSegmentDimension.Location = new System.Drawing.Point(8, 275);
			this.lblSegmentDimension.Name = "lblSegmentDimension";
			this.lblSegmentDimension.Size = new System.Drawing.Size(46, 13);
			this.lblSegmentDimension.TabIndex = 32;
			this.lblSegmentDimension.Text = "Lenght";
			this.lblHooks.AutoSize = true;
			this.lblHooks.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblHooks.Location = new System.Drawing.Point(8, 340);
			this.lblHooks.Name = "lblHooks";
			this.lblHooks.Size = new System.Drawing.Size(43, 13);
			this.lblHooks.TabIndex = 33;
			this.lblHooks.Text = "Hooks";
			this.lblImage.AutoSize = true;
			this.lblImage.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblImage.Location = new System.Drawing.Point(8, 474);
			this.lblImage.Name = "lblImage";
			this.lblImage.Size = new System.Drawing.Size(47, 13);
			this.lblImage.TabIndex = 34;
			this.lblImage.Text = "Images";
			this.lblPrevvariable2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.lblPrevvariable2.AutoSize = true;
			this.lblPrevvariable2.Location = new System.Drawing.Point(165, 227);
			this.lblPrevvariable2.Name = "lblPrevvariable2";
			this.lblPrevvariable2.Size = new System.Drawing.Size(28, 13);
			this.lblPrevvariable2.TabIndex = 36;
			this.lblPrevvariable2.Text = "prev";
			this.lblPrevvariable.AutoSize = true;
			this.lblPrevvariable.Location = new System.Drawing.Point(20, 227);
			this.lblPrevvariable.Name = "lblPrevvariable";
			this.lblPrevvariable.Size = new System.Drawing.Size(44, 13);
			this.lblPrevvariable.TabIndex = 35;
			this.lblPrevvariable.Text = "preview";
			this.lblDimension.AutoSize = true;
			this.lblDimension.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblDimension.Location = new System.Drawing.Point(8, 534);
			this.lblDimension.Name = "lblDimension";
			this.lblDimension.Size = new System.Drawing.Size(103, 13);
			this.lblDimension.TabIndex = 37;
			this.lblDimension.Text = "Rebar Dimension";
			this.rdMidPlane.AutoSize = true;
			this.rdMidPlane.Location = new System.Drawing.Point(13, 555);
			this.rdMidPlane.Name = "rdMidPlane";
			this.rdMidPlane.Size = new System.Drawing.Size(70, 17);
			this.rdMidPlane.TabIndex = 38;
			this.rdMidPlane.TabStop = true;
			this.rdMidPlane.Text = "mid plane";
			this.rdMidPlane.UseVisualStyleBackColor = true;
			this.rdExterior.AutoSize = true;
			this.rdExterior.Location = new System.Drawing.Point(13, 578);
			this.rdExterior.Name = "rdExterior";
			this.rdExterior.Size = new System.Drawing.Size(62, 17);
			this.rdExterior.TabIndex = 39;
			this.rdExterior.TabStop = true;
			this.rdExterior.Text = "external";
			this.rdExterior.UseVisualStyleBackColor = true;
			this.txtUnitSymbol.Enabled = false;
			this.txtUnitSymbol.Location = new System.Drawing.Point(164, 86);
			this.txtUnitSymbol.Name = "txtUnitSymbol";
			this.txtUnitSymbol.Size = new System.Drawing.Size(123, 20);
			this.txtUnitSymbol.TabIndex = 40;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(293, 643);
			base.Controls.Add(this.txtUnitSymbol);
			base.Controls.Add(this.rdExterior);
			base.Controls.Add(this.rdMidPlane);
			base.Controls.Add(this.lblDimension);
			base.Controls.Add(this.lblPrevvariable2);
			base.Controls.Add(this.lblPrevvariable);
			base.Controls.Add(this.lblImage);
			base.Controls.Add(this.lblHooks);
			base.Controls.Add(this.lblSegmentDimension);
			base.Controls.Add(this.txtMidVariableLength);
			base.Controls.Add(this.lblMidVariableLength);
			base.Controls.Add(this.txtSuffixVariableLength);
			base.Controls.Add(this.lblSuffixVariableLength);
			base.Controls.Add(this.lblFormat);
			base.Controls.Add(this.lbl_variableLenghtTitle);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.textImageTxtH);
			base.Controls.Add(this.lblImageTxtH);
			base.Controls.Add(this.txtDecimal);
			base.Controls.Add(this.lblUnitSymbol);
			base.Controls.Add(this.lblPrev2);
			base.Controls.Add(this.lblPrev1);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.txtAlfa);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.txtL);
			base.Controls.Add(this.lblFormatHook);
			base.Controls.Add(this.ckAngoloHook);
			base.Controls.Add(this.ckDimHook);
			base.Controls.Add(this.txtDefaultDim);
			base.Controls.Add(this.lblDefaultDim);
			base.Controls.Add(this.txtVariableLength);
			base.Controls.Add(this.lblPrefixVariableLength);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.cmbUnit);
			base.Controls.Add(this.lblDecimal);
			base.Controls.Add(this.lblRebarUnit);
			base.Name = "FRM_impostazioni";
			this.Text = "Form1";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
