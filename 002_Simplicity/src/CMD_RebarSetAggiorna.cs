/*
 * Refreshes rebar sets, either for the selected bars or for every set in the document. Aggiorna
 * gathers the bars and lets Cs_Filtri group them by an integer set key. For each group it hands
 * one representative bar to CS_ModuloComandi.AggiornaRebarSet inside a single transaction. The
 * updaters are unregistered for the whole run and registered again in a finally block, so they
 * come back even if the update throws.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Simplicity
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class CMD_RebarSetAggiorna : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSetAggiorna")) { return Result.Failed; }
            return Aggiorna(commandData.Application.ActiveUIDocument);
        }

        /// <summary>The update of the selected bars' sets (of all, if none is selected), behind the licence check.</summary>
        internal Result Aggiorna(UIDocument uiDoc)
        {
            CS_ModuloComandi comandi = new CS_ModuloComandi();
            //Revit Document
            Document doc = uiDoc.Document;

            IList<ElementId> lista = uiDoc.Selection.GetElementIds().ToList();
            IList<Rebar> barreSelected = new List<Rebar>();

            if (lista.Count == 0)
            {
                // Cancel on the confirmation returns Cancelled before anything is collected or the
                // updaters are touched.
                if (TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_ConfermaAggiornaTutto", Cs_PannelloSimplicity.cI) ,
                    TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel) == TaskDialogResult.Cancel)
                {
                    return Result.Cancelled;
                }
                barreSelected = new List<Rebar>(new FilteredElementCollector(doc)
                .OfClass(typeof(Rebar))
                .Cast<Rebar>()).ToList();

                // With no selection the whole document is scanned, but only bars whose StepRef
                // parameter reads 1 are kept before grouping.
                barreSelected = barreSelected.Where(r_ => r_.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1).ToList();
            }
            else
            {
                // The exact type comparison keeps only plain Rebar from the selection.
                lista = lista.Where(r => doc.GetElement(r).GetType() == typeof(Rebar)).ToList();

                foreach (ElementId id in lista)
                    barreSelected.Add(doc.GetElement(id) as Rebar);
            }

            IList<IGrouping<int, Rebar>> RebarSets = Cs_Filtri.getAllRebarset(doc, barreSelected);

            //unsubscribe all active updaters
            comandi.UnregisterUpdater(doc);

            try
            {
                using (Transaction trans = new Transaction(doc))
                {
                    TransactionStatus status = trans.Start("rebarSet");

                    if (status == TransactionStatus.Started)
                    {
                        // Each key is reloaded as its full set, and the bar with the highest
                        // StepRef is passed on. For a set with StepRef values 1, 2 and 3, the bar
                        // with 3 is used.
                        foreach (IGrouping<int, Rebar> rebarSet in RebarSets)
                            comandi.AggiornaRebarSet(Cs_Filtri.getRebarset(doc, rebarSet.Key).OrderByDescending(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger()).First(), doc);

                        trans.Commit();
                    }
                }
            }
            finally
            {
                comandi.RegisterUpdater(doc.Application.ActiveAddInId);
            }

            return Result.Succeeded;
        }
    }
}
