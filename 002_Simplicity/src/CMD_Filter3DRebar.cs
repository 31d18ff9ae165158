/*
 * After the licence check, calls the shared panel instance to show the 3D rebar filter form for
 * the running application; Succeeded is returned once that call comes back, and any exception maps
 * to Failed.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    public class CMD_Filter3DRebar : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("Filter")) return Result.Failed;

            try
            {
                Cs_PannelloSimplicity._csPannelloSimplicity.ShowFormFiltra(commandData.Application);
                return Result.Succeeded;
            }
            catch (Exception)
            { return Result.Failed; }

        }





    }
}
