using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace Simplicity
{
    /// <summary>Chiede all'utente un elemento fra quelli dati (CS_ModuloComandi.ComboSelection, es. il tipo di etichetta di TagAll).</summary>
    public class UserComboSelection : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>L'elemento scelto quando l'utente conferma con OK.</summary>
        public Element elementoSelezionato;

        private System.Windows.Forms.Button button1;

        private System.Windows.Forms.Button button2;

        private System.Windows.Forms.ComboBox cmbB1;

        private System.Windows.Forms.Label lblTesto;

        public UserComboSelection(List<Element> oggetti, string testo)
        {
            this.InitializeComponent();
            this.lblTesto.Text = testo;
            foreach (Element element in oggetti)
            {
                this.cmbB1.Items.Add(element);
            }
            // The combo shows each element's Name property, while the items themselves stay
            // Element objects.
            this.cmbB1.DisplayMember = "Name";
            // An empty list leaves nothing selected, so OK then sets elementoSelezionato to null.
            if (this.cmbB1.Items.Count > 0) this.cmbB1.SelectedIndex = 0;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Only OK runs this, so Cancel or closing the window leaves elementoSelezionato null.
            this.elementoSelezionato = this.cmbB1.SelectedItem as Element;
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
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.cmbB1 = new System.Windows.Forms.ComboBox();
            this.lblTesto = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(190, 71);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(80, 20);
            this.button1.TabIndex = 0;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(104, 71);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 20);
            this.button2.TabIndex = 1;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // cmbB1
            // 
            this.cmbB1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbB1.FormattingEnabled = true;
            this.cmbB1.Location = new System.Drawing.Point(15, 36);
            this.cmbB1.Name = "cmbB1";
            this.cmbB1.Size = new System.Drawing.Size(255, 21);
            this.cmbB1.TabIndex = 2;
            // 
            // lblTesto
            // 
            this.lblTesto.AutoSize = true;
            this.lblTesto.Location = new System.Drawing.Point(12, 14);
            this.lblTesto.Name = "lblTesto";
            this.lblTesto.Size = new System.Drawing.Size(35, 13);
            this.lblTesto.TabIndex = 3;
            this.lblTesto.Text = "label1";
            // 
            // UserComboSelection
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(282, 103);
            this.Controls.Add(this.lblTesto);
            this.Controls.Add(this.cmbB1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "UserComboSelection";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Simplicity";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
