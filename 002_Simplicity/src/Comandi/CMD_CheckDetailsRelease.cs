/*
 * Command that checks the licence with key "CheckRelease", then passes the active document and its
 * UIDocument to CS_ModuloComandi.CheckDetailsRelease, reporting Succeeded once that call returns.
 */
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Simplicity
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_CheckDetailsRelease : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // A refused licence returns Failed before CS_ModuloComandi is created.
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("CheckRelease"))
                return Result.Failed;

            CS_ModuloComandi mc = new CS_ModuloComandi();

            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;

            mc.CheckDetailsRelease(doc, uidoc);

            return Result.Succeeded;

        }

    }
}
