namespace Simplicity
{
    partial class FRM_FoundationPreset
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ckNone1 = new System.Windows.Forms.CheckBox();
            this.cmbTypeDir1 = new System.Windows.Forms.ComboBox();
            this.txt_L1_1 = new System.Windows.Forms.TextBox();
            this.lbl_L1_1 = new System.Windows.Forms.Label();
            this.cmb_BarType1 = new System.Windows.Forms.ComboBox();
            this.txtNumber1 = new System.Windows.Forms.TextBox();
            this.txtSpacing1 = new System.Windows.Forms.TextBox();
            this.cmbLayout1 = new System.Windows.Forms.ComboBox();
            this.lbl_barType = new System.Windows.Forms.Label();
            this.lbl_number1 = new System.Windows.Forms.Label();
            this.lbl_spacing1 = new System.Windows.Forms.Label();
            this.lbl_layout1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ckNone2 = new System.Windows.Forms.CheckBox();
            this.txt_L1_2 = new System.Windows.Forms.TextBox();
            this.lbl_L1_2 = new System.Windows.Forms.Label();
            this.cmbTypeDir2 = new System.Windows.Forms.ComboBox();
            this.cmb_BarType2 = new System.Windows.Forms.ComboBox();
            this.txtNumber2 = new System.Windows.Forms.TextBox();
            this.txtSpacing2 = new System.Windows.Forms.TextBox();
            this.cmbLayout2 = new System.Windows.Forms.ComboBox();
            this.lbl_bartype2 = new System.Windows.Forms.Label();
            this.lbl_number2 = new System.Windows.Forms.Label();
            this.lbl_spacing2 = new System.Windows.Forms.Label();
            this.lbl_layout2 = new System.Windows.Forms.Label();
            this.btm_OK = new System.Windows.Forms.Button();
            this.btm_CANCEL = new System.Windows.Forms.Button();
            this.btmFinish = new System.Windows.Forms.Button();
            this.btm_skip = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cmbUserDefined = new System.Windows.Forms.ComboBox();
            this.lblUserDefin = new System.Windows.Forms.Label();
            this.ckUserDefined = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ckNone1);
            this.groupBox1.Controls.Add(this.cmbTypeDir1);
            this.groupBox1.Controls.Add(this.txt_L1_1);
            this.groupBox1.Controls.Add(this.lbl_L1_1);
            this.groupBox1.Controls.Add(this.cmb_BarType1);
            this.groupBox1.Controls.Add(this.txtNumber1);
            this.groupBox1.Controls.Add(this.txtSpacing1);
            this.groupBox1.Controls.Add(this.cmbLayout1);
            this.groupBox1.Controls.Add(this.lbl_barType);
            this.groupBox1.Controls.Add(this.lbl_number1);
            this.groupBox1.Controls.Add(this.lbl_spacing1);
            this.groupBox1.Controls.Add(this.lbl_layout1);
            this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(323, 279);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dir 1";
            // 
            // ckNone1
            // 
            this.ckNone1.AutoSize = true;
            this.ckNone1.Location = new System.Drawing.Point(9, 112);
            this.ckNone1.Name = "ckNone1";
            this.ckNone1.Size = new System.Drawing.Size(89, 17);
            this.ckNone1.TabIndex = 23;
            this.ckNone1.Text = "checkBox1";
            this.ckNone1.UseVisualStyleBackColor = true;
            this.ckNone1.CheckedChanged += new System.EventHandler(this.ckNone1_CheckedChanged);
            // 
            // cmbTypeDir1
            // 
            this.cmbTypeDir1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbTypeDir1.DropDownHeight = 600;
            this.cmbTypeDir1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTypeDir1.DropDownWidth = 300;
            this.cmbTypeDir1.FormattingEnabled = true;
            this.cmbTypeDir1.IntegralHeight = false;
            this.cmbTypeDir1.ItemHeight = 80;
            this.cmbTypeDir1.Location = new System.Drawing.Point(6, 19);
            this.cmbTypeDir1.Name = "cmbTypeDir1";
            this.cmbTypeDir1.Size = new System.Drawing.Size(303, 86);
            this.cmbTypeDir1.TabIndex = 22;
            this.cmbTypeDir1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir1_DrawItem);
            this.cmbTypeDir1.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir1_MeasureItem);
            this.cmbTypeDir1.SelectedIndexChanged += new System.EventHandler(this.cmbTypeDir1_SelectedIndexChanged);
            // 
            // txt_L1_1
            // 
            this.txt_L1_1.Location = new System.Drawing.Point(191, 251);
            this.txt_L1_1.Name = "txt_L1_1";
            this.txt_L1_1.Size = new System.Drawing.Size(118, 20);
            this.txt_L1_1.TabIndex = 21;
            this.txt_L1_1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_L1_1
            // 
            this.lbl_L1_1.AutoSize = true;
            this.lbl_L1_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_L1_1.Location = new System.Drawing.Point(9, 253);
            this.lbl_L1_1.Name = "lbl_L1_1";
            this.lbl_L1_1.Size = new System.Drawing.Size(15, 13);
            this.lbl_L1_1.TabIndex = 20;
            this.lbl_L1_1.Text = "l1";
            // 
            // cmb_BarType1
            // 
            this.cmb_BarType1.FormattingEnabled = true;
            this.cmb_BarType1.Location = new System.Drawing.Point(190, 194);
            this.cmb_BarType1.Name = "cmb_BarType1";
            this.cmb_BarType1.Size = new System.Drawing.Size(119, 21);
            this.cmb_BarType1.TabIndex = 19;
            // 
            // txtNumber1
            // 
            this.txtNumber1.Location = new System.Drawing.Point(190, 222);
            this.txtNumber1.Name = "txtNumber1";
            this.txtNumber1.Size = new System.Drawing.Size(119, 20);
            this.txtNumber1.TabIndex = 18;
            this.txtNumber1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSpacing1
            // 
            this.txtSpacing1.Location = new System.Drawing.Point(190, 166);
            this.txtSpacing1.Name = "txtSpacing1";
            this.txtSpacing1.Size = new System.Drawing.Size(119, 20);
            this.txtSpacing1.TabIndex = 16;
            this.txtSpacing1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbLayout1
            // 
            this.cmbLayout1.FormattingEnabled = true;
            this.cmbLayout1.Location = new System.Drawing.Point(104, 138);
            this.cmbLayout1.Name = "cmbLayout1";
            this.cmbLayout1.Size = new System.Drawing.Size(205, 21);
            this.cmbLayout1.TabIndex = 15;
            this.cmbLayout1.SelectedIndexChanged += new System.EventHandler(this.cmbLayout1_SelectedIndexChanged);
            // 
            // lbl_barType
            // 
            this.lbl_barType.AutoSize = true;
            this.lbl_barType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_barType.Location = new System.Drawing.Point(6, 197);
            this.lbl_barType.Name = "lbl_barType";
            this.lbl_barType.Size = new System.Drawing.Size(42, 13);
            this.lbl_barType.TabIndex = 14;
            this.lbl_barType.Text = "bartype";
            // 
            // lbl_number1
            // 
            this.lbl_number1.AutoSize = true;
            this.lbl_number1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_number1.Location = new System.Drawing.Point(6, 225);
            this.lbl_number1.Name = "lbl_number1";
            this.lbl_number1.Size = new System.Drawing.Size(42, 13);
            this.lbl_number1.TabIndex = 13;
            this.lbl_number1.Text = "number";
            // 
            // lbl_spacing1
            // 
            this.lbl_spacing1.AutoSize = true;
            this.lbl_spacing1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_spacing1.Location = new System.Drawing.Point(6, 169);
            this.lbl_spacing1.Name = "lbl_spacing1";
            this.lbl_spacing1.Size = new System.Drawing.Size(44, 13);
            this.lbl_spacing1.TabIndex = 12;
            this.lbl_spacing1.Text = "spacing";
            // 
            // lbl_layout1
            // 
            this.lbl_layout1.AutoSize = true;
            this.lbl_layout1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_layout1.Location = new System.Drawing.Point(6, 141);
            this.lbl_layout1.Name = "lbl_layout1";
            this.lbl_layout1.Size = new System.Drawing.Size(41, 13);
            this.lbl_layout1.TabIndex = 11;
            this.lbl_layout1.Text = "layout1";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ckNone2);
            this.groupBox2.Controls.Add(this.txt_L1_2);
            this.groupBox2.Controls.Add(this.lbl_L1_2);
            this.groupBox2.Controls.Add(this.cmbTypeDir2);
            this.groupBox2.Controls.Add(this.cmb_BarType2);
            this.groupBox2.Controls.Add(this.txtNumber2);
            this.groupBox2.Controls.Add(this.txtSpacing2);
            this.groupBox2.Controls.Add(this.cmbLayout2);
            this.groupBox2.Controls.Add(this.lbl_bartype2);
            this.groupBox2.Controls.Add(this.lbl_number2);
            this.groupBox2.Controls.Add(this.lbl_spacing2);
            this.groupBox2.Controls.Add(this.lbl_layout2);
            this.groupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(12, 297);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(323, 275);
            this.groupBox2.TabIndex = 19;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Direction 2";
            // 
            // ckNone2
            // 
            this.ckNone2.AutoSize = true;
            this.ckNone2.Location = new System.Drawing.Point(12, 111);
            this.ckNone2.Name = "ckNone2";
            this.ckNone2.Size = new System.Drawing.Size(89, 17);
            this.ckNone2.TabIndex = 26;
            this.ckNone2.Text = "checkBox1";
            this.ckNone2.UseVisualStyleBackColor = true;
            this.ckNone2.CheckedChanged += new System.EventHandler(this.ckNone2_CheckedChanged);
            // 
            // txt_L1_2
            // 
            this.txt_L1_2.Location = new System.Drawing.Point(190, 248);
            this.txt_L1_2.Name = "txt_L1_2";
            this.txt_L1_2.Size = new System.Drawing.Size(118, 20);
            this.txt_L1_2.TabIndex = 25;
            this.txt_L1_2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_L1_2
            // 
            this.lbl_L1_2.AutoSize = true;
            this.lbl_L1_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_L1_2.Location = new System.Drawing.Point(9, 251);
            this.lbl_L1_2.Name = "lbl_L1_2";
            this.lbl_L1_2.Size = new System.Drawing.Size(15, 13);
            this.lbl_L1_2.TabIndex = 24;
            this.lbl_L1_2.Text = "l1";
            // 
            // cmbTypeDir2
            // 
            this.cmbTypeDir2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cmbTypeDir2.DropDownHeight = 600;
            this.cmbTypeDir2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTypeDir2.DropDownWidth = 300;
            this.cmbTypeDir2.FormattingEnabled = true;
            this.cmbTypeDir2.IntegralHeight = false;
            this.cmbTypeDir2.ItemHeight = 80;
            this.cmbTypeDir2.Location = new System.Drawing.Point(6, 19);
            this.cmbTypeDir2.Name = "cmbTypeDir2";
            this.cmbTypeDir2.Size = new System.Drawing.Size(303, 86);
            this.cmbTypeDir2.TabIndex = 23;
            this.cmbTypeDir2.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbTypeDir2_DrawItem);
            this.cmbTypeDir2.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cmbTypeDir2_MeasureItem);
            this.cmbTypeDir2.SelectedIndexChanged += new System.EventHandler(this.cmbTypeDir2_SelectedIndexChanged);
            // 
            // cmb_BarType2
            // 
            this.cmb_BarType2.FormattingEnabled = true;
            this.cmb_BarType2.Location = new System.Drawing.Point(191, 194);
            this.cmb_BarType2.Name = "cmb_BarType2";
            this.cmb_BarType2.Size = new System.Drawing.Size(119, 21);
            this.cmb_BarType2.TabIndex = 20;
            // 
            // txtNumber2
            // 
            this.txtNumber2.Location = new System.Drawing.Point(191, 221);
            this.txtNumber2.Name = "txtNumber2";
            this.txtNumber2.Size = new System.Drawing.Size(118, 20);
            this.txtNumber2.TabIndex = 18;
            this.txtNumber2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // txtSpacing2
            // 
            this.txtSpacing2.Location = new System.Drawing.Point(189, 167);
            this.txtSpacing2.Name = "txtSpacing2";
            this.txtSpacing2.Size = new System.Drawing.Size(119, 20);
            this.txtSpacing2.TabIndex = 16;
            this.txtSpacing2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // cmbLayout2
            // 
            this.cmbLayout2.FormattingEnabled = true;
            this.cmbLayout2.Location = new System.Drawing.Point(104, 140);
            this.cmbLayout2.Name = "cmbLayout2";
            this.cmbLayout2.Size = new System.Drawing.Size(205, 21);
            this.cmbLayout2.TabIndex = 15;
            this.cmbLayout2.SelectedIndexChanged += new System.EventHandler(this.cmbLayout2_SelectedIndexChanged);
            // 
            // lbl_bartype2
            // 
            this.lbl_bartype2.AutoSize = true;
            this.lbl_bartype2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_bartype2.Location = new System.Drawing.Point(6, 197);
            this.lbl_bartype2.Name = "lbl_bartype2";
            this.lbl_bartype2.Size = new System.Drawing.Size(42, 13);
            this.lbl_bartype2.TabIndex = 14;
            this.lbl_bartype2.Text = "bartype";
            // 
            // lbl_number2
            // 
            this.lbl_number2.AutoSize = true;
            this.lbl_number2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_number2.Location = new System.Drawing.Point(6, 224);
            this.lbl_number2.Name = "lbl_number2";
            this.lbl_number2.Size = new System.Drawing.Size(42, 13);
            this.lbl_number2.TabIndex = 13;
            this.lbl_number2.Text = "number";
            // 
            // lbl_spacing2
            // 
            this.lbl_spacing2.AutoSize = true;
            this.lbl_spacing2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_spacing2.Location = new System.Drawing.Point(6, 170);
            this.lbl_spacing2.Name = "lbl_spacing2";
            this.lbl_spacing2.Size = new System.Drawing.Size(44, 13);
            this.lbl_spacing2.TabIndex = 12;
            this.lbl_spacing2.Text = "spacing";
            // 
            // lbl_layout2
            // 
            this.lbl_layout2.AutoSize = true;
            this.lbl_layout2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_layout2.Location = new System.Drawing.Point(6, 143);
            this.lbl_layout2.Name = "lbl_layout2";
            this.lbl_layout2.Size = new System.Drawing.Size(35, 13);
            this.lbl_layout2.TabIndex = 11;
            this.lbl_layout2.Text = "layout";
            // 
            // btm_OK
            // 
            this.btm_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btm_OK.Location = new System.Drawing.Point(256, 672);
            this.btm_OK.Name = "btm_OK";
            this.btm_OK.Size = new System.Drawing.Size(80, 38);
            this.btm_OK.TabIndex = 20;
            this.btm_OK.Text = "FINISH";
            this.btm_OK.UseVisualStyleBackColor = true;
            this.btm_OK.Click += new System.EventHandler(this.btm_OK_Click);
            // 
            // btm_CANCEL
            // 
            this.btm_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btm_CANCEL.Location = new System.Drawing.Point(14, 672);
            this.btm_CANCEL.Name = "btm_CANCEL";
            this.btm_CANCEL.Size = new System.Drawing.Size(66, 38);
            this.btm_CANCEL.TabIndex = 21;
            this.btm_CANCEL.Text = "CANCEL";
            this.btm_CANCEL.UseVisualStyleBackColor = true;
            this.btm_CANCEL.Click += new System.EventHandler(this.btm_CANCEL_Click);
            // 
            // btmFinish
            // 
            this.btmFinish.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.btmFinish.Location = new System.Drawing.Point(170, 672);
            this.btmFinish.Name = "btmFinish";
            this.btmFinish.Size = new System.Drawing.Size(80, 38);
            this.btmFinish.TabIndex = 22;
            this.btmFinish.Text = "back to ";
            this.btmFinish.UseVisualStyleBackColor = true;
            this.btmFinish.Click += new System.EventHandler(this.btmFinish_Click);
            // 
            // btm_skip
            // 
            this.btm_skip.DialogResult = System.Windows.Forms.DialogResult.Retry;
            this.btm_skip.Location = new System.Drawing.Point(84, 672);
            this.btm_skip.Name = "btm_skip";
            this.btm_skip.Size = new System.Drawing.Size(80, 38);
            this.btm_skip.TabIndex = 23;
            this.btm_skip.Text = "back to ";
            this.btm_skip.UseVisualStyleBackColor = true;
            this.btm_skip.Click += new System.EventHandler(this.btm_skip_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ckUserDefined);
            this.groupBox3.Controls.Add(this.lblUserDefin);
            this.groupBox3.Controls.Add(this.cmbUserDefined);
            this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(13, 579);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(322, 87);
            this.groupBox3.TabIndex = 24;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "User defined";
            // 
            // cmbUserDefined
            // 
            this.cmbUserDefined.Enabled = false;
            this.cmbUserDefined.FormattingEnabled = true;
            this.cmbUserDefined.Location = new System.Drawing.Point(103, 50);
            this.cmbUserDefined.Name = "cmbUserDefined";
            this.cmbUserDefined.Size = new System.Drawing.Size(206, 21);
            this.cmbUserDefined.TabIndex = 0;
            // 
            // lblUserDefin
            // 
            this.lblUserDefin.AutoSize = true;
            this.lblUserDefin.Location = new System.Drawing.Point(8, 53);
            this.lblUserDefin.Name = "lblUserDefin";
            this.lblUserDefin.Size = new System.Drawing.Size(35, 13);
            this.lblUserDefin.TabIndex = 1;
            this.lblUserDefin.Text = "Type";
            // 
            // ckUserDefined
            // 
            this.ckUserDefined.AutoSize = true;
            this.ckUserDefined.Location = new System.Drawing.Point(11, 24);
            this.ckUserDefined.Name = "ckUserDefined";
            this.ckUserDefined.Size = new System.Drawing.Size(134, 17);
            this.ckUserDefined.TabIndex = 2;
            this.ckUserDefined.Text = "Load from template";
            this.ckUserDefined.UseVisualStyleBackColor = true;
            this.ckUserDefined.CheckedChanged += new System.EventHandler(this.ckUserDefined_CheckedChanged);
            // 
            // FRM_FoundationPreset
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 722);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btm_skip);
            this.Controls.Add(this.btmFinish);
            this.Controls.Add(this.btm_CANCEL);
            this.Controls.Add(this.btm_OK);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "FRM_FoundationPreset";
            this.Text = "Foundation preset";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtNumber1;
        private System.Windows.Forms.TextBox txtSpacing1;
        private System.Windows.Forms.ComboBox cmbLayout1;
        private System.Windows.Forms.Label lbl_barType;
        private System.Windows.Forms.Label lbl_number1;
        private System.Windows.Forms.Label lbl_spacing1;
        private System.Windows.Forms.Label lbl_layout1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtNumber2;
        private System.Windows.Forms.TextBox txtSpacing2;
        private System.Windows.Forms.ComboBox cmbLayout2;
        private System.Windows.Forms.Label lbl_bartype2;
        private System.Windows.Forms.Label lbl_number2;
        private System.Windows.Forms.Label lbl_spacing2;
        private System.Windows.Forms.Label lbl_layout2;
        private System.Windows.Forms.Button btm_OK;
        private System.Windows.Forms.Button btm_CANCEL;
        private System.Windows.Forms.ComboBox cmb_BarType1;
        private System.Windows.Forms.ComboBox cmb_BarType2;
        private System.Windows.Forms.TextBox txt_L1_1;
        private System.Windows.Forms.Label lbl_L1_1;
        private System.Windows.Forms.ComboBox cmbTypeDir1;
        private System.Windows.Forms.ComboBox cmbTypeDir2;
        private System.Windows.Forms.Button btmFinish;
        private System.Windows.Forms.TextBox txt_L1_2;
        private System.Windows.Forms.Label lbl_L1_2;
        private System.Windows.Forms.Button btm_skip;
        private System.Windows.Forms.CheckBox ckNone1;
        private System.Windows.Forms.CheckBox ckNone2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblUserDefin;
        private System.Windows.Forms.ComboBox cmbUserDefined;
        private System.Windows.Forms.CheckBox ckUserDefined;
    }
}
