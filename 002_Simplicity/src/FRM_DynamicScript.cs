/*
 * Edits the project's script parameters. The constructor loads the rebar shapes, the writable
 * rebar parameter names and the script parameters. Selecting a script splits its stored text with
 * the CS_ModuloComandi readers into the shape checks, output parameter, code and active flag. Save
 * puts those controls back together with ComponiScript and writes the result to the same parameter
 * in a transaction. Both lists rely on index alignment: clbForme positions match forme, and
 * lstScript positions match script.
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
    /// editor degli script del progetto: i parametri condivisi ScriptCCP_* delle informazioni di progetto, nel formato
    /// [&lt;shape]1-2[shape&gt;] [&lt;par]Parametro[par&gt;] [&lt;script]...[script&gt;] [&lt;activated]1[activated&gt;]
    /// letto da CS_ModuloComandi
    /// </summary>
    public partial class FRM_DynamicScript : Form
    {
        private readonly Document doc;
        private readonly CS_ModuloComandi moduloComandi = CS_ModuloComandi.Instance();
        /// <summary>
        /// Same order as lstScript.Items; SelectedIndex is used directly as an index here.
        /// </summary>
        private readonly IList<Parameter> script;
        /// <summary>
        /// Same order as clbForme.Items, so item i's check state belongs to forme[i].
        /// </summary>
        private readonly List<RebarShape> forme;

        public FRM_DynamicScript(UIDocument uiDoc)
        {
            InitializeComponent();
            doc = uiDoc.Document;

            forme = Cs_Filtri.getAllRebarShape(doc);
            foreach (RebarShape rs in forme) clbForme.Items.Add(rs.Name);

            // The sorted set removes names repeated across rebars and sorts them. With no rebars
            // the combo is empty, though its default DropDown style still accepts typed text.
            SortedSet<string> nomi = new SortedSet<string>();
            foreach (Rebar reb in Cs_Filtri.getAllRebar(doc))
                foreach (Parameter p in reb.Parameters)
                    if (!p.IsReadOnly) nomi.Add(p.Definition.Name);
            cbParametro.Items.AddRange(nomi.ToArray());

            script = Cs_Filtri.getAllProjectScript(doc);
            foreach (Parameter p in script) lstScript.Items.Add(p.Definition.Name);
            // Setting index 0 raises SelectedIndexChanged, which fills the editor. With no scripts
            // there is nothing to save into, so Save is disabled.
            if (lstScript.Items.Count > 0) lstScript.SelectedIndex = 0;
            else btSalva.Enabled = false;
        }

        /// <summary>
        /// compone il testo dello script come lo leggono GetShapeFromScript, GetParamNameFromScript, GetScriptCoreFromScript e IsScriptActive
        /// </summary>
        internal static string ComponiScript(IEnumerable<int> idForme, string parametro, string scriptCore, bool attivo)
        {
            // Example: ids {12, 40}, "B", "[A].AsDouble()*2", true gives "[<shape]12-40[shape>]
            // [<par]B[par>] [<script][A].AsDouble()*2[script>] [<activated]1[activated>]". No
            // checked shapes gives "[<shape][shape>]".
            return "[<shape]" + string.Join("-", idForme) + "[shape>] " +
                   "[<par]" + parametro + "[par>] " +
                   "[<script]" + scriptCore + "[script>] " +
                   "[<activated]" + (attivo ? "1" : "0") + "[activated>]";
        }

        private void lstScript_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstScript.SelectedIndex < 0) return;
            // An unset parameter becomes "" so the readers always get a string.
            string testo = script[lstScript.SelectedIndex].AsString() ?? "";

            // Stored ids with no matching shape are ignored. A null result unchecks every shape.
            IList<int> idForme = moduloComandi.GetShapeFromScript(testo);
            for (int i = 0; i < forme.Count; i++)
                clbForme.SetItemChecked(i, idForme != null && idForme.Contains(forme[i].Id.IntegerValue));
            // A reader failure clears that field instead of aborting the whole selection.
            try { cbParametro.Text = moduloComandi.GetParamNameFromScript(testo); }
            catch (Exception) { cbParametro.Text = ""; }
            try { txtScript.Text = moduloComandi.GetScriptCoreFromScript(testo); }
            catch (Exception) { txtScript.Text = ""; }
            ckAttivo.Checked = CS_ModuloComandi.IsScriptActive(testo);
        }

        private void btSalva_Click(object sender, EventArgs e)
        {
            if (lstScript.SelectedIndex < 0) return;
            Parameter par = script[lstScript.SelectedIndex];

            List<int> idForme = new List<int>();
            for (int i = 0; i < forme.Count; i++)
                if (clbForme.GetItemChecked(i)) idForme.Add(forme[i].Id.IntegerValue);
            // The parameter name is trimmed but the script code is kept exactly as typed.
            string testo = ComponiScript(idForme, cbParametro.Text.Trim(), txtScript.Text, ckAttivo.Checked);

            // The Revit API allows document changes only inside an open transaction. The form
            // stays open after saving.
            using (Transaction t = new Transaction(doc, "Script"))
            {
                t.Start();
                par.Set(testo);
                t.Commit();
            }
        }
    }
}
