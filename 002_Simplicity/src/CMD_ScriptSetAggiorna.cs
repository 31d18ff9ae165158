/*
 * Re-runs the script update on the selected plain Rebar elements, or hands the whole document to
 * CS_ModuloComandi.AggiornaTuttiScript when none is selected. For a selection, it updates each bar
 * through AggiornaScript in one transaction while a topmost progress form counts the bars.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Simplicity
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    class CMD_ScriptSetAggiorna : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            CS_ModuloComandi comandi = new CS_ModuloComandi();
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("ScriptAggiona")) { return Result.Failed; }
            IList<ElementId> lista = uiDoc.Selection.GetElementIds().ToList();
            // The exact type comparison drops anything that is not plain Rebar, so a selection
            // with no rebar is treated like an empty one and updates everything.
            lista = lista.Where(r => doc.GetElement(r).GetType() == typeof(Rebar)).ToList();
            try
            {
                if (lista.Count == 0)
                {
                    comandi.AggiornaTuttiScript(doc);
                }
                else
                {
                    using (FRM_ProgressBar f = new FRM_ProgressBar())
                    {
                        f.TopMost = true;
                        f.setProgressMax(lista.Count);
                        f.setLabelTxt("Rebar " + 1 + " of " + lista.Count);
                        f.Show();
                        f.Refresh();
                        int i = 1;
                        using (Transaction trans = new Transaction(doc))
                        {
                            trans.Start("Rebarset update");

                            foreach (ElementId rId in lista)
                            {
                                Rebar rebar = doc.GetElement(rId) as Rebar;
                                comandi.AggiornaScript(rebar, doc);

                                f.aggiornaBarra(i);
                                i++;
                                f.setLabelTxt("Rebar " + i + " of " + lista.Count);
                                // The form is repainted and pending window messages are pumped
                                // only every tenth bar, because the update loop holds the UI
                                // thread. With 25 bars this happens after bars 9 and 19.
                                if (i % 10 == 0)
                                {
                                    f.Refresh();
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }

                            trans.Commit();
                        }
                    }
                }
            }
            catch (Exception e) { }
            // Any exception is swallowed and Succeeded is still returned. An exception inside the
            // loop leaves the transaction uncommitted, so disposing it rolls back every bar's
            // update.
            return Result.Succeeded;
        }
    }
}
