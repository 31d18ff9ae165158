/*
 * Shows the rebars it is given that have no linked rebar detail, and lets the user pick one plus a
 * detail family type. The combo preselects the type returned by
 * getRebarDetailSymbol_UltimaRelease, or else the first entry. Double-clicking a list entry asks
 * Revit to show that rebar. Add detail copies the two selections into rebar and fs, and its
 * DialogResult Yes then closes the form, so the caller reads both fields after ShowDialog returns
 * Yes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Simplicity
{
    /// <summary>
    /// Le barre senza dettaglio (CS_ModuloComandi.CheckUnDetailed): l'utente ne sceglie una e il tipo di dettaglio;
    /// con "Add detail" la finestra risponde Yes e lascia la scelta in rebar e fs.
    /// </summary>
    public class FRM_CheckUnDetailde : System.Windows.Forms.Form
    {
        private UIDocument uiDoc { get; set; }

        private Document doc { get; set; }

        /// <summary>La barra scelta.</summary>
        public Rebar rebar;

        /// <summary>Il tipo di dettaglio scelto.</summary>
        public FamilySymbol fs;

        /// <summary>
        /// Close button: InitializeComponent gives it DialogResult Cancel and makes it the
        /// CancelButton, so Esc also closes without setting rebar or fs.
        /// </summary>
        private System.Windows.Forms.Button button1;

        /// <summary>
        /// Add detail: DialogResult Yes and AcceptButton, so Enter runs btAdd_Click too.
        /// </summary>
        private System.Windows.Forms.Button btAdd;

        private System.Windows.Forms.ListBox lstUnDetailed;

        private System.Windows.Forms.Label lbDoubleClick;

        private System.Windows.Forms.Label lblDetailType;

        private System.Windows.Forms.ComboBox cmbDetailType;

        private System.ComponentModel.IContainer components = null;

        public FRM_CheckUnDetailde(IList<Rebar> rebars, Document doc, UIDocument uiDoc)
        {
            this.uiDoc = uiDoc;
            this.doc = doc;
            InitializeComponent();
            // Items stay Rebar objects and only their Name is shown, which lets both handlers cast
            // SelectedItem back.
            lstUnDetailed.DisplayMember = "Name";
            foreach (Rebar r in rebars)
            {
                // Rebars that already have at least one linked detail are left out.
                if (Cs_Filtri.getAllRebarDetailFromLinkedID(doc, r.Id).Count == 0)
                    lstUnDetailed.Items.Add(r);
            }
            cmbDetailType.DisplayMember = "Name";
            FamilySymbol ultimaRelease = Cs_Filtri.getRebarDetailSymbol_UltimaRelease(doc);
            foreach (Element symbol in Cs_Filtri.getAllRebarDetailSymbol(doc))
            {
                // Add returns the new item's index, which is used to select the type whose id
                // matches.
                int i = cmbDetailType.Items.Add(symbol);
                if (ultimaRelease != null && symbol.Id.Equals(ultimaRelease.Id)) cmbDetailType.SelectedIndex = i;
            }
            // If nothing matched or no type was found, the first entry is selected. An empty combo
            // keeps index -1, and fs is then null after Add.
            if (cmbDetailType.SelectedIndex < 0 && cmbDetailType.Items.Count > 0) cmbDetailType.SelectedIndex = 0;
        }

        private void lstUnDetailed_DoubleClick(object sender, EventArgs e)
        {
            Element selectedL = this.lstUnDetailed.SelectedItem as Element;
            if (selectedL == null)
                return;
            this.uiDoc.ShowElements(selectedL.Id);
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            // With no selection these casts give null, so the caller must check both fields even
            // after Yes.
            this.rebar = this.lstUnDetailed.SelectedItem as Rebar;
            this.fs = this.cmbDetailType.SelectedItem as FamilySymbol;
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
            this.btAdd = new System.Windows.Forms.Button();
            this.lstUnDetailed = new System.Windows.Forms.ListBox();
            this.lbDoubleClick = new System.Windows.Forms.Label();
            this.lblDetailType = new System.Windows.Forms.Label();
            this.cmbDetailType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(190, 333);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(82, 24);
            this.button1.TabIndex = 0;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // btAdd
            // 
            this.btAdd.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btAdd.Location = new System.Drawing.Point(102, 333);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(82, 24);
            this.btAdd.TabIndex = 1;
            this.btAdd.Text = "Add detail";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // lstUnDetailed
            // 
            this.lstUnDetailed.FormattingEnabled = true;
            this.lstUnDetailed.Location = new System.Drawing.Point(13, 13);
            this.lstUnDetailed.Name = "lstUnDetailed";
            this.lstUnDetailed.Size = new System.Drawing.Size(259, 238);
            this.lstUnDetailed.TabIndex = 2;
            this.lstUnDetailed.DoubleClick += new System.EventHandler(this.lstUnDetailed_DoubleClick);
            // 
            // lbDoubleClick
            // 
            this.lbDoubleClick.AutoSize = true;
            this.lbDoubleClick.Location = new System.Drawing.Point(12, 256);
            this.lbDoubleClick.Name = "lbDoubleClick";
            this.lbDoubleClick.Size = new System.Drawing.Size(41, 13);
            this.lbDoubleClick.TabIndex = 3;
            this.lbDoubleClick.Text = Cs_PannelloSimplicity.rm.GetString("DLGTool_DoubleClickToZoom", Cs_PannelloSimplicity.cI);
            // 
            // lblDetailType
            // 
            this.lblDetailType.AutoSize = true;
            this.lblDetailType.Location = new System.Drawing.Point(12, 282);
            this.lblDetailType.Name = "lblDetailType";
            this.lblDetailType.Size = new System.Drawing.Size(60, 13);
            this.lblDetailType.TabIndex = 4;
            this.lblDetailType.Text = "Detail type";
            // 
            // cmbDetailType
            // 
            this.cmbDetailType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDetailType.FormattingEnabled = true;
            this.cmbDetailType.Location = new System.Drawing.Point(13, 299);
            this.cmbDetailType.Name = "cmbDetailType";
            this.cmbDetailType.Size = new System.Drawing.Size(259, 21);
            this.cmbDetailType.TabIndex = 5;
            // 
            // FRM_CheckUnDetailde
            // 
            this.AcceptButton = this.btAdd;
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(284, 365);
            this.Controls.Add(this.cmbDetailType);
            this.Controls.Add(this.lblDetailType);
            this.Controls.Add(this.lbDoubleClick);
            this.Controls.Add(this.lstUnDetailed);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.button1);
            this.Name = "FRM_CheckUnDetailde";
            this.Text = "Rebars without detail";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
