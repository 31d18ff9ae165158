/*
 * Opens the elements tree form for the active UI document as a modeless window, after the licence
 * check; any exception while building or showing it is swallowed, and the command still returns
 * Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;


namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    class CMD_ElementsTree : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            CS_ModuloComandi cS_ModuloComandi = new CS_ModuloComandi();


            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("ElementsTree")) return Result.Failed;

            Document doc;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;







            try
            {

                FRM_ElementsTree form = new FRM_ElementsTree(uidoc);
                form.Show();
                // TopMost is set after Show, so the window stays above Revit while the user goes
                // on working.
                form.TopMost = true;


            }
            catch (Exception) { }








            return Result.Succeeded;
        }






    }
}
