// Stand-in for Autodesk Revit's API (RevitAPI.dll): views part. View filters with their visibility and
// overrides, the view's sketch plane, template parameters and duplication. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ViewDuplicateOption { Duplicate, AsDependent, WithDetailing }

    public partial class View
    {
        // filters applied to the view, in order: (filter id, visible, halftone)
        private List<(ElementId id, bool visible, bool halftone)> filters = new List<(ElementId, bool, bool)>();
        private List<ElementId> nonControlledTemplateParameterIds = new List<ElementId>();
        private ElementId sketchPlaneId = ElementId.InvalidElementId;

        public void AddFilter(ElementId filterElementId)
        {
            CheckFilterable(filterElementId);
            if (IsFilterApplied(filterElementId))
                throw new Exceptions.ArgumentException("The filter is already applied to the view.");
            Document.CheckModifiable();
            filters.Add((filterElementId, true, false));
        }

        public void RemoveFilter(ElementId filterElementId)
        {
            int i = FilterIndex(filterElementId);
            Document.CheckModifiable();
            filters.RemoveAt(i);
        }

        public void SetFilterVisibility(ElementId filterElementId, bool visibility)
        {
            int i = FilterIndex(filterElementId);
            Document.CheckModifiable();
            filters[i] = (filters[i].id, visibility, filters[i].halftone);
        }

        public void SetFilterOverrides(ElementId filterElementId, OverrideGraphicSettings overrideGraphicSettings)
        {
            int i = FilterIndex(filterElementId);
            Document.CheckModifiable();
            // Only the halftone flag of the settings is kept. Colors, patterns, line weights and
            // transparency are dropped, whereas Revit applies the whole override to the filter.
            filters[i] = (filters[i].id, filters[i].visible, overrideGraphicSettings.Halftone);
        }

        private bool IsFilterApplied(ElementId filterElementId) => filters.Any(f => f.id == filterElementId);

        private void CheckFilterable(ElementId filterElementId)
        {
            if (this is ViewSchedule)
                throw new Exceptions.InvalidOperationException("The view type does not support Visibility/Graphics Overrides.");
            if (!(Document.GetElement(filterElementId) is ParameterFilterElement))
                throw new Exceptions.ArgumentException("filterElementId is not a filter element of the document.");
        }

        private int FilterIndex(ElementId filterElementId)
        {
            CheckFilterable(filterElementId);
            int i = filters.FindIndex(f => f.id == filterElementId);
            if (i < 0) throw new Exceptions.ArgumentException("The filter is not applied to the view.");
            return i;
        }

        /// <summary>True when a filter set invisible in this view takes the element.</summary>
        internal bool HiddenByFilters(Element element) => filters.Any(f => !f.visible
            && Document.GetElement(f.id) is ParameterFilterElement filter && filter.Takes(element));

        public void SetNonControlledTemplateParameterIds(ICollection<ElementId> newSet)
        {
            if (!IsTemplate) throw new Exceptions.InvalidOperationException("The view is not a view template.");
            Document.CheckModifiable();
            nonControlledTemplateParameterIds = newSet.ToList();
        }

        internal ICollection<ElementId> GetNonControlledTemplateParameterIds() => nonControlledTemplateParameterIds.ToList();

        public SketchPlane SketchPlane
        {
            get => Document?.GetElement(sketchPlaneId) as SketchPlane;
            set
            {
                Document.CheckModifiable();
                sketchPlaneId = value?.Id ?? ElementId.InvalidElementId;
            }
        }

        /// <summary>Duplicates the view's settings, parameters and filters (view-specific elements are not copied).</summary>
        public ElementId Duplicate(ViewDuplicateOption duplicateOption)
        {
            // The option is ignored, so every option gives the same independent copy with no
            // detail elements; in Revit, AsDependent makes a dependent view and WithDetailing also
            // copies the view-specific elements.
            Document.CheckModifiable();
            View copy = NewCopy();
            copy.Category = Category;
            copy.typeId = typeId;
            copy.Scale = Scale;
            copy.ViewTemplateId = ViewTemplateId;
            copy.filters = filters.ToList();
            foreach (Parameter p in parameters) copy.AddParameter(p.Definition, p.HasValue ? p.value : null);
            copy.Name = FreeViewName(Document, Name + " Copy");
            return Document.AddElement(copy).Id;
        }

        /// <summary>A new view of the same kind and orientation, not yet in the document.</summary>
        internal virtual View NewCopy() => new View(ViewType, Origin, RightDirection, UpDirection, ViewDirection);

        /// <summary>The first free name "prefix N" (N from <paramref name="first"/>) among the document's views.</summary>
        internal static string FreeViewName(Document document, string prefix, int first = 1)
        {
            int n = first;
            while (IsViewNameUsed(document, prefix + " " + n)) n++;
            return prefix + " " + n;
        }

        /// <summary>Puts a new view (category Views) into the document under the name.</summary>
        internal static T AddView<T>(Document document, T view, string name) where T : View
        {
            view.Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_Views);
            view.Name = name;
            return document.AddElement(view);
        }

        internal static bool IsViewNameUsed(Document document, string name) => document.AllElements.OfType<View>().Any(v => v.Name == name);

        internal override object SaveState() =>
            (new StateList<(ElementId, bool, bool)>(filters), new StateList<ElementId>(nonControlledTemplateParameterIds),
             sketchPlaneId, ViewTemplateId);

        internal override void RestoreState(object state)
        {
            var s = ((StateList<(ElementId, bool, bool)>, StateList<ElementId>, ElementId, ElementId))state;
            filters = s.Item1.Items.ToList();
            nonControlledTemplateParameterIds = s.Item2.Items.ToList();
            sketchPlaneId = s.Item3;
            ViewTemplateId = s.Item4;
        }

        /// <summary>A saved list with value equality, for a transaction's before/after comparison.</summary>
        internal sealed class StateList<T> : IEquatable<StateList<T>>
        {
            internal StateList(IEnumerable<T> items) { Items = items.ToArray(); }
            internal T[] Items { get; }
            public bool Equals(StateList<T> other) => other != null && Items.SequenceEqual(other.Items);
            public override bool Equals(object obj) => Equals(obj as StateList<T>);
            public override int GetHashCode() => Items.Length;
        }
    }

    public partial class OverrideGraphicSettings
    {
        public OverrideGraphicSettings() { }

        internal bool Halftone { get; private set; }

        public OverrideGraphicSettings SetHalftone(bool halftone)
        {
            Halftone = halftone;
            return this;
        }
    }

    /// <summary>A view filter: the categories it applies to and the element filter its elements must pass.</summary>
    public partial class ParameterFilterElement : Element
    {
        private List<ElementId> categories = new List<ElementId>();
        private ElementFilter elementFilter;

        private ParameterFilterElement() { }

        public static ParameterFilterElement Create(Document document, string name, ICollection<ElementId> categories)
        {
            if (string.IsNullOrEmpty(name) || document.AllElements.OfType<ParameterFilterElement>().Any(f => f.Name == name))
                throw new Exceptions.ArgumentException("The name is empty or already used by another filter.");
            if (categories == null || categories.Count == 0)
                throw new Exceptions.ArgumentException("The categories are empty.");
            document.CheckModifiable();
            return document.AddElement(new ParameterFilterElement { Name = name, categories = categories.ToList() });
        }

        public bool SetElementFilter(ElementFilter elementFilter)
        {
            Document.CheckModifiable();
            this.elementFilter = elementFilter;
            return true;
        }

        public ElementFilter GetElementFilter() => elementFilter;

        internal ICollection<ElementId> GetCategories() => categories.ToList();

        /// <summary>True when the element is of one of the categories and passes the element filter.</summary>
        internal bool Takes(Element element) => element.Category != null && categories.Contains(element.Category.Id)
            && (elementFilter == null || elementFilter.PassesFilter(element));

        internal override object SaveState() => elementFilter;
        internal override void RestoreState(object state) => elementFilter = (ElementFilter)state;
    }

    public partial class SketchPlane : Element
    {
        private Plane plane;

        private SketchPlane() { }

        public static SketchPlane Create(Document document, Plane plane)
        {
            document.CheckModifiable();
            return document.AddElement(new SketchPlane { plane = plane });
        }

        public Plane GetPlane() => plane;
    }
}
