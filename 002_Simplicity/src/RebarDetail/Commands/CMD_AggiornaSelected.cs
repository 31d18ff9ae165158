/*
 * Four Revit commands. The first refreshes the rebar details found in the current selection. The
 * second runs a shape shared-parameter check. The third returns Cancelled without acting. The
 * fourth duplicates a schedule found by a fixed name and exports it to the desktop as text.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Simplicity
{
    [TransactionAttribute(TransactionMode.Manual)]
    class CMD_AggiornaSelected : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            CS_ModuloComandi moudlo = new CS_ModuloComandi();

            // The licence is checked before the selection is read; on refusal no detail is
            // touched.
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AggiornaSelected"))
                return Result.Failed;

            Selection sel = commandData.Application.ActiveUIDocument.Selection;
            ICollection<ElementId> id = sel.GetElementIds();

            List<FamilyInstance> lstRebarDetail = Cs_Filtri.getAllRebarDetails(doc);

            // Keeps only the document's rebar details whose id is in the current selection, and
            // ignores other selected elements. An empty selection yields an empty list, which is
            // still passed on to AggiornaDettaglibarre.
            lstRebarDetail = lstRebarDetail.Where(e => id.Contains(e.Id)).ToList();
            moudlo.AggiornaDettaglibarre(doc, lstRebarDetail);

            return Result.Succeeded;
        }
    }


    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_CheckShapeParameter : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("checkShape"))
                return Result.Failed;

            CS_ModuloComandi moudlo = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;

            moudlo.CheckShapeSharedParameter(doc, uidoc);

            return Result.Succeeded; ;
        }

    }

    [TransactionAttribute(TransactionMode.Manual)]
    public class CMD_EsportFEMFromRobot : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {                                 
            return Result.Cancelled;
        }
    }

    [TransactionAttribute(TransactionMode.Manual)]
    internal class CMD_ExportExcelSchedule : IExternalCommand
    {
        public CMD_ExportExcelSchedule() { }

        public Result Execute(ExternalCommandData commandData, ref string message,Autodesk.Revit.DB.ElementSet elements)
        {
            FilteredElementCollector collector = new FilteredElementCollector(commandData.Application.ActiveUIDocument.Document);
            // The query is lazy and is enumerated again by each use below: once for the debug
            // listing and once for the name lookup.
            var schedule = collector.OfClass(typeof(View)).WhereElementIsNotElementType().Cast<View>().Where(e => e.ViewType == ViewType.Schedule);

            foreach(View v in schedule)
            {
                Debug.WriteLine(v.Name);
            }

            // FirstOrDefault returns null when no view has that name, and the as cast gives null
            // if the match is not a ViewSchedule; in both cases the later steps do nothing.
            ViewSchedule vs_mappazz = schedule.Where(e => e.Name == "Dove_Migliora_Battij_table").FirstOrDefault() as ViewSchedule;

            // Duplication needs an open transaction, which commits even when nothing was
            // duplicated; the export runs after the commit.
            using (Transaction t = new Transaction(commandData.Application.ActiveUIDocument.Document, "Duplicate schedule"))
            {
                t.Start();
                vs_mappazz?.Duplicate(ViewDuplicateOption.WithDetailing);
                t.Commit();
            }

            if((vs_mappazz!=null))
                vs_mappazz.Export(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "Dove_Migliora_Battij_table" + ".txt", new ViewScheduleExportOptions());

            return Result.Succeeded;
        }
    }
}
