namespace Simplicity
{
    partial class FRM_messaggioVersioneBeta3DRebar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ok_btn = new System.Windows.Forms.Button();
            this.linkLabelFormat1 = new System.Windows.Forms.LinkLabel();
            this.linkLabelFormat2 = new System.Windows.Forms.LinkLabel();
            this.linkLabelFormat3 = new System.Windows.Forms.LinkLabel();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabelMyFirstTime = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.linkLabelCheckRelease = new System.Windows.Forms.LinkLabel();
            this.label5 = new System.Windows.Forms.Label();
            this.linkLabel3DBarFonda = new System.Windows.Forms.LinkLabel();
            this.linkLabel3DBarColumn = new System.Windows.Forms.LinkLabel();
            this.linkLabel3DBarFrame = new System.Windows.Forms.LinkLabel();
            this.linkLabelFormat4 = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabelSection = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // ok_btn
            // 
            this.ok_btn.Location = new System.Drawing.Point(207, 414);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(70, 25);
            this.ok_btn.TabIndex = 1;
            this.ok_btn.Text = "OK";
            this.ok_btn.UseVisualStyleBackColor = true;
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click_1);
            // 
            // linkLabelFormat1
            // 
            this.linkLabelFormat1.AutoSize = true;
            this.linkLabelFormat1.Location = new System.Drawing.Point(26, 98);
            this.linkLabelFormat1.Name = "linkLabelFormat1";
            this.linkLabelFormat1.Size = new System.Drawing.Size(55, 13);
            this.linkLabelFormat1.TabIndex = 5;
            this.linkLabelFormat1.TabStop = true;
            this.linkLabelFormat1.Text = "linkLabel1";
            this.linkLabelFormat1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFormat1_LinkClicked);
            // 
            // linkLabelFormat2
            // 
            this.linkLabelFormat2.AutoSize = true;
            this.linkLabelFormat2.Location = new System.Drawing.Point(26, 120);
            this.linkLabelFormat2.Name = "linkLabelFormat2";
            this.linkLabelFormat2.Size = new System.Drawing.Size(55, 13);
            this.linkLabelFormat2.TabIndex = 6;
            this.linkLabelFormat2.TabStop = true;
            this.linkLabelFormat2.Text = "linkLabel2";
            this.linkLabelFormat2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFormat2_LinkClicked);
            // 
            // linkLabelFormat3
            // 
            this.linkLabelFormat3.AutoSize = true;
            this.linkLabelFormat3.Location = new System.Drawing.Point(26, 145);
            this.linkLabelFormat3.Name = "linkLabelFormat3";
            this.linkLabelFormat3.Size = new System.Drawing.Size(55, 13);
            this.linkLabelFormat3.TabIndex = 7;
            this.linkLabelFormat3.TabStop = true;
            this.linkLabelFormat3.Text = "linkLabel3";
            this.linkLabelFormat3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFormat3_LinkClicked);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "My very first time";
            // 
            // linkLabelMyFirstTime
            // 
            this.linkLabelMyFirstTime.AutoSize = true;
            this.linkLabelMyFirstTime.Location = new System.Drawing.Point(26, 34);
            this.linkLabelMyFirstTime.Name = "linkLabelMyFirstTime";
            this.linkLabelMyFirstTime.Size = new System.Drawing.Size(46, 13);
            this.linkLabelMyFirstTime.TabIndex = 10;
            this.linkLabelMyFirstTime.TabStop = true;
            this.linkLabelMyFirstTime.Text = "very first";
            this.linkLabelMyFirstTime.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelMyFirstTime_LinkClicked);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 13);
            this.label3.TabIndex = 11;
            this.label3.Text = "Formatting";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(9, 197);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(134, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "Check families release";
            // 
            // linkLabelCheckRelease
            // 
            this.linkLabelCheckRelease.AutoSize = true;
            this.linkLabelCheckRelease.Location = new System.Drawing.Point(26, 220);
            this.linkLabelCheckRelease.Name = "linkLabelCheckRelease";
            this.linkLabelCheckRelease.Size = new System.Drawing.Size(55, 13);
            this.linkLabelCheckRelease.TabIndex = 13;
            this.linkLabelCheckRelease.TabStop = true;
            this.linkLabelCheckRelease.Text = "linkLabel3";
            this.linkLabelCheckRelease.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCheckRelease_LinkClicked);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(9, 255);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(170, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "3D Rebars (BETA VERSION)";
            // 
            // linkLabel3DBarFonda
            // 
            this.linkLabel3DBarFonda.AutoSize = true;
            this.linkLabel3DBarFonda.Location = new System.Drawing.Point(26, 282);
            this.linkLabel3DBarFonda.Name = "linkLabel3DBarFonda";
            this.linkLabel3DBarFonda.Size = new System.Drawing.Size(55, 13);
            this.linkLabel3DBarFonda.TabIndex = 15;
            this.linkLabel3DBarFonda.TabStop = true;
            this.linkLabel3DBarFonda.Text = "linkLabel3";
            this.linkLabel3DBarFonda.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3DBarFonda_LinkClicked);
            // 
            // linkLabel3DBarColumn
            // 
            this.linkLabel3DBarColumn.AutoSize = true;
            this.linkLabel3DBarColumn.Location = new System.Drawing.Point(26, 305);
            this.linkLabel3DBarColumn.Name = "linkLabel3DBarColumn";
            this.linkLabel3DBarColumn.Size = new System.Drawing.Size(55, 13);
            this.linkLabel3DBarColumn.TabIndex = 16;
            this.linkLabel3DBarColumn.TabStop = true;
            this.linkLabel3DBarColumn.Text = "linkLabel3";
            this.linkLabel3DBarColumn.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3DBarColumn_LinkClicked);
            // 
            // linkLabel3DBarFrame
            // 
            this.linkLabel3DBarFrame.AutoSize = true;
            this.linkLabel3DBarFrame.Enabled = false;
            this.linkLabel3DBarFrame.Location = new System.Drawing.Point(26, 329);
            this.linkLabel3DBarFrame.Name = "linkLabel3DBarFrame";
            this.linkLabel3DBarFrame.Size = new System.Drawing.Size(55, 13);
            this.linkLabel3DBarFrame.TabIndex = 17;
            this.linkLabel3DBarFrame.TabStop = true;
            this.linkLabel3DBarFrame.Text = "linkLabel3";
            this.linkLabel3DBarFrame.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3DBarFrame_LinkClicked);
            // 
            // linkLabelFormat4
            // 
            this.linkLabelFormat4.AutoSize = true;
            this.linkLabelFormat4.Location = new System.Drawing.Point(26, 170);
            this.linkLabelFormat4.Name = "linkLabelFormat4";
            this.linkLabelFormat4.Size = new System.Drawing.Size(55, 13);
            this.linkLabelFormat4.TabIndex = 18;
            this.linkLabelFormat4.TabStop = true;
            this.linkLabelFormat4.Text = "linkLabel3";
            this.linkLabelFormat4.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelFormat4_LinkClicked);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(9, 357);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(220, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "CREATE AND ORGANIZE SECTIONS";
            // 
            // linkLabelSection
            // 
            this.linkLabelSection.AutoSize = true;
            this.linkLabelSection.Enabled = false;
            this.linkLabelSection.Location = new System.Drawing.Point(26, 381);
            this.linkLabelSection.Name = "linkLabelSection";
            this.linkLabelSection.Size = new System.Drawing.Size(55, 13);
            this.linkLabelSection.TabIndex = 20;
            this.linkLabelSection.TabStop = true;
            this.linkLabelSection.Text = "linkLabel3";
            this.linkLabelSection.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSection_LinkClicked);
            // 
            // FRM_messaggioVersioneBeta3DRebar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(289, 451);
            this.Controls.Add(this.linkLabelSection);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabelFormat4);
            this.Controls.Add(this.linkLabel3DBarFrame);
            this.Controls.Add(this.linkLabel3DBarColumn);
            this.Controls.Add(this.linkLabel3DBarFonda);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.linkLabelCheckRelease);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.linkLabelMyFirstTime);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.linkLabelFormat3);
            this.Controls.Add(this.linkLabelFormat2);
            this.Controls.Add(this.linkLabelFormat1);
            this.Controls.Add(this.ok_btn);
            this.Name = "FRM_messaggioVersioneBeta3DRebar";
            this.Text = "HELP VIDEO";
            this.Load += new System.EventHandler(this.FRM_messaggioVersioneBeta3DRebar_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button ok_btn;
        private System.Windows.Forms.LinkLabel linkLabelFormat1;
        private System.Windows.Forms.LinkLabel linkLabelFormat2;
        private System.Windows.Forms.LinkLabel linkLabelFormat3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel linkLabelMyFirstTime;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.LinkLabel linkLabelCheckRelease;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel linkLabel3DBarFonda;
        private System.Windows.Forms.LinkLabel linkLabel3DBarColumn;
        private System.Windows.Forms.LinkLabel linkLabel3DBarFrame;
        private System.Windows.Forms.LinkLabel linkLabelFormat4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkLabelSection;
    }
}
