/*
 * Finds rebar shape shared parameters that rebar detail instances lack and lists them by shape and
 * parameter. For each detail from Cs_Filtri.getAllRebarDetails, it reads an integer element id
 * from the GUIDE_IDelemento parameter, resolves it to a Rebar and its RebarShape, and keeps only
 * the rebar's shared parameters whose ids belong to that shape. Any of those the detail cannot
 * look up by name is recorded under its shape name and parameter name, together with the detail's
 * id. Rows are sorted by shape, then by parameter, and keep the affected detail ids in Tag for the
 * double click; the form changes nothing in the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;

namespace Simplicity
{
    /// <summary>
    /// Controllo dei parametri condivisi delle forme: per ogni forma dei ferri collegati ai dettagli barra, elenca i parametri
    /// condivisi della forma (esclusi quelli standard, come Cs_Filtri.getRebarSharedParameter) che il dettaglio barra non ha,
    /// e che quindi CS_ModificaDettagli non può riportare sul dettaglio. Doppio click per mostrare i dettagli interessati.
    /// </summary>
    public partial class FRM_CheckShapeSharedParameter : System.Windows.Forms.Form
    {
        private UIDocument uiDoc { get; set; }

        private Document doc { get; set; }

        public FRM_CheckShapeSharedParameter(Document doc, UIDocument uiDoc)
        {
            this.doc = doc;
            this.uiDoc = uiDoc;
            InitializeComponent();

            this.lbDoubleClick.Text = Cs_PannelloSimplicity.rm.GetString("DLGTool_DoubleClickToZoom", Cs_PannelloSimplicity.cI);

            this.lstParametri.Columns.Add(Cs_PannelloSimplicity.rm.GetString("FRM_FoundRebar_RebarShape", Cs_PannelloSimplicity.cI), 180, HorizontalAlignment.Left);
            this.lstParametri.Columns.Add("Shared parameter", 200, HorizontalAlignment.Left);
            this.lstParametri.Columns.Add("Rebar details", 100, HorizontalAlignment.Center);

            CaricaParametriMancanti();
        }

        private void CaricaParametriMancanti()
        {
            // forma, parametro -> dettagli barra senza il parametro
            Dictionary<Tuple<string, string>, List<ElementId>> mancanti = new Dictionary<Tuple<string, string>, List<ElementId>>();
            // Caches the shape parameter ids by shape id, so getAllRebarShapeParameter runs once
            // per shape rather than once per detail.
            Dictionary<ElementId, IList<ElementId>> parametriForme = new Dictionary<ElementId, IList<ElementId>>();

            foreach (FamilyInstance dettaglio in Cs_Filtri.getAllRebarDetails(doc))
            {
                Parameter parId = dettaglio.get_Parameter(Cs_Costanti.GUIDE_IDelemento);
                // Details without the id parameter, or whose id does not resolve to a Rebar, are
                // skipped silently.
                if (parId == null) continue;
                Rebar rebar = doc.GetElement(new ElementId(parId.AsInteger())) as Rebar;
                if (rebar == null) continue;

                ElementId idForma = rebar.GetShapeId();
                RebarShape forma = doc.GetElement(idForma) as RebarShape;
                if (forma == null) continue;
                if (!parametriForme.ContainsKey(idForma))
                {
                    // Shapes with any other kind of definition get an empty list, so they never
                    // produce a row.
                    if (forma.GetRebarShapeDefinition() is RebarShapeDefinitionBySegments)
                        parametriForme.Add(idForma, Cs_Filtri.getAllRebarShapeParameter(doc, forma));
                    else
                        parametriForme.Add(idForma, new List<ElementId>());
                }
                IList<ElementId> idParametriForma = parametriForme[idForma];

                // Filters by id: with shape parameter ids {A, B} and rebar shared parameters with
                // ids {A, C}, only A is checked.
                foreach (Parameter p in Cs_Filtri.getRebarSharedParameter(rebar).Where(e => idParametriForma.Contains(e.Id)))
                {
                    // The check on the detail is by parameter name, not by id.
                    if (dettaglio.LookupParameter(p.Definition.Name) != null) continue;

                    // Tuple compares by value, so rows group by the name pair, and two shapes with
                    // the same name fall into one row.
                    Tuple<string, string> chiave = new Tuple<string, string>(forma.Name, p.Definition.Name);
                    if (!mancanti.ContainsKey(chiave)) mancanti.Add(chiave, new List<ElementId>());
                    // Keeps each detail id once per row, so the count column counts distinct
                    // details.
                    if (!mancanti[chiave].Contains(dettaglio.Id)) mancanti[chiave].Add(dettaglio.Id);
                }
            }

            this.lstParametri.Items.Clear();
            foreach (KeyValuePair<Tuple<string, string>, List<ElementId>> kv in mancanti.OrderBy(e => e.Key.Item1).ThenBy(e => e.Key.Item2))
            {
                ListViewItem item = new ListViewItem(new[] { kv.Key.Item1, kv.Key.Item2, kv.Value.Count.ToString() });
                // The Tag holds the same list whose count is shown, so the double click selects
                // exactly those details.
                item.Tag = kv.Value;
                this.lstParametri.Items.Add(item);
            }

            // The label text reflects whether any row was found.
            if (mancanti.Count == 0)
                this.lbEsito.Text = "The rebar details have all the shared parameters of the rebar shapes.";
            else
                this.lbEsito.Text = "Shared parameters of the rebar shapes that the rebar details don't have:";
        }

        private void lstParametri_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.lstParametri.SelectedItems.Count == 0)
                return;
            List<ElementId> dettagli = this.lstParametri.SelectedItems[0].Tag as List<ElementId>;
            // A missing or empty list is ignored rather than calling ShowElements with nothing.
            if (dettagli == null || dettagli.Count == 0)
                return;
            this.uiDoc.ShowElements(dettagli);
        }

        private void btChiudi_Click(object sender, EventArgs e)
        {
            // Close always returns OK because this form only reports and never edits.
            this.DialogResult = DialogResult.OK;
        }
    }
}
