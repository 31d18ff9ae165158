/*
 * Selects the rebar details linked to one picked rebar. Each detail stores the link as the rebar's
 * integer element id in the parameter named by GUIDE_IDelemento. Every detail from
 * getAllRebarDetails whose value equals the picked id is collected, and the selection is replaced
 * with them inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{

    [Transaction(TransactionMode.Manual)]
    class CMD_SelectLinkedDetail : IExternalCommand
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


            try
            {

                int rebId;
                Reference r = uidoc.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter());
                // The command fails here if the pick returns no reference.
                if (r == null) return Result.Failed;
                Element rebarElement = doc.GetElement(r);




                rebId = rebarElement.Id.IntegerValue;


                // The query is lazy and only runs in the foreach below; a detail without the
                // parameter throws there, and the outer catch turns that into Failed.
                var rebarDetails = Cs_Filtri.getAllRebarDetails(doc).Where(det => det.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger() == rebId);
                IList<ElementId> ids = new List<ElementId>();
                foreach (FamilyInstance det in rebarDetails) ids.Add(det.Id);





                //EFFETTO IL SET 
                using (Transaction trans = new Transaction(doc, "Select"))
                {
                    if (trans.Start() == TransactionStatus.Started)
                    {


                        // The selection is replaced, not extended; with no linked details it
                        // becomes empty.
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
                // Any failure, including a cancelled pick, ends as Failed rather than Cancelled.
                return Result.Failed;
            }









            return Result.Succeeded;
        }


    }


}
