namespace Simplicity
{
    partial class FRM_ProgressBar
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Label lblAvanzamanto;
        private System.Windows.Forms.Label lbl_pressEsc;
        private System.Windows.Forms.ListBox lstError;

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
            this.progress = new System.Windows.Forms.ProgressBar();
            this.lblAvanzamanto = new System.Windows.Forms.Label();
            this.lbl_pressEsc = new System.Windows.Forms.Label();
            this.lstError = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // progress
            // 
            this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progress.Location = new System.Drawing.Point(12, 39);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(487, 23);
            this.progress.TabIndex = 0;
            // 
            // lblAvanzamanto
            // 
            this.lblAvanzamanto.Location = new System.Drawing.Point(10, 9);
            this.lblAvanzamanto.Name = "lblAvanzamanto";
            this.lblAvanzamanto.Size = new System.Drawing.Size(261, 30);
            this.lblAvanzamanto.TabIndex = 1;
            this.lblAvanzamanto.Text = "lbl_progress";
            // 
            // lbl_pressEsc
            // 
            this.lbl_pressEsc.AutoSize = true;
            this.lbl_pressEsc.Location = new System.Drawing.Point(12, 76);
            this.lbl_pressEsc.Name = "lbl_pressEsc";
            this.lbl_pressEsc.Size = new System.Drawing.Size(66, 13);
            this.lbl_pressEsc.TabIndex = 2;
            this.lbl_pressEsc.Text = "lbl_pressEsc";
            // 
            // lstError
            // 
            this.lstError.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstError.FormattingEnabled = true;
            this.lstError.Location = new System.Drawing.Point(12, 106);
            this.lstError.Name = "lstError";
            this.lstError.Size = new System.Drawing.Size(480, 82);
            this.lstError.TabIndex = 4;
            // 
            // FRM_ProgressBar
            // 
            this.ClientSize = new System.Drawing.Size(504, 204);
            this.Controls.Add(this.lstError);
            this.Controls.Add(this.lbl_pressEsc);
            this.Controls.Add(this.lblAvanzamanto);
            this.Controls.Add(this.progress);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FRM_ProgressBar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.KeyPreview = true;
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FRM_ProgressBar_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
