// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A box given by Min and Max in the coordinates of its Transform.</summary>
    public partial class BoundingBoxXYZ
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;

        /// <summary>The axis-aligned box around the points, or null when there are none.</summary>
        internal static BoundingBoxXYZ Around(IEnumerable<XYZ> points)
        {
            List<XYZ> p = points.ToList();
            if (p.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(p.Min(q => q.X), p.Min(q => q.Y), p.Min(q => q.Z)),
                Max = new XYZ(p.Max(q => q.X), p.Max(q => q.Y), p.Max(q => q.Z))
            };
        }
    }
}
