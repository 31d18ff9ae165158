// Stand-in for Autodesk Revit's API (RevitAPI.dll): geometry. Only what Simplicity calls.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>One result of an intersection: the point found.</summary>
    public partial class IntersectionResult
    {
        internal IntersectionResult(XYZ point)
        {
            XYZPoint = point;
        }

        public XYZ XYZPoint { get; }
    }

    /// <summary>The results of an intersection, in order.</summary>
    public partial class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> items = new List<IntersectionResult>();

        internal int Size => items.Count;

        /// <summary>Named ItemAt so that get_Item can be a method too, as Revit's API offers both.</summary>
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public IntersectionResult this[int index] => items[index];

        public IntersectionResult get_Item(int index) => items[index];

        public IntersectionResultArrayIterator ForwardIterator() => new IntersectionResultArrayIterator(items);

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        internal void AddDistinct(XYZ point)
        {
            if (!items.Exists(r => r.XYZPoint.IsAlmostEqualTo(point, Curve.Tolerance)))
                items.Add(new IntersectionResult(point));
        }
    }

    /// <summary>Walks an IntersectionResultArray: MoveNext first, then Current.</summary>
    public partial class IntersectionResultArrayIterator : IEnumerator
    {
        private readonly List<IntersectionResult> items;
        private int index = -1;

        internal IntersectionResultArrayIterator(List<IntersectionResult> items)
        {
            this.items = items;
        }

        public object Current => items[index];

        public bool MoveNext() => ++index < items.Count;

        public void Reset() => index = -1;
    }
}
