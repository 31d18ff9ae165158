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

        /// <summary>
        /// This collector can be iterated or read out with no filter applied; Revit throws unless
        /// at least one filter has been applied first.
        /// </summary>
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
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesFilter);

        public FilteredElementCollector IntersectWith(FilteredElementCollector other)
        {
            var ids = new HashSet<ElementId>(other.ToElementIds());
            return Where(e => ids.Contains(e.Id));
        }

        public IList<Element> ToElements() => elements.ToList();
        public ICollection<ElementId> ToElementIds() => elements.Select(e => e.Id).ToList();

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract partial class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    public partial class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId category;
        public ElementCategoryFilter(BuiltInCategory category) { this.category = new ElementId(category); }
        public override bool PassesFilter(Element element) => element?.Category != null && element.Category.Id == category;
    }

    public partial class LogicalOrFilter : ElementFilter
    {
        private readonly IList<ElementFilter> filters;
        public LogicalOrFilter(IList<ElementFilter> filters) { this.filters = filters; }
        public override bool PassesFilter(Element element) => filters.Any(f => f.PassesFilter(element));
    }

    public partial class ElementParameterFilter : ElementFilter
    {
        private readonly IList<FilterRule> rules;
        public ElementParameterFilter(IList<FilterRule> rules) { this.rules = rules; }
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

    public static partial class ParameterFilterRuleFactory
    {
        public static FilterRule CreateEqualsRule(ElementId parameter, double value, double epsilon) => new FilterNumericValueRule(parameter, value, epsilon, 0);
        public static FilterRule CreateGreaterRule(ElementId parameter, double value, double epsilon) => new FilterNumericValueRule(parameter, value, epsilon, 1);
    }
}
