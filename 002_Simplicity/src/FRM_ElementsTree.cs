/*
 * Lists the document's views that carry a shared grouping parameter and lets the user open them,
 * or isolate and tile them, inside the Revit UI. The constructor fetches the views once and groups
 * the ListView by each view's grouping-parameter text, with one row per view. The Open and Isolate
 * handlers read the view name back from each selected row and look the view up again in the
 * document through uidoc, then make it active. Close disposes the form.
 */
namespace Simplicity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using View = Autodesk.Revit.DB.View;

    /// <summary>
    /// Class identifier FRM_ElementsTree 
    /// </summary>
    public class FRM_ElementsTree : System.Windows.Forms.Form
    {
        /// <summary>
        /// Views that have the grouping shared parameter, filled once in the constructor and used
        /// only there to build groups and rows.
        /// </summary>
        private IList<View> lista;
        /// <summary>
        /// Revit UI document passed in by the caller; the button handlers use it to look up views
        /// by name, open and close UI views and post commands.
        /// </summary>
        private UIDocument uidoc;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="FRM_ElementsTree" /> class.
        /// </summary>
        /// <param name="uidoc">Parameters uidoc with UIDocument type.</param>
        public FRM_ElementsTree(UIDocument uidoc)
        {

            this.components = null;
            this.InitializeComponent();

            this.uidoc = uidoc;
            Document doc = this.uidoc.Document;
            // lista view su cui filtrare per parametro condiviso
            this.lista = Cs_Filtri.getViewList_SharedParameterExist(doc, Cs_Costanti.GUIDE_ViewGroupName);

            // Views are bucketed by the string value of the grouping parameter, so views with the
            // same text share one ListView group.
            IEnumerable<IGrouping<string, View>> listray = this.lista.GroupBy(x => x.get_Parameter(Cs_Costanti.GUIDE_ViewGroupName).AsString());

            foreach (IGrouping<string, View> item in listray)
            {
                // A view whose grouping parameter has no string value gets no group of its own.
                if (item.Key == null)
                {
                    continue;
                }

                // Key and header are both the parameter text; the row loop below matches rows to
                // groups by this header.
                ListViewGroup grupLSt = new ListViewGroup(item.Key, item.Key);
                this.lstView_elements.Groups.Add(grupLSt);
            }

            foreach (View item in this.lista)
            {
                string tipoelemento = item.get_Parameter(Cs_Costanti.GUIDE_ViewGroupName).AsString(); // nome tipologhia elemento di tag
                int numtipo = item.get_Parameter(Cs_Costanti.GUIDE_ViewGroupType).AsInteger(); // numero tipologhia elemento di tag
                string n = Cs_Costanti.getELementTypeName(numtipo); // nome tipologia parametro
                // Cell order matches the column order in InitializeComponent: element type, view
                // name, view type, scale, id. The handlers read index 1, the view name.
                ListViewItem lst = new ListViewItem(new string[]
                {
                    n,
                    item.Name,
                    item.ViewType.ToString(),
                    item.Scale.ToString(),
                    item.Id.IntegerValue.ToString()
                });
                this.lstView_elements.Items.Add(lst);
                // Linear search over the groups for a header equal to this view's parameter text.
                // A view with a null value finds no match and stays in the ListView's default
                // group.
                foreach (ListViewGroup grouped in this.lstView_elements.Groups)
                {
                    if (grouped.Header == tipoelemento)
                    {
                        lst.Group = grouped;
                        break;
                    }
                }
            }
        }

        #region Metodi

        /// <summary>
        /// Exit to dialog
        /// </summary>
        /// <param name="sender">Button.</param>
        /// <param name="e">void.</param>
        private void cmdExit_Click(object sender, EventArgs e)
        {
            // Disposing the form also closes it.
            this.Dispose();
        }

        /// <summary>
        /// evento aggiorna selezioned
        /// </summary>
        /// <param name="sender">view list.</param>
        /// <param name="e">Eventi.</param>
        private void lstElements_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Isolate the selected views and tile them
        /// </summary>
        /// <param name="sender">Button.</param>
        /// <param name="e">void.</param>
        private void cmdIsolate_Click(object sender, EventArgs e)
        {
            try
            {
                // Selected rows are resolved back to views by name, so a row whose name no longer
                // matches a view is skipped.
                ListView.SelectedListViewItemCollection l = this.lstView_elements.SelectedItems;
                IList<View> views = new List<View>();

                foreach (ListViewItem item in l)
                {
                    string v = item.SubItems[1].Text;
                    View vista = Cs_Filtri.getView(this.uidoc.Document, v);
                    if (vista != null)
                    {
                        views.Add(Cs_Filtri.getView(this.uidoc.Document, v));
                    }
                }

                // Open views are captured before any activation, so views opened by the loop
                // further down are not closed.
                IList<UIView> alltab = this.uidoc.GetOpenUIViews();

                // The first selected view is made active first, so that it survives the closing
                // loop. With an empty selection, views[0] throws and the catch returns without
                // changing anything.
                this.uidoc.ActiveView = views[0];

                // Every open view except the first selected one is closed, leaving only that view
                // open.
                foreach (UIView item in alltab)
                {
                    if (item.ViewId != views[0].Id)
                    {
                        item.Close();
                    }
                }

                // Each assignment opens and activates the view in turn, so all selected views end
                // up open for tiling.
                foreach (View item in views)
                {
                    this.uidoc.ActiveView = item;
                }

                RevitCommandId loopCommandID;
                // The tile command is posted, not run at once; Revit carries it out after this
                // handler returns, over the views opened above.
                loopCommandID = RevitCommandId.LookupPostableCommandId(PostableCommand.TileViews);
                this.uidoc.Application.PostCommand(loopCommandID);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Open the selected views
        /// </summary>
        /// <param name="sender">Button.</param>
        /// <param name="e">void.</param>
        private void cmdOpen_Click(object sender, EventArgs e)
        {
            try
            {
                ListView.SelectedListViewItemCollection l = this.lstView_elements.SelectedItems;
                IList<View> views = new List<View>();
                foreach (ListViewItem item in l)
                {
                    string v = item.SubItems[1].Text;
                    // Unlike Isolate, the lookup result is added without a null check.
                    views.Add(Cs_Filtri.getView(this.uidoc.Document, v));
                }

                // Each selected view is activated in selection order, so the last one ends up as
                // the active view.
                foreach (View item in views)
                {
                    this.uidoc.ActiveView = item;
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        #endregion

        /// <summary>
        /// Draw column header
        /// </summary>
        /// <param name="sender">ListView.</param>
        /// <param name="e">void.</param>
        private void LstView_elements_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Default background, then the header text in blue with the system default font, not
            // the list's own font.
            e.DrawBackground();
            e.Graphics.DrawString(e.Header.Text, SystemFonts.DefaultFont, Brushes.Blue, e.Bounds);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only disposed when the call comes from Dispose(), not from the
            // finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdExit = new System.Windows.Forms.Button();
            this.cmdIsolate = new System.Windows.Forms.Button();
            this.cmdOpen = new System.Windows.Forms.Button();
            this.lblElements = new System.Windows.Forms.Label();
            this.lstView_elements = new System.Windows.Forms.ListView();
            this.columnHeaderViewName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderViewType = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderViewScale = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderTipo = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // cmdExit
            // 
            this.cmdExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdExit.Location = new System.Drawing.Point(478, 323);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(75, 23);
            this.cmdExit.TabIndex = 2;
            this.cmdExit.Text = "Close";
            this.cmdExit.UseVisualStyleBackColor = true;
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // cmdIsolate
            // 
            this.cmdIsolate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdIsolate.Location = new System.Drawing.Point(316, 323);
            this.cmdIsolate.Name = "cmdIsolate";
            this.cmdIsolate.Size = new System.Drawing.Size(75, 23);
            this.cmdIsolate.TabIndex = 3;
            this.cmdIsolate.Text = "Isolate";
            this.cmdIsolate.UseVisualStyleBackColor = true;
            this.cmdIsolate.Click += new System.EventHandler(this.cmdIsolate_Click);
            // 
            // cmdOpen
            // 
            this.cmdOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOpen.Location = new System.Drawing.Point(397, 323);
            this.cmdOpen.Name = "cmdOpen";
            this.cmdOpen.Size = new System.Drawing.Size(75, 23);
            this.cmdOpen.TabIndex = 4;
            this.cmdOpen.Text = "Open";
            this.cmdOpen.UseVisualStyleBackColor = true;
            this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
            // 
            // lblElements
            // 
            this.lblElements.AutoSize = true;
            this.lblElements.Location = new System.Drawing.Point(13, 7);
            this.lblElements.Name = "lblElements";
            this.lblElements.Size = new System.Drawing.Size(50, 13);
            this.lblElements.TabIndex = 5;
            this.lblElements.Text = "Elements";
            // 
            // lstView_elements
            // 
            this.lstView_elements.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstView_elements.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.lstView_elements.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderTipo,
            this.columnHeaderViewName,
            this.columnHeaderViewType,
            this.columnHeaderViewScale,
            this.columnHeaderID});
            this.lstView_elements.Font = new System.Drawing.Font("Corbel", 9.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lstView_elements.FullRowSelect = true;
            this.lstView_elements.GridLines = true;
            this.lstView_elements.Location = new System.Drawing.Point(16, 23);
            this.lstView_elements.Name = "lstView_elements";
            this.lstView_elements.Size = new System.Drawing.Size(536, 292);
            this.lstView_elements.TabIndex = 8;
            this.lstView_elements.UseCompatibleStateImageBehavior = false;
            this.lstView_elements.View = System.Windows.Forms.View.Details;
            this.lstView_elements.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.LstView_elements_DrawColumnHeader);
            // 
            // columnHeaderViewName
            // 
            this.columnHeaderViewName.DisplayIndex = 1;
            this.columnHeaderViewName.Text = "View Name";
            this.columnHeaderViewName.Width = 150;
            // 
            // columnHeaderViewType
            // 
            this.columnHeaderViewType.DisplayIndex = 2;
            this.columnHeaderViewType.Text = "View Type";
            this.columnHeaderViewType.Width = 120;
            // 
            // columnHeaderViewScale
            // 
            this.columnHeaderViewScale.DisplayIndex = 3;
            this.columnHeaderViewScale.Text = "View Scale";
            this.columnHeaderViewScale.Width = 100;
            // 
            // columnHeaderID
            // 
            this.columnHeaderID.DisplayIndex = 4;
            this.columnHeaderID.Text = "Id";
            // 
            // columnHeaderTipo
            // 
            this.columnHeaderTipo.DisplayIndex = 0;
            this.columnHeaderTipo.Text = "Element type";
            this.columnHeaderTipo.Width = 100;
            // 
            // FRM_ElementsTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(559, 353);
            this.Controls.Add(this.lstView_elements);
            this.Controls.Add(this.lblElements);
            this.Controls.Add(this.cmdOpen);
            this.Controls.Add(this.cmdIsolate);
            this.Controls.Add(this.cmdExit);
            this.Name = "FRM_ElementsTree";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elements Views";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Button cmdExit;
        private Button cmdIsolate;
        private Button cmdOpen;

        private Label lblElements;
        private ListView lstView_elements;
        private ColumnHeader columnHeaderViewName;
        private ColumnHeader columnHeaderViewType;
        private ColumnHeader columnHeaderViewScale;
        private ColumnHeader columnHeaderID;
        private ColumnHeader columnHeaderTipo;
    }
}
