/*
 * Runs the command module's new-release check without a licence check, discarding any exception,
 * so the command returns Succeeded whatever the check does.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Resources;

using System;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    public class CMD_VerificaNewRelease : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            Document doc = commandData.Application.ActiveUIDocument.Document;
            CS_ModuloComandi cS_ModuloComandi = new CS_ModuloComandi();



            try
            {

                //SE C'è NUOVA RELEASE PADDA PASSIAMO DELL UTNETEW 
                cS_ModuloComandi.VerificaNewRelease();

            }
            catch (Exception)
            {

            }




            return Result.Succeeded;
        }



    }
}
