/*
 * Shows, after a change to the model, a table of Revit failure messages and exceptions, with the
 * element id, source, description and solution for each entry. The constructor fills one row per
 * FailureMessageAccessor and one per Exception, and keeps the document so that a double-click can
 * zoom to the element whose id is in the row's first cell. Check release posts a Revit command
 * found by a name built from resource strings. Whenever the form's visibility changes, the "stop
 * boring me" checkbox state is copied into the static CS_ModuloComandi.stopBoringMe.
 */
namespace Simplicity
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;

    /// <summary>
    /// Class identifier FRM_FailureList 
    /// </summary>
    public class FRM_FailureList : System.Windows.Forms.Form
    {
        /// <summary>
        /// containerFailure class field.
        /// </summary>
        private List<FailureMessageAccessor> failurstring;

        /// <summary>
        /// containerFailure class field.
        /// </summary>
        private List<Exception> exceptionstring;

        /// <summary>
        /// Documnet whith failure
        /// </summary>
        private Document doc;

        private ListView lstFailure;
        private Button button1;
        private Label label1;
        private Button btn_CheckUpdated;
        private CheckBox ck_StopBoring;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="FRM_FailureList" /> class.
        /// </summary>
        /// <param name="_failurstring">parameters failurstring with List of FailureMessageAccessor type.</param>
        /// <param name="_exceptionstring">parameters _exceptionstring with List of Exception type.</param>
        /// <param name="_doc">parameters _doc with Document type.</param>
        public FRM_FailureList(List<FailureMessageAccessor> _failurstring, List<Exception> _exceptionstring, Document _doc)
        {
            this.InitializeComponent();

            // The title and column headers come from the resource manager and culture held on
            // Cs_PannelloSimplicity.
            this.Text = Cs_PannelloSimplicity.rm.GetString("MESSAGE_ErrorInModifing", Cs_PannelloSimplicity.cI) + ".....";

            this.failurstring = _failurstring;
            this.exceptionstring = _exceptionstring;
            this.doc = _doc;


            this.lstFailure.Columns.Add(Cs_PannelloSimplicity.rm.GetString("FRM_ERRROR_ELmentID", Cs_PannelloSimplicity.cI), 150, HorizontalAlignment.Center);
            this.lstFailure.Columns.Add(Cs_PannelloSimplicity.rm.GetString("FRM_ERRROR_ELmentID", Cs_PannelloSimplicity.cI), 150, HorizontalAlignment.Center);
            this.lstFailure.Columns.Add(Cs_PannelloSimplicity.rm.GetString("FRM_ERRROR_Sender", Cs_PannelloSimplicity.cI), 250, HorizontalAlignment.Center);
            this.lstFailure.Columns.Add(Cs_PannelloSimplicity.rm.GetString("FRM_ERRROR_Description", Cs_PannelloSimplicity.cI), 250, HorizontalAlignment.Center);
            this.lstFailure.Columns.Add(Cs_PannelloSimplicity.rm.GetString("FRM_ERRROR_Solution", Cs_PannelloSimplicity.cI), 250, HorizontalAlignment.Center);

            this.lstFailure.View = System.Windows.Forms.View.Details;

            // Revit failure rows list every failing element id joined by ", " in the first cell.
            // The last two cells stay empty, because failure messages carry no solution text.
            foreach (FailureMessageAccessor item in failurstring)
            {
                ListViewItem lst = new ListViewItem(new[] { string.Join(", ", item.GetFailingElementIds()), "Revit", item.GetDescriptionText(), "", "" });
                this.lstFailure.Items.Add(lst);
            }

            foreach (Exception item in _exceptionstring)
            {
                // Only the exact type RebarDetailException is matched, so a subclass falls into
                // the generic branch. Matched exceptions supply their own element id, description
                // and solution.
                if (item.GetType() == typeof(RebarDetailException))
                {
                    RebarDetailException ert = item as RebarDetailException;
                    ListViewItem lstSimplicity = new ListViewItem(new[] { ert.GetElementID().ToString(), "Simplicity", ert.Message.ToString(), ert.GetDescription(), ert.GetSolution() });
                    this.lstFailure.Items.Add(lstSimplicity);
                }
                else
                {
                    // Any other exception shows only its message, with an empty id cell.
                    ListViewItem lstSimplicity = new ListViewItem(new[] { "", "Revit", item.Message.ToString(), "", "" });
                    this.lstFailure.Items.Add(lstSimplicity);
                }
            }
        }

        #region Metodi

        /// <summary>
        /// Double click fallimnto selezioanta
        /// </summary>
        /// <param name="sender">ListView.</param>
        /// <param name="e">Evento.</param>
        private void lstFailure_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The first cell must hold a single integer id. A row with several ids (such as
                // "101, 205") or an empty cell makes int.Parse throw, and the catch ends the
                // handler without zooming.
                string id = this.lstFailure.SelectedItems[0].SubItems[0].Text;
                Element elm = this.doc.GetElement(new ElementId(int.Parse(id)));
                // The UIApplication is built from the stored document's application, and the zoom
                // acts on whichever document is active in the UI.
                UIApplication uiApp = new UIApplication(this.doc.Application);

                uiApp.ActiveUIDocument.ShowElements(elm);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Close dialog
        /// </summary>
        /// <param name="sender">Button.</param>
        /// <param name="e">Evento.</param>
        private void button1_Click(object sender, EventArgs e)
        {
            this.Dispose();
        }

        private void btn_CheckUpdated_Click(object sender, EventArgs e)
        {
            // The command id is made of a fixed prefix plus two resource strings with line breaks
            // removed. For example, panel text "Check" and button text "Check release" give
            // "CustomCtrl_%CustomCtrl_%CustomCtrl_%Simplicity%Check%splitChek%Checkrelease" once
            // the spaces are stripped.
            string nameCommand = "CustomCtrl_%CustomCtrl_%CustomCtrl_%Simplicity%" + Cs_PannelloSimplicity.rm.GetString("RibPanel_Check", Cs_PannelloSimplicity.cI).Replace("\r\n", "") + 
                "%splitChek%" + Cs_PannelloSimplicity.rm.GetString("BottonName_CheckRelease", Cs_PannelloSimplicity.cI).Replace("\r\n", "");

            // Spaces are stripped from the whole id, including from the localized text.
            nameCommand = nameCommand.Replace(" ", "");

            RevitCommandId id = RevitCommandId.LookupCommandId(nameCommand);
            UIApplication uiapp = new UIApplication(doc.Application);
            // PostCommand only queues the command; the form is disposed right away and the command
            // runs after the handler returns.
            uiapp.PostCommand(id);
            this.Dispose();
        }

        private void FRM_FailureList_VisibleChanged(object sender, EventArgs e)
        {
            // This also runs when the form is hidden or closed, so the static flag holds the
            // checkbox state last seen.
            CS_ModuloComandi.stopBoringMe = ck_StopBoring.Checked;
        }
       
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when the call comes from Dispose(), not from the
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstFailure = new System.Windows.Forms.ListView();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_CheckUpdated = new System.Windows.Forms.Button();
            this.ck_StopBoring = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lstFailure
            // 
            this.lstFailure.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstFailure.Location = new System.Drawing.Point(12, 12);
            this.lstFailure.Name = "lstFailure";
            this.lstFailure.Size = new System.Drawing.Size(632, 229);
            this.lstFailure.TabIndex = 0;
            this.lstFailure.UseCompatibleStateImageBehavior = false;
            this.lstFailure.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstFailure_MouseDoubleClick);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(560, 260);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(84, 28);
            this.button1.TabIndex = 1;
            this.button1.Text = "Close";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 244);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Doble click to zoom";
            // 
            // btn_CheckUpdated
            // 
            this.btn_CheckUpdated.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_CheckUpdated.Location = new System.Drawing.Point(466, 260);
            this.btn_CheckUpdated.Name = "btn_CheckUpdated";
            this.btn_CheckUpdated.Size = new System.Drawing.Size(88, 28);
            this.btn_CheckUpdated.TabIndex = 3;
            this.btn_CheckUpdated.Text = "Check release";
            this.btn_CheckUpdated.UseVisualStyleBackColor = true;
            this.btn_CheckUpdated.Click += new System.EventHandler(this.btn_CheckUpdated_Click);
            // 
            // ck_StopBoring
            // 
            this.ck_StopBoring.AutoSize = true;
            this.ck_StopBoring.Location = new System.Drawing.Point(12, 267);
            this.ck_StopBoring.Name = "ck_StopBoring";
            this.ck_StopBoring.Size = new System.Drawing.Size(95, 17);
            this.ck_StopBoring.TabIndex = 4;
            this.ck_StopBoring.Text = "stop boring me";
            this.ck_StopBoring.UseVisualStyleBackColor = true;
            // 
            // FRM_FailureList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 294);
            this.Controls.Add(this.ck_StopBoring);
            this.Controls.Add(this.btn_CheckUpdated);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lstFailure);
            this.Name = "FRM_FailureList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FRM_FailureList";
            this.VisibleChanged += new System.EventHandler(this.FRM_FailureList_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
