/*
 * After the licence check, shows a fixed notice and then opens the dynamic script form modally for
 * the active UI document; exceptions are swallowed, and the command returns Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    class CMD_ParameterScript : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            //VERIFICA LA LICENCIA
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("scriptFrame")) return Result.Failed;


            TaskDialog.Show("Simplicity", "Your licence not cover this function. If interested, conctat info@vendor.example ");


            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            try
            {
                FRM_DynamicScript form = new FRM_DynamicScript(uiDoc);

                // Blocks until the user closes the script window.
                form.ShowDialog();

            }
            catch (Exception) { }


            return Result.Succeeded;
        }


    }



}
