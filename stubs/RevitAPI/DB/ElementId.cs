// Stand-in for Autodesk Revit's API (RevitAPI.dll): element ids. Only what Simplicity calls.
using System;

namespace Autodesk.Revit.DB
{
    public partial class ElementId : IEquatable<ElementId>, IComparable<ElementId>
    {
        public static ElementId InvalidElementId => new ElementId(-1);

        public ElementId(int id) { IntegerValue = id; }
        public ElementId(BuiltInParameter id) : this((int)id) { }
        public ElementId(BuiltInCategory id) : this((int)id) { }

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => other is object && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);
        public override string ToString() => IntegerValue.ToString();

        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
    }
}
