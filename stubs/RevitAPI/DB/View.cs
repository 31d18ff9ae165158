// Stand-in for Autodesk Revit's API (RevitAPI.dll): views. A view is an element with its orientation; it shows
// the elements it owns and the model elements it doesn't hide. Only what Simplicity calls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewType
    {
        Undefined, FloorPlan, EngineeringPlan, AreaPlan, CeilingPlan, Elevation, Section, Detail, ThreeD, Schedule,
        DraftingView, DrawingSheet, Legend, Report, ProjectBrowser, SystemBrowser, CostReport, LoadsReport,
        PresureLossReport, ColumnSchedule, PanelSchedule, Walkthrough, Rendering, SystemsAnalysisReport, Internal
    }

    public enum TemporaryViewMode { TemporaryHideIsolate }

    public partial class View : Element
    {
        internal readonly HashSet<ElementId> temporarilyHidden = new HashSet<ElementId>();

        /// <summary>Stand-in's own: a view of the given type, looking along viewDirection.</summary>
        public View(ViewType viewType, XYZ origin, XYZ rightDirection, XYZ upDirection, XYZ viewDirection)
        {
            ViewType = viewType;
            Origin = origin;
            RightDirection = rightDirection;
            UpDirection = upDirection;
            ViewDirection = viewDirection;
        }

        protected View() { }

        public ViewType ViewType { get; protected set; }
        public XYZ Origin { get; set; }
        public XYZ RightDirection { get; set; }
        public XYZ UpDirection { get; set; }
        public XYZ ViewDirection { get; set; }
        public int Scale { get; set; } = 50;
        public bool IsTemplate { get; set; }
        public ElementId ViewTemplateId { get; set; } = ElementId.InvalidElementId;

        public void HideElementsTemporary(ICollection<ElementId> elementIds)
        {
            foreach (ElementId id in elementIds) temporarilyHidden.Add(id);
        }

        public void DisableTemporaryViewMode(TemporaryViewMode mode)
        {
            temporarilyHidden.Clear();
        }

        /// <summary>True when the view shows the element: its own annotations and the model elements that neither a
        /// temporary hide nor a filter set invisible hides.</summary>
        internal virtual bool Shows(Element element)
        {
            if (temporarilyHidden.Contains(element.Id) || element is ElementType || element is View) return false;
            if (element.ViewSpecific) return element.OwnerViewId == Id;
            return element.Category != null && element.Category.CategoryType == CategoryType.Model && !HiddenByFilters(element);
        }
    }
}
