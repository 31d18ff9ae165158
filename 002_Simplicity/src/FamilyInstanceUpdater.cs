/*
 * Revit updater that turns a batch of modified element ids into lists of rebar ids stored in
 * static fields of CS_Variabili. Execute always rebuilds the cloned-rebar list first, then,
 * depending on static flags, refreshes rebar detail components directly and fills the rebar-set
 * and script lists. The order matters because AggiornaRebarSet reads the cloned-rebar list that
 * aggiornaBarreClonate fills in the same call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;

namespace Simplicity
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class FamilyInstanceUpdater : IUpdater
    {
        public static Boolean stoppa = false;

        /// <summary>
        /// Shared by all instances, so each constructor call overwrites them and GetUpdaterId
        /// reports the id from the most recent construction.
        /// </summary>
        static AddInId m_appId;
        static UpdaterId m_updaterId;


        public FamilyInstanceUpdater(AddInId id)
        {
            m_appId = id;
            // A fixed GUID gives the same updater id in every session for a given add-in id.
            m_updaterId = new UpdaterId(m_appId, new Guid("1BF1F6A2-4C06-42d4-97C1-D1B4EB593EFF"));
        }

        
        public void Execute(UpdaterData data)
        {
            Document doc = data.GetDocument();
            // Get element
            IList<ElementId> elmsIDModified = data.GetModifiedElementIds().ToList();

            // Runs unconditionally and before the flagged steps, since AggiornaRebarSet depends on
            // its result.
            aggiornaBarreClonate(doc, elmsIDModified);

            //Update dynamic detail

            if (CS_Variabili.dynamicDetailRefreshActivated)
                AggiornaDetails(doc, elmsIDModified);

            //Update dynamic RebarSet

            if (CS_Variabili.dynamicRebarSetRefreshActivated)
                AggiornaRebarSet(doc, elmsIDModified);

            if (CS_Variabili.dynamicScriptRefreshActivated)
                AggiornaScript(doc, elmsIDModified);

        }

        private void aggiornaBarreClonate(Autodesk.Revit.DB.Document doc, IList<ElementId> elmsIDModified)
        {
          
            // Cleared on every call, so the list only reflects the current batch.
            CS_Variabili.pendingModifiedClonedRebar.Clear();
            try
            {
                // Grouping by clone id keeps one representative per clone group: ids A and B with
                // clone id 7 and C with 0 form groups {A,B} and {C}, so A is added and C is
                // skipped. If any modified element lacks the parameter or is not a Rebar, the
                // exception ends the loop and the empty catch leaves only the ids added so far.
                IList<IGrouping<int, ElementId>> gruppo_barre = elmsIDModified
                    .GroupBy(id => doc.GetElement(id).get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger())
                    .ToList();


                foreach (IGrouping<int, ElementId> elm in gruppo_barre)
                {
                    Rebar e = doc.GetElement(elm.First()) as Rebar;
                    
                    if (e.get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger() > 0)
                      CS_Variabili.pendingModifiedClonedRebar.Add(elm.First());
                }
            }
            catch (Exception)
            {
            }
        }

        private void AggiornaDetails(Document doc, IList<ElementId> elmsIDModified)
        {
            CS_ModuloComandi c = new CS_ModuloComandi();

            foreach (ElementId id in elmsIDModified)
            {
                Element e = doc.GetElement(id);

                // Exact type comparison, so only elements whose runtime type is Rebar itself
                // qualify.
                if (e.GetType() == typeof(Rebar))
                {
                    Rebar reb = e as Rebar;
                    ElementCategoryFilter filter = new ElementCategoryFilter(BuiltInCategory.OST_DetailComponents);
               
                    FilteredElementCollector collector = new FilteredElementCollector(doc);
                    // Detail components are looked up per modified rebar, so the refresh runs once
                    // for each Rebar in the batch.
                    List<FamilyInstance> EleId_OnlyRebarDetails = Cs_Filtri.getAllRebarDetails(doc,id.IntegerValue);

                    c.AggiornaDettaglibarreUpdater(doc, EleId_OnlyRebarDetails);

                }
            }

        }

        private void AggiornaRebarSet(Document doc, IList<ElementId> elmsIDModified)
        {
            CS_Variabili.pendingModifiedRebarSet = new List<ElementId>();

            // Keeps Rebar with a positive rebar-set value; the null check skips rebar that lack
            // the parameter instead of throwing.
            CS_Variabili.pendingModifiedRebarSet = elmsIDModified.Where(e => doc.GetElement(e).GetType() == typeof(Rebar)
            && ((doc.GetElement(e) as Rebar).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) != null
                && (doc.GetElement(e) as Rebar).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() > 0))
            .ToList();

            IList<Rebar> barreClonateRebarSet = new List<Rebar>();
            IList<Rebar> rebarInDocument = Cs_Filtri.getAllRebar(doc);

            // For a cloned rebar in a set with clone id 7, every rebar in the document with clone
            // id 7 and step reference 1 is collected; clones outside a set (value below 1) are
            // skipped.
            foreach (ElementId idBarraClonata in CS_Variabili.pendingModifiedClonedRebar)
            {
                Rebar reb = doc.GetElement(idBarraClonata) as Rebar;
                if (reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() < 1)
                    continue;

                barreClonateRebarSet = barreClonateRebarSet
                .Concat(rebarInDocument.Where(rid => rid.get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger() == reb.get_Parameter(Cs_Costanti.GUIDE_CloneId).AsInteger()
                        && rid.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 1))
                .ToList();
            }

            // The Contains check avoids a duplicate when the step-1 bar was itself modified and
            // already selected above.
            foreach (Rebar barraClonateRebarSet in barreClonateRebarSet)
                if (!CS_Variabili.pendingModifiedRebarSet.Contains(barraClonateRebarSet.Id))
                    CS_Variabili.pendingModifiedRebarSet.Add(barraClonateRebarSet.Id);


        }

        private void AggiornaScript(Document doc, IList<ElementId> elmsIDModified)
        {
            CS_ModuloComandi c = new CS_ModuloComandi();

            // Replaces the list each call, so it holds only the Rebar ids from this batch.
            CS_Variabili.pendingModifiedRebar = elmsIDModified.Where(e => doc.GetElement(e).GetType() == typeof(Rebar)).ToList();
        }


        public string GetAdditionalInformation()
        {
            return "Family Instance check rebar";
        }

        public ChangePriority GetChangePriority()
        {
            // Places this updater in the rebar priority group for ordering among updaters.
            return ChangePriority.Rebar;
        }

        public UpdaterId GetUpdaterId()
        {
            return m_updaterId;
        }

        public string GetUpdaterName()
        {
            return "Rebar Updater";
        }


    }
}
