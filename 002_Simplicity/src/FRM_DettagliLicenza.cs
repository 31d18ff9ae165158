/*
 * Read-only licence dialog that fills its three labels once, in the constructor, from the shared
 * CS_Variabili.licence, CS_Licenza.getUser and localized captions. The labels do not follow later
 * licence changes. OK is both AcceptButton and CancelButton, so Enter and Esc also close it with
 * DialogResult OK.
 */
using System.Windows.Forms;
using Simplicity.Properties;

namespace Simplicity
{
    /// <summary>I dati della licenza (CS_ModuloComandi.DettagliLicenza): codice, utente e giorni che restano.</summary>
    public class FRM_DettagliLicenza : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button ok_btn;

        private System.Windows.Forms.Label lblCode;

        private System.Windows.Forms.Label lblUser;

        private System.Windows.Forms.Label lblDaysLeft;

        private System.ComponentModel.IContainer components = null;

        public FRM_DettagliLicenza()
        {
            InitializeComponent();
            lblCode.Text = Cs_PannelloSimplicity.rm.GetString("DLGActivate_Name", Cs_PannelloSimplicity.cI) + ": " + CS_Variabili.licence.code;
            lblUser.Text = Resources.FRM_Licence_CurrentUser + CS_Licenza.getUser();
            lblDaysLeft.Text = "Days left: " + CS_Variabili.licence.daysLeft;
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
            this.ok_btn = new System.Windows.Forms.Button();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblDaysLeft = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ok_btn
            // 
            this.ok_btn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok_btn.Location = new System.Drawing.Point(190, 92);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(82, 24);
            this.ok_btn.TabIndex = 0;
            this.ok_btn.Text = "OK";
            this.ok_btn.UseVisualStyleBackColor = true;
            // 
            // lblCode
            // 
            this.lblCode.AutoSize = true;
            this.lblCode.Location = new System.Drawing.Point(12, 15);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(35, 13);
            this.lblCode.TabIndex = 1;
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(12, 40);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(35, 13);
            this.lblUser.TabIndex = 2;
            // 
            // lblDaysLeft
            // 
            this.lblDaysLeft.AutoSize = true;
            this.lblDaysLeft.Location = new System.Drawing.Point(12, 65);
            this.lblDaysLeft.Name = "lblDaysLeft";
            this.lblDaysLeft.Size = new System.Drawing.Size(35, 13);
            this.lblDaysLeft.TabIndex = 3;
            // 
            // FRM_DettagliLicenza
            // 
            this.AcceptButton = this.ok_btn;
            this.CancelButton = this.ok_btn;
            this.ClientSize = new System.Drawing.Size(284, 128);
            this.Controls.Add(this.lblDaysLeft);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.ok_btn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FRM_DettagliLicenza";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Simplicity licence";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
