namespace RCSection.FormClass
{
    partial class MDIChild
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
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnSingolaBarra = new System.Windows.Forms.ToolStripButton();
            this.btnBarreSuLato = new System.Windows.Forms.ToolStripButton();
            this.btnSpostaBarra = new System.Windows.Forms.ToolStripButton();
            this.btnVistaIniziale = new System.Windows.Forms.ToolStripButton();
            this.sep1 = new System.Windows.Forms.ToolStripSeparator();
            this.lblDiametro = new System.Windows.Forms.ToolStripLabel();
            this.cmbDiametro = new System.Windows.Forms.ToolStripComboBox();
            this.lblPasso = new System.Windows.Forms.ToolStripLabel();
            this.txtPasso = new System.Windows.Forms.ToolStripTextBox();
            this.sep2 = new System.Windows.Forms.ToolStripSeparator();
            this.lblAsw = new System.Windows.Forms.ToolStripLabel();
            this.txtAsw = new System.Windows.Forms.ToolStripTextBox();
            this.lblSw = new System.Windows.Forms.ToolStripLabel();
            this.txtSw = new System.Windows.Forms.ToolStripTextBox();
            this.lblVisualizzazione = new System.Windows.Forms.ToolStripLabel();
            this.cmbVisualizzazione = new System.Windows.Forms.ToolStripComboBox();
            this.lblCombinazione = new System.Windows.Forms.ToolStripLabel();
            this.cmbCombinazione = new System.Windows.Forms.ToolStripComboBox();
            this.split = new System.Windows.Forms.SplitContainer();
            this.pannello = new RCSection.FormClass.CPanelGraphics(this);
            this.tabDati = new System.Windows.Forms.TabControl();
            this.tabArmature = new System.Windows.Forms.TabPage();
            this.gridArmature = new System.Windows.Forms.DataGridView();
            this.colBarra = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBarraX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBarraY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBarraDiam = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPerimetro = new System.Windows.Forms.TabPage();
            this.gridPerimetro = new System.Windows.Forms.DataGridView();
            this.colLoop = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVertice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVerticeX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVerticeY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabAzioni = new System.Windows.Forms.TabPage();
            this.gridAzioni = new System.Windows.Forms.DataGridView();
            this.colCaso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTipo = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabRisultati = new System.Windows.Forms.TabPage();
            this.txtRisultati = new System.Windows.Forms.TextBox();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.split)).BeginInit();
            this.split.Panel1.SuspendLayout();
            this.split.Panel2.SuspendLayout();
            this.split.SuspendLayout();
            this.tabDati.SuspendLayout();
            this.tabArmature.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridArmature)).BeginInit();
            this.tabPerimetro.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridPerimetro)).BeginInit();
            this.tabAzioni.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridAzioni)).BeginInit();
            this.tabRisultati.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSingolaBarra,
            this.btnBarreSuLato,
            this.btnSpostaBarra,
            this.btnVistaIniziale,
            this.sep1,
            this.lblDiametro,
            this.cmbDiametro,
            this.lblPasso,
            this.txtPasso,
            this.sep2,
            this.lblAsw,
            this.txtAsw,
            this.lblSw,
            this.txtSw,
            this.lblVisualizzazione,
            this.cmbVisualizzazione,
            this.lblCombinazione,
            this.cmbCombinazione});
            this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1000, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // btnSingolaBarra
            // 
            this.btnSingolaBarra.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSingolaBarra.Name = "btnSingolaBarra";
            this.btnSingolaBarra.Text = "Single bar";
            this.btnSingolaBarra.Click += new System.EventHandler(this.btnSingolaBarra_Click);
            // 
            // btnBarreSuLato
            // 
            this.btnBarreSuLato.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnBarreSuLato.Name = "btnBarreSuLato";
            this.btnBarreSuLato.Text = "Bars on a side";
            this.btnBarreSuLato.Click += new System.EventHandler(this.btnBarreSuLato_Click);
            // 
            // btnSpostaBarra
            // 
            this.btnSpostaBarra.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSpostaBarra.Name = "btnSpostaBarra";
            this.btnSpostaBarra.Text = "Move bar";
            this.btnSpostaBarra.ToolTipText = "Move the bar selected in the list of bars";
            this.btnSpostaBarra.Click += new System.EventHandler(this.btnSpostaBarra_Click);
            // 
            // btnVistaIniziale
            // 
            this.btnVistaIniziale.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnVistaIniziale.Name = "btnVistaIniziale";
            this.btnVistaIniziale.Text = "Initial view";
            this.btnVistaIniziale.ToolTipText = "End the command: point at a bar, a vertex or a side to edit it";
            this.btnVistaIniziale.Click += new System.EventHandler(this.btnVistaIniziale_Click);
            // 
            // lblDiametro
            // 
            this.lblDiametro.Name = "lblDiametro";
            this.lblDiametro.Text = "Ø [mm]";
            // 
            // cmbDiametro
            // 
            this.cmbDiametro.Items.AddRange(new object[] {
            "8",
            "10",
            "12",
            "14",
            "16",
            "18",
            "20",
            "22",
            "24",
            "26",
            "28",
            "30",
            "32"});
            this.cmbDiametro.Name = "cmbDiametro";
            this.cmbDiametro.Size = new System.Drawing.Size(60, 25);
            this.cmbDiametro.TextChanged += new System.EventHandler(this.cmbDiametro_TextChanged);
            // 
            // lblPasso
            // 
            this.lblPasso.Name = "lblPasso";
            this.lblPasso.Text = "Spacing [mm]";
            // 
            // txtPasso
            // 
            this.txtPasso.Name = "txtPasso";
            this.txtPasso.Size = new System.Drawing.Size(50, 25);
            this.txtPasso.TextChanged += new System.EventHandler(this.txtPasso_TextChanged);
            // 
            // lblAsw
            // 
            this.lblAsw.Name = "lblAsw";
            this.lblAsw.Text = "Stirrups Asw [mm²]";
            // 
            // txtAsw
            // 
            this.txtAsw.Name = "txtAsw";
            this.txtAsw.Size = new System.Drawing.Size(50, 25);
            this.txtAsw.TextChanged += new System.EventHandler(this.txtStaffe_TextChanged);
            // 
            // lblSw
            // 
            this.lblSw.Name = "lblSw";
            this.lblSw.Text = "s [mm]";
            // 
            // txtSw
            // 
            this.txtSw.Name = "txtSw";
            this.txtSw.Size = new System.Drawing.Size(50, 25);
            this.txtSw.TextChanged += new System.EventHandler(this.txtStaffe_TextChanged);
            // 
            // lblVisualizzazione
            // 
            this.lblVisualizzazione.Name = "lblVisualizzazione";
            this.lblVisualizzazione.Text = "View";
            // 
            // cmbVisualizzazione
            // 
            this.cmbVisualizzazione.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbVisualizzazione.Items.AddRange(new object[] {
            "Section",
            "Stresses",
            "Mesh"});
            this.cmbVisualizzazione.Name = "cmbVisualizzazione";
            this.cmbVisualizzazione.Size = new System.Drawing.Size(90, 25);
            this.cmbVisualizzazione.SelectedIndexChanged += new System.EventHandler(this.cmbVisualizzazione_SelectedIndexChanged);
            // 
            // lblCombinazione
            // 
            this.lblCombinazione.Name = "lblCombinazione";
            this.lblCombinazione.Text = "Combination";
            // 
            // cmbCombinazione
            // 
            this.cmbCombinazione.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCombinazione.Name = "cmbCombinazione";
            this.cmbCombinazione.Size = new System.Drawing.Size(100, 25);
            this.cmbCombinazione.SelectedIndexChanged += new System.EventHandler(this.cmbCombinazione_SelectedIndexChanged);
            // 
            // split
            // 
            this.split.Dock = System.Windows.Forms.DockStyle.Fill;
            this.split.Location = new System.Drawing.Point(0, 25);
            this.split.Name = "split";
            this.split.Panel1.Controls.Add(this.pannello);
            this.split.Panel2.Controls.Add(this.tabDati);
            this.split.Size = new System.Drawing.Size(1000, 575);
            this.split.SplitterDistance = 560;
            this.split.TabIndex = 1;
            // 
            // pannello
            // 
            this.pannello.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pannello.Location = new System.Drawing.Point(0, 0);
            this.pannello.Name = "pannello";
            this.pannello.Size = new System.Drawing.Size(560, 575);
            this.pannello.TabIndex = 0;
            this.pannello.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pannello_MouseClick);
            // 
            // tabDati
            // 
            this.tabDati.Controls.Add(this.tabArmature);
            this.tabDati.Controls.Add(this.tabPerimetro);
            this.tabDati.Controls.Add(this.tabAzioni);
            this.tabDati.Controls.Add(this.tabRisultati);
            this.tabDati.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDati.Location = new System.Drawing.Point(0, 0);
            this.tabDati.Name = "tabDati";
            this.tabDati.SelectedIndex = 0;
            this.tabDati.Size = new System.Drawing.Size(436, 575);
            this.tabDati.TabIndex = 0;
            // 
            // tabArmature
            // 
            this.tabArmature.Controls.Add(this.gridArmature);
            this.tabArmature.Name = "tabArmature";
            this.tabArmature.Text = "Bars";
            this.tabArmature.UseVisualStyleBackColor = true;
            // 
            // gridArmature
            // 
            this.gridArmature.AllowUserToAddRows = false;
            this.gridArmature.AllowUserToDeleteRows = false;
            this.gridArmature.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridArmature.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colBarra,
            this.colBarraX,
            this.colBarraY,
            this.colBarraDiam});
            this.gridArmature.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridArmature.MultiSelect = false;
            this.gridArmature.Name = "gridArmature";
            this.gridArmature.ReadOnly = true;
            this.gridArmature.RowHeadersVisible = false;
            this.gridArmature.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridArmature.TabIndex = 0;
            // 
            // colBarra
            // 
            this.colBarra.HeaderText = "Bar";
            this.colBarra.Name = "colBarra";
            // 
            // colBarraX
            // 
            this.colBarraX.HeaderText = "x [mm]";
            this.colBarraX.Name = "colBarraX";
            // 
            // colBarraY
            // 
            this.colBarraY.HeaderText = "y [mm]";
            this.colBarraY.Name = "colBarraY";
            // 
            // colBarraDiam
            // 
            this.colBarraDiam.HeaderText = "Ø [mm]";
            this.colBarraDiam.Name = "colBarraDiam";
            // 
            // tabPerimetro
            // 
            this.tabPerimetro.Controls.Add(this.gridPerimetro);
            this.tabPerimetro.Name = "tabPerimetro";
            this.tabPerimetro.Text = "Perimeter";
            this.tabPerimetro.UseVisualStyleBackColor = true;
            // 
            // gridPerimetro
            // 
            this.gridPerimetro.AllowUserToAddRows = false;
            this.gridPerimetro.AllowUserToDeleteRows = false;
            this.gridPerimetro.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridPerimetro.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colLoop,
            this.colVertice,
            this.colVerticeX,
            this.colVerticeY});
            this.gridPerimetro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPerimetro.Name = "gridPerimetro";
            this.gridPerimetro.ReadOnly = true;
            this.gridPerimetro.RowHeadersVisible = false;
            this.gridPerimetro.TabIndex = 0;
            // 
            // colLoop
            // 
            this.colLoop.HeaderText = "Loop";
            this.colLoop.Name = "colLoop";
            // 
            // colVertice
            // 
            this.colVertice.HeaderText = "Vertex";
            this.colVertice.Name = "colVertice";
            // 
            // colVerticeX
            // 
            this.colVerticeX.HeaderText = "x [mm]";
            this.colVerticeX.Name = "colVerticeX";
            // 
            // colVerticeY
            // 
            this.colVerticeY.HeaderText = "y [mm]";
            this.colVerticeY.Name = "colVerticeY";
            // 
            // tabAzioni
            // 
            this.tabAzioni.Controls.Add(this.gridAzioni);
            this.tabAzioni.Name = "tabAzioni";
            this.tabAzioni.Text = "Actions";
            this.tabAzioni.UseVisualStyleBackColor = true;
            // 
            // gridAzioni
            // 
            this.gridAzioni.AllowUserToDeleteRows = false;
            this.gridAzioni.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridAzioni.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCaso,
            this.colTipo,
            this.colN,
            this.colMx,
            this.colMy,
            this.colVx,
            this.colVy,
            this.colMt});
            this.gridAzioni.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridAzioni.Name = "gridAzioni";
            this.gridAzioni.RowHeadersVisible = false;
            this.gridAzioni.TabIndex = 0;
            this.gridAzioni.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridAzioni_CellValueChanged);
            // 
            // colCaso
            // 
            this.colCaso.FillWeight = 150F;
            this.colCaso.HeaderText = "Load case";
            this.colCaso.Name = "colCaso";
            // 
            // colTipo
            // 
            this.colTipo.FillWeight = 120F;
            this.colTipo.HeaderText = "Type";
            this.colTipo.Name = "colTipo";
            // 
            // colN
            // 
            this.colN.HeaderText = "N [kN]";
            this.colN.Name = "colN";
            this.colN.ValueType = typeof(double);
            // 
            // colMx
            // 
            this.colMx.HeaderText = "Mx [kNm]";
            this.colMx.Name = "colMx";
            this.colMx.ValueType = typeof(double);
            // 
            // colMy
            // 
            this.colMy.HeaderText = "My [kNm]";
            this.colMy.Name = "colMy";
            this.colMy.ValueType = typeof(double);
            // 
            // colVx
            // 
            this.colVx.HeaderText = "Vx [kN]";
            this.colVx.Name = "colVx";
            this.colVx.ValueType = typeof(double);
            // 
            // colVy
            // 
            this.colVy.HeaderText = "Vy [kN]";
            this.colVy.Name = "colVy";
            this.colVy.ValueType = typeof(double);
            // 
            // colMt
            // 
            this.colMt.HeaderText = "Mt [kNm]";
            this.colMt.Name = "colMt";
            this.colMt.ValueType = typeof(double);
            // 
            // tabRisultati
            // 
            this.tabRisultati.Controls.Add(this.txtRisultati);
            this.tabRisultati.Name = "tabRisultati";
            this.tabRisultati.Text = "Results";
            this.tabRisultati.UseVisualStyleBackColor = true;
            // 
            // txtRisultati
            // 
            this.txtRisultati.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtRisultati.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtRisultati.Multiline = true;
            this.txtRisultati.Name = "txtRisultati";
            this.txtRisultati.ReadOnly = true;
            this.txtRisultati.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtRisultati.WordWrap = false;
            this.txtRisultati.TabIndex = 0;
            // 
            // MDIChild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.Controls.Add(this.split);
            this.Controls.Add(this.toolStrip);
            this.Name = "MDIChild";
            this.Text = "Section";
            this.Load += new System.EventHandler(this.MDIChild_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.split.Panel1.ResumeLayout(false);
            this.split.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.split)).EndInit();
            this.split.ResumeLayout(false);
            this.tabDati.ResumeLayout(false);
            this.tabArmature.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridArmature)).EndInit();
            this.tabPerimetro.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridPerimetro)).EndInit();
            this.tabAzioni.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridAzioni)).EndInit();
            this.tabRisultati.ResumeLayout(false);
            this.tabRisultati.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnSingolaBarra;
        private System.Windows.Forms.ToolStripButton btnBarreSuLato;
        private System.Windows.Forms.ToolStripButton btnSpostaBarra;
        private System.Windows.Forms.ToolStripButton btnVistaIniziale;
        private System.Windows.Forms.ToolStripSeparator sep1;
        private System.Windows.Forms.ToolStripLabel lblDiametro;
        private System.Windows.Forms.ToolStripComboBox cmbDiametro;
        private System.Windows.Forms.ToolStripLabel lblPasso;
        private System.Windows.Forms.ToolStripTextBox txtPasso;
        private System.Windows.Forms.ToolStripSeparator sep2;
        private System.Windows.Forms.ToolStripLabel lblAsw;
        private System.Windows.Forms.ToolStripTextBox txtAsw;
        private System.Windows.Forms.ToolStripLabel lblSw;
        private System.Windows.Forms.ToolStripTextBox txtSw;
        private System.Windows.Forms.ToolStripLabel lblVisualizzazione;
        private System.Windows.Forms.ToolStripComboBox cmbVisualizzazione;
        private System.Windows.Forms.ToolStripLabel lblCombinazione;
        private System.Windows.Forms.ToolStripComboBox cmbCombinazione;
        private System.Windows.Forms.SplitContainer split;
        private RCSection.FormClass.CPanelGraphics pannello;
        private System.Windows.Forms.TabControl tabDati;
        private System.Windows.Forms.TabPage tabArmature;
        private System.Windows.Forms.DataGridView gridArmature;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBarra;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBarraX;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBarraY;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBarraDiam;
        private System.Windows.Forms.TabPage tabPerimetro;
        private System.Windows.Forms.DataGridView gridPerimetro;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLoop;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVertice;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVerticeX;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVerticeY;
        private System.Windows.Forms.TabPage tabAzioni;
        private System.Windows.Forms.DataGridView gridAzioni;
        private System.Windows.Forms.DataGridViewTextBoxColumn colCaso;
        private System.Windows.Forms.DataGridViewComboBoxColumn colTipo;
        private System.Windows.Forms.DataGridViewTextBoxColumn colN;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVx;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVy;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMt;
        private System.Windows.Forms.TabPage tabRisultati;
        private System.Windows.Forms.TextBox txtRisultati;
    }
}
