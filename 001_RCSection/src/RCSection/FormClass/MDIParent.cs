using Autodesk.Revit.UI;
using RCSection.Classi;
using RCSection.Dialog;
using RCSection.Revit_Interop;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RCSection.FormClass
{
    /// <summary>
    /// finestra principale di RC Section: contiene una finestra MDIChild per ogni sezione
    /// </summary>
    public partial class MDIParent : Form
    {
        /// <summary>
        /// dati del progetto: sezioni, casi di carico, combinazioni
        /// </summary>
        public static CGroupOfSectionBeam groupOfSection { get; set; } = new CGroupOfSectionBeam();

        /// <summary>
        /// documento Revit da cui si importano le sezioni
        /// </summary>
        public UIDocument uidoc { get; set; }

        public MDIParent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// nuova sezione dal modello Revit: elemento e vista di sezione scelti dall'utente
        /// </summary>
        internal MDIChild nuovaSezioneDaModello()
        {
            Form[] prima = MdiChildren;
            MDIChild child = CS_SectionPopulating.createNewChildFormSection(this, uidoc, prima.Length + 1);
            if (child == null)
            {
                // scelta annullata: la finestra fatta prima delle scelte è già figlia, la si toglie
                foreach (Form f in MdiChildren.Except(prima)) f.Dispose();
                return null;
            }
            groupOfSection.sezioni.Add(child.sezione);
            child.FormClosed += (s, args) => groupOfSection.sezioni.Remove(child.sezione);
            child.Show();
            return child;
        }

        private void mnuNuovaSezione_Click(object sender, EventArgs e)
        {
            nuovaSezioneDaModello();
        }

        /// <summary>
        /// combinazioni automatiche dei casi di carico per tutte le sezioni
        /// </summary>
        private void mnuCombinazioni_Click(object sender, EventArgs e)
        {
            using (DLG_AutoCombineCases dlg = new DLG_AutoCombineCases(groupOfSection.projectLoadCases.lstAzioni, this))
                dlg.ShowDialog(this);
        }

        /// <summary>
        /// calcolo della sezione attiva
        /// </summary>
        private void mnuCalcola_Click(object sender, EventArgs e)
        {
            MDIChild child = ActiveMdiChild as MDIChild;
            if (child == null) return;
            child.eseguiCalcolo();
        }
    }
}
