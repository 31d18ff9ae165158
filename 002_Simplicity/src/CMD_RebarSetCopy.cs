/*
 * Duplicates a whole rebar set from one picked bar. The set number stored in GUIDE_REBAR_SET
 * identifies the set, and Cs_Filtri.getRebarset returns all of its bars. Each bar is copied once,
 * offset one internal length unit sideways, and every copy is stamped with a new set number one
 * higher than the largest in the model. The copies are left selected when the transaction commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;

namespace Simplicity
{
    [Transaction(TransactionMode.Manual)]
    class CMD_RebarSetCopy : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSetCopy")) return Result.Failed;
            CS_ModuloComandi moduloComandi = new CS_ModuloComandi();
            Document doc = commandData.Application.ActiveUIDocument.Document;
            UIDocument uidoc = commandData.Application.ActiveUIDocument;

            try
            {
                Reference reference = uidoc.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter());

                if (reference == null) return Result.Failed;

                Element rebarSelected = doc.GetElement(reference);
                Parameter guideParameter = rebarSelected.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET);
                if (guideParameter == null) return Result.Failed;
                // Only a set number of 1 or more identifies a set; 0 or a negative value ends the
                // command as Failed.
                if (guideParameter.AsInteger() < 1) return Result.Failed;

                int rebarset = guideParameter.AsInteger();

                IList<Rebar> rebars = Cs_Filtri.getRebarset(doc, rebarset);

                // Both points come from the first centerline curve of bar position 0 on the set's
                // first bar, so end minus start gives that segment's direction.
                XYZ start = rebars.First().GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).First().GetEndPoint(0);
                XYZ end = rebars.First().GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).First().GetEndPoint(1);

                XYZ inverso;
                // Only an exact View3D uses the bar plane normal crossed with that segment, which
                // gives a unit vector lying in the bar plane and perpendicular to the segment; any
                // other view offsets along its right direction.
                if (uidoc.ActiveView.GetType() == typeof(View3D)) inverso = rebars.First().GetShapeDrivenAccessor().Normal.CrossProduct(end - start).Normalize();
                else inverso = uidoc.ActiveView.RightDirection;

                // Sorting by set number and taking the last gives the highest; for example, with
                // sets 1, 3 and 7 in the model, newRebarset becomes 8.
                Rebar lastRebarSet = new List<Rebar>(from Rebar r_ in new FilteredElementCollector(doc).OfClass(typeof(Rebar)) select r_).Where(reb => reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) != null).OrderBy(reb => reb.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger()).Last();

                int newRebarset = lastRebarSet.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() + 1;


                IList<ElementId> temp = new List<ElementId>();
                foreach (Rebar reb in rebars) temp.Add(reb.Id);

                IList<ElementId> selezioneDopoOperazione = new List<ElementId>(); // lista per selezionare rebar copia dopo la copiatura

                using (Transaction tr = new Transaction(doc))
                {
                    if (tr.Start("rebarSet") == TransactionStatus.Started)
                    {
                        foreach (ElementId id in temp)
                        {

                            // The translation is one unit of Revit's internal length (feet) along
                            // the chosen direction; the first id returned is taken as the copy.
                            ElementId localetmp = ElementTransformUtils.CopyElement(doc, id, 1 * inverso).First();
                            doc.GetElement(localetmp).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Set(newRebarset);
                            selezioneDopoOperazione.Add(localetmp);
                        }
                        // The selection is replaced with the new copies only, not the originals.
                        uidoc.Selection.SetElementIds(selezioneDopoOperazione);
                        tr.Commit();
                    }
                }

                return Result.Succeeded;
            }
            catch (Exception e)
            {
                return Result.Failed;
            }

        }
    }
}
