/*
 * Edits a list of automatic-combination settings in place, with no copy and no undo. Choosing an
 * entry in cmbSettings loads that setting into the controls: the suffix, a dropdown of its cases
 * marked isCombo, and a grid of its other cases. The change handlers write each edit straight back
 * to the setting. The caricaDati flag stops those handlers while the controls are being filled.
 */
using RCSection.Classi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RCSection.Dialog
{
    /// <summary>
    /// impostazioni delle combinazioni automatiche: suffisso, tipo di combinazione e per ogni categoria di carico
    /// gamma sup, gamma inf, psi ed esclusione. Le modifiche si scrivono subito nelle impostazioni.
    /// </summary>
    public partial class DLG_CAutomaticCombo : Form
    {
        private IList<CAutomaticComboSetting> settings;
        private CAutomaticComboSetting currentSetting;
        private IList<CCases> casiCombinazione = new List<CCases>();
        /// <summary>
        /// Set to true only while cmbSettings_SelectedIndexChanged fills the controls, so the
        /// change events raised by that filling do not write the values back.
        /// </summary>
        private bool caricaDati = false;

        public DLG_CAutomaticCombo(IList<CAutomaticComboSetting> settings)
        {
            InitializeComponent();
            this.settings = settings;
            foreach (CAutomaticComboSetting setting in settings)
                cmbSettings.Items.Add(setting);
            // Setting SelectedIndex raises SelectedIndexChanged, which loads the first setting.
            // With an empty list, currentSetting stays null and the controls stay empty.
            if (settings.Count > 0)
                cmbSettings.SelectedIndex = 0;
        }

        private void cmbSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbSettings.SelectedIndex < 0) return;
            currentSetting = settings[cmbSettings.SelectedIndex];
            caricaDati = true;

            txtSuffisso.Text = currentSetting.suffix;

            // The order of this list matches the order of the cmbCaso items, so a selected index
            // in cmbCaso indexes this list directly.
            casiCombinazione = currentSetting.caseComboValues.Select(v => v.case_).Where(cs => cs.isCombo).ToList();
            cmbCaso.Items.Clear();
            foreach (CCases caso in casiCombinazione)
                cmbCaso.Items.Add(caso.caseName);
            // If comboCase is not among the combo cases, IndexOf gives -1 and the dropdown shows
            // no selection.
            cmbCaso.SelectedIndex = casiCombinazione.IndexOf(currentSetting.comboCase);

            gridValori.Rows.Clear();
            foreach (CCaseComboValue valore in currentSetting.caseComboValues.Where(v => !v.case_.isCombo))
            {
                int i = gridValori.Rows.Add(valore.case_.caseName, valore.gammaSup, valore.gammaInf, valore.csi, valore.exlude);
                // The Tag ties the row to its value object, which CellValueChanged reads back and
                // edits.
                gridValori.Rows[i].Tag = valore;
            }

            caricaDati = false;
        }

        private void txtSuffisso_TextChanged(object sender, EventArgs e)
        {
            if (caricaDati || currentSetting == null) return;
            currentSetting.suffix = txtSuffisso.Text;
        }

        private void cmbCaso_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (caricaDati || currentSetting == null || cmbCaso.SelectedIndex < 0) return;
            currentSetting.comboCase = casiCombinazione[cmbCaso.SelectedIndex];
        }

        private void gridValori_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A checkbox edit only raises CellValueChanged once it is committed, so committing
            // here makes an Exclude click take effect at once.
            if (gridValori.CurrentCell is DataGridViewCheckBoxCell)
                gridValori.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void gridValori_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (caricaDati || e.RowIndex < 0) return;
            DataGridViewRow row = gridValori.Rows[e.RowIndex];
            CCaseComboValue valore = (CCaseComboValue)row.Tag;
            // Every editable cell of the row is read back, not just the one that changed.
            valore.gammaSup = LeggiDouble(row.Cells[colGammaSup.Index].Value, valore.gammaSup);
            valore.gammaInf = LeggiDouble(row.Cells[colGammaInf.Index].Value, valore.gammaInf);
            valore.csi = LeggiDouble(row.Cells[colCsi.Index].Value, valore.csi);
            valore.exlude = (bool)row.Cells[colEscludi.Index].Value;
        }

        private static double LeggiDouble(object valoreCella, double corrente)
        {
            double risultato;
            // Text that does not parse, such as "abc", keeps the current value.
            return double.TryParse(Convert.ToString(valoreCella), out risultato) ? risultato : corrente;
        }
    }
}
