// Stand-in for Autodesk Revit's API (RevitAPI.dll): rebars. A rebar keeps what it was made from (shape, bar type,
// host, hooks, its plane and the turns of its segments, its layout) and gives it back: its segments' lengths are
// its shape parameters' current values, its bar positions are its bar shifted along the normal.
// Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public partial class Rebar : Element
    {
        internal RebarState state;
        private ElementId hostId, shapeId;

        private Rebar() { }

        public static Rebar CreateFromRebarShape(Document doc, RebarShape rebarShape, RebarBarType barType, Element host,
            XYZ origin, XYZ xVec, XYZ yVec)
        {
            if (doc == null || rebarShape == null || barType == null || host == null || origin == null || xVec == null || yVec == null)
                throw new ArgumentNullException(null, "An argument is null.");
            doc.CheckModifiable();
            XYZ x = xVec.Normalize(), y = yVec.Normalize();
            if (x.IsZeroLength() || y.IsZeroLength() || Math.Abs(x.DotProduct(y)) > 1.0e-6)
                throw new ArgumentException("xVec and yVec must be perpendicular.");
            RebarShapeDefinitionBySegments definition = rebarShape.definition;
            Rebar rebar = Add(doc, rebarShape, barType, host, rebarShape.startHookTypeId, rebarShape.endHookTypeId);
            // Revit puts the lower left corner of the shape's box at the origin, the shape's X along xVec, its Y along yVec.
            List<XYZ> local = RebarGeometry.Vertices(XYZ.Zero, RebarGeometry.Direction(definition.StartAngle), XYZ.BasisZ,
                rebar.SegmentLengths(), definition.Turns);
            XYZ start = origin + x * (local[0].X - local.Min(p => p.X)) + y * (local[0].Y - local.Min(p => p.Y));
            rebar.Change(new RebarState
            {
                Origin = start,
                XDir = x * Math.Cos(definition.StartAngle) + y * Math.Sin(definition.StartAngle),
                Normal = x.CrossProduct(y),
                Turns = definition.Turns.ToArray(),
                StartOrientation = rebarShape.startHookOrientation,
                EndOrientation = rebarShape.endHookOrientation
            });
            return rebar;
        }

        /// <summary>Straight curves only (the stand-in's limit), joined end to start, normal to <paramref name="norm"/>.
        /// The rebar takes a shape whose turns match the curves' (mirrored or not), or a new shape when allowed.</summary>
        public static Rebar CreateFromCurves(Document doc, RebarStyle style, RebarBarType barType, RebarHookType startHook,
            RebarHookType endHook, Element host, XYZ norm, IList<Curve> curves, RebarHookOrientation startHookOrient,
            RebarHookOrientation endHookOrient, bool useExistingShapeIfPossible, bool createNewShape)
        {
            if (doc == null || barType == null || host == null || norm == null || curves == null || curves.Count == 0)
                throw new ArgumentException("An argument is null, or there are no curves.");
            doc.CheckModifiable();
            XYZ normal = norm.Normalize();
            List<Line> lines = curves.Select(c => c as Line ?? throw new ArgumentException("The stand-in's rebars are made of lines.")).ToList();
            for (int i = 0; i < lines.Count; i++)
                if (Math.Abs(lines[i].Direction.DotProduct(normal)) > 1.0e-6 || (i > 0 && !lines[i].GetEndPoint(0).IsAlmostEqualTo(lines[i - 1].GetEndPoint(1), 1.0e-6)))
                    throw new ArgumentException("The curves must be joined and lie in a plane normal to norm.");
            double[] turns = lines.Skip(1).Select((l, i) => RebarGeometry.TurnAngle(lines[i].Direction, l.Direction, normal)).ToArray();
            double[] lengths = lines.Select(l => l.Length).ToArray();
            RebarShape shape = (useExistingShapeIfPossible ? MatchingShape(doc, style, turns, lengths) : null)
                ?? (createNewShape ? NewShape(doc, style, turns, lengths)
                : throw new Exceptions.InvalidOperationException("No rebar shape matches the curves."));
            Rebar rebar = Add(doc, shape, barType, host, startHook?.Id ?? ElementId.InvalidElementId, endHook?.Id ?? ElementId.InvalidElementId);
            for (int i = 0; i < lengths.Length; i++)
                rebar.parameters.First(p => p.Definition == shape.definition.segments[i].LengthDefinition).Init(lengths[i]);
            rebar.Change(new RebarState
            {
                Origin = lines[0].GetEndPoint(0),
                XDir = lines[0].Direction,
                Normal = normal,
                Turns = turns,
                StartOrientation = startHookOrient,
                EndOrientation = endHookOrient
            });
            return rebar;
        }

        /// <summary>The rebar in the model with its parameters; its geometry comes next (Change).</summary>
        private static Rebar Add(Document doc, RebarShape shape, RebarBarType barType, Element host, ElementId startHook, ElementId endHook)
        {
            int number = doc.AllElements.OfType<Rebar>().Count() + 1;
            Rebar rebar = doc.AddElement(new Rebar
            {
                Name = barType.Name,
                Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rebar),
                hostId = host.Id,
                shapeId = shape.Id,
                typeId = barType.Id
            });
            rebar.Location = new RebarLocation(rebar);
            foreach (Definition d in shape.definition.segments.Select(s => s.LengthDefinition).Distinct())
                rebar.AddParameter(d, shape.LookupDefault(d));
            rebar.AddParameter(BuiltInParameter.REBAR_ELEM_HOOK_START_TYPE, "Hook At Start", StorageType.ElementId, startHook);
            rebar.AddParameter(BuiltInParameter.REBAR_ELEM_HOOK_END_TYPE, "Hook At End", StorageType.ElementId, endHook);
            rebar.AddParameter(BuiltInParameter.REBAR_ELEM_SCHEDULE_MARK, "Schedule Mark", StorageType.String, "");
            rebar.AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "Comments", StorageType.String, "");
            rebar.AddParameter(BuiltInParameter.NUMBER_PARTITION_PARAM, "Partition", StorageType.String, "");
            rebar.AddParameter(BuiltInParameter.REBAR_NUMBER, "Rebar Number", StorageType.String, number.ToString());
            rebar.AddParameter(BuiltInParameter.REBAR_ELEM_LENGTH, "Bar Length", StorageType.Double, 0.0).IsReadOnly = true;
            rebar.AddParameter(BuiltInParameter.REBAR_MIN_LENGTH, "Minimum Bar Length", StorageType.Double, 0.0).IsReadOnly = true;
            rebar.AddParameter(BuiltInParameter.REBAR_MAX_LENGTH, "Maximum Bar Length", StorageType.Double, 0.0).IsReadOnly = true;
            rebar.AddParameter(BuiltInParameter.REBAR_ELEM_QUANTITY_OF_BARS, "Quantity", StorageType.Integer, 1).IsReadOnly = true;
            rebar.AddParameter(BuiltInParameter.REBAR_ELEM_BAR_SPACING, "Spacing", StorageType.Double, 0.0).IsReadOnly = true;
            return rebar;
        }

        /// <summary>A copy of the rebar, moved (for ElementTransformUtils.CopyElement): same shape, bar type, host,
        /// parameter values and state.</summary>
        internal Rebar CopyMoved(XYZ translation)
        {
            Document.CheckModifiable();
            Rebar copy = Document.AddElement(new Rebar { Name = Name, Category = Category, hostId = hostId, shapeId = shapeId, typeId = typeId });
            copy.Location = new RebarLocation(copy);
            foreach (Parameter p in parameters) copy.AddParameter(p.Definition, p.value).IsReadOnly = p.IsReadOnly;
            copy.Change(state.With(s => s.Origin = s.Origin + translation));
            return copy;
        }

        private static RebarShape MatchingShape(Document doc, RebarStyle style, double[] turns, double[] lengths) =>
            doc.AllElements.OfType<RebarShape>().FirstOrDefault(s => s.RebarStyle == style && s.definition.NumberOfSegments == lengths.Length
                && (SameTurns(s.definition.Turns, turns, 1) || SameTurns(s.definition.Turns, turns, -1))
                && s.definition.segments.Select((seg, i) => (seg.LengthDefinition, lengths[i])).GroupBy(x => x.Item1)
                    .All(g => g.All(x => Math.Abs(x.Item2 - g.First().Item2) < 1.0e-6)));

        private static bool SameTurns(double[] a, double[] b, int sign) => a.Zip(b, (x, y) => Math.Abs(x - sign * y) < 1.0e-6).All(same => same);

        private static RebarShape NewShape(Document doc, RebarStyle style, double[] turns, double[] lengths) =>
            RebarShape.Build(doc, "Rebar Shape " + (doc.AllElements.OfType<RebarShape>().Count() + 1), style, 0,
                lengths.Select((l, i) => ((char)('A' + i)).ToString()).ToList(), lengths, turns);

        public ElementId GetHostId() => hostId;
        public ElementId GetShapeId() => shapeId;

        /// <summary>0 for the hook at the start, 1 for the one at the end (InvalidElementId when none).</summary>
        public ElementId GetHookTypeId(int end) =>
            get_Parameter(end == 0 ? BuiltInParameter.REBAR_ELEM_HOOK_START_TYPE : BuiltInParameter.REBAR_ELEM_HOOK_END_TYPE).AsElementId();

        public DistributionType DistributionType => DistributionType.Uniform;
        public int NumberOfBarPositions => state.Count;

        /// <summary>The bars that exist: the positions less the first and last ones when left out.</summary>
        public int Quantity => state.Count < 2 ? state.Count : state.Count - (state.First ? 0 : 1) - (state.Last ? 0 : 1);

        public RebarShapeDrivenAccessor GetShapeDrivenAccessor() => new RebarShapeDrivenAccessor(this);
        public RebarConstraintsManager GetRebarConstraintsManager() => new RebarConstraintsManager(this);

        /// <summary>The centerline of one bar position, from the tip of the start hook to the tip of the end hook.
        /// Every bar is planar, so the multiplanar option changes nothing; there is no self-intersection to adjust.</summary>
        public IList<Curve> GetCenterlineCurves(bool adjustForSelfIntersection, bool suppressHooks, bool suppressBendRadius,
            MultiplanarOption multiplanarOption, int barPositionIndex)
        {
            if (barPositionIndex < 0 || barPositionIndex >= state.Count) throw new ArgumentOutOfRangeException(nameof(barPositionIndex));
            Refresh();
            return Centerline(barPositionIndex, !suppressHooks, !suppressBendRadius);
        }

        public bool IsSolidInView(View3D view) => state.SolidViews.Contains(view.Id.IntegerValue);
        public void SetSolidInView(View3D view, bool solid) => Change(state.With(s => s.SolidViews = Toggled(s.SolidViews, view.Id, solid)));
        public bool IsUnobscuredInView(View view) => state.UnobscuredViews.Contains(view.Id.IntegerValue);
        public void SetUnobscuredInView(View view, bool unobscured) =>
            Change(state.With(s => s.UnobscuredViews = Toggled(s.UnobscuredViews, view.Id, unobscured)));

        private static int[] Toggled(int[] ids, ElementId id, bool on) =>
            (on ? ids.Append(id.IntegerValue) : ids.Where(i => i != id.IntegerValue)).Distinct().OrderBy(i => i).ToArray();

        public override BoundingBoxXYZ get_BoundingBox(View view) => BoundingBoxXYZ.Around(Enumerable.Range(0, state.Count)
            .SelectMany(i => Centerline(i, true, true)).SelectMany(c => c.Tessellate()));

        /// <summary>Deleting its host, its shape or its bar type deletes the rebar.</summary>
        internal override bool DependsOn(ElementId id) => id == hostId || id == shapeId || id == typeId || base.DependsOn(id);

        /// <summary>Also a regeneration point: a transaction's start and commit bring the computed parameters up to date.</summary>
        internal override object SaveState()
        {
            Refresh();
            return state;
        }

        internal override void RestoreState(object saved) => state = (RebarState)saved;

        internal RebarBarType BarType => Document.GetElement(GetTypeId()) as RebarBarType;

        /// <summary>Each segment's length: the current value of the shape parameter that drives it.</summary>
        internal double[] SegmentLengths()
        {
            var shape = (RebarShape)Document.GetElement(shapeId);
            return shape.definition.segments.Select(s => parameters.First(p => p.Definition == s.LengthDefinition).AsDouble()).ToArray();
        }

        /// <summary>The corners of the bar at a position (no hooks, no bends).</summary>
        internal List<XYZ> Vertices(int position) => RebarGeometry.Vertices(
            state.Origin + state.Normal * (state.NormalSide ? 1 : -1) * (position * state.Spacing),
            state.XDir, state.Normal, SegmentLengths(), state.Turns);

        internal List<Curve> Centerline(int position, bool hooks, bool bends)
        {
            List<XYZ> p = Vertices(position);
            RebarBarType barType = BarType;
            double radius = bends ? barType.BendRadius : 0;
            List<Curve> curves = RebarGeometry.Rounded(p, radius);
            if (!hooks) return curves;
            if (Document.GetElement(GetHookTypeId(0)) is RebarHookType start)
            {
                XYZ t = (p[1] - p[0]).Normalize();
                XYZ side = state.Normal.CrossProduct(t) * (int)state.StartOrientation;
                curves.InsertRange(0, RebarGeometry.Reversed(RebarGeometry.Hook(p[0], -t, side, start.HookAngle, radius, barType.GetHookTangentLength(start.Id))));
            }
            if (Document.GetElement(GetHookTypeId(1)) is RebarHookType end)
            {
                XYZ t = (p[p.Count - 1] - p[p.Count - 2]).Normalize();
                XYZ side = state.Normal.CrossProduct(t) * (int)state.EndOrientation;
                curves.AddRange(RebarGeometry.Hook(p[p.Count - 1], t, side, end.HookAngle, radius, barType.GetHookTangentLength(end.Id)));
            }
            return curves;
        }

        /// <summary>A change of the rebar's own state (in a transaction); its computed parameters follow.</summary>
        internal void Change(RebarState changed)
        {
            Document.CheckModifiable();
            state = changed;
            Refresh();
        }

        internal override void Regenerate() => Refresh();

        /// <summary>Brings the computed parameters up to date with the geometry and the layout.</summary>
        internal void Refresh()
        {
            if (state == null) return;
            double length = Centerline(0, true, true).Sum(c => c.Length);
            foreach (BuiltInParameter id in new[] { BuiltInParameter.REBAR_ELEM_LENGTH, BuiltInParameter.REBAR_MIN_LENGTH, BuiltInParameter.REBAR_MAX_LENGTH })
                get_Parameter(id).Init(length);
            get_Parameter(BuiltInParameter.REBAR_ELEM_QUANTITY_OF_BARS).Init(Quantity);
            get_Parameter(BuiltInParameter.REBAR_ELEM_BAR_SPACING).Init(state.Count > 1 ? state.Spacing : 0.0);
        }
    }

    /// <summary>What a rebar is besides its parameters; never changed in place (a change makes a new one), so that
    /// a transaction can keep it, and compared by value.</summary>
    internal sealed class RebarState
    {
        internal XYZ Origin, XDir, Normal;       // start of bar position 0, direction of its first segment, normal
        internal double[] Turns;                 // from each segment to the next, about the normal
        internal RebarLayoutRule Rule = RebarLayoutRule.Single;
        internal int Count = 1;
        internal double Spacing;
        internal bool NormalSide = true, First = true, Last = true;
        internal RebarHookOrientation StartOrientation, EndOrientation;
        internal int[] SolidViews = new int[0], UnobscuredViews = new int[0];

        internal RebarState With(Action<RebarState> change)
        {
            var copy = (RebarState)MemberwiseClone();
            change(copy);
            return copy;
        }

        private string Key => string.Join("|", Origin, XDir, Normal, string.Join(",", Turns.Select(t => t.ToString("R"))), Rule, Count,
            Spacing.ToString("R"), NormalSide, First, Last, StartOrientation, EndOrientation, string.Join(",", SolidViews), string.Join(",", UnobscuredViews));

        public override bool Equals(object obj) => obj is RebarState other && other.Key == Key;
        public override int GetHashCode() => Key.GetHashCode();
    }

    /// <summary>A rebar's location: moving or rotating it moves or rotates its bars.</summary>
    internal class RebarLocation : Location
    {
        private readonly Rebar rebar;
        internal RebarLocation(Rebar rebar) { this.rebar = rebar; }

        public override bool Move(XYZ translation)
        {
            rebar.Change(rebar.state.With(s => s.Origin = s.Origin + translation));
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            Transform t = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            rebar.Change(rebar.state.With(s =>
            {
                s.Origin = t.OfPoint(s.Origin);
                s.XDir = t.OfVector(s.XDir);
                s.Normal = t.OfVector(s.Normal);
            }));
            return true;
        }
    }
}
