/*
 * Filters the document's rebar by shared-parameter values and either hides them in views or
 * selects them, running on Revit's API thread through an external event. Execute reads the static
 * state of FRM_FiltraRebar, so the form must set the command code, the filter parameter names, the
 * accepted values and the view options before raising the event. Both paths start from every rebar
 * returned by Cs_Filtri.getAllRebar and narrow it with up to three filters, each a parameter name
 * (s_filter1 to s_filter3) with a list of accepted value strings (selectedElement1 to
 * selectedElement3). CS_ParameterModified pairs a parameter with a pending value and writes the
 * value that fits the parameter's storage type.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.DB.Structure;

namespace Simplicity
{
        /// <summary>
        /// Revit calls Execute when the raised event is handled, in a context where transactions
        /// may be opened.
        /// </summary>
        public class ExternalEventFiltraHandler : IExternalEventHandler
        {
        public void Execute(UIApplication app)
        {

            // The command code picks the action: 0 filters views and 1 selects the matches. Any
            // other value does nothing.
            if (FRM_FiltraRebar.lunchCOmmand == 0) executeFiltra(app);
            if (FRM_FiltraRebar.lunchCOmmand == 1) executeSelect(app);
          

        }

        void executeFiltra(UIApplication app)
        {
            UIDocument uidoc = app.ActiveUIDocument;
            Document doc = uidoc.Document;
            // Two separate lists are fetched: elements keeps the full set so the complement of the
            // matches can be built later, while filteredElements is narrowed step by step.
            IList<Rebar> elements = Cs_Filtri.getAllRebar(doc);
            IList<Rebar> filteredElements = Cs_Filtri.getAllRebar(doc);

            string ptxt = FRM_FiltraRebar.s_filter1;
            // The parameter named by the first filter is looked up among pSharedRebar. Its storage
            // type decides how each rebar's value becomes a string for comparison.
            Parameter pformType = FRM_FiltraRebar.pSharedRebar.Where<Parameter>((p) => p.Definition.Name == ptxt).FirstOrDefault();
            try
            {
                System.Collections.IList theSelectedItems = FRM_FiltraRebar.selectedElement1;
                // An empty value list means this filter is not applied.
                if (theSelectedItems.Count > 0)
                {
                    // Rebar without the parameter are dropped first, so the lookups in the
                    // following lambdas never return null.
                    filteredElements = filteredElements.Where((p) => p.LookupParameter(ptxt) != null).ToList<Rebar>();
                    // Values are matched as strings. For example, an integer value 12 becomes "12"
                    // and matches a list entry "12". A double goes through ToString, so it matches
                    // only if the list holds the same formatted text. ElementId parameters have no
                    // branch and pass through after the existence check.
                    if (pformType.StorageType == StorageType.Double) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsDouble().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.Integer) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsInteger().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.String) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsString())).ToList<Rebar>();
                }


                // The second filter works on the list already narrowed by the first. Filters
                // therefore combine as AND, while the values inside one filter combine as OR.
                // ToList runs each query at once, so reusing ptxt and theSelectedItems here does
                // not change earlier results.
                ptxt = FRM_FiltraRebar.s_filter2;
                pformType = FRM_FiltraRebar.pSharedRebar.Where<Parameter>((p) => p.Definition.Name == ptxt).FirstOrDefault();
                 theSelectedItems = FRM_FiltraRebar.selectedElement2;
                if (theSelectedItems.Count > 0)
                {
                    filteredElements = filteredElements.Where((p) => p.LookupParameter(ptxt) != null).ToList<Rebar>();
                    if (pformType.StorageType == StorageType.Double) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsDouble().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.Integer) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsInteger().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.String) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsString())).ToList<Rebar>();
                }

                // The third filter narrows the result the same way.
                ptxt = FRM_FiltraRebar.s_filter3;
                pformType = FRM_FiltraRebar.pSharedRebar.Where<Parameter>((p) => p.Definition.Name == ptxt).FirstOrDefault();
                 theSelectedItems = FRM_FiltraRebar.selectedElement3;
                if (theSelectedItems.Count > 0)
                {
                    filteredElements = filteredElements.Where((p) => p.LookupParameter(ptxt) != null).ToList<Rebar>();
                    if (pformType.StorageType == StorageType.Double) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsDouble().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.Integer) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsInteger().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.String) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsString())).ToList<Rebar>();
                }


                // selectedFilter holds the ids of matching rebar. notSelected holds the ids of
                // every other rebar, found by checking each rebar against the match list.
                List<ElementId> notSelected = new List<ElementId>();
                List<ElementId> selectedFilter = new List<ElementId>();
                foreach (Rebar el in filteredElements) selectedFilter.Add(el.Id);
                foreach (Rebar el in elements)
                {
                    if (!selectedFilter.Contains(el.Id)) notSelected.Add(el.Id);
                }




                // When allActiveView is false, only the active view changes. When it is true,
                // every open view changes.
                if (!FRM_FiltraRebar.allActiveView)
                {
                    View view = doc.ActiveView;
                    using (Transaction t2 = new Transaction(doc))
                    {
                        t2.Start("tran");

                        // Any earlier temporary hide or isolate is cleared first, so each run
                        // replaces the previous state rather than adding to it.
                        view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
                        // With isolateSelected set, the non-matching rebar are hidden and only the
                        // matches stay visible. Otherwise the matches themselves are hidden.
                        if (FRM_FiltraRebar.isolateSelected) view.HideElementsTemporary(notSelected);
                        else view.HideElementsTemporary(selectedFilter);
                        t2.Commit();
                    }
                }
                else 
                {
                    // GetOpenUIViews gives one entry per open view window, and all of them are
                    // changed inside one transaction.
                    IList<UIView> uiviewList = uidoc.GetOpenUIViews();
                    using (Transaction t2 = new Transaction(doc))
                    {
                        t2.Start("tran");
                        foreach (UIView UIview in uiviewList)
                        {
                            View view = (doc.GetElement(UIview.ViewId) as View);
                            view.DisableTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate);
                            if (FRM_FiltraRebar.isolateSelected) view.HideElementsTemporary(notSelected);
                            else view.HideElementsTemporary(selectedFilter);
                        }
                        t2.Commit();
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Applies the same three filters, then makes the matching rebar the current selection
        /// instead of changing views.
        /// </summary>
        void executeSelect(UIApplication app)
        {
            UIDocument uidoc = app.ActiveUIDocument;
            Document doc = uidoc.Document;

            IList<Rebar> elements = Cs_Filtri.getAllRebar(doc);
            IList<Rebar> filteredElements = Cs_Filtri.getAllRebar(doc);
            string ptxt = FRM_FiltraRebar.s_filter1;
            Parameter pformType = FRM_FiltraRebar.pSharedRebar.Where<Parameter>((p) => p.Definition.Name == ptxt).FirstOrDefault();
            try
            {
                System.Collections.IList theSelectedItems = FRM_FiltraRebar.selectedElement1;
                if (theSelectedItems.Count > 0)
                {
                    filteredElements = filteredElements.Where((p) => p.LookupParameter(ptxt) != null).ToList<Rebar>();
                    if (pformType.StorageType == StorageType.Double) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsDouble().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.Integer) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsInteger().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.String) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsString())).ToList<Rebar>();
                }
                ptxt = FRM_FiltraRebar.s_filter2;
                pformType = FRM_FiltraRebar.pSharedRebar.Where<Parameter>((p) => p.Definition.Name == ptxt).FirstOrDefault();
                 theSelectedItems = FRM_FiltraRebar.selectedElement2;
                if (theSelectedItems.Count > 0)
                {
                    filteredElements = filteredElements.Where((p) => p.LookupParameter(ptxt) != null).ToList<Rebar>();
                    if (pformType.StorageType == StorageType.Double) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsDouble().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.Integer) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsInteger().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.String) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsString())).ToList<Rebar>();
                }
                ptxt = FRM_FiltraRebar.s_filter3;
                pformType = FRM_FiltraRebar.pSharedRebar.Where<Parameter>((p) => p.Definition.Name == ptxt).FirstOrDefault();
                 theSelectedItems = FRM_FiltraRebar.selectedElement3;
                if (theSelectedItems.Count > 0)
                {
                    filteredElements = filteredElements.Where((p) => p.LookupParameter(ptxt) != null).ToList<Rebar>();
                    if (pformType.StorageType == StorageType.Double) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsDouble().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.Integer) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsInteger().ToString())).ToList<Rebar>();
                    else if (pformType.StorageType == StorageType.String) filteredElements = filteredElements.Where((p) => theSelectedItems.Contains(p.LookupParameter(ptxt).AsString())).ToList<Rebar>();
                }



                List<ElementId> notSelected = new List<ElementId>();
                List<ElementId> selectedFilter = new List<ElementId>();
                foreach (Rebar el in filteredElements) selectedFilter.Add(el.Id);
                using (Transaction t2 = new Transaction(doc))
                {
                    t2.Start("tran");

                    // SetElementIds replaces the whole current selection. If no rebar match, the
                    // selection becomes empty.
                    uidoc.Selection.SetElementIds(selectedFilter);
           
                    t2.Commit();
                }


            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Gives the name Revit uses for this external event.
        /// </summary>
        public string GetName()
        {
            return "External Event Filtra";
        }
    }

    /// <summary>
    /// Holds a parameter together with a value waiting to be written, so that changes can be
    /// collected first and applied later.
    /// </summary>
    class CS_ParameterModified
    {
        /// <summary>
        /// Each constructor fills only one value field. The other two keep their defaults, 0 or
        /// null.
        /// </summary>
        public CS_ParameterModified(Parameter p, int i)
        {
            valueI = i;
            parameter = p;
        }
        
        
        public CS_ParameterModified(Parameter p, double d)
        {
            valueD = d;
            parameter = p;
        }
        public CS_ParameterModified(Parameter p, string s)
        {
            valueS = s;
            parameter = p;
        }
        
        public Parameter parameter { get; set; }
        public string valueS { get; set; }
        public double valueD { get; set; }
        public int valueI { get; set; }
        /// <summary>
        /// Writes only the field that matches the parameter's storage type. For example, a String
        /// parameter receives valueS. ElementId parameters are left unchanged. Parameter.Set needs
        /// an open transaction on the parameter's document.
        /// </summary>
        public void setParameter()
        {
            if (parameter.StorageType == StorageType.Double) parameter.Set(valueD);
            else if (parameter.StorageType == StorageType.String) parameter.Set(valueS);
            else if (parameter.StorageType == StorageType.Integer) parameter.Set(valueI);
        }

    }

}
