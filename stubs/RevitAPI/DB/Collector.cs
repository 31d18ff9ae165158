// Stand-in for Autodesk Revit's API (RevitAPI.dll): the collector really filters the document's elements
// (class, category, view, type/instance, element filters). Only what Simplicity calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        public FilteredElementCollector(Document document)
        {
            elements = document.AllElements.ToList();
        }

        public FilteredElementCollector(Document document, ElementId viewId)
        {
            var view = document.GetElement(viewId) as View
                ?? throw new ArgumentException("viewId is not a view.", nameof(viewId));
            elements = document.AllElements.Where(view.Shows).ToList();
        }

        public FilteredElementCollector(Document document, ICollection<ElementId> elementIds)
        {
            if (elementIds == null || elementIds.Count == 0)
                throw new ArgumentException("The input element ids are empty.", nameof(elementIds));
            elements = elementIds.Select(document.GetElement).Where(e => e != null).ToList();
        }

        private FilteredElementCollector Where(Func<Element, bool> predicate)
        {
            elements = elements.Where(predicate).ToList();
            return this;
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category != null && e.Category.Id.IntegerValue == (int)category);
        public FilteredElementCollector OfCategoryId(ElementId categoryId) => Where(e => e.Category != null && e.Category.Id == categoryId);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);
        public FilteredElementCollector OwnedByView(ElementId viewId) => Where(e => e.OwnerViewId == viewId);
        public FilteredElementCollector Excluding(ICollection<ElementId> elementIds) => Where(e => !elementIds.Contains(e.Id));

        public FilteredElementCollector IntersectWith(FilteredElementCollector other)
        {
            var ids = new HashSet<ElementId>(other.ToElementIds());
            return Where(e => ids.Contains(e.Id));
        }

        public FilteredElementCollector UnionWith(FilteredElementCollector other)
        {
            elements = elements.Concat(other.elements.Where(e => !elements.Contains(e))).ToList();
            return this;
        }

        public IList<Element> ToElements() => elements.ToList();
        public ICollection<ElementId> ToElementIds() => elements.Select(e => e.Id).ToList();
        public Element FirstElement() => elements.FirstOrDefault();
        public ElementId FirstElementId() => FirstElement()?.Id ?? ElementId.InvalidElementId;
        public int GetElementCount() => elements.Count();

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract partial class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
        public bool PassesFilter(Document document, ElementId elementId) => PassesFilter(document.GetElement(elementId));
    }

    public partial class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId category;
        public ElementCategoryFilter(BuiltInCategory category) { this.category = new ElementId(category); }
        public ElementCategoryFilter(ElementId categoryId) { category = categoryId; }
        public override bool PassesFilter(Element element) => element?.Category != null && element.Category.Id == category;
    }

    public partial class ElementClassFilter : ElementFilter
    {
        private readonly Type type;
        public ElementClassFilter(Type type) { this.type = type; }
        public override bool PassesFilter(Element element) => type.IsInstanceOfType(element);
    }

    public partial class LogicalOrFilter : ElementFilter
    {
        private readonly IList<ElementFilter> filters;
        public LogicalOrFilter(IList<ElementFilter> filters) { this.filters = filters; }
        public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
        public override bool PassesFilter(Element element) => filters.Any(f => f.PassesFilter(element));
    }

    public partial class LogicalAndFilter : ElementFilter
    {
        private readonly IList<ElementFilter> filters;
        public LogicalAndFilter(IList<ElementFilter> filters) { this.filters = filters; }
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : this(new List<ElementFilter> { filter1, filter2 }) { }
        public override bool PassesFilter(Element element) => filters.All(f => f.PassesFilter(element));
    }

    public partial class ElementParameterFilter : ElementFilter
    {
        private readonly IList<FilterRule> rules;
        public ElementParameterFilter(IList<FilterRule> rules) { this.rules = rules; }
        public ElementParameterFilter(FilterRule rule) : this(new List<FilterRule> { rule }) { }
        public override bool PassesFilter(Element element) => rules.All(r => r.Passes(element));
    }

    public abstract partial class FilterRule
    {
        internal abstract bool Passes(Element element);
    }

    /// <summary>A rule comparing a parameter's value with a number: sign is -1 (less), 0 (equal) or 1 (greater).</summary>
    public partial class FilterNumericValueRule : FilterRule
    {
        private readonly ElementId parameter;
        private readonly double value, epsilon;
        private readonly int sign;

        internal FilterNumericValueRule(ElementId parameter, double value, double epsilon, int sign)
        {
            this.parameter = parameter;
            this.value = value;
            this.epsilon = epsilon;
            this.sign = sign;
        }

        internal override bool Passes(Element element)
        {
            Parameter p = element.GetOrderedParameters().FirstOrDefault(x => x.Id == parameter);
            if (p == null) return false;
            double v = p.StorageType == StorageType.Integer ? p.AsInteger() : p.AsDouble();
            int compare = Math.Abs(v - value) <= epsilon ? 0 : Math.Sign(v - value);
            return compare == sign;
        }
    }

    public partial class FilterStringRule : FilterRule
    {
        private readonly ElementId parameter;
        private readonly string value;

        internal FilterStringRule(ElementId parameter, string value)
        {
            this.parameter = parameter;
            this.value = value;
        }

        internal override bool Passes(Element element) =>
            element.GetOrderedParameters().FirstOrDefault(x => x.Id == parameter)?.AsString() == value;
    }

    public static partial class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, int value) => new FilterNumericValueRule(parameter, value, 0, 0);
        public static FilterRule CreateEqualsRule(ElementId parameter, double value, double epsilon) => new FilterNumericValueRule(parameter, value, epsilon, 0);
        public static FilterRule CreateEqualsRule(ElementId parameter, string value) => new FilterStringRule(parameter, value);
        public static FilterRule CreateGreaterRule(ElementId parameter, int value) => new FilterNumericValueRule(parameter, value, 0, 1);
        public static FilterRule CreateGreaterRule(ElementId parameter, double value, double epsilon) => new FilterNumericValueRule(parameter, value, epsilon, 1);
    }
}
