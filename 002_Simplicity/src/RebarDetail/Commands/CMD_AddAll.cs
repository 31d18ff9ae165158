/*
 * Command that repeatedly asks the user to pick a rebar host and collects every rebar hosted by
 * it. For each bar not lying edge-on to the active view, it adds a rebar detail using the default
 * detail family symbol. The loop has no exit of its own and runs until a return or an exception.
 * The outer catch writes any exception to the debug output, after which the command reports
 * Succeeded.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Simplicity
{
    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_AddAll : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            // The licence check comes before any document access; a refusal ends the command as
            // Failed.
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("addAll"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            
            Document doc; ;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            doc = uidoc.Document;

            try
            {              
                while (true)
                {
                    Element instancia = moudlo.SelectIstanzaElementHostRebar(doc);

                    if (instancia == null)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning",
                                                 Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_Text5",Cs_PannelloSimplicity.cI));
                    }

                    List<Autodesk.Revit.DB.Structure.Rebar> lstRebarInCurrentWall = Cs_Filtri.getAllRebarFromHostID(doc, instancia.Id);                    
                   
                    FamilySymbol typeToUse = moudlo.FindDefaultFamilySymbol(doc);

                    if (typeToUse is null)
                    {                       
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning",
                                                 Cs_PannelloSimplicity.cI), Cs_PannelloSimplicity.rm.GetString("MESSAGE_DefRebarDetailNotFound",Cs_PannelloSimplicity.cI));
                        return Result.Failed;
                    }

                    XYZ viewDirection = doc.ActiveView.ViewDirection;
                    foreach (Rebar currentRebar in lstRebarInCurrentWall)
                    {
                        XYZ normal = currentRebar.GetShapeDrivenAccessor().Normal;
                        // A normal perpendicular to the view direction gives a dot product near
                        // zero, meaning the bar's plane is seen edge-on. For example, normal
                        // (1,0,0) with view (0,-1,0) gives 0, so the bar is skipped; 0.001 is the
                        // tolerance.
                        if (Math.Abs(normal.DotProduct(viewDirection)) < 0.001)
                        {                          
                            continue;
                        }
                        // A failure on one bar is shown to the user and the loop moves on to the
                        // next bar, so one bad bar does not stop the rest.
                        try
                        {
                            moudlo.CheckAndAddDetailRebar(doc, currentRebar, typeToUse);
                        }
                        catch (Exception E)
                        {
                            TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Error", Cs_PannelloSimplicity.cI), E.Message);                           
                        }
                        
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
