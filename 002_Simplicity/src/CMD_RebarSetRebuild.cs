/*
 * Rebuilds rebar sets from their step-reference bars. It takes the selected rebars, or after
 * confirmation every rebar in the model, and keeps only those whose GUIDE_REBAR_SET_StepRef equals
 * 1. These are grouped by Cs_Filtri.getAllRebarset. With the updater unregistered, one transaction
 * deletes each set's members flagged 0 and passes the group's first rebar to AggiornaRebarSet. The
 * updater is registered again afterwards on both the success and the failure path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI.Selection;
namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    class CMD_RebarSetRebuild : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            
                
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSet")) return Result.Failed;
            CS_ModuloComandi moduloComandi = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uidoc = new UIDocument(doc);
            bool updaterUnregistered = false;

            try
            {
                //Ricava gli id di tutti gli elementi selezionati e li inserisce in una lista
                IList<ElementId> ids = uidoc.Selection.GetElementIds().ToList();
                IList<Rebar> rebarSelected = new List<Rebar>();

                //Se non ci sono elementi selezionati allora ricava tutti i rebar del modello
                if (ids.Count == 0)
                {
                    // The confirmation appears only when nothing is selected, because the command
                    // then acts on the whole model.
                    TaskDialogResult confirm = TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cultureInfo), Cs_PannelloSimplicity.rm.GetString("MESSAGE_ConfermaAggiornaTutto", Cs_PannelloSimplicity.cultureInfo), TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel);
                    if (confirm == TaskDialogResult.Cancel)
                    {
                        return Result.Cancelled;
                    }
                    else
                    {
                        rebarSelected = new List<Rebar>(from Rebar r_ in new FilteredElementCollector(doc).OfClass(typeof(Rebar)) select r_).ToList();
                        // A rebar without the StepRef parameter throws here; the exception is
                        // caught and the command ends as Failed.
                        rebarSelected = rebarSelected.Where(r_ => r_.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1).ToList(); // selezione solo su rebar step ref
                    }
                }
                else
                {
                    //Filtra gli elementi selezionati per avere solo barre rebar e ricava la lista delle barre
                    ids = ids.Where(r => doc.GetElement(r).GetType() == typeof(Rebar)).ToList();
                    // The exact type test drops non-Rebar elements before the cast, so the
                    // parameter read runs only on rebars.
                    ids = ids.Where(r => (doc.GetElement(r) as Rebar).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1).ToList(); // selezione solo su rebar step ref
                    foreach (ElementId id in ids) rebarSelected.Add(doc.GetElement(id) as Rebar);
                }

                IList<IGrouping<int, Rebar>> reBarsets = Cs_Filtri.getAllRebarset(doc, rebarSelected);

                moduloComandi.UnregisterUpdater(doc);
                // The flag lets the catch block re-register the updater only if it was actually
                // removed; an exception raised earlier leaves registration alone.
                updaterUnregistered = true;

                using (Transaction tr = new Transaction(doc))
                {
                    if (tr.Start("rebarSet") == TransactionStatus.Started)
                    {
                        foreach (var rebarset in reBarsets)
                        {
                            // The full set is fetched again by the set number of the group's first
                            // rebar, so members outside the selection are also included.
                            IList<Rebar> rebars = Cs_Filtri.getRebarset(doc, rebarset.ElementAt(0).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger());

                            foreach (Rebar reb in rebars)
                            {
                                // Members flagged 0 are deleted and members flagged 1 are kept,
                                // before AggiornaRebarSet is called for the group.
                                if (reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 0)
                                    doc.Delete(reb.Id);
                            }

                            moduloComandi.AggiornaRebarSet(rebarset.ElementAt(0), doc);
                        }
                        tr.Commit();
                    }
                }

                // On the success path the updater is registered again with the active add-in id
                // after the commit.
                moduloComandi.RegisterUpdater(doc.Application.ActiveAddInId);

                return Result.Succeeded;
            }
            catch (Exception e)
            {
                // An exception inside the transaction skips the normal re-registration, so it is
                // redone here.
                if (updaterUnregistered) moduloComandi.RegisterUpdater(doc.Application.ActiveAddInId);
                return Result.Failed;
            }

        }
    }
}
