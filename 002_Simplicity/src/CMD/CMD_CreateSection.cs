/*
 * Revit command that, after a licence check, has the user pick a rebar host element, gathers
 * section settings from a form, and passes both to CreaSezioni. The steps run in order, and a
 * failed licence check, an empty selection or a dismissed form ends the command before CreaSezioni
 * runs.
 */
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using System;


namespace Simplicity
{

    /// <summary>
    /// Manual mode means Revit opens no transaction for this command, so any model change must
    /// start its own.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class CMD_CreateSection : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            CS_ModuloComandi cS_ModuloComandi = new CS_ModuloComandi();
            Document doc;
            UIDocument uidoc;






            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("CreateSection")) return Result.Failed;

            uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;





            try
            {


                Element hostEl = cS_ModuloComandi.SelectIstanzaElementHostRebar(doc);
                // A null host means nothing was picked, so the user is warned and the command
                // returns Cancelled.
                if (hostEl == null)
                {
                    TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_Text5", Cs_PannelloSimplicity.cI));
                    return Result.Cancelled;


                }



                FRM_SectionTypeInputBox form = new FRM_SectionTypeInputBox(Cs_Filtri.getViewFamilySectionTypeList(doc), Cs_Filtri.getViewTeplateList(doc));
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK) return Result.Cancelled;



                string viewName = form.viewName;
                ViewFamilyType viewFamilySectionType = form.ViewFamilySectionType;
                View viewTemplate = form.ViewTemplate;
                Boolean closeALl = form.closeALl;
                string viewGroup = form.viewGroup;

                // The form may return no type, so the first section-family ViewFamilyType in the
                // document is used, or null if none exists.
                if (viewFamilySectionType == null)
                {
                    viewFamilySectionType = new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>().FirstOrDefault(x => x.ViewFamily == ViewFamily.Section);
                }


                cS_ModuloComandi.CreaSezioni(uidoc, hostEl, viewName, viewFamilySectionType, viewTemplate, closeALl, viewGroup);






            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException) { return Result.Cancelled; }
            catch (Exception) { }








            // Reached after CreaSezioni returns, and also after any exception other than a Revit
            // cancel.
            return Result.Succeeded;
        }






    }
}
