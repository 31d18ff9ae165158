/*
 * Defines an empty 284×261 window titled Simplicity, laid out in InitializeComponent. Dispose
 * frees the components container, when there is one, before the base form is disposed.
 */
using System.Windows.Forms;

namespace Simplicity
{
    /// <summary>La finestra che CMD_Forms apre.</summary>
    public class FRM_forms : Form
    {
        private System.ComponentModel.IContainer components = null;

        public FRM_forms()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FRM_forms
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "FRM_forms";
            this.Text = "Simplicity";
            this.ResumeLayout(false);
        }
    }
}
