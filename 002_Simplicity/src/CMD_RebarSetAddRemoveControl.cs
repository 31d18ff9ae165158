/*
 * Toggles one flag on a picked element: after the licence check the user picks an element through
 * RebarSetSelectionFilter, and its integer parameter GUIDE_REBAR_SET_StepRef is flipped inside one
 * manual transaction.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    class CMD_RebarSetAddRemoveControl : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSetAddControl")) return Result.Failed;
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uidoc = new UIDocument(doc);

            try
            {
                Reference reference = uidoc.Selection.PickObject(ObjectType.Element, new RebarSetSelectionFilter());

                if (reference == null) return Result.Failed;

                Element rebarSelected = doc.GetElement(reference);
                Parameter guideParameter = rebarSelected.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef);
                // An element without this parameter ends the command as Failed before any
                // transaction is opened.
                if (guideParameter == null) return Result.Failed;
                try {
                    using (Transaction tr = new Transaction(doc))
                    {
                        tr.Start("rebarSet");
                        // Only 0 becomes 1; every other value, for example 1 or 2, becomes 0, so
                        // repeated runs alternate the flag between 0 and 1.
                        guideParameter.Set(guideParameter.AsInteger() == 0 ? 1 : 0);
                        tr.Commit();
                    }
                }
                catch (Exception e)
                {

                }
                return Result.Succeeded;
            }
            catch (Exception e)
            {
                // Any exception from picking or reading the parameter, including the user
                // cancelling the pick, ends as Failed.
                return Result.Failed;
            }

        }
    }
}
