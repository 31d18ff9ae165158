namespace RCSection.Dialog
{
    partial class DLG_SelectedLine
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
            this.lblDx = new System.Windows.Forms.Label();
            this.lblDy = new System.Windows.Forms.Label();
            this.lblLength = new System.Windows.Forms.Label();
            this.txtDx = new System.Windows.Forms.TextBox();
            this.txtDy = new System.Windows.Forms.TextBox();
            this.txtLength = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblDx
            // 
            this.lblDx.AutoSize = true;
            this.lblDx.Location = new System.Drawing.Point(12, 15);
            this.lblDx.Name = "lblDx";
            this.lblDx.Text = "dx [mm]";
            // 
            // lblDy
            // 
            this.lblDy.AutoSize = true;
            this.lblDy.Location = new System.Drawing.Point(12, 41);
            this.lblDy.Name = "lblDy";
            this.lblDy.Text = "dy [mm]";
            // 
            // lblLength
            // 
            this.lblLength.AutoSize = true;
            this.lblLength.Location = new System.Drawing.Point(12, 67);
            this.lblLength.Name = "lblLength";
            this.lblLength.Text = "Length [mm]";
            // 
            // txtDx
            // 
            this.txtDx.Location = new System.Drawing.Point(90, 12);
            this.txtDx.Name = "txtDx";
            this.txtDx.ReadOnly = true;
            this.txtDx.Size = new System.Drawing.Size(100, 20);
            this.txtDx.TabIndex = 0;
            // 
            // txtDy
            // 
            this.txtDy.Location = new System.Drawing.Point(90, 38);
            this.txtDy.Name = "txtDy";
            this.txtDy.ReadOnly = true;
            this.txtDy.Size = new System.Drawing.Size(100, 20);
            this.txtDy.TabIndex = 1;
            // 
            // txtLength
            // 
            this.txtLength.Location = new System.Drawing.Point(90, 64);
            this.txtLength.Name = "txtLength";
            this.txtLength.ReadOnly = true;
            this.txtLength.Size = new System.Drawing.Size(100, 20);
            this.txtLength.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(115, 98);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // DLG_SelectedLine
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(204, 133);
            this.Controls.Add(this.lblDx);
            this.Controls.Add(this.lblDy);
            this.Controls.Add(this.lblLength);
            this.Controls.Add(this.txtDx);
            this.Controls.Add(this.txtDy);
            this.Controls.Add(this.txtLength);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DLG_SelectedLine";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Side";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblDx;
        private System.Windows.Forms.Label lblDy;
        private System.Windows.Forms.Label lblLength;
        private System.Windows.Forms.TextBox txtDx;
        private System.Windows.Forms.TextBox txtDy;
        private System.Windows.Forms.TextBox txtLength;
        private System.Windows.Forms.Button btnClose;
    }
}
