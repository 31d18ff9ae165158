namespace Simplicity
{
    partial class FRM_DynamicScript
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblScript;
        private System.Windows.Forms.ListBox lstScript;
        private System.Windows.Forms.Label lblForme;
        private System.Windows.Forms.CheckedListBox clbForme;
        private System.Windows.Forms.Label lblParametro;
        private System.Windows.Forms.ComboBox cbParametro;
        private System.Windows.Forms.CheckBox ckAttivo;
        private System.Windows.Forms.Label lblCodice;
        private System.Windows.Forms.TextBox txtScript;
        private System.Windows.Forms.Button btSalva;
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
            this.lblScript = new System.Windows.Forms.Label();
            this.lstScript = new System.Windows.Forms.ListBox();
            this.lblForme = new System.Windows.Forms.Label();
            this.clbForme = new System.Windows.Forms.CheckedListBox();
            this.lblParametro = new System.Windows.Forms.Label();
            this.cbParametro = new System.Windows.Forms.ComboBox();
            this.ckAttivo = new System.Windows.Forms.CheckBox();
            this.lblCodice = new System.Windows.Forms.Label();
            this.txtScript = new System.Windows.Forms.TextBox();
            this.btSalva = new System.Windows.Forms.Button();
            this.btChiudi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblScript
            // 
            this.lblScript.AutoSize = true;
            this.lblScript.Location = new System.Drawing.Point(12, 12);
            this.lblScript.Name = "lblScript";
            this.lblScript.Size = new System.Drawing.Size(39, 13);
            this.lblScript.TabIndex = 0;
            this.lblScript.Text = "Scripts";
            // 
            // lstScript
            // 
            this.lstScript.FormattingEnabled = true;
            this.lstScript.Location = new System.Drawing.Point(12, 30);
            this.lstScript.Name = "lstScript";
            this.lstScript.Size = new System.Drawing.Size(180, 303);
            this.lstScript.TabIndex = 1;
            this.lstScript.SelectedIndexChanged += new System.EventHandler(this.lstScript_SelectedIndexChanged);
            // 
            // lblForme
            // 
            this.lblForme.AutoSize = true;
            this.lblForme.Location = new System.Drawing.Point(204, 12);
            this.lblForme.Name = "lblForme";
            this.lblForme.Size = new System.Drawing.Size(71, 13);
            this.lblForme.TabIndex = 2;
            this.lblForme.Text = "Rebar shapes";
            // 
            // clbForme
            // 
            this.clbForme.CheckOnClick = true;
            this.clbForme.FormattingEnabled = true;
            this.clbForme.Location = new System.Drawing.Point(204, 30);
            this.clbForme.Name = "clbForme";
            this.clbForme.Size = new System.Drawing.Size(200, 124);
            this.clbForme.TabIndex = 3;
            // 
            // lblParametro
            // 
            this.lblParametro.AutoSize = true;
            this.lblParametro.Location = new System.Drawing.Point(416, 12);
            this.lblParametro.Name = "lblParametro";
            this.lblParametro.Size = new System.Drawing.Size(88, 13);
            this.lblParametro.TabIndex = 4;
            this.lblParametro.Text = "Output parameter";
            // 
            // cbParametro
            // 
            this.cbParametro.FormattingEnabled = true;
            this.cbParametro.Location = new System.Drawing.Point(416, 30);
            this.cbParametro.Name = "cbParametro";
            this.cbParametro.Size = new System.Drawing.Size(220, 21);
            this.cbParametro.TabIndex = 5;
            // 
            // ckAttivo
            // 
            this.ckAttivo.AutoSize = true;
            this.ckAttivo.Location = new System.Drawing.Point(416, 60);
            this.ckAttivo.Name = "ckAttivo";
            this.ckAttivo.Size = new System.Drawing.Size(56, 17);
            this.ckAttivo.TabIndex = 6;
            this.ckAttivo.Text = "Active";
            this.ckAttivo.UseVisualStyleBackColor = true;
            // 
            // lblCodice
            // 
            this.lblCodice.Location = new System.Drawing.Point(204, 160);
            this.lblCodice.Name = "lblCodice";
            this.lblCodice.Size = new System.Drawing.Size(432, 28);
            this.lblCodice.TabIndex = 7;
            this.lblCodice.Text = "Script: write a rebar parameter as [Name], e.g. [A].AsDouble() * 2; rebar and document are the rebar and its document";
            // 
            // txtScript
            // 
            this.txtScript.AcceptsReturn = true;
            this.txtScript.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtScript.Location = new System.Drawing.Point(204, 190);
            this.txtScript.Multiline = true;
            this.txtScript.Name = "txtScript";
            this.txtScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtScript.Size = new System.Drawing.Size(432, 143);
            this.txtScript.TabIndex = 8;
            this.txtScript.WordWrap = false;
            // 
            // btSalva
            // 
            this.btSalva.Location = new System.Drawing.Point(450, 342);
            this.btSalva.Name = "btSalva";
            this.btSalva.Size = new System.Drawing.Size(90, 25);
            this.btSalva.TabIndex = 9;
            this.btSalva.Text = "Save";
            this.btSalva.UseVisualStyleBackColor = true;
            this.btSalva.Click += new System.EventHandler(this.btSalva_Click);
            // 
            // btChiudi
            // 
            this.btChiudi.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btChiudi.Location = new System.Drawing.Point(546, 342);
            this.btChiudi.Name = "btChiudi";
            this.btChiudi.Size = new System.Drawing.Size(90, 25);
            this.btChiudi.TabIndex = 10;
            this.btChiudi.Text = "Close";
            this.btChiudi.UseVisualStyleBackColor = true;
            // 
            // FRM_DynamicScript
            // 
            this.CancelButton = this.btChiudi;
            this.ClientSize = new System.Drawing.Size(648, 379);
            this.Controls.Add(this.lblScript);
            this.Controls.Add(this.lstScript);
            this.Controls.Add(this.lblForme);
            this.Controls.Add(this.clbForme);
            this.Controls.Add(this.lblParametro);
            this.Controls.Add(this.cbParametro);
            this.Controls.Add(this.ckAttivo);
            this.Controls.Add(this.lblCodice);
            this.Controls.Add(this.txtScript);
            this.Controls.Add(this.btSalva);
            this.Controls.Add(this.btChiudi);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRM_DynamicScript";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Parameter scripts";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
