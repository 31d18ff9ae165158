namespace Simplicity
{
    partial class FRM_AddColumnRebars
    {
        // I controlli, components e Dispose(bool) sono dichiarati nelle altre parti della classe
        // (FRM_AddColumnRebars.cs e FRM_AddColumnRebars.StirrupPanel.cs).

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btmTemplate = new System.Windows.Forms.Button();
            this.btImport = new System.Windows.Forms.Button();
            this.btExport = new System.Windows.Forms.Button();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.ok_btn = new System.Windows.Forms.Button();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lbNbarDir1 = new System.Windows.Forms.Label();
            this.btDir1Add = new System.Windows.Forms.Button();
            this.btDir1Remove = new System.Windows.Forms.Button();
            this.lblOffsetDir1 = new System.Windows.Forms.Label();
            this.txtOffsetDir1 = new System.Windows.Forms.TextBox();
            this.lblUnitRicop1 = new System.Windows.Forms.Label();
            this.dtGrid1 = new System.Windows.Forms.DataGridView();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.lbNbarDir2 = new System.Windows.Forms.Label();
            this.btDir2Add = new System.Windows.Forms.Button();
            this.btDir2Remove = new System.Windows.Forms.Button();
            this.lblOffsetDir2 = new System.Windows.Forms.Label();
            this.txtOffsetDir2 = new System.Windows.Forms.TextBox();
            this.lblUnitRicop2 = new System.Windows.Forms.Label();
            this.ckSameOfDir1 = new System.Windows.Forms.CheckBox();
            this.dtGrid2 = new System.Windows.Forms.DataGridView();
            this.lblStaffe = new System.Windows.Forms.Label();
            this.numericUpDownStaffe = new System.Windows.Forms.NumericUpDown();
            this.btmStaffeAdd = new System.Windows.Forms.Button();
            this.btmStaffeRemove = new System.Windows.Forms.Button();
            this.lblGrid = new System.Windows.Forms.Label();
            this.nmrUDX = new System.Windows.Forms.NumericUpDown();
            this.nmrUDY = new System.Windows.Forms.NumericUpDown();
            this.dtGrid_Staffe = new System.Windows.Forms.DataGridView();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.lblSelectLevels = new System.Windows.Forms.Label();
            this.ckLisBoxLevel = new System.Windows.Forms.CheckedListBox();
            this.pn_grafica = new System.Windows.Forms.Panel();
            this.pn_graficaStaffe = new System.Windows.Forms.Panel();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStaffe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmrUDX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmrUDY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid_Staffe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).BeginInit();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btmTemplate);
            this.groupBox2.Controls.Add(this.btImport);
            this.groupBox2.Controls.Add(this.btExport);
            this.groupBox2.Controls.Add(this.cancel_btn);
            this.groupBox2.Controls.Add(this.ok_btn);
            this.groupBox2.Location = new System.Drawing.Point(12, 695);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(1310, 54);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // btmTemplate
            // 
            this.btmTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btmTemplate.Location = new System.Drawing.Point(6, 19);
            this.btmTemplate.Name = "btmTemplate";
            this.btmTemplate.Size = new System.Drawing.Size(111, 26);
            this.btmTemplate.TabIndex = 4;
            this.btmTemplate.Text = "Create Template";
            this.btmTemplate.UseVisualStyleBackColor = true;
            this.btmTemplate.Click += new System.EventHandler(this.btmTemplate_Click);
            // 
            // btImport
            // 
            this.btImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btImport.Location = new System.Drawing.Point(937, 19);
            this.btImport.Name = "btImport";
            this.btImport.Size = new System.Drawing.Size(84, 26);
            this.btImport.TabIndex = 3;
            this.btImport.Text = "Import";
            this.btImport.UseVisualStyleBackColor = true;
            this.btImport.Click += new System.EventHandler(this.btImport_Click);
            // 
            // btExport
            // 
            this.btExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btExport.Location = new System.Drawing.Point(1027, 19);
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(84, 26);
            this.btExport.TabIndex = 2;
            this.btExport.Text = "Export";
            this.btExport.UseVisualStyleBackColor = true;
            this.btExport.Click += new System.EventHandler(this.btExport_Click);
            // 
            // cancel_btn
            // 
            this.cancel_btn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel_btn.Location = new System.Drawing.Point(1126, 19);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(90, 26);
            this.cancel_btn.TabIndex = 1;
            this.cancel_btn.Text = "Cancel";
            this.cancel_btn.UseVisualStyleBackColor = true;
            this.cancel_btn.Click += new System.EventHandler(this.cancel_btn_Click);
            // 
            // ok_btn
            // 
            this.ok_btn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ok_btn.Location = new System.Drawing.Point(1222, 19);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(82, 26);
            this.ok_btn.TabIndex = 0;
            this.ok_btn.Text = "OK";
            this.ok_btn.UseVisualStyleBackColor = true;
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer3.Location = new System.Drawing.Point(12, 9);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer3.Size = new System.Drawing.Size(1310, 680);
            this.splitContainer3.SplitterDistance = 700;
            this.splitContainer3.TabIndex = 0;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lbNbarDir1);
            this.splitContainer1.Panel1.Controls.Add(this.btDir1Add);
            this.splitContainer1.Panel1.Controls.Add(this.btDir1Remove);
            this.splitContainer1.Panel1.Controls.Add(this.lblOffsetDir1);
            this.splitContainer1.Panel1.Controls.Add(this.txtOffsetDir1);
            this.splitContainer1.Panel1.Controls.Add(this.lblUnitRicop1);
            this.splitContainer1.Panel1.Controls.Add(this.dtGrid1);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(692, 672);
            this.splitContainer1.SplitterDistance = 222;
            this.splitContainer1.TabIndex = 0;
            // 
            // lbNbarDir1
            // 
            this.lbNbarDir1.AutoSize = true;
            this.lbNbarDir1.Location = new System.Drawing.Point(3, 9);
            this.lbNbarDir1.MinimumSize = new System.Drawing.Size(120, 0);
            this.lbNbarDir1.Name = "lbNbarDir1";
            this.lbNbarDir1.Size = new System.Drawing.Size(120, 13);
            this.lbNbarDir1.TabIndex = 0;
            this.lbNbarDir1.Text = "label1";
            // 
            // btDir1Add
            // 
            this.btDir1Add.Location = new System.Drawing.Point(129, 4);
            this.btDir1Add.Name = "btDir1Add";
            this.btDir1Add.Size = new System.Drawing.Size(60, 23);
            this.btDir1Add.TabIndex = 1;
            this.btDir1Add.Text = "Add";
            this.btDir1Add.UseVisualStyleBackColor = true;
            this.btDir1Add.Click += new System.EventHandler(this.btDir1Add_Click);
            // 
            // btDir1Remove
            // 
            this.btDir1Remove.Location = new System.Drawing.Point(195, 4);
            this.btDir1Remove.Name = "btDir1Remove";
            this.btDir1Remove.Size = new System.Drawing.Size(60, 23);
            this.btDir1Remove.TabIndex = 2;
            this.btDir1Remove.Text = "Remove";
            this.btDir1Remove.UseVisualStyleBackColor = true;
            this.btDir1Remove.Click += new System.EventHandler(this.btDir1Remove_Click);
            // 
            // lblOffsetDir1
            // 
            this.lblOffsetDir1.Location = new System.Drawing.Point(261, 6);
            this.lblOffsetDir1.Name = "lblOffsetDir1";
            this.lblOffsetDir1.Size = new System.Drawing.Size(180, 20);
            this.lblOffsetDir1.TabIndex = 3;
            this.lblOffsetDir1.Text = "label2";
            this.lblOffsetDir1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtOffsetDir1
            // 
            this.txtOffsetDir1.Location = new System.Drawing.Point(447, 6);
            this.txtOffsetDir1.Name = "txtOffsetDir1";
            this.txtOffsetDir1.Size = new System.Drawing.Size(99, 20);
            this.txtOffsetDir1.TabIndex = 4;
            this.txtOffsetDir1.TextChanged += new System.EventHandler(this.txtOffset_TextChanged_1);
            this.txtOffsetDir1.Leave += new System.EventHandler(this.txtOffsetDir1_Leave);
            // 
            // lblUnitRicop1
            // 
            this.lblUnitRicop1.AutoSize = true;
            this.lblUnitRicop1.Location = new System.Drawing.Point(552, 9);
            this.lblUnitRicop1.Name = "lblUnitRicop1";
            this.lblUnitRicop1.Size = new System.Drawing.Size(35, 13);
            this.lblUnitRicop1.TabIndex = 5;
            this.lblUnitRicop1.Text = "label1";
            // 
            // dtGrid1
            // 
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.dtGrid1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtGrid1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGrid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGrid1.Location = new System.Drawing.Point(3, 33);
            this.dtGrid1.Name = "dtGrid1";
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.RoyalBlue;
            this.dtGrid1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dtGrid1.Size = new System.Drawing.Size(684, 184);
            this.dtGrid1.TabIndex = 6;
            this.dtGrid1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellContentClick);
            this.dtGrid1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellValueChanged);
            this.dtGrid1.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dtGrid_ColumnWidthChanged);
            this.dtGrid1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtGrid_CurrentCellDirtyStateChanged);
            this.dtGrid1.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtGrid_RowStateChanged);
            this.dtGrid1.Enter += new System.EventHandler(this.dtGrid1_Enter);
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.lbNbarDir2);
            this.splitContainer2.Panel1.Controls.Add(this.btDir2Add);
            this.splitContainer2.Panel1.Controls.Add(this.btDir2Remove);
            this.splitContainer2.Panel1.Controls.Add(this.lblOffsetDir2);
            this.splitContainer2.Panel1.Controls.Add(this.txtOffsetDir2);
            this.splitContainer2.Panel1.Controls.Add(this.lblUnitRicop2);
            this.splitContainer2.Panel1.Controls.Add(this.ckSameOfDir1);
            this.splitContainer2.Panel1.Controls.Add(this.dtGrid2);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.lblStaffe);
            this.splitContainer2.Panel2.Controls.Add(this.numericUpDownStaffe);
            this.splitContainer2.Panel2.Controls.Add(this.btmStaffeAdd);
            this.splitContainer2.Panel2.Controls.Add(this.btmStaffeRemove);
            this.splitContainer2.Panel2.Controls.Add(this.lblGrid);
            this.splitContainer2.Panel2.Controls.Add(this.nmrUDX);
            this.splitContainer2.Panel2.Controls.Add(this.nmrUDY);
            this.splitContainer2.Panel2.Controls.Add(this.dtGrid_Staffe);
            this.splitContainer2.Size = new System.Drawing.Size(692, 446);
            this.splitContainer2.SplitterDistance = 222;
            this.splitContainer2.TabIndex = 0;
            // 
            // lbNbarDir2
            // 
            this.lbNbarDir2.AutoSize = true;
            this.lbNbarDir2.Location = new System.Drawing.Point(3, 9);
            this.lbNbarDir2.MinimumSize = new System.Drawing.Size(120, 0);
            this.lbNbarDir2.Name = "lbNbarDir2";
            this.lbNbarDir2.Size = new System.Drawing.Size(120, 13);
            this.lbNbarDir2.TabIndex = 0;
            this.lbNbarDir2.Text = "label2";
            // 
            // btDir2Add
            // 
            this.btDir2Add.Location = new System.Drawing.Point(129, 4);
            this.btDir2Add.Name = "btDir2Add";
            this.btDir2Add.Size = new System.Drawing.Size(60, 23);
            this.btDir2Add.TabIndex = 1;
            this.btDir2Add.Text = "Add";
            this.btDir2Add.UseVisualStyleBackColor = true;
            this.btDir2Add.Click += new System.EventHandler(this.btDir2Add_Click);
            // 
            // btDir2Remove
            // 
            this.btDir2Remove.Location = new System.Drawing.Point(195, 4);
            this.btDir2Remove.Name = "btDir2Remove";
            this.btDir2Remove.Size = new System.Drawing.Size(60, 23);
            this.btDir2Remove.TabIndex = 2;
            this.btDir2Remove.Text = "Remove";
            this.btDir2Remove.UseVisualStyleBackColor = true;
            this.btDir2Remove.Click += new System.EventHandler(this.btDir2Remove_Click);
            // 
            // lblOffsetDir2
            // 
            this.lblOffsetDir2.Location = new System.Drawing.Point(261, 6);
            this.lblOffsetDir2.Name = "lblOffsetDir2";
            this.lblOffsetDir2.Size = new System.Drawing.Size(180, 20);
            this.lblOffsetDir2.TabIndex = 3;
            this.lblOffsetDir2.Text = "label1";
            this.lblOffsetDir2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblOffsetDir2.Click += new System.EventHandler(this.lblOffsetDir2_Click);
            // 
            // txtOffsetDir2
            // 
            this.txtOffsetDir2.Location = new System.Drawing.Point(447, 6);
            this.txtOffsetDir2.Name = "txtOffsetDir2";
            this.txtOffsetDir2.Size = new System.Drawing.Size(99, 20);
            this.txtOffsetDir2.TabIndex = 4;
            this.txtOffsetDir2.TextChanged += new System.EventHandler(this.txtOffset_TextChanged_1);
            this.txtOffsetDir2.Leave += new System.EventHandler(this.txtOffsetDir1_Leave);
            // 
            // lblUnitRicop2
            // 
            this.lblUnitRicop2.AutoSize = true;
            this.lblUnitRicop2.Location = new System.Drawing.Point(552, 9);
            this.lblUnitRicop2.Name = "lblUnitRicop2";
            this.lblUnitRicop2.Size = new System.Drawing.Size(35, 13);
            this.lblUnitRicop2.TabIndex = 5;
            this.lblUnitRicop2.Text = "label2";
            // 
            // ckSameOfDir1
            // 
            this.ckSameOfDir1.AutoSize = true;
            this.ckSameOfDir1.Location = new System.Drawing.Point(600, 8);
            this.ckSameOfDir1.Name = "ckSameOfDir1";
            this.ckSameOfDir1.Size = new System.Drawing.Size(80, 17);
            this.ckSameOfDir1.TabIndex = 6;
            this.ckSameOfDir1.Text = "checkBox1";
            this.ckSameOfDir1.UseVisualStyleBackColor = true;
            this.ckSameOfDir1.CheckedChanged += new System.EventHandler(this.ckSameOfDir1_CheckedChanged);
            // 
            // dtGrid2
            // 
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.Black;
            this.dtGrid2.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dtGrid2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtGrid2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGrid2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dtGrid2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGrid2.Location = new System.Drawing.Point(3, 33);
            this.dtGrid2.Name = "dtGrid2";
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.RoyalBlue;
            this.dtGrid2.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dtGrid2.Size = new System.Drawing.Size(684, 184);
            this.dtGrid2.TabIndex = 7;
            this.dtGrid2.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellContentClick);
            this.dtGrid2.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellValueChanged);
            this.dtGrid2.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dtGrid_ColumnWidthChanged);
            this.dtGrid2.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtGrid_CurrentCellDirtyStateChanged);
            this.dtGrid2.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtGrid_RowStateChanged);
            this.dtGrid2.Enter += new System.EventHandler(this.dtGrid2_Enter);
            // 
            // lblStaffe
            // 
            this.lblStaffe.AutoSize = true;
            this.lblStaffe.Location = new System.Drawing.Point(3, 9);
            this.lblStaffe.MinimumSize = new System.Drawing.Size(120, 0);
            this.lblStaffe.Name = "lblStaffe";
            this.lblStaffe.Size = new System.Drawing.Size(120, 13);
            this.lblStaffe.TabIndex = 0;
            this.lblStaffe.Text = "label1";
            // 
            // numericUpDownStaffe
            // 
            this.numericUpDownStaffe.Location = new System.Drawing.Point(129, 6);
            this.numericUpDownStaffe.Name = "numericUpDownStaffe";
            this.numericUpDownStaffe.Size = new System.Drawing.Size(50, 20);
            this.numericUpDownStaffe.TabIndex = 1;
            this.numericUpDownStaffe.ValueChanged += new System.EventHandler(this.numericUpDownStaffe_ValueChanged);
            // 
            // btmStaffeAdd
            // 
            this.btmStaffeAdd.Location = new System.Drawing.Point(185, 4);
            this.btmStaffeAdd.Name = "btmStaffeAdd";
            this.btmStaffeAdd.Size = new System.Drawing.Size(60, 23);
            this.btmStaffeAdd.TabIndex = 2;
            this.btmStaffeAdd.Text = "Add";
            this.btmStaffeAdd.UseVisualStyleBackColor = true;
            this.btmStaffeAdd.Click += new System.EventHandler(this.btmStaffeAdd_Click);
            // 
            // btmStaffeRemove
            // 
            this.btmStaffeRemove.Location = new System.Drawing.Point(251, 4);
            this.btmStaffeRemove.Name = "btmStaffeRemove";
            this.btmStaffeRemove.Size = new System.Drawing.Size(60, 23);
            this.btmStaffeRemove.TabIndex = 3;
            this.btmStaffeRemove.Text = "Remove";
            this.btmStaffeRemove.UseVisualStyleBackColor = true;
            this.btmStaffeRemove.Click += new System.EventHandler(this.btmStaffeRemove_Click);
            // 
            // lblGrid
            // 
            this.lblGrid.Location = new System.Drawing.Point(317, 6);
            this.lblGrid.Name = "lblGrid";
            this.lblGrid.Size = new System.Drawing.Size(150, 20);
            this.lblGrid.TabIndex = 4;
            this.lblGrid.Text = "label1";
            this.lblGrid.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // nmrUDX
            // 
            this.nmrUDX.Location = new System.Drawing.Point(473, 6);
            this.nmrUDX.Name = "nmrUDX";
            this.nmrUDX.Size = new System.Drawing.Size(50, 20);
            this.nmrUDX.TabIndex = 5;
            this.nmrUDX.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // nmrUDY
            // 
            this.nmrUDY.Location = new System.Drawing.Point(529, 6);
            this.nmrUDY.Name = "nmrUDY";
            this.nmrUDY.Size = new System.Drawing.Size(50, 20);
            this.nmrUDY.TabIndex = 6;
            this.nmrUDY.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // dtGrid_Staffe
            // 
            this.dtGrid_Staffe.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtGrid_Staffe.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGrid_Staffe.Location = new System.Drawing.Point(3, 33);
            this.dtGrid_Staffe.Name = "dtGrid_Staffe";
            this.dtGrid_Staffe.Size = new System.Drawing.Size(684, 184);
            this.dtGrid_Staffe.TabIndex = 7;
            this.dtGrid_Staffe.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellContentClick);
            this.dtGrid_Staffe.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_Staffe_CellValueChanged);
            this.dtGrid_Staffe.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dtGrid_Staffe_ColumnWidthChanged);
            this.dtGrid_Staffe.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtGrid_Staffe_CurrentCellDirtyStateChanged);
            this.dtGrid_Staffe.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtGrid_Staffe_RowStateChanged);
            this.dtGrid_Staffe.Enter += new System.EventHandler(this.dtGrid_Staffe_Enter);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer4.Location = new System.Drawing.Point(3, 3);
            this.splitContainer4.Name = "splitContainer4";
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.lblSelectLevels);
            this.splitContainer4.Panel1.Controls.Add(this.ckLisBoxLevel);
            this.splitContainer4.Panel1.Controls.Add(this.pn_grafica);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.pn_graficaStaffe);
            this.splitContainer4.Size = new System.Drawing.Size(596, 672);
            this.splitContainer4.SplitterDistance = 300;
            this.splitContainer4.TabIndex = 0;
            this.splitContainer4.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer4_SplitterMoved);
            // 
            // lblSelectLevels
            // 
            this.lblSelectLevels.AutoSize = true;
            this.lblSelectLevels.Location = new System.Drawing.Point(3, 9);
            this.lblSelectLevels.Name = "lblSelectLevels";
            this.lblSelectLevels.Size = new System.Drawing.Size(38, 13);
            this.lblSelectLevels.TabIndex = 0;
            this.lblSelectLevels.Text = "Levels";
            // 
            // ckLisBoxLevel
            // 
            this.ckLisBoxLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckLisBoxLevel.CheckOnClick = true;
            this.ckLisBoxLevel.FormattingEnabled = true;
            this.ckLisBoxLevel.Location = new System.Drawing.Point(3, 28);
            this.ckLisBoxLevel.Name = "ckLisBoxLevel";
            this.ckLisBoxLevel.Size = new System.Drawing.Size(294, 94);
            this.ckLisBoxLevel.TabIndex = 1;
            this.ckLisBoxLevel.SelectedValueChanged += new System.EventHandler(this.ckLisBoxLevel_SelectedValueChanged);
            // 
            // pn_grafica
            // 
            this.pn_grafica.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pn_grafica.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_grafica.Location = new System.Drawing.Point(3, 128);
            this.pn_grafica.Name = "pn_grafica";
            this.pn_grafica.Size = new System.Drawing.Size(294, 540);
            this.pn_grafica.TabIndex = 2;
            this.pn_grafica.SizeChanged += new System.EventHandler(this.pn_grafica_SizeChanged);
            this.pn_grafica.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseClick);
            this.pn_grafica.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseDoubleClick);
            this.pn_grafica.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseDown);
            this.pn_grafica.MouseEnter += new System.EventHandler(this.pn_grafica_MouseEnter);
            this.pn_grafica.MouseLeave += new System.EventHandler(this.pn_grafica_MouseLeave);
            this.pn_grafica.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseMove);
            this.pn_grafica.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseUp);
            this.pn_grafica.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseWheel);
            this.pn_grafica.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pn_grafica_PreviewKeyDown);
            // 
            // pn_graficaStaffe
            // 
            this.pn_graficaStaffe.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pn_graficaStaffe.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_graficaStaffe.Location = new System.Drawing.Point(3, 3);
            this.pn_graficaStaffe.Name = "pn_graficaStaffe";
            this.pn_graficaStaffe.Size = new System.Drawing.Size(286, 665);
            this.pn_graficaStaffe.TabIndex = 0;
            this.pn_graficaStaffe.SizeChanged += new System.EventHandler(this.pn_graficaStaffe_SizeChanged);
            this.pn_graficaStaffe.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica___MouseClick);
            this.pn_graficaStaffe.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseDoubleClick);
            this.pn_graficaStaffe.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseDown);
            this.pn_graficaStaffe.MouseEnter += new System.EventHandler(this.pn_graficaStaffe_MouseEnter);
            this.pn_graficaStaffe.MouseLeave += new System.EventHandler(this.pn_graficaStaffe_MouseLeave);
            this.pn_graficaStaffe.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseMove);
            this.pn_graficaStaffe.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseUp);
            this.pn_graficaStaffe.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pn_graficaStaffe_MouseWheel);
            this.pn_graficaStaffe.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pn_graficaStaffe_PreviewKeyDown);
            // 
            // FRM_AddColumnRebars
            // 
            this.ClientSize = new System.Drawing.Size(1334, 761);
            this.Controls.Add(this.splitContainer3);
            this.Controls.Add(this.groupBox2);
            this.Name = "FRM_AddColumnRebars";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FRM_AddColumnRebars_Load);
            this.groupBox2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid1)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStaffe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmrUDX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmrUDY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid_Staffe)).EndInit();
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel1.PerformLayout();
            this.splitContainer4.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer4)).EndInit();
            this.splitContainer4.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        // Unico controllo non dichiarato nelle altre parti: lo usa numericUpDownStaffe_ValueChanged
        // (FRM_AddColumnRebars.StirrupPanel.cs), che porta le righe di dtGrid_Staffe al numero scelto.
        private System.Windows.Forms.NumericUpDown numericUpDownStaffe;
    }
}
