/*
 * Lists the family instances passed in, zooms the model to one when it is double-clicked, and
 * deletes the selected ones after a yes/no confirmation. The list holds the FamilyInstance objects
 * themselves, displayed by Name, so handlers cast selections straight back to elements. OK and
 * Delete both dispose the form; Delete does so whether or not the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Simplicity
{
    public class FRM_checkResult : System.Windows.Forms.Form
    {
        private UIDocument uiDoc { get; set; }

        private Document doc { get; set; }

        private System.Windows.Forms.Button button1;

        private System.Windows.Forms.ListBox lstUnLink;

        private System.Windows.Forms.Label lbDoubleClick;

        private System.Windows.Forms.Button btDelete;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The documents are stored before InitializeComponent. The literal label text set here
        /// replaces the resource string that the designer assigned.
        /// </summary>
        public FRM_checkResult(List<FamilyInstance> unLinkedDetail, Document doc, UIDocument uiDoc)
        {
            this.uiDoc = uiDoc;
            this.doc = doc;
            InitializeComponent();
            lbDoubleClick.Text = "Double Click element to zoom";
            lstUnLink.DisplayMember = "Name";
            for (int i = 0; i < unLinkedDetail.Count; i++)
            {
                lstUnLink.Items.Add(unLinkedDetail[i]);
            }
        }

        private void lstUnLink_DoubleClick(object sender, EventArgs e)
        {
            // The as-cast yields null when nothing is selected, and the handler then ends.
            Element selectedL = this.lstUnLink.SelectedItem as Element;
            if (selectedL == null)
                return;
            this.uiDoc.ShowElements(selectedL.Id);
        }

        private void label1_Click(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            base.Dispose();
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            TaskDialog taskDialog = new TaskDialog(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI));
            taskDialog.MainInstruction = Cs_PannelloSimplicity.rm.GetString("MESSAGE_SureRemoveElement", Cs_PannelloSimplicity.cI);
            taskDialog.CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No;
            TaskDialogResult taskDialogResult = taskDialog.Show();
            if (taskDialogResult == TaskDialogResult.Yes)
            {
                // The list allows extended multi-selection, so every selected instance is deleted
                // by its id. The cast holds because the constructor only adds FamilyInstance
                // items.
                ListBox.SelectedObjectCollection selectedObjectCollection = this.lstUnLink.SelectedItems;
                for (int i = 0; i < selectedObjectCollection.Count; i++)
                {
                    FamilyInstance familyInstance = (FamilyInstance)selectedObjectCollection[i];
                    if (familyInstance != null)
                        this.doc.Delete(familyInstance.Id);
                }
            }
            // Reached on both Yes and No, so the form closes either way.
            base.Dispose();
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
            this.lstUnLink = new System.Windows.Forms.ListBox();
            this.lbDoubleClick = new System.Windows.Forms.Label();
            this.btDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(190, 305);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(82, 24);
            this.button1.TabIndex = 0;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // lstUnLink
            // 
            this.lstUnLink.FormattingEnabled = true;
            this.lstUnLink.Location = new System.Drawing.Point(13, 13);
            this.lstUnLink.Name = "lstUnLink";
            this.lstUnLink.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstUnLink.Size = new System.Drawing.Size(259, 264);
            this.lstUnLink.TabIndex = 1;
            this.lstUnLink.DoubleClick += new System.EventHandler(this.lstUnLink_DoubleClick);
            // 
            // lbDoubleClick
            // 
            this.lbDoubleClick.AutoSize = true;
            this.lbDoubleClick.Location = new System.Drawing.Point(12, 280);
            this.lbDoubleClick.Name = "lbDoubleClick";
            this.lbDoubleClick.Size = new System.Drawing.Size(41, 13);
            this.lbDoubleClick.TabIndex = 2;
            this.lbDoubleClick.Text = Cs_PannelloSimplicity.rm.GetString("DLGTool_DoubleClickToZoom", Cs_PannelloSimplicity.cI);
            this.lbDoubleClick.Click += new System.EventHandler(this.label1_Click);
            // 
            // btDelete
            // 
            this.btDelete.Location = new System.Drawing.Point(102, 305);
            this.btDelete.Name = "btDelete";
            this.btDelete.Size = new System.Drawing.Size(82, 24);
            this.btDelete.TabIndex = 3;
            this.btDelete.Text = "Delete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // FRM_checkResult
            // 
            this.ClientSize = new System.Drawing.Size(284, 337);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.lbDoubleClick);
            this.Controls.Add(this.lstUnLink);
            this.Controls.Add(this.button1);
            this.Name = "FRM_checkResult";
            this.Text = Cs_PannelloSimplicity.rm.GetString("DLGName_CheckUnlinked", Cs_PannelloSimplicity.cI);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
