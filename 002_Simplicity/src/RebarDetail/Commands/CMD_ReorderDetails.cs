/*
 * Command that, after a licence check, lets the user pick rebar details again and again through a
 * selection filter. For each non-empty pick it opens a modal FRM_MoveDetails at the cursor. A
 * caught OperationCanceledException from the pick ends the command as Cancelled. Any other
 * exception is written to the debug output and the command returns Succeeded.
 */
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    public class CMD_ReorderDetails : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            CS_ModuloComandi moudlo = new CS_ModuloComandi();

            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("reoreder"))
                return Result.Failed;


            Document doc; ;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;
            Selection selection = uidoc.Selection;

            IList<Reference> lstRebarDetail = null;

            ISelectionFilter f = new DettaglioBarraSelectionFilter();
            try
            {
               
                while (true)
                {
                    try
                    {
                        lstRebarDetail = selection.PickObjects(ObjectType.Element,f," ");
                    }
                    catch (OperationCanceledException)
                    {
                        return Result.Cancelled;
                    }

                    if(lstRebarDetail != null && lstRebarDetail.Count > 0)
                    {                       
                        // ShowDialog blocks until the form closes, so the next pick starts only
                        // after the user has finished with the current details; the form is
                        // positioned at the mouse pointer.
                        FRM_MoveDetails r = new FRM_MoveDetails(lstRebarDetail, doc);
                        r.StartPosition = FormStartPosition.Manual;
                        r.DesktopLocation = new System.Drawing.Point(Cursor.Position.X, Cursor.Position.Y);                        
                        r.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
           
            return Result.Succeeded;
        }
    }
}
