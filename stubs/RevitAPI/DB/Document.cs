// Stand-in for Autodesk Revit's API (RevitAPI.dll): the document, an in-memory model of elements by ElementId.
// Only what Simplicity calls, plus the model-building members marked "stand-in's own".
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private static int documents;
        private readonly SortedDictionary<int, Element> elements = new SortedDictionary<int, Element>();
        private int nextId = 1000;
        private readonly Units units = new Units(UnitSystem.Metric);
        internal readonly List<Transaction> openTransactions = new List<Transaction>();

        /// <summary>Stand-in's own: a new, empty project document, as Revit opens one.</summary>
        public Document(Application application, string title = null)
        {
            Application = application;
            Title = title ?? "Project" + (++documents);
            Create = new Creation.Document(this);
            ParameterBindings = new BindingMap(this);
            ProjectInformation = AddElement(new ProjectInfo { Name = "Project Information" });
            ProjectInformation.Category = Settings.Categories.get_Item(BuiltInCategory.OST_ProjectInformation);
        }

        public Application Application { get; }
        public string Title { get; }
        public string PathName { get; } = "";
        internal bool IsFamilyDocument { get; set; }
        internal bool IsModifiable => openTransactions.Count > 0;
        public View ActiveView { get; internal set; }
        public ProjectInfo ProjectInformation { get; }
        public Creation.Document Create { get; }
        public Settings Settings { get; } = new Settings();
        public BindingMap ParameterBindings { get; }

        public Units GetUnits() => units;
        public void Regenerate()
        {
            CheckModifiable();
            foreach (Element e in elements.Values) e.Regenerate();
        }

        public Element GetElement(ElementId id) => id != null && elements.TryGetValue(id.IntegerValue, out Element e) ? e : null;
        public Element GetElement(Reference reference) => reference == null ? null : GetElement(reference.ElementId);

        public ICollection<ElementId> Delete(ElementId elementId) => Delete(new List<ElementId> { elementId });

        public ICollection<ElementId> Delete(ICollection<ElementId> elementIds)
        {
            CheckModifiable();
            var deleted = new List<ElementId>();
            var pending = new Queue<ElementId>(elementIds);
            while (pending.Count > 0)
            {
                ElementId id = pending.Dequeue();
                // An id that is not in the model is skipped silently; Revit's Delete throws
                // ArgumentException when the element does not exist.
                if (!elements.Remove(id.IntegerValue)) continue;
                deleted.Add(id);
                foreach (Element dependent in elements.Values.Where(e => e.DependsOn(id)).ToList())
                    pending.Enqueue(dependent.Id);
            }
            return deleted;
        }

        /// <summary>Stand-in's own: puts an element into the model, as creating it in Revit does.</summary>
        public T AddElement<T>(T element) where T : Element
        {
            element.Document = this;
            element.Id = new ElementId(nextId++);
            elements[element.Id.IntegerValue] = element;
            return element;
        }

        /// <summary>Stand-in's own: makes a view the active one, as opening it in Revit does.</summary>
        public void SetActiveView(View view) => ActiveView = view;

        internal IEnumerable<Element> AllElements => elements.Values;

        internal void CheckModifiable()
        {
            if (!IsModifiable)
                throw new Exceptions.ModificationOutsideTransactionException("Attempt to modify the model outside of transaction.");
        }

        internal Parameter BoundParameter(Element element, Guid guid)
        {
            foreach (var (definition, binding) in ParameterBindings.Entries)
                if (definition is ExternalDefinition ext && ext.GUID == guid && binding.Applies(element))
                    return element.AddParameter(definition);
            return null;
        }

        internal void MaterializeBoundParameters(Element element)
        {
            foreach (var (definition, binding) in ParameterBindings.Entries)
                if (definition is ExternalDefinition ext && binding.Applies(element) && !element.parameters.Any(p => p.IsShared && p.GUID == ext.GUID))
                    element.AddParameter(definition);
        }

        internal ElementId ParameterElementId(Definition definition) =>
            elements.Values.OfType<ParameterElement>().FirstOrDefault(p => p.Matches(definition))?.Id ?? ElementId.InvalidElementId;

        // rollback: which elements exist, and what their parameters, locations and own state hold
        private class Saved
        {
            internal Element Element;
            internal List<(Parameter, object)> Values;
            internal object Location, State;
            internal ElementId TypeId;
        }

        /// <summary>
        /// Rollback restores only what Saved holds, so a changed name, category, level, owner view
        /// or solid stays changed afterwards; Revit's rollback undoes every change made in the
        /// transaction.
        /// </summary>
        internal object Snapshot() => elements.Values.Select(e => new Saved
        {
            Element = e,
            Values = e.parameters.Select(p => (p, p.value)).ToList(),
            Location = LocationState(e.Location),
            State = e.SaveState(),
            TypeId = e.typeId
        }).ToList();

        private static object LocationState(Location location) =>
            location is LocationPoint lp ? (lp.Point, lp.Rotation) : location is LocationCurve lc ? (object)lc.Curve : null;

        internal void Restore(object snapshot)
        {
            elements.Clear();
            foreach (Saved s in (List<Saved>)snapshot)
            {
                Element e = s.Element;
                elements[e.Id.IntegerValue] = e;
                e.parameters.RemoveAll(p => !s.Values.Any(v => v.Item1 == p));
                foreach (var (p, v) in s.Values) p.value = v;
                if (e.Location is LocationPoint lp && s.Location is ValueTuple<XYZ, double> point) (lp.Point, lp.Rotation) = point;
                if (e.Location is LocationCurve lc && s.Location is Curve curve) lc.Curve = curve;
                e.RestoreState(s.State);
                e.typeId = s.TypeId;
            }
        }

        /// <summary>What changed since a snapshot: added and changed elements.</summary>
        internal (List<ElementId>, List<ElementId>) ChangesSince(object snapshot)
        {
            var before = ((List<Saved>)snapshot).ToDictionary(s => s.Element.Id.IntegerValue);
            var added = elements.Values.Where(e => !before.ContainsKey(e.Id.IntegerValue)).Select(e => e.Id).ToList();
            var changed = elements.Values.Where(e => before.TryGetValue(e.Id.IntegerValue, out Saved s) && (
                    s.Values.Any(v => !Equals(v.Item1.value, v.Item2))
                    || !Equals(s.Location, LocationState(e.Location)) || !Equals(s.State, e.SaveState()) || s.TypeId != e.typeId))
                .Select(e => e.Id).ToList();
            return (added, changed);
        }
    }

    public partial class ProjectInfo : Element { }

    /// <summary>A parameter as an element of the document (SharedParameterElement and the like).</summary>
    public abstract partial class ParameterElement : Element
    {
        internal abstract bool Matches(Definition definition);
        public Definition GetDefinition() => definition;
        internal Definition definition;
    }

    public partial class SharedParameterElement : ParameterElement
    {
        public Guid GuidValue => ((ExternalDefinition)definition).GUID;
        internal override bool Matches(Definition d) => d is ExternalDefinition e && e.GUID == GuidValue;
        public static SharedParameterElement Lookup(Document document, Guid guid) =>
            document.AllElements.OfType<SharedParameterElement>().FirstOrDefault(e => e.GuidValue == guid);
    }

    public abstract partial class Binding
    {
        protected Binding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
        public CategorySet Categories { get; set; }
        internal abstract bool Applies(Element element);
        protected bool InCategories(Element element) => element.Category != null && Categories.Contains(element.Category);
    }

    public partial class InstanceBinding : Binding
    {
        public InstanceBinding(CategorySet categories) : base(categories) { }
        internal override bool Applies(Element element) => !(element is ElementType) && InCategories(element);
    }

    public partial class BindingMap
    {
        private readonly Document document;
        private readonly List<(Definition, Binding)> entries = new List<(Definition, Binding)>();

        internal BindingMap(Document document) { this.document = document; }
        internal IEnumerable<(Definition, Binding)> Entries => entries;

        public bool Insert(Definition key, Binding item) => Insert(key, item, BuiltInParameterGroup.INVALID);

        /// <summary>
        /// parameterGroup is not kept; in Revit it picks the group the parameter is listed under in
        /// the element's properties.
        /// </summary>
        public bool Insert(Definition key, Binding item, BuiltInParameterGroup parameterGroup)
        {
            document.CheckModifiable();
            if (Contains(key)) return false;
            entries.Add((key, item));
            if (key is ExternalDefinition ext && SharedParameterElement.Lookup(document, ext.GUID) == null)
                document.AddElement(new SharedParameterElement { Name = key.Name, definition = key });
            return true;
        }

        internal bool Contains(Definition key) => entries.Any(e => e.Item1.Name == key.Name);
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        private readonly DB.Document document;
        internal Document(DB.Document document) { this.document = document; }
    }

    public partial class Application
    {
        public CategorySet NewCategorySet() => new CategorySet();
        public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
        public Options NewGeometryOptions() => new Options();
    }
}
