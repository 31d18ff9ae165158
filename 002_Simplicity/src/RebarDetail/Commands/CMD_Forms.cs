/*
 * Command that opens FRM_forms modelessly with Show and returns Succeeded at once, without waiting
 * for the form to close.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows;

namespace Simplicity
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_Forms : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            FRM_forms f = new FRM_forms();
            f.Show();
       
            return Result.Succeeded;
        }

    }
}
