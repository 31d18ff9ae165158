namespace Simplicity
{
    partial class FRM_AddFoundationRebars
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdCreateTemplate = new System.Windows.Forms.Button();
            this.btmPreset = new System.Windows.Forms.Button();
            this.btImport = new System.Windows.Forms.Button();
            this.btExport = new System.Windows.Forms.Button();
            this.cancel_btn = new System.Windows.Forms.Button();
            this.ok_btn = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.numUpDown = new System.Windows.Forms.NumericUpDown();
            this.lbNbarDir1 = new System.Windows.Forms.Label();
            this.dtGrid1 = new System.Windows.Forms.DataGridView();
            this.lblUnitRicop1 = new System.Windows.Forms.Label();
            this.txtOffsetDir1 = new System.Windows.Forms.TextBox();
            this.lblOffsetDir1 = new System.Windows.Forms.Label();
            this.lbl_dir1bis = new System.Windows.Forms.Label();
            this.pn_grafica1 = new System.Windows.Forms.Panel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.ckSameOfDir1 = new System.Windows.Forms.CheckBox();
            this.numericUpDownDir2 = new System.Windows.Forms.NumericUpDown();
            this.lbNbarDir2 = new System.Windows.Forms.Label();
            this.dtGrid2 = new System.Windows.Forms.DataGridView();
            this.lblUnitRicop2 = new System.Windows.Forms.Label();
            this.txtOffsetDir2 = new System.Windows.Forms.TextBox();
            this.lblOffsetDir2 = new System.Windows.Forms.Label();
            this.lbl_dir2bis = new System.Windows.Forms.Label();
            this.pn_grafica2 = new System.Windows.Forms.Panel();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDir2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid2)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.cmdCreateTemplate);
            this.groupBox2.Controls.Add(this.btmPreset);
            this.groupBox2.Controls.Add(this.btImport);
            this.groupBox2.Controls.Add(this.btExport);
            this.groupBox2.Controls.Add(this.cancel_btn);
            this.groupBox2.Controls.Add(this.ok_btn);
            this.groupBox2.Location = new System.Drawing.Point(12, 567);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(952, 54);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // cmdCreateTemplate
            // 
            this.cmdCreateTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCreateTemplate.Location = new System.Drawing.Point(462, 19);
            this.cmdCreateTemplate.Name = "cmdCreateTemplate";
            this.cmdCreateTemplate.Size = new System.Drawing.Size(111, 26);
            this.cmdCreateTemplate.TabIndex = 5;
            this.cmdCreateTemplate.Text = "Create Template";
            this.cmdCreateTemplate.UseVisualStyleBackColor = true;
            this.cmdCreateTemplate.Click += new System.EventHandler(this.cmdCreateTemplate_Click);
            // 
            // btmPreset
            // 
            this.btmPreset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btmPreset.Location = new System.Drawing.Point(6, 19);
            this.btmPreset.Name = "btmPreset";
            this.btmPreset.Size = new System.Drawing.Size(84, 26);
            this.btmPreset.TabIndex = 4;
            this.btmPreset.Text = "Preset";
            this.btmPreset.UseVisualStyleBackColor = true;
            this.btmPreset.Click += new System.EventHandler(this.btmPreset_Click);
            // 
            // btImport
            // 
            this.btImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btImport.Location = new System.Drawing.Point(579, 19);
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
            this.btExport.Location = new System.Drawing.Point(669, 19);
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
            this.cancel_btn.Location = new System.Drawing.Point(768, 19);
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
            this.ok_btn.Location = new System.Drawing.Point(864, 19);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(82, 26);
            this.ok_btn.TabIndex = 0;
            this.ok_btn.Text = "OK";
            this.ok_btn.UseVisualStyleBackColor = true;
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(6, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.numUpDown);
            this.splitContainer1.Panel1.Controls.Add(this.lbNbarDir1);
            this.splitContainer1.Panel1.Controls.Add(this.dtGrid1);
            this.splitContainer1.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitContainer1_Panel1_Paint);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblUnitRicop1);
            this.splitContainer1.Panel2.Controls.Add(this.txtOffsetDir1);
            this.splitContainer1.Panel2.Controls.Add(this.lblOffsetDir1);
            this.splitContainer1.Panel2.Controls.Add(this.lbl_dir1bis);
            this.splitContainer1.Panel2.Controls.Add(this.pn_grafica1);
            this.splitContainer1.Size = new System.Drawing.Size(947, 246);
            this.splitContainer1.SplitterDistance = 472;
            this.splitContainer1.TabIndex = 3;
            // 
            // numUpDown
            // 
            this.numUpDown.Location = new System.Drawing.Point(178, 3);
            this.numUpDown.Name = "numUpDown";
            this.numUpDown.Size = new System.Drawing.Size(103, 20);
            this.numUpDown.TabIndex = 5;
            this.numUpDown.ValueChanged += new System.EventHandler(this.numUpDown_ValueChanged);
            // 
            // lbNbarDir1
            // 
            this.lbNbarDir1.AutoSize = true;
            this.lbNbarDir1.Location = new System.Drawing.Point(6, 6);
            this.lbNbarDir1.MinimumSize = new System.Drawing.Size(120, 0);
            this.lbNbarDir1.Name = "lbNbarDir1";
            this.lbNbarDir1.Size = new System.Drawing.Size(120, 13);
            this.lbNbarDir1.TabIndex = 6;
            this.lbNbarDir1.Text = "label1";
            // 
            // dtGrid1
            // 
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            this.dtGrid1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dtGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dtGrid1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dtGrid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dtGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dtGrid1.Location = new System.Drawing.Point(6, 30);
            this.dtGrid1.Name = "dtGrid1";
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.RoyalBlue;
            this.dtGrid1.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dtGrid1.Size = new System.Drawing.Size(462, 216);
            this.dtGrid1.TabIndex = 4;
            this.dtGrid1.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dtGrid1_CellMouseClick);
            this.dtGrid1.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dtGrid1_CellValidating);
            this.dtGrid1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellValueChanged);
            this.dtGrid1.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dtGrid1_ColumnWidthChanged);
            this.dtGrid1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtGrid_CurrentCellDirtyStateChanged);
            this.dtGrid1.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtGrid_RowStateChanged);
            // 
            // lblUnitRicop1
            // 
            this.lblUnitRicop1.AutoSize = true;
            this.lblUnitRicop1.Location = new System.Drawing.Point(336, 7);
            this.lblUnitRicop1.Name = "lblUnitRicop1";
            this.lblUnitRicop1.Size = new System.Drawing.Size(35, 13);
            this.lblUnitRicop1.TabIndex = 9;
            this.lblUnitRicop1.Text = "label1";
            // 
            // txtOffsetDir1
            // 
            this.txtOffsetDir1.Location = new System.Drawing.Point(231, 4);
            this.txtOffsetDir1.Name = "txtOffsetDir1";
            this.txtOffsetDir1.Size = new System.Drawing.Size(99, 20);
            this.txtOffsetDir1.TabIndex = 8;
            this.txtOffsetDir1.TextChanged += new System.EventHandler(this.txtOffset_TextChanged_1);
            this.txtOffsetDir1.Leave += new System.EventHandler(this.txtOffsetDir1_Leave);
            // 
            // lblOffsetDir1
            // 
            this.lblOffsetDir1.AutoSize = true;
            this.lblOffsetDir1.Location = new System.Drawing.Point(25, 6);
            this.lblOffsetDir1.MinimumSize = new System.Drawing.Size(200, 0);
            this.lblOffsetDir1.Name = "lblOffsetDir1";
            this.lblOffsetDir1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblOffsetDir1.Size = new System.Drawing.Size(200, 13);
            this.lblOffsetDir1.TabIndex = 7;
            this.lblOffsetDir1.Text = "label2";
            // 
            // lbl_dir1bis
            // 
            this.lbl_dir1bis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_dir1bis.AutoSize = true;
            this.lbl_dir1bis.Location = new System.Drawing.Point(268, 6);
            this.lbl_dir1bis.MinimumSize = new System.Drawing.Size(200, 0);
            this.lbl_dir1bis.Name = "lbl_dir1bis";
            this.lbl_dir1bis.Size = new System.Drawing.Size(200, 13);
            this.lbl_dir1bis.TabIndex = 4;
            this.lbl_dir1bis.Text = "label1";
            this.lbl_dir1bis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pn_grafica1
            // 
            this.pn_grafica1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pn_grafica1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_grafica1.Location = new System.Drawing.Point(3, 30);
            this.pn_grafica1.Name = "pn_grafica1";
            this.pn_grafica1.Size = new System.Drawing.Size(465, 216);
            this.pn_grafica1.TabIndex = 3;
            this.pn_grafica1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseClick);
            this.pn_grafica1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseDown);
            this.pn_grafica1.MouseEnter += new System.EventHandler(this.pn_grafica_MouseEnter);
            this.pn_grafica1.MouseLeave += new System.EventHandler(this.pn_grafica_MouseLeave);
            this.pn_grafica1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseMove);
            this.pn_grafica1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseUp);
            this.pn_grafica1.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseWheel);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer3.Location = new System.Drawing.Point(12, 9);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer1);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer3.Size = new System.Drawing.Size(956, 552);
            this.splitContainer3.SplitterDistance = 253;
            this.splitContainer3.TabIndex = 6;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(6, 3);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.ckSameOfDir1);
            this.splitContainer2.Panel1.Controls.Add(this.numericUpDownDir2);
            this.splitContainer2.Panel1.Controls.Add(this.lbNbarDir2);
            this.splitContainer2.Panel1.Controls.Add(this.dtGrid2);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.lblUnitRicop2);
            this.splitContainer2.Panel2.Controls.Add(this.txtOffsetDir2);
            this.splitContainer2.Panel2.Controls.Add(this.lblOffsetDir2);
            this.splitContainer2.Panel2.Controls.Add(this.lbl_dir2bis);
            this.splitContainer2.Panel2.Controls.Add(this.pn_grafica2);
            this.splitContainer2.Size = new System.Drawing.Size(950, 289);
            this.splitContainer2.SplitterDistance = 473;
            this.splitContainer2.TabIndex = 6;
            // 
            // ckSameOfDir1
            // 
            this.ckSameOfDir1.AutoSize = true;
            this.ckSameOfDir1.Location = new System.Drawing.Point(292, 6);
            this.ckSameOfDir1.Name = "ckSameOfDir1";
            this.ckSameOfDir1.Size = new System.Drawing.Size(80, 17);
            this.ckSameOfDir1.TabIndex = 11;
            this.ckSameOfDir1.Text = "checkBox1";
            this.ckSameOfDir1.UseVisualStyleBackColor = true;
            this.ckSameOfDir1.CheckedChanged += new System.EventHandler(this.ckSameOfDir1_CheckedChanged);
            // 
            // numericUpDownDir2
            // 
            this.numericUpDownDir2.Location = new System.Drawing.Point(183, 5);
            this.numericUpDownDir2.Name = "numericUpDownDir2";
            this.numericUpDownDir2.Size = new System.Drawing.Size(103, 20);
            this.numericUpDownDir2.TabIndex = 9;
            this.numericUpDownDir2.ValueChanged += new System.EventHandler(this.numUpDown_ValueChanged);
            // 
            // lbNbarDir2
            // 
            this.lbNbarDir2.AutoSize = true;
            this.lbNbarDir2.Location = new System.Drawing.Point(11, 7);
            this.lbNbarDir2.MinimumSize = new System.Drawing.Size(120, 0);
            this.lbNbarDir2.Name = "lbNbarDir2";
            this.lbNbarDir2.Size = new System.Drawing.Size(120, 13);
            this.lbNbarDir2.TabIndex = 10;
            this.lbNbarDir2.Text = "label2";
            // 
            // dtGrid2
            // 
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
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
            this.dtGrid2.Location = new System.Drawing.Point(11, 32);
            this.dtGrid2.Name = "dtGrid2";
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Transparent;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.RoyalBlue;
            this.dtGrid2.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dtGrid2.Size = new System.Drawing.Size(456, 254);
            this.dtGrid2.TabIndex = 8;
            this.dtGrid2.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dtGrid1_CellValidating);
            this.dtGrid2.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dtGrid_CellValueChanged);
            this.dtGrid2.CurrentCellDirtyStateChanged += new System.EventHandler(this.dtGrid_CurrentCellDirtyStateChanged);
            this.dtGrid2.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.dtGrid_RowStateChanged);
            // 
            // lblUnitRicop2
            // 
            this.lblUnitRicop2.AutoSize = true;
            this.lblUnitRicop2.Location = new System.Drawing.Point(334, 13);
            this.lblUnitRicop2.Name = "lblUnitRicop2";
            this.lblUnitRicop2.Size = new System.Drawing.Size(35, 13);
            this.lblUnitRicop2.TabIndex = 14;
            this.lblUnitRicop2.Text = "label2";
            // 
            // txtOffsetDir2
            // 
            this.txtOffsetDir2.Location = new System.Drawing.Point(229, 10);
            this.txtOffsetDir2.Name = "txtOffsetDir2";
            this.txtOffsetDir2.Size = new System.Drawing.Size(99, 20);
            this.txtOffsetDir2.TabIndex = 13;
            this.txtOffsetDir2.TextChanged += new System.EventHandler(this.txtOffset_TextChanged_1);
            this.txtOffsetDir2.Leave += new System.EventHandler(this.txtOffsetDir1_Leave);
            // 
            // lblOffsetDir2
            // 
            this.lblOffsetDir2.AutoSize = true;
            this.lblOffsetDir2.Location = new System.Drawing.Point(23, 12);
            this.lblOffsetDir2.MinimumSize = new System.Drawing.Size(200, 0);
            this.lblOffsetDir2.Name = "lblOffsetDir2";
            this.lblOffsetDir2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblOffsetDir2.Size = new System.Drawing.Size(200, 13);
            this.lblOffsetDir2.TabIndex = 12;
            this.lblOffsetDir2.Text = "label1";
            this.lblOffsetDir2.Click += new System.EventHandler(this.lblOffsetDir2_Click);
            // 
            // lbl_dir2bis
            // 
            this.lbl_dir2bis.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl_dir2bis.AutoSize = true;
            this.lbl_dir2bis.Location = new System.Drawing.Point(269, 10);
            this.lbl_dir2bis.MinimumSize = new System.Drawing.Size(200, 0);
            this.lbl_dir2bis.Name = "lbl_dir2bis";
            this.lbl_dir2bis.Size = new System.Drawing.Size(200, 13);
            this.lbl_dir2bis.TabIndex = 1;
            this.lbl_dir2bis.Text = "label2";
            this.lbl_dir2bis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // pn_grafica2
            // 
            this.pn_grafica2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pn_grafica2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_grafica2.Location = new System.Drawing.Point(3, 32);
            this.pn_grafica2.Name = "pn_grafica2";
            this.pn_grafica2.Size = new System.Drawing.Size(469, 254);
            this.pn_grafica2.TabIndex = 0;
            this.pn_grafica2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseClick);
            this.pn_grafica2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseDown);
            this.pn_grafica2.MouseEnter += new System.EventHandler(this.pn_grafica_MouseEnter);
            this.pn_grafica2.MouseLeave += new System.EventHandler(this.pn_grafica_MouseLeave);
            this.pn_grafica2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseMove);
            this.pn_grafica2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseUp);
            this.pn_grafica2.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.pn_grafica_MouseWheel);
            // 
            // FRM_AddFoundationRebars
            // 
            this.ClientSize = new System.Drawing.Size(976, 633);
            this.Controls.Add(this.splitContainer3);
            this.Controls.Add(this.groupBox2);
            this.Name = "FRM_AddFoundationRebars";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.groupBox2.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid1)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDir2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtGrid2)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button cancel_btn;
        private System.Windows.Forms.Button ok_btn;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pn_grafica1;
        private System.Windows.Forms.Label lbNbarDir1;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.CheckBox ckSameOfDir1;
        private System.Windows.Forms.Label lbNbarDir2;
        private System.Windows.Forms.Panel pn_grafica2;
        public System.Windows.Forms.DataGridView dtGrid1;
        public System.Windows.Forms.NumericUpDown numericUpDownDir2;
        public System.Windows.Forms.DataGridView dtGrid2;
        private System.Windows.Forms.Label lbl_dir1bis;
        private System.Windows.Forms.Label lbl_dir2bis;
        private System.Windows.Forms.TextBox txtOffsetDir1;
        private System.Windows.Forms.Label lblOffsetDir1;
        private System.Windows.Forms.TextBox txtOffsetDir2;
        private System.Windows.Forms.Label lblOffsetDir2;
        private System.Windows.Forms.Label lblUnitRicop1;
        private System.Windows.Forms.Label lblUnitRicop2;
        private System.Windows.Forms.Button btExport;
        private System.Windows.Forms.Button btImport;
        private System.Windows.Forms.Button btmPreset;
        public System.Windows.Forms.NumericUpDown numUpDown;
        private System.Windows.Forms.Button cmdCreateTemplate;
    }
}
