namespace RCSection.Dialog
{
    partial class DLG_AutoCombineCases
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
            this.split = new System.Windows.Forms.SplitContainer();
            this.pannelloGrafici = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCANCEL = new System.Windows.Forms.Button();
            this.btnCHECK = new System.Windows.Forms.Button();
            this.cmbCOMBOS = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSetCombo = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.split)).BeginInit();
            this.split.Panel2.SuspendLayout();
            this.split.SuspendLayout();
            this.SuspendLayout();
            // 
            // split
            // 
            this.split.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.split.Location = new System.Drawing.Point(4, 4);
            this.split.Name = "split";
            this.split.Panel1.AutoScroll = true;
            this.split.Panel2.Controls.Add(this.pannelloGrafici);
            this.split.Size = new System.Drawing.Size(1167, 554);
            this.split.SplitterDistance = 854;
            this.split.TabIndex = 3;
            // 
            // pannelloGrafici
            // 
            this.pannelloGrafici.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pannelloGrafici.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.pannelloGrafici.Location = new System.Drawing.Point(3, 12);
            this.pannelloGrafici.Name = "pannelloGrafici";
            this.pannelloGrafici.Size = new System.Drawing.Size(294, 530);
            this.pannelloGrafici.TabIndex = 0;
            this.pannelloGrafici.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.pannelloGrafici.Resize += new System.EventHandler(this.pannelloGrafici_Resize);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(1086, 566);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCANCEL
            // 
            this.btnCANCEL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCANCEL.Location = new System.Drawing.Point(1005, 566);
            this.btnCANCEL.Name = "btnCANCEL";
            this.btnCANCEL.Size = new System.Drawing.Size(75, 23);
            this.btnCANCEL.TabIndex = 17;
            this.btnCANCEL.Text = "CANCEL";
            this.btnCANCEL.UseVisualStyleBackColor = true;
            // 
            // btnCHECK
            // 
            this.btnCHECK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCHECK.Click += new System.EventHandler(this.btnCHECK_Click);
            this.btnCHECK.Location = new System.Drawing.Point(924, 566);
            this.btnCHECK.Name = "btnCHECK";
            this.btnCHECK.Size = new System.Drawing.Size(75, 23);
            this.btnCHECK.TabIndex = 18;
            this.btnCHECK.Text = "CHECK";
            this.btnCHECK.UseVisualStyleBackColor = true;
            // 
            // cmbCOMBOS
            // 
            this.cmbCOMBOS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbCOMBOS.FormattingEnabled = true;
            this.cmbCOMBOS.Location = new System.Drawing.Point(67, 566);
            this.cmbCOMBOS.Name = "cmbCOMBOS";
            this.cmbCOMBOS.Size = new System.Drawing.Size(196, 21);
            this.cmbCOMBOS.TabIndex = 19;
            this.cmbCOMBOS.SelectedValueChanged += new System.EventHandler(this.cmbCOMBOS_SelectedValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 569);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "COMBO:";
            // 
            // btnSetCombo
            // 
            this.btnSetCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSetCombo.Location = new System.Drawing.Point(282, 566);
            this.btnSetCombo.Name = "btnSetCombo";
            this.btnSetCombo.Size = new System.Drawing.Size(75, 23);
            this.btnSetCombo.TabIndex = 22;
            this.btnSetCombo.Text = "Set";
            this.btnSetCombo.UseVisualStyleBackColor = true;
            this.btnSetCombo.Click += new System.EventHandler(this.btnSetCombo_Click);
            // 
            // DLG_AutoCombineCases
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1173, 598);
            this.Controls.Add(this.btnSetCombo);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmbCOMBOS);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCANCEL);
            this.Controls.Add(this.split);
            this.Controls.Add(this.btnCHECK);
            this.Name = "DLG_AutoCombineCases";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DLG_AutoCombineCases";
            this.split.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.split)).EndInit();
            this.split.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.SplitContainer split;
        private System.Windows.Forms.Panel pannelloGrafici;
        private System.Windows.Forms.Button btnCANCEL;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCHECK;
        private System.Windows.Forms.ComboBox cmbCOMBOS;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnSetCombo;
    }
}
