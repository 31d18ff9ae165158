using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace Simplicity
{
    // TEMPORARY split: joins Cs_PannelloSimplicity.cs once CS_ModuloComandi and FRM_FiltraRebar are in the build.
    public partial class Cs_PannelloSimplicity
    {
        private ExternalEvent eventoFiltra;

        partial void RegistraAggiornamenti(UIControlledApplication application)
        {
            CS_ModuloComandi.Instance().RegisterUpdater(application.ActiveAddInId);
            application.Idling += Idling;
        }

        partial void CancellaAggiornamenti(UIControlledApplication application)
        {
            application.Idling -= Idling;
            if (CS_ModuloComandi.updater != null)
                UpdaterRegistry.UnregisterUpdater(CS_ModuloComandi.updater.GetUpdaterId());
            eventoFiltra?.Dispose();
        }

        internal void ShowFormFiltra(UIApplication app)
        {
            if (eventoFiltra == null) eventoFiltra = ExternalEvent.Create(new ExternalEventFiltraHandler());
            FRM_FiltraRebar form = new FRM_FiltraRebar(app.ActiveUIDocument, eventoFiltra);
            form.Show();
        }

        #region aggiornamenti in sospeso

        private void Idling(object sender, IdlingEventArgs e)
        {
            Document doc = (sender as UIApplication)?.ActiveUIDocument?.Document;
            if (doc != null) AggiornaInSospeso(doc);
        }

        /// <summary>Porta le modifiche delle barre ai loro cloni, ricostruisce i rebar set e ricalcola gli script.</summary>
        internal static void AggiornaInSospeso(Document doc)
        {
            List<ElementId> cloni = CS_Variabili.pendingModifiedClonedRebar.ToList();
            List<ElementId> rebarSet = CS_Variabili.pendingModifiedRebarSet.ToList();
            List<ElementId> script = CS_Variabili.pendingModifiedRebar.ToList();
            CS_Variabili.pendingModifiedClonedRebar.Clear();
            CS_Variabili.pendingModifiedRebarSet.Clear();
            CS_Variabili.pendingModifiedRebar.Clear();
            if (cloni.Count + rebarSet.Count + script.Count == 0) return;

            CS_ModuloComandi c = CS_ModuloComandi.Instance();
            c.UnregisterUpdater(doc);
            try
            {
                using (Transaction t = new Transaction(doc, "Simplicity"))
                {
                    t.Start();
                    foreach (Rebar modello in cloni.Select(doc.GetElement).OfType<Rebar>())
                    {
                        int clone = modello.get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger();
                        RebarShape forma = doc.GetElement(modello.GetShapeId()) as RebarShape;
                        foreach (Rebar copia in Cs_Filtri.getAllRebar(doc).Where(r => r.Id != modello.Id
                            && r.get_Parameter(Cs_Costanti.GUIDE_CloneId)?.AsInteger() == clone && r.GetShapeId() == modello.GetShapeId()))
                            CS_ModuloComandi.CloneRebar(copia, modello, forma);
                    }
                    foreach (Rebar barra in rebarSet.Select(doc.GetElement).OfType<Rebar>())
                        c.AggiornaRebarSet(barra, doc);
                    foreach (Rebar barra in script.Select(doc.GetElement).OfType<Rebar>())
                        c.AggiornaScript(barra, doc);
                    t.Commit();
                }
            }
            finally
            {
                c.RegisterUpdater(doc.Application.ActiveAddInId);
            }
        }

        #endregion
    }
}
