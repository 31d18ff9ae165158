/*
 * Edits one CS_UtilityGrid: the user picks the grid it links to from the supplied list and types
 * its offset in the document's display length unit. OK converts the text back to internal units,
 * writes both values straight into the object given to the constructor, then disposes the form.
 * Cancel disposes it without writing. Delete runs no code; its Abort DialogResult is all a modal
 * caller gets from it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Simplicity
{
    internal class FRM_UtilityGridSet : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        private CS_UtilityGrid utilityGrid;

        /// <summary>
        /// Length unit from the document's display settings, used both to show the offset and to
        /// convert the typed value back.
        /// </summary>
        private ForgeTypeId sut;

        private System.Windows.Forms.Button button1;

        private System.Windows.Forms.Button button2;

        private System.Windows.Forms.ComboBox cmbB1;

        private System.Windows.Forms.TextBox txtOffset;

        private System.Windows.Forms.Label lblOffset;

        private System.Windows.Forms.Label lblLivello;

        private System.Windows.Forms.Label lblUnit;

        private System.Windows.Forms.Button btDelete;

        public FRM_UtilityGridSet(Document doc, List<CS_UtilityGrid> lista, CS_UtilityGrid utilityGrid)
        {
            this.InitializeComponent();
            this.utilityGrid = utilityGrid;
            sut = doc.GetUnits().GetFormatOptions(SpecTypeId.Length).GetUnitTypeId();
            // The abbreviation table is keyed by the hash code of the unit id.
            lblUnit.Text = Cs_Costanti.UnitTypeIdAbbreviation[sut.GetHashCode()];
            // The stored offset is in internal units. It is shown converted, with three decimals
            // in the current culture.
            this.txtOffset.Text = UnitUtils.ConvertFromInternalUnits(utilityGrid.offsetFromGrid, sut).ToString("0.000");
            foreach (CS_UtilityGrid element in lista)
            {
                this.cmbB1.Items.Add(element);
            }
            this.cmbB1.DisplayMember = "Name";
            // List entries are displayed by their Name property, and the grid currently linked is
            // preselected.
            this.cmbB1.SelectedItem = utilityGrid.linkedGrid;
            this.Text = Cs_PannelloSimplicity.rm.GetString("FRM_UtilityLevel_Name", Cs_PannelloSimplicity.cI);
            lblLivello.Text = Cs_PannelloSimplicity.rm.GetString("FRM_UtilityLevel_Livel", Cs_PannelloSimplicity.cI);
            lblOffset.Text = Cs_PannelloSimplicity.rm.GetString("FRM_UtilityLevel_Offset", Cs_PannelloSimplicity.cI);
        }

        private void UserComboSelection_Load(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                double d;
                // TryParse uses the current culture, which matches the format used to fill the
                // box. Text that cannot be parsed shows a warning and leaves the form open.
                if (double.TryParse(this.txtOffset.Text, out d))
                {
                    // With nothing selected the existing link is kept and only the offset changes.
                    if (this.cmbB1.SelectedItem != null)
                        this.utilityGrid.linkedGrid = (CS_UtilityGrid)this.cmbB1.SelectedItem;
                    this.utilityGrid.offsetFromGrid = UnitUtils.ConvertToInternalUnits(d, this.sut);
                   
                    // Disposing closes the form. The edited object is the caller's own instance,
                    // so nothing else needs to be returned.
                    base.Dispose();
                }
                else
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_NotNumericVal", Cs_PannelloSimplicity.cI));
                    return;
                }
            }
            catch (System.Exception ex1)
            {
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            base.Dispose();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
        }

        private void btDelete_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.cmbB1 = new System.Windows.Forms.ComboBox();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.lblOffset = new System.Windows.Forms.Label();
            this.lblLivello = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.btDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(190, 91);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 20);
            this.button1.TabIndex = 0;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(104, 91);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 20);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cencel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // cmbB1
            // 
            this.cmbB1.FormattingEnabled = true;
            this.cmbB1.Location = new System.Drawing.Point(104, 21);
            this.cmbB1.Name = "cmbB1";
            this.cmbB1.Size = new System.Drawing.Size(171, 21);
            this.cmbB1.TabIndex = 2;
            // 
            // txtOffset
            // 
            this.txtOffset.Location = new System.Drawing.Point(170, 50);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.Size = new System.Drawing.Size(100, 20);
            this.txtOffset.TabIndex = 3;
            this.txtOffset.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point(12, 53);
            this.lblOffset.Name = "lblOffset";
            this.lblOffset.Size = new System.Drawing.Size(35, 13);
            this.lblOffset.TabIndex = 4;
            this.lblOffset.Text = "label1";
            // 
            // lblLivello
            // 
            this.lblLivello.AutoSize = true;
            this.lblLivello.Location = new System.Drawing.Point(12, 24);
            this.lblLivello.Name = "lblLivello";
            this.lblLivello.Size = new System.Drawing.Size(35, 13);
            this.lblLivello.TabIndex = 5;
            this.lblLivello.Text = "label2";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(129, 53);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(35, 13);
            this.lblUnit.TabIndex = 6;
            this.lblUnit.Text = "label1";
            // 
            // btDelete
            // 
            this.btDelete.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btDelete.Location = new System.Drawing.Point(15, 91);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(83, 20);
            this.btDelete.TabIndex = 7;
            this.btDelete.Text = "Delete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // FRM_UtilityGridSet
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(276, 123);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblLivello);
            this.Controls.Add(this.lblOffset);
            this.Controls.Add(this.txtOffset);
            this.Controls.Add(this.cmbB1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "FRM_UtilityLevelSet";
            this.Text = "UserComboSelection";
            this.Load += new System.EventHandler(this.UserComboSelection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
