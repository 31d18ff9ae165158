// Stand-in for Autodesk Revit's API (RevitAPI.dll): views part. A schedule lists the elements of its category
// that pass its filters, one row each in the order of its sorting fields, with a column per visible field. Only what Simplicity calls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ViewSchedule : View
    {
        internal ViewSchedule(ElementId categoryId)
        {
            ViewType = ViewType.Schedule;
            Definition = new ScheduleDefinition(this, categoryId);
        }

        public ScheduleDefinition Definition { get; }

        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId)
        {
            document.CheckModifiable();
            return Place(document, new ViewSchedule(categoryId));
        }

        /// <summary>Puts a new schedule into the document, named after its category.</summary>
        internal static ViewSchedule Place(Document document, ViewSchedule schedule)
        {
            ElementId categoryId = schedule.Definition.CategoryId;
            string category = categoryId == ElementId.InvalidElementId ? "Multi-Category" : Category.GetCategory(document, categoryId).Name;
            schedule.Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_Schedules);
            string name = category + " Schedule";
            schedule.Name = IsViewNameUsed(document, name) ? FreeViewName(document, name, 2) : name;
            return document.AddElement(schedule);
        }

        public TableData GetTableData() => new TableData(this);

        /// <summary>The non-type elements of the category that pass the schedule's filters.</summary>
        internal override bool Shows(Element element) => !(element is ElementType) && !(element is View)
            && !temporarilyHidden.Contains(element.Id) && element.Category != null
            && (Definition.CategoryId == ElementId.InvalidElementId || element.Category.Id == Definition.CategoryId)
            && Definition.Passes(element);

        internal IList<Element> Rows() => Definition.Sorted(Document.AllElements.Where(Shows)).ToList();

        internal override View NewCopy()
        {
            var copy = new ViewSchedule(Definition.CategoryId);
            copy.Definition.RestoreState(Definition.SaveState());
            return copy;
        }

        internal override object SaveState() => (base.SaveState(), Definition.SaveState());

        internal override void RestoreState(object state)
        {
            var s = ((object, object))state;
            base.RestoreState(s.Item1);
            Definition.RestoreState(s.Item2);
        }
    }

    public partial class ScheduleDefinition
    {
        private readonly ViewSchedule schedule;
        private List<ScheduleField> fields = new List<ScheduleField>();
        private List<ScheduleFilter> filters = new List<ScheduleFilter>();
        private readonly List<ScheduleSortGroupField> sortGroupFields = new List<ScheduleSortGroupField>();

        internal ScheduleDefinition(ViewSchedule schedule, ElementId categoryId)
        {
            this.schedule = schedule;
            CategoryId = categoryId;
        }

        internal ElementId CategoryId { get; }

        /// <summary>The parameters of the category's elements and types, and those bound to the category.</summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            Document document = schedule.Document;
            var found = new List<SchedulableField>();
            void add(ElementId id, string name)
            {
                if (id != ElementId.InvalidElementId && !found.Any(f => f.ParameterId == id)) found.Add(new SchedulableField(id, name));
            }
            foreach (Element e in document.AllElements.Where(e => e.Category != null && !(e is View)
                && (CategoryId == ElementId.InvalidElementId || e.Category.Id == CategoryId)).ToList())
                foreach (Parameter p in e.GetOrderedParameters()) add(p.Id, p.Definition.Name);
            foreach (var (definition, binding) in document.ParameterBindings.Entries)
                if (binding.Categories.Any(c => c.Id == CategoryId)) add(document.ParameterElementId(definition), definition.Name);
            return found;
        }

        public ScheduleField AddField(SchedulableField schedulableField)
        {
            if (schedulableField == null || !GetSchedulableFields().Any(f => f.ParameterId == schedulableField.ParameterId))
                throw new Exceptions.ArgumentException("The field is not schedulable in this schedule.");
            schedule.Document.CheckModifiable();
            return Add(schedulableField);
        }

        internal ScheduleField Add(SchedulableField schedulableField)
        {
            int id = fields.Count == 0 ? 0 : fields.Max(f => f.FieldId.IntegerValue) + 1;
            var field = new ScheduleField(this, new ScheduleFieldId(id), schedulableField);
            fields.Add(field);
            return field;
        }

        public int GetFieldCount() => fields.Count;

        public ScheduleField GetField(int index)
        {
            if (index < 0 || index >= fields.Count) throw new Exceptions.ArgumentException("The field index is out of range.");
            return fields[index];
        }

        public void AddFilter(ScheduleFilter filter)
        {
            if (filter == null || !fields.Any(f => f.FieldId == filter.FieldId))
                throw new Exceptions.ArgumentException("The filter's field is not in the schedule.");
            schedule.Document.CheckModifiable();
            filters.Add(filter);
        }

        public void AddSortGroupField(ScheduleSortGroupField sortGroupField)
        {
            if (sortGroupField == null || !fields.Any(f => f.FieldId == sortGroupField.FieldId))
                throw new Exceptions.ArgumentException("The sorting field is not in the schedule.");
            schedule.Document.CheckModifiable();
            sortGroupFields.Add(sortGroupField);
        }

        public int GetSortGroupFieldCount() => sortGroupFields.Count;

        /// <summary>The elements in the order of the sorting fields' values (numbers by value, texts by text).</summary>
        internal IEnumerable<Element> Sorted(IEnumerable<Element> elements)
        {
            foreach (ScheduleSortGroupField sort in Enumerable.Reverse(sortGroupFields))
            {
                ScheduleField field = fields.First(f => f.FieldId == sort.FieldId);
                object key(Element e) => double.TryParse(field.CellText(e), out double number) ? (object)number : field.CellText(e);
                elements = sort.SortOrder == ScheduleSortOrder.Descending ? elements.OrderByDescending(key).ToList() : elements.OrderBy(key).ToList();
            }
            return elements;
        }

        internal IList<ScheduleField> VisibleFields() => fields.Where(f => !f.IsHidden).ToList();

        internal bool Passes(Element element) =>
            filters.All(f => f.Passes(fields.First(x => x.FieldId == f.FieldId).CellText(element)));

        internal object SaveState() =>
            (new View.StateList<(ScheduleField, bool)>(fields.Select(f => (f, f.IsHidden))), new View.StateList<ScheduleFilter>(filters));

        internal void RestoreState(object state)
        {
            var s = ((View.StateList<(ScheduleField, bool)>, View.StateList<ScheduleFilter>))state;
            fields = s.Item1.Items.Select(f => f.Item1.Owned(this, f.Item2)).ToList();
            filters = s.Item2.Items.ToList();
        }
    }

    public enum ScheduleSortOrder { Ascending, Descending }

    /// <summary>A field that a schedule's rows are sorted by.</summary>
    public partial class ScheduleSortGroupField
    {
        public ScheduleSortGroupField(ScheduleFieldId fieldId, ScheduleSortOrder sortOrder)
        {
            FieldId = fieldId;
            SortOrder = sortOrder;
        }

        public ScheduleFieldId FieldId { get; }
        public ScheduleSortOrder SortOrder { get; }
    }

    public partial class ScheduleFieldId
    {
        public ScheduleFieldId(int id) { IntegerValue = id; }
        public int IntegerValue { get; }
        public override bool Equals(object obj) => obj is ScheduleFieldId other && other.IntegerValue == IntegerValue;
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(ScheduleFieldId a, ScheduleFieldId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ScheduleFieldId a, ScheduleFieldId b) => !(a == b);
    }

    /// <summary>A parameter that a schedule of the category can show.</summary>
    public partial class SchedulableField
    {
        internal SchedulableField(ElementId parameterId, string name)
        {
            ParameterId = parameterId;
            Name = name;
        }

        public ElementId ParameterId { get; }
        internal string Name { get; }
    }

    /// <summary>A column of a schedule: a parameter's value on each element (or on its type).</summary>
    public partial class ScheduleField
    {
        private ScheduleDefinition definition;
        private readonly string name;

        internal ScheduleField(ScheduleDefinition definition, ScheduleFieldId fieldId, SchedulableField field)
        {
            this.definition = definition;
            FieldId = fieldId;
            ParameterId = field.ParameterId;
            name = field.Name;
        }

        public ScheduleFieldId FieldId { get; }
        public ElementId ParameterId { get; }
        public bool IsHidden { get; set; }
        public string GetName() => name;

        /// <summary>This field (or a copy, for another definition) with the given hidden flag.</summary>
        internal ScheduleField Owned(ScheduleDefinition owner, bool hidden)
        {
            ScheduleField f = owner == definition ? this : (ScheduleField)MemberwiseClone();
            f.definition = owner;
            f.IsHidden = hidden;
            return f;
        }

        /// <summary>The parameter's value as the schedule shows it; empty when the element has none.</summary>
        internal string CellText(Element element)
        {
            Element type = element.Document.GetElement(element.GetTypeId());
            Parameter p = element.GetOrderedParameters().FirstOrDefault(x => x.Id == ParameterId)
                ?? type?.GetOrderedParameters().FirstOrDefault(x => x.Id == ParameterId);
            return p?.AsValueString() ?? "";
        }
    }

    /// <summary>
    /// This enum has only the text comparisons; Revit's ScheduleFilterType also has numeric and
    /// value tests such as GreaterThan, LessThan and HasValue, so a filter here can only match a
    /// cell's text.
    /// </summary>
    public enum ScheduleFilterType { Equal, NotEqual, Contains, NotContains, BeginsWith, NotBeginsWith, EndsWith, NotEndsWith }

    public partial class ScheduleFilter
    {
        private readonly string value;

        /// <summary>
        /// This stub's filter takes its value only as a string, while Revit's ScheduleFilter also
        /// has constructors that take an int, a double or an ElementId.
        /// </summary>
        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType, string value)
        {
            FieldId = fieldId;
            FilterType = filterType;
            this.value = value ?? "";
        }

        public ScheduleFieldId FieldId { get; }
        public ScheduleFilterType FilterType { get; }

        internal bool Passes(string text)
        {
            switch (FilterType)
            {
                case ScheduleFilterType.Equal: return text == value;
                case ScheduleFilterType.NotEqual: return text != value;
                case ScheduleFilterType.Contains: return text.Contains(value);
                case ScheduleFilterType.NotContains: return !text.Contains(value);
                case ScheduleFilterType.BeginsWith: return text.StartsWith(value);
                case ScheduleFilterType.NotBeginsWith: return !text.StartsWith(value);
                case ScheduleFilterType.EndsWith: return text.EndsWith(value);
                default: return !text.EndsWith(value);
            }
        }
    }
}
