namespace Simplicity
{
    partial class FRM_CheckShapeSharedParameter
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lbEsito;
        private System.Windows.Forms.ListView lstParametri;
        private System.Windows.Forms.Label lbDoubleClick;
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
            this.lbEsito = new System.Windows.Forms.Label();
            this.lstParametri = new System.Windows.Forms.ListView();
            this.lbDoubleClick = new System.Windows.Forms.Label();
            this.btChiudi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbEsito
            // 
            this.lbEsito.AutoSize = true;
            this.lbEsito.Location = new System.Drawing.Point(12, 9);
            this.lbEsito.Name = "lbEsito";
            this.lbEsito.Size = new System.Drawing.Size(200, 13);
            this.lbEsito.TabIndex = 0;
            this.lbEsito.Text = "Shared parameters of the rebar shapes";
            // 
            // lstParametri
            // 
            this.lstParametri.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstParametri.FullRowSelect = true;
            this.lstParametri.HideSelection = false;
            this.lstParametri.Location = new System.Drawing.Point(12, 28);
            this.lstParametri.MultiSelect = false;
            this.lstParametri.Name = "lstParametri";
            this.lstParametri.Size = new System.Drawing.Size(500, 250);
            this.lstParametri.TabIndex = 1;
            this.lstParametri.UseCompatibleStateImageBehavior = false;
            this.lstParametri.View = System.Windows.Forms.View.Details;
            this.lstParametri.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstParametri_MouseDoubleClick);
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
            // btChiudi
            // 
            this.btChiudi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btChiudi.Location = new System.Drawing.Point(428, 305);
            this.btChiudi.Name = "btChiudi";
            this.btChiudi.Size = new System.Drawing.Size(84, 28);
            this.btChiudi.TabIndex = 3;
            this.btChiudi.Text = "Close";
            this.btChiudi.UseVisualStyleBackColor = true;
            this.btChiudi.Click += new System.EventHandler(this.btChiudi_Click);
            // 
            // FRM_CheckShapeSharedParameter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(524, 341);
            this.Controls.Add(this.btChiudi);
            this.Controls.Add(this.lbDoubleClick);
            this.Controls.Add(this.lstParametri);
            this.Controls.Add(this.lbEsito);
            this.Name = "FRM_CheckShapeSharedParameter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Check shape shared parameters";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
