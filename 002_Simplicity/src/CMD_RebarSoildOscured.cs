/*
 * Holds several Revit external commands for reinforcing bars, and each one first passes a licence
 * check with its own key before it touches the model. Most of them share one integer shared
 * parameter, GUIDE_REBAR_SET, which ties bars into a numbered set: CMD_RebarSet writes the next
 * free number and the set fields onto the selected bars, CMD_RebarSetSelect selects every bar
 * carrying a picked bar's number, and CMD_RebarSetExplode writes 0 back. Others switch bar display
 * in 3D views, show stored failures, toggle the panel's dynamic script, or select and align bars
 * that match a picked bar on a user-chosen parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{

    [Transaction(TransactionMode.Manual)]
	class CMD_RebarSoildOscured : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// A failed licence check ends the command as Failed before any document access.
			if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarViewSolid")) return Result.Failed;
			CS_ModuloComandi comandiModulo = new CS_ModuloComandi();

			// Document
			Document doc = commandData.Application.ActiveUIDocument.Document;
			List<Rebar> lstReinBar = new List<Rebar>();
			UIDocument UiDoc = commandData.Application.ActiveUIDocument;
			IList<ElementId> idRebarSelected = UiDoc.Selection.GetElementIds().ToList();
			// With nothing selected the command acts on every Rebar in the document, not only on
			// what is visible.
			if (idRebarSelected.Count == 0)
			{
				lstReinBar = new List<Rebar>(new FilteredElementCollector(doc)
					.OfClass(typeof(Rebar)).Cast<Rebar>()).ToList();
			}
			else
			{
				// The exact type test keeps only elements whose runtime type is Rebar itself, so
				// other selected elements are dropped.
				idRebarSelected = idRebarSelected.Where(r => doc.GetElement(r).GetType() == typeof(Rebar)).ToList();
				foreach (ElementId id in idRebarSelected)
					lstReinBar.Add(doc.GetElement(id) as Rebar);
			}

			List<View3D> lstView3D = new List<View3D>(new FilteredElementCollector(doc)
				.OfClass(typeof(View3D)).Cast<View3D>()).ToList();
			using (Transaction trans = new Transaction(doc))
			{
				if (trans.Start("Solid") == TransactionStatus.Started)
				{
					// Each bar is set in each 3D view, so 20 bars and 3 views make 60 pairs of
					// calls inside the single transaction.
					foreach (Rebar r in lstReinBar)
						foreach (View3D v in lstView3D)
						{
							r.SetSolidInView(v, true);
							r.SetUnobscuredInView(v, false);
						}

					trans.Commit();
				}
				else trans.RollBack();
			}

			return Result.Succeeded;
		}
	}
	[Transaction(TransactionMode.Manual)]
	class CMD_RebarSetSelect : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSetSelect")) return Result.Failed;

			Document doc = commandData.Application.ActiveUIDocument.Document;
			UIDocument UiDoc = new UIDocument(doc);

			try
			{
				// Cancelling the pick throws, and the catch below turns that into Failed.
				Reference selectedElement = UiDoc.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter());
				if (selectedElement == null) return Result.Failed;

				Element elem = doc.GetElement(selectedElement);
				Parameter p = elem.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET);
				if (p == null) return Result.Failed;
				Int32 numpercorso = p.AsInteger();
				// A set number below 1 is treated as no set, which is also the value the explode
				// command writes.
				if (p.AsInteger() < 1) return Result.Failed;
				// The selection is replaced by the bars Cs_Filtri.getRebarset returns for this
				// number, not added to the current one.
				IList<Rebar> idRebarSet = Cs_Filtri.getRebarset(doc, numpercorso);
				IList<ElementId> ldIdRebarSet = new List<ElementId>();
				foreach (Rebar r in idRebarSet)
					ldIdRebarSet.Add(r.Id);
				using (Transaction trans = new Transaction(doc))
				{
					if (trans.Start("rebarSet") == TransactionStatus.Started)
					{
						UiDoc.Selection.SetElementIds(ldIdRebarSet);
						trans.Commit();
					}
					else trans.RollBack();
				}
				return Result.Succeeded;
			}
			catch (Exception)
			{
				return Result.Failed;
			}
		}
	}
	[Transaction(TransactionMode.Manual)]
	class CMD_RebarSetExplode : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSetExplode")) return Result.Failed;

			CS_ModuloComandi comandiModulo = new CS_ModuloComandi();
			// Document
			Document doc = commandData.Application.ActiveUIDocument.Document;
			UIDocument UiDoc = new UIDocument(doc);
			IList<ElementId> lstRebar = UiDoc.Selection.GetElementIds().ToList();
			// Keeps only Rebar elements that have the set parameter with a value above 0, so bars
			// outside any set are ignored.
			lstRebar = lstRebar.Where(e => doc.GetElement(e).GetType() == typeof(Rebar) 
			&& ((Rebar)doc.GetElement(e)).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) != null
			&& ((Rebar)doc.GetElement(e)).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() > 0).ToList(); 
			// Grouping by set number means two selected bars of the same set are handled once, not
			// twice.
			var selectedRebarsets = lstRebar.GroupBy(e => ((Rebar)doc.GetElement(e)).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger()).ToList();
			using (Transaction trans = new Transaction(doc))
			{
				if (trans.Start("rebarSet") == TransactionStatus.Started)
				{
					foreach(var rs in selectedRebarsets)
					{
						// The group key already equals this bar's number; one bar per group is
						// enough to find the whole set.
						ElementId idRebar = rs.ElementAt(0);
						Rebar firstRebar = doc.GetElement(idRebar) as Rebar;
						Int32 numpercorso = firstRebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger();
						IList<Rebar> idRebarSet = Cs_Filtri.getRebarset(doc, numpercorso);
						foreach(Rebar r in idRebarSet)
						{
							// Every bar of the set is reset to 0, including bars that were not
							// selected, so picking one bar dissolves its whole set.
							r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Set(0);
						}
						

					}
					trans.Commit();
				}
				else trans.RollBack();
			}

			return Result.Succeeded;
		}
	}

	[Transaction(TransactionMode.Manual)]
	class CMD_CheskErrorMessage : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			if (!CS_Variabili.licence.CheckLicenceAndInteragisci("checkError")) return Result.Failed;

			CS_ModuloComandi comandiModulo = new CS_ModuloComandi();
			Document doc;
			UIDocument uidoc = commandData.Application.ActiveUIDocument;
			doc = uidoc.Document;
			// The dialog receives the failure and exception lists kept statically on
			// CS_ModuloComandi; the using block disposes the form once the modal dialog closes.
			using (FRM_FailureList frmf = new FRM_FailureList(CS_ModuloComandi.Lst_failur, CS_ModuloComandi.Lst_exception, doc))
			{
				frmf.ShowDialog();
			}

			return Result.Succeeded;
		}
	}
	[Transaction(TransactionMode.Manual)]
	class CMD_RebarSet : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			if (!CS_Variabili.licence.CheckLicenceAndInteragisci("RebarSet")) return Result.Failed;

			// Document
			Document doc = commandData.Application.ActiveUIDocument.Document;
			// Split from Execute so that RebarSet can be called on a document without passing
			// through the licence check again.
			return RebarSet(doc);
		}

		/// <summary>The set of the selected bars, behind the licence check.</summary>
		internal Result RebarSet(Document doc)
		{
			CS_ModuloComandi comandiModulo = new CS_ModuloComandi();
			UIDocument UiDoc = new UIDocument(doc);
			IList<ElementId> idRebarSelected = UiDoc.Selection.GetElementIds().ToList();
			idRebarSelected = idRebarSelected.Where(reb => doc.GetElement(reb).GetType() == typeof(Rebar)).ToList();
			// Fails when no selected element is a Rebar; the first selected bar's normal then
			// defines the stacking direction.
			if (idRebarSelected.Count == 0) return Result.Failed;
			// verifico la normale delle barre

			XYZ norm = ((Rebar)doc.GetElement(idRebarSelected[0])).GetShapeDrivenAccessor().Normal;

			// Probes the first bar in the model for every set parameter; if any is missing, the
			// shared parameters are created once, before the queries below read them.
			Rebar allRebarSets = Cs_Filtri.getAllRebar(doc).First();
			IList<Parameter> parameters = new List<Parameter> { allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET),
			allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef),
			allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Number),
			allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing),
			allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index),
			allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type),
			allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear),
			allRebarSets.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_pRebSetTrattoRiferimento) };
			foreach(Parameter p in parameters)
			{
				if(p==null){
					comandiModulo.CreateSharedParameterForRebarset(doc);
					break;
				}
			}
			// Finds the bar holding the highest set number in the model, whose value plus one
			// becomes the new set number.
			Rebar rebar = new List<Rebar>(new FilteredElementCollector(doc)
				.OfClass(typeof(Rebar)).Cast<Rebar>()
				.Where(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) != null)
				.OrderBy(r => r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger()))
				.Last();
			// Sorts the selection by how far each bar's first centerline start point lies along
			// the normal, largest first: with normal (0,0,1) and start heights 3, 1 and 2 the
			// order is 3, 2, 1.
			List<ElementId> lstRebar = idRebarSelected.OrderByDescending(reb => (doc.GetElement(reb) as Rebar).GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0].GetEndPoint(0).DotProduct(norm)).ToList();
			

			XYZ first = (doc.GetElement(lstRebar.First()) as Rebar).GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).First().GetEndPoint(0);
			XYZ last = (doc.GetElement(lstRebar.Last()) as Rebar).GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).First().GetEndPoint(0);
			// Straight distance between the start points of the two outermost bars in that order.
			double dist=(first - last).GetLength();
			// If the highest number found is 4, the new set is 5.
			int index = rebar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() + 1;
			int i = 1;
			foreach (ElementId elementoBarra in lstRebar)
			{
				Rebar rbr = doc.GetElement(elementoBarra) as Rebar;
				Parameter pRebarSet = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET);
				Parameter pRebarStepRef = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef);
				Parameter pRebarNumber = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Number);
				Parameter pRebarspacing = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing);
				Parameter pRebarindex = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_index);
				Parameter pRebartype = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type);
				Parameter pRebarlinear = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear);
				Parameter pRebarIdRif = rbr.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_pRebSetTrattoRiferimento);

				// Each bar is written in its own transaction, so bars already committed keep their
				// values if a later one throws.
				using (Transaction trans = new Transaction(doc))
				{
					trans.Start("rebarSet");
					pRebarSet.Set(index);

					// Only the two outermost bars are marked as step references with 1; the bars
					// between get 0.
					if (rbr.Id == lstRebar.First() || rbr.Id == lstRebar.Last())
						pRebarStepRef.Set(1);
					else pRebarStepRef.Set(0);

					pRebarNumber.Set(idRebarSelected.Count);
					// Spacing is the span divided by the bar count plus 3, with a floor of 0.02: 5
					// bars over 1.6 gives 1.6 / 8 = 0.2, while a span of 0.1 gives 0.0125 and is
					// raised to 0.02.
					pRebarspacing.Set(Math.Max(dist/(idRebarSelected.Count+3), 0.02));
					pRebartype.Set(0);
					pRebarlinear.Set(1);
					pRebarIdRif.Set(0);
					// The index is the 1-based position in the sorted order, so the outermost bar
					// along the normal gets 1.
					pRebarindex.Set(i);
					i++;
					trans.Commit();
				}
			}
			return Result.Succeeded;
		}
	}
	[Transaction(TransactionMode.Manual)]
	class CMD_AttivaModificaDinamicaScript : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			// Document
			Document doc = commandData.Application.ActiveUIDocument.Document;
			CS_ModuloComandi comandiModulo = new CS_ModuloComandi();

			// Here the document is read before the licence check, but nothing is changed until it
			// passes.
			if (!CS_Variabili.licence.CheckLicenceAndInteragisci("AttivaModificaDianmicaScript")) return Result.Failed;

			// Flips a state held by the panel singleton; running the command again flips it back.
			Cs_PannelloSimplicity.Instance.ToggleAttivaDynamicScript();
			return Result.Succeeded;
		}
	}

	[Transaction(TransactionMode.Manual)]
	public class CMD_Filter3DRebarPickAndAlign : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			if (!CS_Variabili.licence.CheckLicenceAndInteragisci("FilterselectedAlign")) return Result.Failed;

			CS_ModuloComandi comandiModulo = new CS_ModuloComandi();
			// Document
			Document doc = commandData.Application.ActiveUIDocument.Document;
			UIDocument UiDoc = commandData.Application.ActiveUIDocument;

			try
			{
				// The current selection is kept and later extended with the matching bars.
				IList<ElementId> idRebarSelected = UiDoc.Selection.GetElementIds().ToList();
				// The panel supplies the parameter name used for matching; the picked bar must
				// have a parameter with that name, or the command fails.
				String sharedParameterFilterNameStr = Cs_PannelloSimplicity.GetSharedParameterFilter();
				Reference selectedElement = UiDoc.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter());
				Element elem = doc.GetElement(selectedElement);
				Parameter sharedParameterFilter = elem.LookupParameter(sharedParameterFilterNameStr);



				if (sharedParameterFilter == null)
				{
					return Result.Failed;
				}
				IList<Rebar> idRebarSet = Cs_Filtri.getAllRebar(doc);
				// Values are compared with the accessor matching the picked parameter's storage
				// type; doubles must match exactly, so values that differ only in the last digits
				// do not match.
				if (sharedParameterFilter.StorageType == StorageType.String)
				{
					idRebarSet = idRebarSet.Where(r => r.LookupParameter(sharedParameterFilterNameStr) != null && r.LookupParameter(sharedParameterFilterNameStr).AsString() == sharedParameterFilter.AsString()).ToList();
				}
				else if (sharedParameterFilter.StorageType == StorageType.Double)
				{
					idRebarSet = idRebarSet.Where(r => r.LookupParameter(sharedParameterFilterNameStr) != null && r.LookupParameter(sharedParameterFilterNameStr).AsDouble() == sharedParameterFilter.AsDouble()).ToList();
				}
				else if (sharedParameterFilter.StorageType == StorageType.Integer)
				{
					idRebarSet = idRebarSet.Where(r => r.LookupParameter(sharedParameterFilterNameStr) != null && r.LookupParameter(sharedParameterFilterNameStr).AsInteger() == sharedParameterFilter.AsInteger()).ToList();
				}
				else
				{
					// Any other storage type matches nothing, so only the earlier selection is
					// re-applied and the align step gets an empty list.
					idRebarSet = new List<Rebar>();
					// gestisce false restituendo una lista vuota
				}
				// Adds matches not already selected, so no id appears twice in the new selection.
				foreach (Rebar r in idRebarSet)
					if (!idRebarSelected.Contains(r.Id))
						idRebarSelected.Add(r.Id);
				using (Transaction trans = new Transaction(doc))
				{
					if (trans.Start("tran") == TransactionStatus.Started)
					{
						// Only the matched bars are passed to AllineaRebarSet; bars that were
						// already selected and do not match are left as they are.
						comandiModulo.AllineaRebarSet(idRebarSet, doc);
						UiDoc.Selection.SetElementIds(idRebarSelected);
						trans.Commit();
					}
					else trans.RollBack();
				}

			}


			catch (Exception )
			{
				// Any exception, including a cancelled pick, ends the command as Failed without a
				// message.
				return Result.Failed;
			}

			return Result.Succeeded;
		}
	}
}
