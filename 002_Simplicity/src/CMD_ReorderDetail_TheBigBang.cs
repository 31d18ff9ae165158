/*
 * Reorders every rebar detail of one host element in a single run. The user picks the host,
 * getAllRebarFromHostID gives its rebars, and getAllRebarDetails gives each rebar's details by its
 * integer id. ReorderOnetouch is then applied to each detail in a separate committed transaction.
 * Any exception is written to debug output and stops the remaining details, while details already
 * committed stay changed; the command reports Succeeded either way.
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
    public class CMD_ReorderDetail_TheBigBang : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            CS_ModuloComandi cS_ModuloComandi = new CS_ModuloComandi();


            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("reorederBigBAng")) return Result.Failed;



            Document doc;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;


            try
            {



                Element hostEl = cS_ModuloComandi.SelectIstanzaElementHostRebar(doc);
                // Without a host, the localized warning is shown and the command returns Succeeded
                // with nothing changed.
                if (hostEl == null)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_Text5", Cs_PannelloSimplicity.cI));
                    return Result.Succeeded;

                }



                var allReb = Cs_Filtri.getAllRebarFromHostID(doc, hostEl.Id);

                foreach (var reb in allReb)
                {


                    var allDet = Cs_Filtri.getAllRebarDetails(doc, reb.Id.IntegerValue);


                    foreach (FamilyInstance det in allDet)
                    {



                        //EFFETTO IL SET PER OGNI BARRA DI DETTAGLIO
                        using (Transaction trans = new Transaction(uidoc.Document, "muovi"))
                        {
                            // One transaction per detail: a detail whose transaction does not
                            // start is rolled back and skipped, and the loop goes on to the next.
                            if (trans.Start() == TransactionStatus.Started)
                            {
                                cS_ModuloComandi.ReorderOnetouch(det, uidoc);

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










            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());

            }







            return Result.Succeeded;
        }





    }
}
