/*
 * At construction, builds a table of every shared parameter found on the document's rebars, with
 * the distinct text values each one takes. The user then picks up to three of those parameters and
 * any of their values. Choosing a parameter refills its list box with that parameter's values, in
 * numeric order where they parse. The filter and select buttons copy the combo texts, the selected
 * values and both checkboxes into the static fields and then raise the external event, so the
 * handler reads a snapshot taken at the moment of the click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Simplicity
{
    /// <summary>
    /// finestra non modale che filtra le barre per i valori di fino a tre parametri condivisi;
    /// i pulsanti scrivono lo stato statico letto da ExternalEventFiltraHandler e lanciano l'evento esterno
    /// </summary>
    public partial class FRM_FiltraRebar : Form
    {
        /// <summary>0 = filtra (nasconde/isola), 1 = seleziona</summary>
        public static int lunchCOmmand = 0;
        /// <summary>
        /// Holds the parameter name chosen for each slot; an empty string means the slot is unused,
        /// because item 0 of each combo is empty.
        /// </summary>
        public static string s_filter1 = "";
        public static string s_filter2 = "";
        public static string s_filter3 = "";
        /// <summary>
        /// Holds the values selected in the matching list box at the last click. Lancia replaces
        /// each one with a new list.
        /// </summary>
        public static System.Collections.IList selectedElement1 = new List<string>();
        public static System.Collections.IList selectedElement2 = new List<string>();
        public static System.Collections.IList selectedElement3 = new List<string>();
        /// <summary>
        /// Reset each time the form is built, and holds one Parameter per distinct name: the first
        /// one met.
        /// </summary>
        public static IList<Parameter> pSharedRebar = new List<Parameter>();
        /// <summary>
        /// These persist between openings of the window, because the constructor copies them back
        /// into the checkboxes.
        /// </summary>
        public static bool allActiveView = false;
        public static bool isolateSelected = true;

        private readonly ExternalEvent evento;
        /// <summary>per ogni parametro condiviso, i suoi valori tra le barre come li confronta ExternalEventFiltraHandler</summary>
        private readonly Dictionary<string, List<string>> valori = new Dictionary<string, List<string>>();

        public FRM_FiltraRebar(UIDocument uidoc, ExternalEvent evento)
        {
            InitializeComponent();
            this.evento = evento;

            Document doc = uidoc.Document;
            List<Parameter> parametri = new List<Parameter>();
            // Later rebars add only values, not parameters, so the value table still covers every
            // rebar even when a parameter is missing on some of them.
            foreach (Rebar reb in Cs_Filtri.getAllRebar(doc))
            {
                foreach (Parameter p in Cs_Filtri.getAllRebarSharedParameter(doc, reb))
                {
                    string nome = p.Definition.Name;
                    if (!valori.ContainsKey(nome))
                    {
                        valori.Add(nome, new List<string>());
                        parametri.Add(p);
                    }
                    // The parameter is looked up by name on this rebar. A null text, from a
                    // missing parameter or an unsupported storage type, is skipped, and a value
                    // already listed is not added again.
                    string val = ValoreStringa(reb.LookupParameter(nome));
                    if (val != null && !valori[nome].Contains(val)) valori[nome].Add(val);
                }
            }
            // Set before the combos are filled, so it keeps parameters of every storage type,
            // although only double, integer and string ones are offered.
            pSharedRebar = parametri;

            // Names are put in OrderBy's default string order. Other storage types, such as
            // ElementId, are left out because ValoreStringa gives null for them.
            List<string> nomi = parametri.Where(p => p.StorageType == StorageType.Double || p.StorageType == StorageType.Integer || p.StorageType == StorageType.String)
                                         .Select(p => p.Definition.Name).OrderBy(n => n).ToList();
            foreach (ComboBox cb in new[] { cbFiltro1, cbFiltro2, cbFiltro3 })
            {
                // This empty first item is selected by default and means the slot is unused.
                cb.Items.Add("");
                foreach (string n in nomi) cb.Items.Add(n);
                cb.SelectedIndex = 0;
            }

            ckIsolate.Checked = isolateSelected;
            ckAllViews.Checked = allActiveView;
        }

        /// <summary>
        /// il valore del parametro come testo, nello stesso modo in cui lo confronta ExternalEventFiltraHandler
        /// </summary>
        private static string ValoreStringa(Parameter p)
        {
            if (p == null) return null;
            // Written with the current culture and in Revit's internal units, so a length shows in
            // feet, not in the project's display units.
            if (p.StorageType == StorageType.Double) return p.AsDouble().ToString();
            if (p.StorageType == StorageType.Integer) return p.AsInteger().ToString();
            if (p.StorageType == StorageType.String) return p.AsString();
            return null;
        }

        private static int ConfrontaValori(string a, string b)
        {
            double da, db;
            // Numeric order when both strings parse, so "9" comes before "10"; otherwise
            // culture-aware text order. The choice is made pair by pair.
            if (double.TryParse(a, out da) && double.TryParse(b, out db)) return da.CompareTo(db);
            return string.Compare(a, b, StringComparison.CurrentCulture);
        }

        private void RiempiValori(ComboBox cb, ListBox lst)
        {
            lst.Items.Clear();
            List<string> lista;
            // The list is cleared first, so a name that is not in the table leaves the list box
            // empty.
            if (!valori.TryGetValue(cb.Text, out lista)) return;
            // A copy is sorted, so the order stored in valori is left as it was.
            List<string> ordinati = lista.ToList();
            ordinati.Sort(ConfrontaValori);
            foreach (string v in ordinati) lst.Items.Add(v);
        }

        private void cbFiltro1_SelectedIndexChanged(object sender, EventArgs e) => RiempiValori(cbFiltro1, lstValori1);
        private void cbFiltro2_SelectedIndexChanged(object sender, EventArgs e) => RiempiValori(cbFiltro2, lstValori2);
        private void cbFiltro3_SelectedIndexChanged(object sender, EventArgs e) => RiempiValori(cbFiltro3, lstValori3);

        /// <summary>
        /// scrive lo stato letto dall'handler e lancia l'evento esterno
        /// </summary>
        private void Lancia(int comando)
        {
            // Everything is written before Raise, because the handler runs later, when Revit calls
            // it, and reads only these fields.
            lunchCOmmand = comando;
            s_filter1 = cbFiltro1.Text;
            s_filter2 = cbFiltro2.Text;
            s_filter3 = cbFiltro3.Text;
            // Copied into new lists, so further clicks in the list boxes cannot change what the
            // pending handler will read.
            selectedElement1 = lstValori1.SelectedItems.Cast<string>().ToList();
            selectedElement2 = lstValori2.SelectedItems.Cast<string>().ToList();
            selectedElement3 = lstValori3.SelectedItems.Cast<string>().ToList();
            allActiveView = ckAllViews.Checked;
            isolateSelected = ckIsolate.Checked;
            evento.Raise();
        }

        private void btFiltra_Click(object sender, EventArgs e) => Lancia(0);

        private void btSeleziona_Click(object sender, EventArgs e) => Lancia(1);

        private void btChiudi_Click(object sender, EventArgs e) => Close();
    }
}
