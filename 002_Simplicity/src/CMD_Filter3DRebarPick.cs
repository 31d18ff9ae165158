/*
 * Adds to the current selection every rebar that shares the picked rebar's value of the shared
 * filter parameter. The parameter name comes from the panel settings, and the user picks one rebar
 * through the rebar selection filter. Each rebar from getAllRebar is compared against it by
 * storage type, and matches are appended before the list is written back inside a transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Linq;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    public class CMD_Filter3DRebarPick : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("filterSelected")) return Result.Failed;


            CS_ModuloComandi cS_ModuloComandi = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;



            // The existing selection is read first, so matches are added to it rather than
            // replacing it.
            var collection = uidoc.Selection.GetElementIds();
            var collectionList = collection.ToList();


            string sharedFilterSTR = Cs_PannelloSimplicity.GetSharedParameterFilter();
            // With no shared parameter configured there is nothing to compare, so the command
            // fails before asking for a pick.
            if (sharedFilterSTR == "") return Result.Failed;



            //TORNASSE ELEMENTO SU CUI HO CLICIKATO ADES
            Reference r = uidoc.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter());
            Element elem = doc.GetElement(r);
            Parameter p = elem.LookupParameter(sharedFilterSTR);

            // The picked rebar lacks the filter parameter, so there is no value to match against.
            if (p == null) return Result.Failed;





            var bars = Cs_Filtri.getAllRebar(doc);

            // Each branch keeps the rebars that have the parameter and read the same value in its
            // storage type; for example, a picked string value B12 keeps only rebars whose value
            // is also B12. Doubles are compared by exact equality.
            if (p.StorageType == StorageType.String)
            {
                bars = bars.Where(reb => reb.LookupParameter(sharedFilterSTR) != null && reb.LookupParameter(sharedFilterSTR).AsString() == p.AsString()).ToList();
            }
            else if (p.StorageType == StorageType.Double)
            {
                bars = bars.Where(reb => reb.LookupParameter(sharedFilterSTR) != null && reb.LookupParameter(sharedFilterSTR).AsDouble() == p.AsDouble()).ToList();
            }
            else if (p.StorageType == StorageType.Integer)
            {
                bars = bars.Where(reb => reb.LookupParameter(sharedFilterSTR) != null && reb.LookupParameter(sharedFilterSTR).AsInteger() == p.AsInteger()).ToList();
            }
            else
            {
                // Other storage types, such as ElementId, match nothing, so the selection is
                // written back as it was.
                bars = new System.Collections.Generic.List<Rebar>();
            }



            //aggiungo ai selezionai
            foreach (var a in bars)
                if (!collectionList.Contains(a.Id))
                    collectionList.Add(a.Id);




            using (Transaction trans = new Transaction(doc, "tran"))
            {
                if (trans.Start() == TransactionStatus.Started)
                {

                    uidoc.Selection.SetElementIds(collectionList);
                    trans.Commit();


                }
                else
                {
                    trans.RollBack();
                    ;
                }

            }




            return Result.Succeeded;
        }






    }
}
