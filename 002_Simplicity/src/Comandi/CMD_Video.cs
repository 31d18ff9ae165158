/*
 * Command that only shows the reminder form used by the 3D rebar commands and returns Succeeded
 * whatever the user answers; unlike those commands, it runs no licence check.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using System.Windows.Forms;

namespace Simplicity
{
    [TransactionAttribute(TransactionMode.Manual)]
    class CMD_Video : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uiDoc = new UIDocument(doc);

            using (FRM_messaggioVersioneBeta3DRebar messaggioPromemoria = new FRM_messaggioVersioneBeta3DRebar())
            {
                // The dialog result is ignored; the form is disposed when the using block ends.
                if (messaggioPromemoria.ShowDialog() == DialogResult.Yes)
                {
                }
            }


            return Result.Succeeded;
        }


     
    }
}
