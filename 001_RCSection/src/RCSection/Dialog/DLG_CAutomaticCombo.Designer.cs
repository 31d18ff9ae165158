namespace RCSection.Dialog
{
    partial class DLG_CAutomaticCombo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblSettings = new System.Windows.Forms.Label();
            this.cmbSettings = new System.Windows.Forms.ComboBox();
            this.lblSuffisso = new System.Windows.Forms.Label();
            this.txtSuffisso = new System.Windows.Forms.TextBox();
            this.lblCaso = new System.Windows.Forms.Label();
            this.cmbCaso = new System.Windows.Forms.ComboBox();
            this.gridValori = new System.Windows.Forms.DataGridView();
            this.colCaso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGammaSup = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGammaInf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCsi = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEscludi = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridValori)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSettings
            // 
            this.lblSettings.AutoSize = true;
            this.lblSettings.Location = new System.Drawing.Point(12, 15);
            this.lblSettings.Name = "lblSettings";
            this.lblSettings.Text = "COMBO:";
            // 
            // cmbSettings
            // 
            this.cmbSettings.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSettings.FormattingEnabled = true;
            this.cmbSettings.Location = new System.Drawing.Point(90, 12);
            this.cmbSettings.Name = "cmbSettings";
            this.cmbSettings.Size = new System.Drawing.Size(150, 21);
            this.cmbSettings.TabIndex = 0;
            this.cmbSettings.SelectedIndexChanged += new System.EventHandler(this.cmbSettings_SelectedIndexChanged);
            // 
            // lblSuffisso
            // 
            this.lblSuffisso.AutoSize = true;
            this.lblSuffisso.Location = new System.Drawing.Point(12, 42);
            this.lblSuffisso.Name = "lblSuffisso";
            this.lblSuffisso.Text = "Suffix";
            // 
            // txtSuffisso
            // 
            this.txtSuffisso.Location = new System.Drawing.Point(90, 39);
            this.txtSuffisso.Name = "txtSuffisso";
            this.txtSuffisso.Size = new System.Drawing.Size(150, 20);
            this.txtSuffisso.TabIndex = 1;
            this.txtSuffisso.TextChanged += new System.EventHandler(this.txtSuffisso_TextChanged);
            // 
            // lblCaso
            // 
            this.lblCaso.AutoSize = true;
            this.lblCaso.Location = new System.Drawing.Point(12, 68);
            this.lblCaso.Name = "lblCaso";
            this.lblCaso.Text = "Type";
            // 
            // cmbCaso
            // 
            this.cmbCaso.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCaso.FormattingEnabled = true;
            this.cmbCaso.Location = new System.Drawing.Point(90, 65);
            this.cmbCaso.Name = "cmbCaso";
            this.cmbCaso.Size = new System.Drawing.Size(150, 21);
            this.cmbCaso.TabIndex = 2;
            this.cmbCaso.SelectedIndexChanged += new System.EventHandler(this.cmbCaso_SelectedIndexChanged);
            // 
            // gridValori
            // 
            this.gridValori.AllowUserToAddRows = false;
            this.gridValori.AllowUserToDeleteRows = false;
            this.gridValori.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridValori.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridValori.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCaso,
            this.colGammaSup,
            this.colGammaInf,
            this.colCsi,
            this.colEscludi});
            this.gridValori.Location = new System.Drawing.Point(12, 95);
            this.gridValori.Name = "gridValori";
            this.gridValori.RowHeadersVisible = false;
            this.gridValori.Size = new System.Drawing.Size(460, 260);
            this.gridValori.TabIndex = 3;
            this.gridValori.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridValori_CellValueChanged);
            this.gridValori.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridValori_CurrentCellDirtyStateChanged);
            // 
            // colCaso
            // 
            this.colCaso.FillWeight = 150F;
            this.colCaso.HeaderText = "Case";
            this.colCaso.Name = "colCaso";
            this.colCaso.ReadOnly = true;
            // 
            // colGammaSup
            // 
            this.colGammaSup.HeaderText = "γ sup";
            this.colGammaSup.Name = "colGammaSup";
            this.colGammaSup.ValueType = typeof(double);
            // 
            // colGammaInf
            // 
            this.colGammaInf.HeaderText = "γ inf";
            this.colGammaInf.Name = "colGammaInf";
            this.colGammaInf.ValueType = typeof(double);
            // 
            // colCsi
            // 
            this.colCsi.HeaderText = "ψ";
            this.colCsi.Name = "colCsi";
            this.colCsi.ValueType = typeof(double);
            // 
            // colEscludi
            // 
            this.colEscludi.HeaderText = "Exclude";
            this.colEscludi.Name = "colEscludi";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(397, 365);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // DLG_CAutomaticCombo
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 400);
            this.Controls.Add(this.lblSettings);
            this.Controls.Add(this.cmbSettings);
            this.Controls.Add(this.lblSuffisso);
            this.Controls.Add(this.txtSuffisso);
            this.Controls.Add(this.lblCaso);
            this.Controls.Add(this.cmbCaso);
            this.Controls.Add(this.gridValori);
            this.Controls.Add(this.btnOK);
            this.Name = "DLG_CAutomaticCombo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Automatic combinations";
            ((System.ComponentModel.ISupportInitialize)(this.gridValori)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblSettings;
        private System.Windows.Forms.ComboBox cmbSettings;
        private System.Windows.Forms.Label lblSuffisso;
        private System.Windows.Forms.TextBox txtSuffisso;
        private System.Windows.Forms.Label lblCaso;
        private System.Windows.Forms.ComboBox cmbCaso;
        private System.Windows.Forms.DataGridView gridValori;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCaso;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGammaSup;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGammaInf;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCsi;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colEscludi;
        private System.Windows.Forms.Button btnOK;
    }
}
