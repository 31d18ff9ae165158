namespace Simplicity
{
    partial class FRM_CheckDetailsRelease
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbRelease;
        private System.Windows.Forms.ListView lstDettagli;
        private System.Windows.Forms.Label lbDoubleClick;
        private System.Windows.Forms.Button btAggiorna;
        private System.Windows.Forms.Button btChiudi;

        /// <summary>
        /// Pulire le risorse in uso.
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
            this.lbRelease = new System.Windows.Forms.Label();
            this.lstDettagli = new System.Windows.Forms.ListView();
            this.lbDoubleClick = new System.Windows.Forms.Label();
            this.btAggiorna = new System.Windows.Forms.Button();
            this.btChiudi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbRelease
            // 
            this.lbRelease.AutoSize = true;
            this.lbRelease.Location = new System.Drawing.Point(12, 9);
            this.lbRelease.Name = "lbRelease";
            this.lbRelease.Size = new System.Drawing.Size(200, 13);
            this.lbRelease.TabIndex = 0;
            this.lbRelease.Text = "Rebar details not of the latest release";
            // 
            // lstDettagli
            // 
            this.lstDettagli.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstDettagli.FullRowSelect = true;
            this.lstDettagli.HideSelection = false;
            this.lstDettagli.Location = new System.Drawing.Point(12, 28);
            this.lstDettagli.MultiSelect = false;
            this.lstDettagli.Name = "lstDettagli";
            this.lstDettagli.Size = new System.Drawing.Size(592, 250);
            this.lstDettagli.TabIndex = 1;
            this.lstDettagli.UseCompatibleStateImageBehavior = false;
            this.lstDettagli.View = System.Windows.Forms.View.Details;
            this.lstDettagli.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstDettagli_MouseDoubleClick);
            // 
            // lbDoubleClick
            // 
            this.lbDoubleClick.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbDoubleClick.AutoSize = true;
            this.lbDoubleClick.Location = new System.Drawing.Point(12, 284);
            this.lbDoubleClick.Name = "lbDoubleClick";
            this.lbDoubleClick.Size = new System.Drawing.Size(100, 13);
            this.lbDoubleClick.TabIndex = 2;
            this.lbDoubleClick.Text = "Double click to zoom";
            // 
            // btAggiorna
            // 
            this.btAggiorna.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btAggiorna.Location = new System.Drawing.Point(420, 305);
            this.btAggiorna.Name = "btAggiorna";
            this.btAggiorna.Size = new System.Drawing.Size(94, 28);
            this.btAggiorna.TabIndex = 3;
            this.btAggiorna.Text = "Update";
            this.btAggiorna.UseVisualStyleBackColor = true;
            this.btAggiorna.Click += new System.EventHandler(this.btAggiorna_Click);
            // 
            // btChiudi
            // 
            this.btChiudi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btChiudi.Location = new System.Drawing.Point(520, 305);
            this.btChiudi.Name = "btChiudi";
            this.btChiudi.Size = new System.Drawing.Size(84, 28);
            this.btChiudi.TabIndex = 4;
            this.btChiudi.Text = "Close";
            this.btChiudi.UseVisualStyleBackColor = true;
            this.btChiudi.Click += new System.EventHandler(this.btChiudi_Click);
            // 
            // FRM_CheckDetailsRelease
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 341);
            this.Controls.Add(this.btChiudi);
            this.Controls.Add(this.btAggiorna);
            this.Controls.Add(this.lbDoubleClick);
            this.Controls.Add(this.lstDettagli);
            this.Controls.Add(this.lbRelease);
            this.Name = "FRM_CheckDetailsRelease";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Check release";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
