/*
 * Selects the rebar that owns one picked detail. The user picks an element accepted by
 * DettaglioBarraSelectionFilter, and its GUIDE_IDelemento parameter gives the integer id of the
 * rebar it belongs to. That rebar is looked up among getAllRebar and made the only selected
 * element inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{

    [Transaction(TransactionMode.Manual)]
    class CMD_SelectLinkedReb : IExternalCommand
    {


        //########################################################################################################################################################################################################
        //### ESECUZIONE
        //########################################################################################################################################################################################################
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {


            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("SelectLinkedDetail")) return Result.Failed;


            Document doc;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;
            Autodesk.Revit.UI.Selection.Selection selection = uidoc.Selection;
            Reference r = null;
            ISelectionFilter selfilter = new DettaglioBarraSelectionFilter();
            IList<ElementId> ids = new List<ElementId>();
            try
            {

                r = selection.PickObject(ObjectType.Element, selfilter, " ");
                if (r == null) return Result.Failed;
                Element dettaglioElement = doc.GetElement(r.ElementId);




                // Example: a detail storing 123456 leads to the rebar whose Id.IntegerValue is
                // 123456. A detail without the parameter throws here and ends as Failed.
                var rebId = dettaglioElement.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger();
                var rebars = Cs_Filtri.getAllRebar(doc);
                var rebar = rebars.Where(reb => reb.Id.IntegerValue == rebId).FirstOrDefault();
                // If no rebar has that id, ids stays empty and the current selection is cleared
                // when it is set.
                if (rebar != null) ids.Add(rebar.Id);




                //EFFETTO IL SET 
                using (Transaction trans = new Transaction(doc, "Select"))
                {
                    if (trans.Start() == TransactionStatus.Started)
                    {


                        uidoc.Selection.SetElementIds(ids);

                        trans.Commit();


                    }
                    else
                    {
                        trans.RollBack();
                        ;
                    }

                }




            }
            catch (Exception)
            {
                // A cancelled pick lands here too, so it is reported as Failed.
                return Result.Failed;
            }









            return Result.Succeeded;
        }


    }


}
