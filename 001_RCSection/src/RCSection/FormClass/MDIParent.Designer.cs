namespace RCSection.FormClass
{
    partial class MDIParent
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
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mnuSezione = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNuovaSezione = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCalcola = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCarichi = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCombinazioni = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFinestre = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSezione,
            this.mnuCarichi,
            this.mnuFinestre});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.MdiWindowListItem = this.mnuFinestre;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1184, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // mnuSezione
            // 
            this.mnuSezione.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNuovaSezione,
            this.mnuCalcola});
            this.mnuSezione.Name = "mnuSezione";
            this.mnuSezione.Text = "Section";
            // 
            // mnuNuovaSezione
            // 
            this.mnuNuovaSezione.Name = "mnuNuovaSezione";
            this.mnuNuovaSezione.Text = "New section from model...";
            this.mnuNuovaSezione.Click += new System.EventHandler(this.mnuNuovaSezione_Click);
            // 
            // mnuCalcola
            // 
            this.mnuCalcola.Name = "mnuCalcola";
            this.mnuCalcola.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.mnuCalcola.Text = "Calculate";
            this.mnuCalcola.Click += new System.EventHandler(this.mnuCalcola_Click);
            // 
            // mnuCarichi
            // 
            this.mnuCarichi.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCombinazioni});
            this.mnuCarichi.Name = "mnuCarichi";
            this.mnuCarichi.Text = "Loads";
            // 
            // mnuCombinazioni
            // 
            this.mnuCombinazioni.Name = "mnuCombinazioni";
            this.mnuCombinazioni.Text = "Combinations...";
            this.mnuCombinazioni.Click += new System.EventHandler(this.mnuCombinazioni_Click);
            // 
            // mnuFinestre
            // 
            this.mnuFinestre.Name = "mnuFinestre";
            this.mnuFinestre.Text = "Window";
            // 
            // MDIParent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.menuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MDIParent";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RC Section";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuSezione;
        private System.Windows.Forms.ToolStripMenuItem mnuNuovaSezione;
        private System.Windows.Forms.ToolStripMenuItem mnuCalcola;
        private System.Windows.Forms.ToolStripMenuItem mnuCarichi;
        private System.Windows.Forms.ToolStripMenuItem mnuCombinazioni;
        private System.Windows.Forms.ToolStripMenuItem mnuFinestre;
    }
}
