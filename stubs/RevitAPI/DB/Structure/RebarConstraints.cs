// Stand-in for Autodesk Revit's API (RevitAPI.dll): a rebar's handles (its ends and the edges of its segments) and
// their constraints to the host's cover (the host's planar faces moved inwards by their cover). Only what
// Simplicity calls. A preferred constraint moves the whole rebar so that the handle keeps the constraint's distance.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarConstraintsManager
    {
        private readonly Rebar rebar;
        internal RebarConstraintsManager(Rebar rebar) { this.rebar = rebar; }

        public IList<RebarConstrainedHandle> GetAllHandles()
        {
            var handles = new List<RebarConstrainedHandle>
            {
                new RebarConstrainedHandle(RebarHandleType.StartOfBar, -1),
                new RebarConstrainedHandle(RebarHandleType.EndOfBar, -1)
            };
            for (int i = 0; i < rebar.state.Turns.Length + 1; i++) handles.Add(new RebarConstrainedHandle(RebarHandleType.Edge, i));
            return handles;
        }

        /// <summary>A ToCover constraint for each host face that the handle can keep a distance from: for an edge, the
        /// faces along its segment across the rebar's plane; for an end, the faces it points to.</summary>
        public IList<RebarConstraint> GetConstraintCandidatesForHandle(RebarConstrainedHandle handle)
        {
            List<XYZ> p = rebar.Vertices(0);
            XYZ Along(int i) => (p[i + 1] - p[i]).Normalize();
            Func<XYZ, bool> faces =
                handle.Type == RebarHandleType.Edge ? n => Math.Abs(n.DotProduct(Along(handle.Edge))) < 1.0e-6 && Math.Abs(n.DotProduct(rebar.state.Normal)) < 1.0e-6
                : handle.Type == RebarHandleType.StartOfBar ? n => n.DotProduct(-Along(0)) > 1 - 1.0e-6
                : (Func<XYZ, bool>)(n => n.DotProduct(Along(p.Count - 2)) > 1 - 1.0e-6);
            Element host = rebar.Document.GetElement(rebar.GetHostId());
            return HostFaces(host?.get_Geometry(new Options())).Where(f => faces(f.FaceNormal)).Select(f =>
            {
                var constraint = new RebarConstraint(f.Origin, f.FaceNormal, Cover(host, f.FaceNormal));
                constraint.distance = constraint.Measure(rebar, handle);
                return constraint;
            }).ToList();
        }

        public void SetPreferredConstraintForHandle(RebarConstrainedHandle handle, RebarConstraint constraint)
        {
            rebar.Document.CheckModifiable();
            double now = constraint.Measure(rebar, handle);
            rebar.Location.Move(constraint.normal * (now - constraint.distance));
        }

        private static IEnumerable<PlanarFace> HostFaces(GeometryElement geometry) => geometry == null ? Enumerable.Empty<PlanarFace>()
            : geometry.SelectMany(o => o is Solid s ? s.PlanarFaces
                : o is GeometryInstance i ? HostFaces(i.GetInstanceGeometry())
                : o is GeometryElement g ? HostFaces(g) : Enumerable.Empty<PlanarFace>());

        /// <summary>The host's cover on a face: top, bottom or other by the face's direction.</summary>
        private static double Cover(Element host, XYZ normal)
        {
            BuiltInParameter which = normal.Z > 0.7 ? BuiltInParameter.CLEAR_COVER_TOP
                : normal.Z < -0.7 ? BuiltInParameter.CLEAR_COVER_BOTTOM : BuiltInParameter.CLEAR_COVER_OTHER;
            ElementId id = host.get_Parameter(which)?.AsElementId();
            return (id == null ? null : host.Document.GetElement(id) as RebarCoverType)?.CoverDistance ?? 0;
        }
    }

    public partial class RebarConstrainedHandle
    {
        internal RebarConstrainedHandle(RebarHandleType type, int edge)
        {
            Type = type;
            Edge = edge;
        }

        internal RebarHandleType Type { get; }
        internal int Edge { get; }

        public RebarHandleType GetHandleType() => Type;

        public int GetEdgeNumber() => Type == RebarHandleType.Edge ? Edge
            : throw new Exceptions.InvalidOperationException("The handle is not an edge.");
    }

    public partial class RebarConstraint
    {
        private readonly XYZ origin;
        internal readonly XYZ normal;
        private readonly double cover;
        internal double distance;

        internal RebarConstraint(XYZ faceOrigin, XYZ faceNormal, double cover)
        {
            origin = faceOrigin;
            normal = faceNormal;
            this.cover = cover;
        }

        public RebarConstraintType GetConstraintType() => RebarConstraintType.ToCover;

        /// <summary>From the cover to the handle (the bar's surface for an edge, its end for an end), positive inside.</summary>
        public double GetDistanceToTargetCover() => distance;

        /// <summary>Takes effect when the constraint becomes the handle's preferred one.</summary>
        public void SetDistanceToTargetCover(double distance) => this.distance = distance;

        internal double Measure(Rebar rebar, RebarConstrainedHandle handle)
        {
            List<XYZ> p = rebar.Vertices(0);
            XYZ point = handle.Type == RebarHandleType.Edge ? p[handle.Edge] : handle.Type == RebarHandleType.StartOfBar ? p[0] : p[p.Count - 1];
            double radius = handle.Type == RebarHandleType.Edge ? rebar.BarType.BarDiameter / 2 : 0;
            return (origin - point).DotProduct(normal) - cover - radius;
        }
    }
}
