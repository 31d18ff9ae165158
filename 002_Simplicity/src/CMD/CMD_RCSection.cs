/*
 * Opens the reinforced-concrete section window as a modeless MDI form for the active document,
 * after a licence check, and returns Succeeded at once without waiting for the form.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RCSection.FormClass;




namespace Simplicity
{

    [Transaction(TransactionMode.Manual)]
    class CMD_RCSection : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            CS_ModuloComandi cS_ModuloComandi = new CS_ModuloComandi();


            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("CreateSection")) return Result.Failed;


            Document doc;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;



            MDIParent form = new MDIParent();
            // Set before Show, so the form has the active UI document as soon as it opens.
            form.uidoc = uidoc;
            form.Show();


            return Result.Succeeded;
        }






    }
}
