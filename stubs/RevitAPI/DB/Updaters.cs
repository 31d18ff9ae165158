// Stand-in for Autodesk Revit's API (RevitAPI.dll): dynamic model updaters. A committed transaction runs each
// registered updater whose trigger matches an added or changed element; as in Revit, an updater's exception does not
// leave the commit: it is reported and the updater's changes are discarded. Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class AddInId
    {
        public AddInId(Guid val) { Guid = val; }
        public Guid Guid { get; }
        public Guid GetGUID() => Guid;
    }

    public partial class UpdaterId
    {
        public UpdaterId(AddInId addInId, Guid updaterGuid)
        {
            AddInId = addInId;
            Guid = updaterGuid;
        }
        public AddInId AddInId { get; }
        public Guid Guid { get; }
        public Guid GetGUID() => Guid;
        public override bool Equals(object obj) => obj is UpdaterId u && u.Guid == Guid;
        public override int GetHashCode() => Guid.GetHashCode();
    }

    public enum ChangePriority { Annotations, DetailComponents, FloorsRoofsStructuralWalls, FreeStandingComponents, GridsLevelsReferencePlanes, MEPAccessoriesFittingsSegmentsWires, MEPCalculations, MEPFixtures, MEPSystems, Massing, RoomsSpacesZones, Rebar, Structure, Views }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        string GetAdditionalInformation();
        ChangePriority GetChangePriority();
        UpdaterId GetUpdaterId();
        string GetUpdaterName();
    }

    public partial class ChangeType
    {
        internal ChangeType(bool additions, bool changes)
        {
            Additions = additions;
            Changes = changes;
        }
        internal bool Additions { get; }
        internal bool Changes { get; }
    }

    public partial class Element
    {
        public static ChangeType GetChangeTypeAny() => new ChangeType(true, true);
        public static ChangeType GetChangeTypeElementAddition() => new ChangeType(true, false);
        public static ChangeType GetChangeTypeGeometry() => new ChangeType(false, true);
        public static ChangeType GetChangeTypeParameter(ElementId parameterId) => new ChangeType(false, true);
    }

    public partial class UpdaterData
    {
        private readonly ICollection<ElementId> added, modified, deleted;

        internal UpdaterData(Document document, ICollection<ElementId> added, ICollection<ElementId> modified, ICollection<ElementId> deleted)
        {
            this.document = document;
            this.added = added;
            this.modified = modified;
            this.deleted = deleted;
        }

        private readonly Document document;
        public Document GetDocument() => document;
        public ICollection<ElementId> GetAddedElementIds() => added;
        public ICollection<ElementId> GetModifiedElementIds() => modified;
        public ICollection<ElementId> GetDeletedElementIds() => deleted;
    }

    public static partial class UpdaterRegistry
    {
        private static readonly List<IUpdater> updaters = new List<IUpdater>();
        private static readonly List<(UpdaterId id, ElementFilter filter, ChangeType change)> triggers = new List<(UpdaterId, ElementFilter, ChangeType)>();

        public static void RegisterUpdater(IUpdater updater)
        {
            if (IsUpdaterRegistered(updater.GetUpdaterId()))
                throw new InvalidOperationException("The updater is already registered.");
            updaters.Add(updater);
        }

        public static void RegisterUpdater(IUpdater updater, bool isOptional) => RegisterUpdater(updater);

        public static void UnregisterUpdater(UpdaterId id)
        {
            updaters.RemoveAll(u => u.GetUpdaterId().Equals(id));
            triggers.RemoveAll(t => t.id.Equals(id));
        }

        public static bool IsUpdaterRegistered(UpdaterId id) => updaters.Any(u => u.GetUpdaterId().Equals(id));

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            if (!IsUpdaterRegistered(id)) throw new ArgumentException("The updater is not registered.");
            triggers.Add((id, filter, change));
        }

        public static void RemoveAllTriggers(UpdaterId id) => triggers.RemoveAll(t => t.id.Equals(id));

        /// <summary>Runs the updaters whose triggers match what a transaction added or changed.</summary>
        internal static void Run(Document document, ICollection<ElementId> added, ICollection<ElementId> changed, ICollection<ElementId> deleted)
        {
            foreach (IUpdater updater in updaters.ToList())
            {
                var mine = triggers.Where(t => t.id.Equals(updater.GetUpdaterId())).ToList();
                bool Matches(ElementId id, bool addition) =>
                    mine.Any(t => (addition ? t.change.Additions : t.change.Changes) && t.filter.PassesFilter(document.GetElement(id)));
                var a = added.Where(id => Matches(id, true)).ToList();
                var m = changed.Where(id => Matches(id, false)).ToList();
                if (a.Count + m.Count == 0) continue;
                object before = document.Snapshot();
                try { updater.Execute(new UpdaterData(document, a, m, deleted)); }
                catch (Exception e)
                {
                    document.Restore(before);
                    Console.WriteLine("Updater " + updater.GetUpdaterName() + " has thrown an exception: " + e.Message);
                }
            }
        }
    }
}
