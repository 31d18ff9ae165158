// Stand-in for Autodesk Revit's API (RevitAPIUI.dll): the UI document, its open views and the selection.
// Picks return what the host queued, and throw OperationCanceledException when nothing is queued, as ESC
// does in Revit. Only what Simplicity calls, plus the host's members marked "stand-in's own".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public partial class UIDocument
    {
        internal static readonly ConditionalWeakTable<Document, List<ElementId>> openViews = new ConditionalWeakTable<Document, List<ElementId>>();

        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }
        public Selection.Selection Selection { get; }
        public UIApplication Application => new UIApplication(Document.Application);

        public View ActiveView
        {
            get => Document.ActiveView;
            set
            {
                Document.ActiveView = value;
                List<ElementId> open = openViews.GetOrCreateValue(Document);
                if (!open.Contains(value.Id)) open.Add(value.Id);
            }
        }


        public IList<UIView> GetOpenUIViews()
        {
            List<ElementId> open = openViews.GetOrCreateValue(Document);
            if (ActiveView != null && !open.Contains(ActiveView.Id)) open.Add(ActiveView.Id);
            open.RemoveAll(id => Document.GetElement(id) == null);
            return open.Select(id => new UIView(Document, id)).ToList();
        }

        public void ShowElements(ElementId elementId) => ShowElements(new List<ElementId> { elementId });
        public void ShowElements(Element element) => ShowElements(element.Id);

        public void ShowElements(ICollection<ElementId> elementIds)
        {
            if (elementIds.Any(id => Document.GetElement(id) == null))
                throw new ArgumentException("An element is not in the document.");
            // Revit brings the elements into view and zooms to them. This stub only checks that
            // each id is in the document and prints the ids; it does not change the active view or
            // the selection.
            Console.WriteLine("[Revit] shows elements " + string.Join(", ", elementIds));
        }

    }

    public partial class UIView
    {
        private readonly Document document;

        internal UIView(Document document, ElementId viewId)
        {
            this.document = document;
            ViewId = viewId;
        }

        public ElementId ViewId { get; }

        public void Close()
        {
            if (document.ActiveView?.Id == ViewId)
                throw new InvalidOperationException("The active view cannot be closed.");
            UIDocument.openViews.GetOrCreateValue(document).Remove(ViewId);
        }

    }
}

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing, Element, PointOnElement, Edge, Face, LinkedElement, Subelement }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public partial class Selection
    {
        private static readonly ConditionalWeakTable<Document, List<ElementId>> selected = new ConditionalWeakTable<Document, List<ElementId>>();
        private static readonly Queue<object> picks = new Queue<object>();
        private readonly Document document;

        internal Selection(Document document) { this.document = document; }

        /// <summary>Stand-in's own: the host queues what the user will pick next.</summary>
        public static void QueuePick(params Element[] elements) => picks.Enqueue(elements);
        public static void ClearPicks() => picks.Clear();

        public ICollection<ElementId> GetElementIds() => selected.GetOrCreateValue(document).ToList();

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            List<ElementId> list = selected.GetOrCreateValue(document);
            list.Clear();
            list.AddRange(elementIds);
        }

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, "");
        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, "");

        /// <summary>
        /// The stub ignores objectType and always returns a Reference to a whole element, while
        /// Revit uses the type to let the user pick a face, edge, point or linked element. It takes
        /// the first queued element that the filter allows and drops the rest of that queued pick.
        /// </summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            Element element = Next<Element[]>(statusPrompt).FirstOrDefault(e => Allowed(e, selectionFilter))
                ?? throw Cancelled();
            return new Reference(element);
        }

        public IList<Reference> PickObjects(ObjectType objectType) => PickObjects(objectType, null, "");
        public IList<Reference> PickObjects(ObjectType objectType, string statusPrompt) => PickObjects(objectType, null, statusPrompt);
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter) => PickObjects(objectType, selectionFilter, "");

        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) =>
            Next<Element[]>(statusPrompt).Where(e => Allowed(e, selectionFilter)).Select(e => new Reference(e)).ToList();


        private static bool Allowed(Element e, ISelectionFilter filter) => filter == null || filter.AllowElement(e);

        private static T Next<T>(string prompt) where T : class
        {
            Console.WriteLine("[Revit] pick: " + prompt);
            if (picks.Count == 0 || !(picks.Peek() is T)) throw Cancelled();
            return (T)picks.Dequeue();
        }

        private static Exception Cancelled() => new Autodesk.Revit.Exceptions.OperationCanceledException("The user aborted the pick operation.");
    }
}
