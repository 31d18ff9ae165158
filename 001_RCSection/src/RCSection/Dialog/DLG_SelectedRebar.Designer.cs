namespace RCSection.Dialog
{
    partial class DLG_SelectedRebar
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
            this.lblX = new System.Windows.Forms.Label();
            this.lblY = new System.Windows.Forms.Label();
            this.lblDiam = new System.Windows.Forms.Label();
            this.numX = new System.Windows.Forms.NumericUpDown();
            this.numY = new System.Windows.Forms.NumericUpDown();
            this.numDiam = new System.Windows.Forms.NumericUpDown();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCANCEL = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiam)).BeginInit();
            this.SuspendLayout();
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(12, 15);
            this.lblX.Name = "lblX";
            this.lblX.Text = "x [mm]";
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(12, 41);
            this.lblY.Name = "lblY";
            this.lblY.Text = "y [mm]";
            // 
            // lblDiam
            // 
            this.lblDiam.AutoSize = true;
            this.lblDiam.Location = new System.Drawing.Point(12, 67);
            this.lblDiam.Name = "lblDiam";
            this.lblDiam.Text = "Ø [mm]";
            // 
            // numX
            // 
            this.numX.DecimalPlaces = 1;
            this.numX.Location = new System.Drawing.Point(90, 13);
            this.numX.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numX.Minimum = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
            this.numX.Name = "numX";
            this.numX.Size = new System.Drawing.Size(100, 20);
            this.numX.TabIndex = 0;
            // 
            // numY
            // 
            this.numY.DecimalPlaces = 1;
            this.numY.Location = new System.Drawing.Point(90, 39);
            this.numY.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.numY.Minimum = new decimal(new int[] { 1000000, 0, 0, -2147483648 });
            this.numY.Name = "numY";
            this.numY.Size = new System.Drawing.Size(100, 20);
            this.numY.TabIndex = 1;
            // 
            // numDiam
            // 
            this.numDiam.DecimalPlaces = 1;
            this.numDiam.Location = new System.Drawing.Point(90, 65);
            this.numDiam.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numDiam.Name = "numDiam";
            this.numDiam.Size = new System.Drawing.Size(100, 20);
            this.numDiam.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(34, 100);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCANCEL
            // 
            this.btnCANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCANCEL.Location = new System.Drawing.Point(115, 100);
            this.btnCANCEL.Name = "btnCANCEL";
            this.btnCANCEL.Size = new System.Drawing.Size(75, 23);
            this.btnCANCEL.TabIndex = 4;
            this.btnCANCEL.Text = "Cancel";
            this.btnCANCEL.UseVisualStyleBackColor = true;
            // 
            // DLG_SelectedRebar
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCANCEL;
            this.ClientSize = new System.Drawing.Size(204, 135);
            this.Controls.Add(this.lblX);
            this.Controls.Add(this.lblY);
            this.Controls.Add(this.lblDiam);
            this.Controls.Add(this.numX);
            this.Controls.Add(this.numY);
            this.Controls.Add(this.numDiam);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCANCEL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DLG_SelectedRebar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Bar";
            ((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiam)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.Label lblDiam;
        private System.Windows.Forms.NumericUpDown numX;
        private System.Windows.Forms.NumericUpDown numY;
        private System.Windows.Forms.NumericUpDown numDiam;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCANCEL;
    }
}
