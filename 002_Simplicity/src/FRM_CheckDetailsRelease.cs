/*
 * Lists the family instances returned by Cs_Filtri.getAllRebarDetailsNotUpdated for the document,
 * showing for each its id, its type name, the release parameter of its type and the name of its
 * owner view. The constructor stores the document pair, sets the texts and adds the columns before
 * the first load, because CaricaDettagli fills each row by column position. Each row keeps its
 * FamilyInstance in Tag, which the double click reads to show the element. Update hands the whole
 * loaded list to ReplaceFamilySymbolDetails and then sets DialogResult to Yes; Close sets Cancel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Simplicity.Properties;
using View = Autodesk.Revit.DB.View;

namespace Simplicity
{
    /// <summary>
    /// Elenco dei dettagli barra la cui famiglia non è l'ultima release (Cs_Filtri.getAllRebarDetailsNotUpdated):
    /// doppio click per mostrare il dettaglio, "Update" per sostituirne il tipo con quello dell'ultima release.
    /// </summary>
    public partial class FRM_CheckDetailsRelease : System.Windows.Forms.Form
    {
        private UIDocument uiDoc { get; set; }

        private Document doc { get; set; }

        /// <summary>
        /// Replaced on every load; it is the list handed to the replacement, so it always matches
        /// the rows currently shown.
        /// </summary>
        private List<FamilyInstance> dettagliNonAggiornati = new List<FamilyInstance>();

        public FRM_CheckDetailsRelease(Document doc, UIDocument uiDoc)
        {
            this.doc = doc;
            this.uiDoc = uiDoc;
            // Must run before the label and list assignments below, since the controls do not
            // exist until it creates them.
            InitializeComponent();

            this.Text = Cs_PannelloSimplicity.rm.GetString("BottonName_CheckRelease", Cs_PannelloSimplicity.cI);
            this.lbDoubleClick.Text = Cs_PannelloSimplicity.rm.GetString("DLGTool_DoubleClickToZoom", Cs_PannelloSimplicity.cI);
            this.lbRelease.Text = "Rebar details not of the latest release (" + Resources.LAST_RELEASE + ")";

            // The order of these columns must match the order of the strings in the row array
            // built in CaricaDettagli.
            this.lstDettagli.Columns.Add("Element ID", 90, HorizontalAlignment.Center);
            this.lstDettagli.Columns.Add("Type", 220, HorizontalAlignment.Left);
            this.lstDettagli.Columns.Add("Release", 80, HorizontalAlignment.Center);
            this.lstDettagli.Columns.Add("View", 180, HorizontalAlignment.Left);

            CaricaDettagli();
        }

        private void CaricaDettagli()
        {
            // Clearing first keeps a reload from appending duplicate rows.
            this.lstDettagli.Items.Clear();
            dettagliNonAggiornati = Cs_Filtri.getAllRebarDetailsNotUpdated(doc);

            foreach (FamilyInstance dettaglio in dettagliNonAggiornati)
            {
                Parameter parRelease = dettaglio.Symbol.get_Parameter(Cs_Costanti.GUIDE_RELEASE);
                // A type without the release parameter shows an empty cell instead of failing.
                string release = parRelease == null ? "" : parRelease.AsString();
                // If the owner view cannot be resolved as a View, the view cell is left empty.
                View vista = doc.GetElement(dettaglio.OwnerViewId) as View;

                ListViewItem item = new ListViewItem(new[] { dettaglio.Id.IntegerValue.ToString(), dettaglio.Symbol.Name, release, vista == null ? "" : vista.Name });
                item.Tag = dettaglio;
                this.lstDettagli.Items.Add(item);
            }

            // With nothing to replace, Update is disabled.
            this.btAggiorna.Enabled = dettagliNonAggiornati.Count > 0;
        }

        private void lstDettagli_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // MultiSelect is off, so only the first selected row can matter.
            if (this.lstDettagli.SelectedItems.Count == 0)
                return;
            Element dettaglio = this.lstDettagli.SelectedItems[0].Tag as Element;
            if (dettaglio == null)
                return;
            this.uiDoc.ShowElements(dettaglio.Id);
        }

        private void btAggiorna_Click(object sender, EventArgs e)
        {
            // If no symbol is found, the user is warned and the form stays open with nothing
            // changed.
            FamilySymbol ultimaRelease = Cs_Filtri.getRebarDetailSymbol_UltimaRelease(doc);
            if (ultimaRelease == null)
            {
                TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_DefRebarDetailNotFound", Cs_PannelloSimplicity.cI));
                return;
            }

            // Every listed detail is passed, not only the selected row.
            CS_ModuloComandi.Instance().ReplaceFamilySymbolDetails(doc, dettagliNonAggiornati, ultimaRelease);

            // The list is not reloaded here; the Yes result tells the caller the replacement was
            // run.
            this.DialogResult = DialogResult.Yes;
        }

        private void btChiudi_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
