namespace Simplicity
{
    partial class FRM_FiltraRebar
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblFiltro1;
        private System.Windows.Forms.ComboBox cbFiltro1;
        private System.Windows.Forms.ListBox lstValori1;
        private System.Windows.Forms.Label lblFiltro2;
        private System.Windows.Forms.ComboBox cbFiltro2;
        private System.Windows.Forms.ListBox lstValori2;
        private System.Windows.Forms.Label lblFiltro3;
        private System.Windows.Forms.ComboBox cbFiltro3;
        private System.Windows.Forms.ListBox lstValori3;
        private System.Windows.Forms.CheckBox ckIsolate;
        private System.Windows.Forms.CheckBox ckAllViews;
        private System.Windows.Forms.Button btFiltra;
        private System.Windows.Forms.Button btSeleziona;
        private System.Windows.Forms.Button btChiudi;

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
            this.lblFiltro1 = new System.Windows.Forms.Label();
            this.cbFiltro1 = new System.Windows.Forms.ComboBox();
            this.lstValori1 = new System.Windows.Forms.ListBox();
            this.lblFiltro2 = new System.Windows.Forms.Label();
            this.cbFiltro2 = new System.Windows.Forms.ComboBox();
            this.lstValori2 = new System.Windows.Forms.ListBox();
            this.lblFiltro3 = new System.Windows.Forms.Label();
            this.cbFiltro3 = new System.Windows.Forms.ComboBox();
            this.lstValori3 = new System.Windows.Forms.ListBox();
            this.ckIsolate = new System.Windows.Forms.CheckBox();
            this.ckAllViews = new System.Windows.Forms.CheckBox();
            this.btFiltra = new System.Windows.Forms.Button();
            this.btSeleziona = new System.Windows.Forms.Button();
            this.btChiudi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblFiltro1
            // 
            this.lblFiltro1.AutoSize = true;
            this.lblFiltro1.Location = new System.Drawing.Point(12, 12);
            this.lblFiltro1.Name = "lblFiltro1";
            this.lblFiltro1.Size = new System.Drawing.Size(64, 13);
            this.lblFiltro1.TabIndex = 0;
            this.lblFiltro1.Text = "Parameter 1";
            // 
            // cbFiltro1
            // 
            this.cbFiltro1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFiltro1.FormattingEnabled = true;
            this.cbFiltro1.Location = new System.Drawing.Point(12, 30);
            this.cbFiltro1.Name = "cbFiltro1";
            this.cbFiltro1.Size = new System.Drawing.Size(198, 21);
            this.cbFiltro1.TabIndex = 1;
            this.cbFiltro1.SelectedIndexChanged += new System.EventHandler(this.cbFiltro1_SelectedIndexChanged);
            // 
            // lstValori1
            // 
            this.lstValori1.FormattingEnabled = true;
            this.lstValori1.Location = new System.Drawing.Point(12, 57);
            this.lstValori1.Name = "lstValori1";
            this.lstValori1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstValori1.Size = new System.Drawing.Size(198, 225);
            this.lstValori1.TabIndex = 2;
            // 
            // lblFiltro2
            // 
            this.lblFiltro2.AutoSize = true;
            this.lblFiltro2.Location = new System.Drawing.Point(222, 12);
            this.lblFiltro2.Name = "lblFiltro2";
            this.lblFiltro2.Size = new System.Drawing.Size(64, 13);
            this.lblFiltro2.TabIndex = 3;
            this.lblFiltro2.Text = "Parameter 2";
            // 
            // cbFiltro2
            // 
            this.cbFiltro2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFiltro2.FormattingEnabled = true;
            this.cbFiltro2.Location = new System.Drawing.Point(222, 30);
            this.cbFiltro2.Name = "cbFiltro2";
            this.cbFiltro2.Size = new System.Drawing.Size(198, 21);
            this.cbFiltro2.TabIndex = 4;
            this.cbFiltro2.SelectedIndexChanged += new System.EventHandler(this.cbFiltro2_SelectedIndexChanged);
            // 
            // lstValori2
            // 
            this.lstValori2.FormattingEnabled = true;
            this.lstValori2.Location = new System.Drawing.Point(222, 57);
            this.lstValori2.Name = "lstValori2";
            this.lstValori2.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstValori2.Size = new System.Drawing.Size(198, 225);
            this.lstValori2.TabIndex = 5;
            // 
            // lblFiltro3
            // 
            this.lblFiltro3.AutoSize = true;
            this.lblFiltro3.Location = new System.Drawing.Point(432, 12);
            this.lblFiltro3.Name = "lblFiltro3";
            this.lblFiltro3.Size = new System.Drawing.Size(64, 13);
            this.lblFiltro3.TabIndex = 6;
            this.lblFiltro3.Text = "Parameter 3";
            // 
            // cbFiltro3
            // 
            this.cbFiltro3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFiltro3.FormattingEnabled = true;
            this.cbFiltro3.Location = new System.Drawing.Point(432, 30);
            this.cbFiltro3.Name = "cbFiltro3";
            this.cbFiltro3.Size = new System.Drawing.Size(198, 21);
            this.cbFiltro3.TabIndex = 7;
            this.cbFiltro3.SelectedIndexChanged += new System.EventHandler(this.cbFiltro3_SelectedIndexChanged);
            // 
            // lstValori3
            // 
            this.lstValori3.FormattingEnabled = true;
            this.lstValori3.Location = new System.Drawing.Point(432, 57);
            this.lstValori3.Name = "lstValori3";
            this.lstValori3.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstValori3.Size = new System.Drawing.Size(198, 225);
            this.lstValori3.TabIndex = 8;
            // 
            // ckIsolate
            // 
            this.ckIsolate.AutoSize = true;
            this.ckIsolate.Location = new System.Drawing.Point(12, 292);
            this.ckIsolate.Name = "ckIsolate";
            this.ckIsolate.Size = new System.Drawing.Size(260, 17);
            this.ckIsolate.TabIndex = 9;
            this.ckIsolate.Text = "Isolate the rebars found (hide the others)";
            this.ckIsolate.UseVisualStyleBackColor = true;
            // 
            // ckAllViews
            // 
            this.ckAllViews.AutoSize = true;
            this.ckAllViews.Location = new System.Drawing.Point(12, 315);
            this.ckAllViews.Name = "ckAllViews";
            this.ckAllViews.Size = new System.Drawing.Size(120, 17);
            this.ckAllViews.TabIndex = 10;
            this.ckAllViews.Text = "In all open views";
            this.ckAllViews.UseVisualStyleBackColor = true;
            // 
            // btFiltra
            // 
            this.btFiltra.Location = new System.Drawing.Point(342, 340);
            this.btFiltra.Name = "btFiltra";
            this.btFiltra.Size = new System.Drawing.Size(90, 25);
            this.btFiltra.TabIndex = 11;
            this.btFiltra.Text = "Filter";
            this.btFiltra.UseVisualStyleBackColor = true;
            this.btFiltra.Click += new System.EventHandler(this.btFiltra_Click);
            // 
            // btSeleziona
            // 
            this.btSeleziona.Location = new System.Drawing.Point(438, 340);
            this.btSeleziona.Name = "btSeleziona";
            this.btSeleziona.Size = new System.Drawing.Size(90, 25);
            this.btSeleziona.TabIndex = 12;
            this.btSeleziona.Text = "Select";
            this.btSeleziona.UseVisualStyleBackColor = true;
            this.btSeleziona.Click += new System.EventHandler(this.btSeleziona_Click);
            // 
            // btChiudi
            // 
            this.btChiudi.Location = new System.Drawing.Point(540, 340);
            this.btChiudi.Name = "btChiudi";
            this.btChiudi.Size = new System.Drawing.Size(90, 25);
            this.btChiudi.TabIndex = 13;
            this.btChiudi.Text = "Close";
            this.btChiudi.UseVisualStyleBackColor = true;
            this.btChiudi.Click += new System.EventHandler(this.btChiudi_Click);
            // 
            // FRM_FiltraRebar
            // 
            this.ClientSize = new System.Drawing.Size(642, 377);
            this.Controls.Add(this.lblFiltro1);
            this.Controls.Add(this.cbFiltro1);
            this.Controls.Add(this.lstValori1);
            this.Controls.Add(this.lblFiltro2);
            this.Controls.Add(this.cbFiltro2);
            this.Controls.Add(this.lstValori2);
            this.Controls.Add(this.lblFiltro3);
            this.Controls.Add(this.cbFiltro3);
            this.Controls.Add(this.lstValori3);
            this.Controls.Add(this.ckIsolate);
            this.Controls.Add(this.ckAllViews);
            this.Controls.Add(this.btFiltra);
            this.Controls.Add(this.btSeleziona);
            this.Controls.Add(this.btChiudi);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FRM_FiltraRebar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Filter rebars";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
