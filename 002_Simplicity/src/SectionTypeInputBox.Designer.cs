using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Simplicity
{
    partial class FRM_SectionTypeInputBox
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ViewFamilyType ViewFamilySectionType;
        public View ViewTemplate;
        
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox txtViewSuffix;
        private System.Windows.Forms.Label lblSuffix;
        private System.Windows.Forms.ComboBox cmbViewType;
        private System.Windows.Forms.CheckBox ckClose;
        private System.Windows.Forms.TextBox txtGrop;
        private System.Windows.Forms.Label lblGroup;

        public string viewName = "View";
        public bool closeALl = false;
        public string viewGroup = "";
        private System.Windows.Forms.CheckBox ckGroup;
        private System.Windows.Forms.ComboBox cmbViewTemplate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;


        public FRM_SectionTypeInputBox(List<ViewFamilyType> lstV, List<View> lstViewTempplate)
        {
            InitializeComponent();

            if (lstV != null)
            {
                foreach (ViewFamilyType vft in lstV)
                    cmbViewType.Items.Add(vft);
            }

            if (lstViewTempplate != null)
            {
                foreach (View vft in lstViewTempplate)
                    cmbViewTemplate.Items.Add(vft);
            }

            cmbViewType.DisplayMember = "Name";
            cmbViewTemplate.DisplayMember = "Name";

            if (cmbViewType.Items.Count > 0) cmbViewType.SelectedIndex = 0;
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            viewName = txtViewSuffix.Text;

            ViewFamilySectionType = cmbViewType.SelectedItem as ViewFamilyType;

            if (cmbViewTemplate.SelectedIndex == -1)
            {
                ViewTemplate = null;
            }
            else
            {
                ViewTemplate = cmbViewTemplate.SelectedItem as View; 
            }
            
            closeALl = ckClose.Checked;
            viewGroup = ckGroup.Checked ? txtGrop.Text : "";

            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void ckGroup_CheckedChanged(object sender, System.EventArgs e)
        {
            txtGrop.Enabled = ckGroup.Checked;
        }

        /// <summary>
        /// Liberare tutte le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.txtViewSuffix = new System.Windows.Forms.TextBox();
            this.lblSuffix = new System.Windows.Forms.Label();
            this.cmbViewType = new System.Windows.Forms.ComboBox();
            this.ckClose = new System.Windows.Forms.CheckBox();
            this.txtGrop = new System.Windows.Forms.TextBox();
            this.lblGroup = new System.Windows.Forms.Label();
            this.ckGroup = new System.Windows.Forms.CheckBox();
            this.cmbViewTemplate = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(198, 198);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(76, 31);
            this.button1.TabIndex = 0;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // txtViewSuffix
            // 
            this.txtViewSuffix.Location = new System.Drawing.Point(80, 26);
            this.txtViewSuffix.Name = "txtViewSuffix";
            this.txtViewSuffix.Size = new System.Drawing.Size(191, 20);
            this.txtViewSuffix.TabIndex = 1;
            this.txtViewSuffix.Text = "View";
            // 
            // lblSuffix
            // 
            this.lblSuffix.AutoSize = true;
            this.lblSuffix.Location = new System.Drawing.Point(9, 29);
            this.lblSuffix.Name = "lblSuffix";
            this.lblSuffix.Size = new System.Drawing.Size(57, 13);
            this.lblSuffix.TabIndex = 2;
            this.lblSuffix.Text = "View suffix";
            // 
            // cmbViewType
            // 
            this.cmbViewType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbViewType.FormattingEnabled = true;
            this.cmbViewType.Location = new System.Drawing.Point(80, 52);
            this.cmbViewType.Name = "cmbViewType";
            this.cmbViewType.Size = new System.Drawing.Size(191, 21);
            this.cmbViewType.TabIndex = 3;
            // 
            // ckClose
            // 
            this.ckClose.AutoSize = true;
            this.ckClose.Checked = true;
            this.ckClose.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckClose.Location = new System.Drawing.Point(12, 175);
            this.ckClose.Name = "ckClose";
            this.ckClose.Size = new System.Drawing.Size(106, 17);
            this.ckClose.TabIndex = 4;
            this.ckClose.Text = "Close all but new";
            this.ckClose.UseVisualStyleBackColor = true;
            // 
            // txtGrop
            // 
            this.txtGrop.Location = new System.Drawing.Point(80, 136);
            this.txtGrop.Name = "txtGrop";
            this.txtGrop.Size = new System.Drawing.Size(194, 20);
            this.txtGrop.TabIndex = 5;
            this.txtGrop.Text = "Element";
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.Location = new System.Drawing.Point(9, 139);
            this.lblGroup.Name = "lblGroup";
            this.lblGroup.Size = new System.Drawing.Size(65, 13);
            this.lblGroup.TabIndex = 6;
            this.lblGroup.Text = "Group name";
            // 
            // ckGroup
            // 
            this.ckGroup.AutoSize = true;
            this.ckGroup.Checked = true;
            this.ckGroup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckGroup.Location = new System.Drawing.Point(12, 114);
            this.ckGroup.Name = "ckGroup";
            this.ckGroup.Size = new System.Drawing.Size(143, 17);
            this.ckGroup.TabIndex = 7;
            this.ckGroup.Text = "Group views for later use";
            this.ckGroup.UseVisualStyleBackColor = true;
            this.ckGroup.CheckedChanged += new System.EventHandler(this.ckGroup_CheckedChanged);
            // 
            // cmbViewTemplate
            // 
            this.cmbViewTemplate.FormattingEnabled = true;
            this.cmbViewTemplate.Location = new System.Drawing.Point(80, 79);
            this.cmbViewTemplate.Name = "cmbViewTemplate";
            this.cmbViewTemplate.Size = new System.Drawing.Size(191, 21);
            this.cmbViewTemplate.TabIndex = 8;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 55);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "View Name";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 82);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Template";
            // 
            // FRM_SectionTypeInputBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 235);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbViewTemplate);
            this.Controls.Add(this.ckGroup);
            this.Controls.Add(this.lblGroup);
            this.Controls.Add(this.txtGrop);
            this.Controls.Add(this.ckClose);
            this.Controls.Add(this.cmbViewType);
            this.Controls.Add(this.lblSuffix);
            this.Controls.Add(this.txtViewSuffix);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FRM_SectionTypeInputBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Simplicity";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
