// Stand-in for Autodesk Revit's API (RevitAPI.dll): rebar shapes and their definitions by segments.
// A shape is a chain of straight segments: the first leaves its start at a fixed angle, each next one turns by a
// fixed angle, and each segment's length is a shape parameter (a shared parameter such as "A", "B", ...).
// Only what Simplicity calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarShape : ElementType
    {
        internal RebarShapeDefinitionBySegments definition;
        internal ElementId startHookTypeId = ElementId.InvalidElementId, endHookTypeId = ElementId.InvalidElementId;
        internal RebarHookOrientation startHookOrientation = RebarHookOrientation.Left, endHookOrientation = RebarHookOrientation.Left;

        public RebarStyle RebarStyle { get; internal set; }

        public RebarShapeDefinition GetRebarShapeDefinition() => definition;

        /// <summary>The shape drawn with its default parameter values, in its own XY plane, its lower left corner at
        /// the origin: one line a segment, no hooks, no bends.</summary>
        public IList<Curve> GetCurvesForBrowser()
        {
            List<XYZ> p = RebarGeometry.Vertices(XYZ.Zero, RebarGeometry.Direction(definition.StartAngle), XYZ.BasisZ,
                definition.segments.Select(s => LookupDefault(s.LengthDefinition)).ToList(), definition.Turns);
            XYZ corner = new XYZ(p.Min(q => q.X), p.Min(q => q.Y), 0);
            return RebarGeometry.Lines(p.Select(q => q - corner).ToList());
        }

        internal double LookupDefault(Definition definition) => parameters.First(p => p.Definition == definition).AsDouble();

        /// <summary>Makes a shape and its parameters (shared, reused by name across shapes) in the document.</summary>
        internal static RebarShape Build(Document doc, string name, RebarStyle style, double startAngle,
            IList<string> parameterNames, IList<double> lengths, IList<double> turns)
        {
            if (parameterNames.Count == 0 || lengths.Count != parameterNames.Count || turns.Count != parameterNames.Count - 1)
                throw new ArgumentException("A shape needs one parameter and one length a segment, and one turn between two segments.");
            var shape = doc.AddElement(new RebarShape
            {
                Name = name,
                FamilyName = "Rebar Shape",
                RebarStyle = style,
                Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_RebarShape)
            });
            var segments = new List<RebarShapeSegment>();
            for (int i = 0; i < parameterNames.Count; i++)
            {
                SharedParameterElement parameter = ShapeParameter(doc, parameterNames[i]);
                if (!shape.parameters.Any(p => p.Definition == parameter.GetDefinition()))
                    shape.AddParameter(parameter.GetDefinition(), lengths[i]);
                segments.Add(new RebarShapeSegment(new RebarShapeConstraintSegmentLength(parameter)));
            }
            shape.definition = new RebarShapeDefinitionBySegments(startAngle, turns, segments);
            return shape;
        }

        /// <summary>The shared parameter of that name in the document, made if missing (a length).</summary>
        private static SharedParameterElement ShapeParameter(Document doc, string name)
        {
            SharedParameterElement found = doc.AllElements.OfType<SharedParameterElement>().FirstOrDefault(e => e.Name == name);
            if (found != null) return found;
            var definition = new ExternalDefinition(new ExternalDefinitionCreationOptions(name, SpecTypeId.ReinforcementLength), null);
            return doc.AddElement(new SharedParameterElement { Name = name, definition = definition });
        }
    }

    public partial class RebarShapeDefinition
    {
        internal readonly List<RebarShapeSegment> segments = new List<RebarShapeSegment>();

        /// <summary>The ids of the shape parameters (SharedParameterElement ids), each once.</summary>
        public IList<ElementId> GetParameters() =>
            segments.SelectMany(s => s.GetConstraints()).Select(c => c.GetParamId()).Distinct().ToList();
    }

    public partial class RebarShapeDefinitionBySegments : RebarShapeDefinition
    {
        internal RebarShapeDefinitionBySegments(double startAngle, IList<double> turns, IList<RebarShapeSegment> segments)
        {
            StartAngle = startAngle;
            Turns = turns.ToArray();
            this.segments.AddRange(segments);
        }

        /// <summary>Direction of the first segment in the shape's plane (radians from X).</summary>
        internal double StartAngle { get; }

        /// <summary>Turn from each segment to the next, counter-clockwise positive (radians).</summary>
        internal double[] Turns { get; }

        public int NumberOfSegments => segments.Count;

        public RebarShapeSegment GetSegment(int segmentIndex)
        {
            if (segmentIndex < 0 || segmentIndex >= segments.Count) throw new ArgumentOutOfRangeException(nameof(segmentIndex));
            return segments[segmentIndex];
        }
    }

    public partial class RebarShapeSegment
    {
        private readonly List<RebarShapeConstraint> constraints;

        internal RebarShapeSegment(params RebarShapeConstraint[] constraints) { this.constraints = constraints.ToList(); }

        public IList<RebarShapeConstraint> GetConstraints() => constraints.ToList();

        /// <summary>The definition of the parameter that gives the segment's length.</summary>
        internal Definition LengthDefinition => constraints.OfType<RebarShapeConstraintSegmentLength>().First().parameter.GetDefinition();
    }

    public partial class RebarShapeConstraint
    {
        internal SharedParameterElement parameter;

        internal RebarShapeConstraint(SharedParameterElement parameter) { this.parameter = parameter; }

        /// <summary>The id of the shape parameter (its SharedParameterElement) that drives the constraint.</summary>
        public ElementId GetParamId() => parameter.Id;
    }

    public partial class RebarShapeConstraintSegmentLength : RebarShapeConstraint
    {
        internal RebarShapeConstraintSegmentLength(SharedParameterElement parameter) : base(parameter) { }
    }

    public partial class RebarShapeConstraintProjectedSegmentLength : RebarShapeConstraint
    {
        internal RebarShapeConstraintProjectedSegmentLength(SharedParameterElement parameter) : base(parameter) { }
    }

    public partial class RebarShapeConstraintAngleFromFixedDir : RebarShapeConstraint
    {
        internal RebarShapeConstraintAngleFromFixedDir(SharedParameterElement parameter) : base(parameter) { }
    }
}
