/*
 * Collects an activation code, sends it with the value from CS_Licenza.getUser to
 * CS_Licenza.doActivateRemotely, and answers the HTTP reply with a TaskDialog. The OK button sends
 * the typed code and the trial button sends the fixed string "trialcode"; both go through
 * attivaSoftware. On a 200 status the returned "code" and "scadenza" fields go to
 * CS_Licenza.attivaFileMaya. Only if that call succeeds is the shared CS_Variabili.licence
 * replaced by a fresh CS_Licenza. Cancel and a successful activation hide the form instead of
 * closing it.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace Simplicity
{
    public class FRM_AttivaLicenza : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button ok_btn;

        private System.Windows.Forms.Button cancel_btn;

        private System.Windows.Forms.TextBox txtCode;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Button btTrial;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Labels come from the shared resource manager in the culture Cs_PannelloSimplicity.cI.
        /// Filling txtCode with the stored code after InitializeComponent raises TextChanged, so
        /// the OK button, which the designer creates disabled, is enabled at once when the stored
        /// code is non-empty.
        /// </summary>
        public FRM_AttivaLicenza()
        {
            InitializeComponent();
            label1.Text = Cs_PannelloSimplicity.rm.GetString("DLGActivate_Name", Cs_PannelloSimplicity.cI);
            this.Text = Cs_PannelloSimplicity.rm.GetString("DLG_Activate_Code", Cs_PannelloSimplicity.cI);
            btTrial.Text = Cs_PannelloSimplicity.rm.GetString("DLG_Activate_Trial", Cs_PannelloSimplicity.cI);
            this.txtCode.Text = CS_Variabili.licence.code;
        }
       /// <summary>
       /// Whitespace-only input enables OK, because the TextChanged check does not trim. Here it is
       /// trimmed to empty and the click does nothing.
       /// </summary>
       private void ok_btn_Click_1(object sender, EventArgs e)
        {
            string text = this.txtCode.Text;
            text = text.Trim();
            if (text == "")
                return;

            string text2 = CS_Licenza.getUser();
            attivaSoftware(text, text2);
        }

        /// <summary>
        /// Only hides the form, so the instance and its typed text remain for a later Show. Because
        /// the button's DialogResult is Cancel, a modal caller also receives Cancel.
        /// </summary>
        private void cancel_btn_Click(object sender, EventArgs e)
        {
            this.Visible = false;
        }

        private void FRM_AttivaLicenza_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// OK stays usable while the box holds any text at all, including spaces.
        /// </summary>
        private void txtCode_TextChanged(object sender, EventArgs e)
        {
            ok_btn.Enabled = this.txtCode.Text != "";
        }

        /// <summary>
        /// Each outcome shows exactly one TaskDialog. Any exception from the request, the read or
        /// the parsing is caught and reported as a registration failure.
        /// </summary>
        private void attivaSoftware(string code, string user)
        {
            try
            {
                HttpWebResponse response2 = CS_Licenza.doActivateRemotely(code, user);

                using (Stream stream = response2.GetResponseStream())
                {
                    StreamReader reader = new StreamReader(stream);
                    string text3 = reader.ReadToEnd();
                    // Both fields are extracted and the date is parsed before the status code is
                    // looked at. A reply whose "scadenza" value DateTime.Parse cannot read
                    // therefore goes to the catch and shows the registration-failure message,
                    // whatever its status.
                    string text4 = CS_Licenza.getFromString(text3, "code");
                    string text5 = CS_Licenza.getFromString(text3, "scadenza");
                    DateTime dt = DateTime.Parse(text5);
                    // 404 and 400 both report an invalid code and 401 reports a registration to a
                    // different user. 204, and any other status besides 200, reports a
                    // registration failure.
                    if (response2.StatusCode == HttpStatusCode.NotFound)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_NotValidCode", Cs_PannelloSimplicity.cI));
                        return;
                    }
                    else if (response2.StatusCode == HttpStatusCode.BadRequest)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_NotValidCode", Cs_PannelloSimplicity.cI));
                        return;
                    }
                    else if (response2.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_softRegisteredDifferentUser", Cs_PannelloSimplicity.cI));
                        return;
                    }
                    else if (response2.StatusCode == HttpStatusCode.NoContent)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_RegistrationFail", Cs_PannelloSimplicity.cI));
                        return;
                    }
                    else
                    {
                        if (response2.StatusCode != HttpStatusCode.OK)
                        {
                            TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_RegistrationFail", Cs_PannelloSimplicity.cI));
                            return;
                        }
                        // Only a 200 reply reaches this point. The extracted code, the user and
                        // the parsed date are passed on, and a false result stops before the
                        // shared licence is touched.
                        if (!CS_Licenza.attivaFileMaya(text4, user, dt))
                        {
                            TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_RegistrationFail", Cs_PannelloSimplicity.cI));
                            return;
                        }
                        // daysLeft below is read from this new instance, not from the one whose
                        // code filled txtCode in the constructor.
                        CS_Variabili.licence = new CS_Licenza();
                        this.Visible = false;
                        // A positive daysLeft gives the plain success message; zero or a negative
                        // value gives the alternate success message.
                        if (CS_Variabili.licence.daysLeft > 0)
                        {
                            TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_RegistrationOK", Cs_PannelloSimplicity.cI));
                        }
                        else
                        {
                            TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_RegistrationOKBUT", Cs_PannelloSimplicity.cI));
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_RegistrationFail", Cs_PannelloSimplicity.cI));
                return;
            }
        }

        /// <summary>
        /// Follows the same path as OK with the fixed code "trialcode", so a trial gets the same
        /// status handling and the same licence refresh.
        /// </summary>
        private void btTrial_Click(object sender, EventArgs e)
        {            
            string text = "trialcode";
            string text2 = CS_Licenza.getUser();
            attivaSoftware(text, text2);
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
            this.cancel_btn = new System.Windows.Forms.Button();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btTrial = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ok_btn
            // 
            this.ok_btn.Enabled = false;
            this.ok_btn.Location = new System.Drawing.Point(232, 52);
            this.ok_btn.Name = "ok_btn";
            this.ok_btn.Size = new System.Drawing.Size(70, 25);
            this.ok_btn.TabIndex = 1;
            this.ok_btn.Text = "OK";
            this.ok_btn.UseVisualStyleBackColor = true;
            this.ok_btn.Click += new System.EventHandler(this.ok_btn_Click_1);
            // 
            // cancel_btn
            // 
            this.cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel_btn.Location = new System.Drawing.Point(151, 52);
            this.cancel_btn.Name = "cancel_btn";
            this.cancel_btn.Size = new System.Drawing.Size(70, 25);
            this.cancel_btn.TabIndex = 2;
            this.cancel_btn.Text = "Cancel";
            this.cancel_btn.UseVisualStyleBackColor = true;
            this.cancel_btn.Click += new System.EventHandler(this.cancel_btn_Click);
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(12, 26);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(290, 20);
            this.txtCode.TabIndex = 3;
            this.txtCode.TextChanged += new System.EventHandler(this.txtCode_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Codice";
            // 
            // btTrial
            // 
            this.btTrial.Location = new System.Drawing.Point(12, 52);
            this.btTrial.Name = "btTrial";
            this.btTrial.Size = new System.Drawing.Size(133, 25);
            this.btTrial.TabIndex = 5;
            this.btTrial.Text = "button1";
            this.btTrial.UseVisualStyleBackColor = true;
            this.btTrial.Click += new System.EventHandler(this.btTrial_Click);
            // 
            // FRM_AttivaLicenza
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(311, 85);
            this.Controls.Add(this.btTrial);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.cancel_btn);
            this.Controls.Add(this.ok_btn);
            this.Name = "FRM_AttivaLicenza";
            this.Text = "FRM_FlipPannelli";
            this.Load += new System.EventHandler(this.FRM_AttivaLicenza_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
