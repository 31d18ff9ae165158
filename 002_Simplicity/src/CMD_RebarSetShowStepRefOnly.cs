/*
 * Switches how rebars are shown in every view returned by Cs_Filtri.getViews. It first finds the
 * parameter filter named by DEFAULT_RebarsetFilter, or creates it, and toggles the panel state.
 * One transaction then applies CS_Variabili.HideNotStepRef to each view: with 1 the filter is
 * shown with a halftone override, with 0 it is removed, and with 2 it is added hidden.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    class CMD_RebarSetShowStepRefOnly : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSetShowControlBar")) return Result.Failed;
            CS_ModuloComandi moduloComandi = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uidoc = new UIDocument(doc);

            ParameterFilterElement stepRefFilter = Cs_Filtri.GetFilter(doc, Properties.Resources.DEFAULT_RebarsetFilter);
            // The filter is created through the shared CS_ModuloComandi.Instance(), not the local
            // moduloComandi.
            if (stepRefFilter == null) stepRefFilter = CS_ModuloComandi.Instance().CreateRebarsetFilter(doc, Properties.Resources.DEFAULT_RebarsetFilter);

            // This runs before the loop reads CS_Variabili.HideNotStepRef, so any change it makes
            // to that value is what the views receive.
            Cs_PannelloSimplicity.Instance.ToggleRebarsetHideNotStepRef();

            IList<Rebar> rebarsNotStepRef = Cs_Filtri.getRebarsNotStepRef(doc);

            using (Transaction tr = new Transaction(doc))
            {
                if (tr.Start("rebarSet") == TransactionStatus.Started)
                {
                    IList<View> views = Cs_Filtri.getViews(doc);
                    OverrideGraphicSettings overrideMulticolored = new OverrideGraphicSettings();
                    // The only override applied is halftone, so matching rebars are drawn faded
                    // instead of hidden.
                    overrideMulticolored.SetHalftone(true);

                    foreach (View view in views)
                    {
                        if (CS_Variabili.HideNotStepRef == 1)
                        {
                            // Adding and configuring are in separate try blocks, so a view that
                            // already holds the filter still gets its visibility and override set;
                            // a failure in one view does not stop the others.
                            try { view.AddFilter(stepRefFilter.Id); } catch (Exception e) { }
                            try
                            {
                                view.SetFilterVisibility(stepRefFilter.Id, true);
                                view.SetFilterOverrides(stepRefFilter.Id, overrideMulticolored);
                            }
                            catch (Exception e) { }
                        }
                        else if (CS_Variabili.HideNotStepRef == 0)
                        {
                            // Removal errors, for example when a view never had the filter, are
                            // ignored for each view.
                            try { view.RemoveFilter(stepRefFilter.Id); }
                            catch (Exception e) { }
                        }
                        else if (CS_Variabili.HideNotStepRef == 2)
                        {
                            // Mode 2 adds the filter, then hides the elements that match it.
                            try { view.AddFilter(stepRefFilter.Id); } catch (Exception e) { }
                            try { view.SetFilterVisibility(stepRefFilter.Id, false); } catch (Exception e) { }
                        }
                    }
                    // Any other value of HideNotStepRef changes no view, yet the transaction still
                    // commits.
                    tr.Commit();
                }
            }
            return Result.Succeeded;

        }
    }
}
