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
        internal Guid Guid { get; }
    }

    public partial class UpdaterId
    {
        public UpdaterId(AddInId addInId, Guid updaterGuid)
        {
            AddInId = addInId;
            Guid = updaterGuid;
        }
        internal AddInId AddInId { get; }
        internal Guid Guid { get; }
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

    /// <summary>What kind of change triggers an updater; Simplicity asks only for any change.</summary>
    public partial class ChangeType
    {
        internal ChangeType() { }
    }

    public partial class Element
    {
        public static ChangeType GetChangeTypeAny() => new ChangeType();
    }

    public partial class UpdaterData
    {
        private readonly Document document;
        private readonly ICollection<ElementId> modified;

        internal UpdaterData(Document document, ICollection<ElementId> modified)
        {
            this.document = document;
            this.modified = modified;
        }

        public Document GetDocument() => document;
        public ICollection<ElementId> GetModifiedElementIds() => modified;
    }

    public static partial class UpdaterRegistry
    {
        private static readonly List<IUpdater> updaters = new List<IUpdater>();
        private static readonly List<(UpdaterId id, ElementFilter filter)> triggers = new List<(UpdaterId, ElementFilter)>();

        public static void RegisterUpdater(IUpdater updater)
        {
            if (IsUpdaterRegistered(updater.GetUpdaterId()))
                throw new InvalidOperationException("The updater is already registered.");
            updaters.Add(updater);
        }

        public static void UnregisterUpdater(UpdaterId id)
        {
            updaters.RemoveAll(u => u.GetUpdaterId().Equals(id));
            triggers.RemoveAll(t => t.id.Equals(id));
        }

        internal static bool IsUpdaterRegistered(UpdaterId id) => updaters.Any(u => u.GetUpdaterId().Equals(id));

        public static void AddTrigger(UpdaterId id, ElementFilter filter, ChangeType change)
        {
            if (!IsUpdaterRegistered(id)) throw new ArgumentException("The updater is not registered.");
            // The change type is dropped, so every trigger fires on both additions and changes; in
            // Revit a trigger fires only for the change type it was given.
            triggers.Add((id, filter));
        }

        /// <summary>Runs the updaters whose triggers match what a transaction added or changed.</summary>
        internal static void Run(Document document, ICollection<ElementId> added, ICollection<ElementId> changed)
        {
            foreach (IUpdater updater in updaters.ToList())
            {
                var mine = triggers.Where(t => t.id.Equals(updater.GetUpdaterId())).ToList();
                bool Matches(ElementId id) => mine.Any(t => t.filter.PassesFilter(document.GetElement(id)));
                var m = changed.Where(Matches).ToList();
                if (!added.Any(Matches) && m.Count == 0) continue;
                object before = document.Snapshot();
                // Matching added elements make the updater run but are not passed in: UpdaterData
                // here offers only GetModifiedElementIds, while Revit's also gives the added and
                // deleted element ids.
                try { updater.Execute(new UpdaterData(document, m)); }
                catch (Exception e)
                {
                    document.Restore(before);
                    Console.WriteLine("Updater " + updater.GetUpdaterName() + " has thrown an exception: " + e.Message);
                }
            }
        }
    }
}
