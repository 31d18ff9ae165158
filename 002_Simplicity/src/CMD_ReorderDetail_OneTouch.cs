/*
 * Lets the user pick rebar details one after another and reorders each through ReorderOnetouch.
 * Each pick gets its own transaction, so every reorder is committed at once. The loop has no exit
 * of its own: an OperationCanceledException from the pick just prompts again. It ends only when
 * another exception reaches the outer handler, which writes it to debug output before the command
 * returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Diagnostics;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    public class CMD_ReorderDetail_OneTouch : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            CS_ModuloComandi cS_ModuloComandi = new CS_ModuloComandi();


            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("reorederOneTouch")) return Result.Failed;


            Document doc;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;
            Autodesk.Revit.UI.Selection.Selection selection = uidoc.Selection;
            Reference r = null;
            // Limits picks to elements accepted by DettaglioBarraSelectionFilter, so
            // ReorderOnetouch only receives those.
            ISelectionFilter selfilter = new DettaglioBarraSelectionFilter();

            try
            {
                while (true)
                {

                    //seleziono barra
                    try { r = selection.PickObject(ObjectType.Element, selfilter, " "); } catch (OperationCanceledException) { continue; }
                    if (r == null) continue;
                    Element dettaglioElement = doc.GetElement(r.ElementId);



                    //EFFETTO IL SET PER OGNI BARRA DI DETTAGLIO
                    using (Transaction trans = new Transaction(uidoc.Document, "muovi"))
                    {
                        // A transaction that fails to start is rolled back, and the loop moves on
                        // to the next pick without reordering.
                        if (trans.Start() == TransactionStatus.Started)
                        {
                            cS_ModuloComandi.ReorderOnetouch(dettaglioElement, uidoc);

                            trans.Commit();

                        }
                        else
                        {
                            trans.RollBack();
                            ;
                        }

                    }





                }



            }
            catch (Exception ex)
            {

                Debug.WriteLine(ex.ToString());

            }







            return Result.Succeeded;
        }





    }
}
