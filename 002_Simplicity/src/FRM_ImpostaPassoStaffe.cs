/*
 * Lets the user edit a stirrup spacing value. The value arrives in Revit internal units and is
 * shown in the project's display unit for reinforcement spacing, with its abbreviation. OK parses
 * the text, converts it back to internal units into retVal and closes with OK. Non-numeric text
 * shows a warning and leaves the dialog open. Cancel keeps retVal at the passed value.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Windows.Forms;

namespace Simplicity
{
    /// <summary>
    /// Imposta il passo di un tratto di staffe: il valore arriva e torna (retVal) in unità interne,
    /// e si mostra nell'unità di progetto di SpecTypeId.ReinforcementSpacing.
    /// </summary>
    internal class FRM_ImpostaPassoStaffe : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        public double retVal;

        private ForgeTypeId sut;

        private System.Windows.Forms.Button button1;

        private System.Windows.Forms.Button button2;

        private System.Windows.Forms.TextBox txtPasso;

        private System.Windows.Forms.Label lblPasso;

        private System.Windows.Forms.Label lblUnit;

        public FRM_ImpostaPassoStaffe(Document doc, double passo)
        {
            this.InitializeComponent();
            this.retVal = passo;
            // The unit shown and parsed is the one the project format options set for
            // reinforcement spacing.
            sut = doc.GetUnits().GetFormatOptions(SpecTypeId.ReinforcementSpacing).GetUnitTypeId();
            lblUnit.Text = Cs_Costanti.UnitTypeIdAbbreviation[sut.GetHashCode()];
            // Example: with millimetres, an internal 0.5 (feet) converts to 152.4 and is shown as
            // "152.400". The format uses the current culture, the same one TryParse reads back.
            this.txtPasso.Text = UnitUtils.ConvertFromInternalUnits(passo, sut).ToString("0.000");
            this.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Staffe", Cs_PannelloSimplicity.cI);
            lblPasso.Text = Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_Sapcing", Cs_PannelloSimplicity.cI);
        }

        /// <summary>
        /// The designer sets no DialogResult on this button, so the form closes only when the parse
        /// succeeds.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            double d;
            if (double.TryParse(this.txtPasso.Text, out d))
            {
                this.retVal = UnitUtils.ConvertToInternalUnits(d, this.sut);
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_NotNumericVal", Cs_PannelloSimplicity.cI));
            }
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
            this.txtPasso = new System.Windows.Forms.TextBox();
            this.lblPasso = new System.Windows.Forms.Label();
            this.lblUnit = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button1.Location = new System.Drawing.Point(190, 62);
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
            this.button2.Location = new System.Drawing.Point(104, 62);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 20);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // txtPasso
            // 
            this.txtPasso.Location = new System.Drawing.Point(170, 21);
            this.txtPasso.Name = "txtPasso";
            this.txtPasso.Size = new System.Drawing.Size(100, 20);
            this.txtPasso.TabIndex = 2;
            // 
            // lblPasso
            // 
            this.lblPasso.AutoSize = true;
            this.lblPasso.Location = new System.Drawing.Point(12, 24);
            this.lblPasso.Name = "lblPasso";
            this.lblPasso.Size = new System.Drawing.Size(35, 13);
            this.lblPasso.TabIndex = 3;
            this.lblPasso.Text = "label1";
            // 
            // lblUnit
            // 
            this.lblUnit.AutoSize = true;
            this.lblUnit.Location = new System.Drawing.Point(129, 24);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(35, 13);
            this.lblUnit.TabIndex = 4;
            this.lblUnit.Text = "label2";
            // 
            // FRM_ImpostaPassoStaffe
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(282, 94);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblPasso);
            this.Controls.Add(this.txtPasso);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "FRM_ImpostaPassoStaffe";
            this.Text = "FRM_ImpostaPassoStaffe";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
