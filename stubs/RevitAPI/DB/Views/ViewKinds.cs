// Stand-in for Autodesk Revit's API (RevitAPI.dll): views part. View family types, section views, 3D views
// and plans; a view hides what its invisible filters take. Only what Simplicity calls.
using System;

namespace Autodesk.Revit.DB
{
    public enum ViewFamily { Invalid, ThreeDimensional, Schedule, FloorPlan, CeilingPlan, StructuralPlan, Elevation, Section, Detail, Drafting }

    public partial class ViewFamilyType : ElementType
    {
        internal ViewFamilyType(ViewFamily viewFamily) { ViewFamily = viewFamily; }

        public ViewFamily ViewFamily { get; }
    }

    /// <summary>A section (or detail) view: it looks along -BasisZ of its box, with BasisX right and BasisY up.</summary>
    public partial class ViewSection : View
    {
        internal ViewSection(ViewType viewType, BoundingBoxXYZ box)
            : base(viewType, box.Transform.Origin, box.Transform.BasisX, box.Transform.BasisY, box.Transform.BasisZ)
        {
            CropBox = new BoundingBoxXYZ { Min = box.Min, Max = box.Max, Transform = new Transform(box.Transform) };
        }

        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox)
        {
            var type = document.GetElement(viewFamilyTypeId) as ViewFamilyType;
            if (type == null || (type.ViewFamily != ViewFamily.Section && type.ViewFamily != ViewFamily.Detail))
                throw new Exceptions.ArgumentException("viewFamilyTypeId is not a section or detail view family type.");
            CheckBox(sectionBox);
            document.CheckModifiable();
            var view = new ViewSection(type.ViewFamily == ViewFamily.Section ? ViewType.Section : ViewType.Detail, sectionBox);
            return Place(document, view, type);
        }

        /// <summary>Puts a new view of the type into the document, named after the type's family.</summary>
        internal static ViewSection Place(Document document, ViewSection view, ViewFamilyType type)
        {
            view.typeId = type?.Id ?? ElementId.InvalidElementId;
            return AddView(document, view, FreeViewName(document, view.ViewType == ViewType.Detail ? "Detail" : "Section"));
        }

        /// <summary>Revit wants an orthonormal right-handed transform and a box of positive size.</summary>
        internal static void CheckBox(BoundingBoxXYZ box)
        {
            Transform t = box?.Transform;
            bool unit(XYZ v) => Math.Abs(v.GetLength() - 1) < 1e-9;
            if (t == null || !unit(t.BasisX) || !unit(t.BasisY) || !unit(t.BasisZ) || Math.Abs(t.BasisX.DotProduct(t.BasisY)) > 1e-9
                || Math.Abs(t.BasisY.DotProduct(t.BasisZ)) > 1e-9 || Math.Abs(t.BasisZ.DotProduct(t.BasisX)) > 1e-9 || t.Determinant < 0)
                throw new Exceptions.ArgumentException("The section box's transform is not orthonormal and right-handed.");
            if (box.Min.X >= box.Max.X || box.Min.Y >= box.Max.Y || box.Min.Z >= box.Max.Z)
                throw new Exceptions.ArgumentException("The section box is empty.");
        }

        internal override View NewCopy() => new ViewSection(ViewType, CropBox);
    }

    public partial class View
    {
        /// <summary>The view's crop box; for a section, the box it was created from.</summary>
        public BoundingBoxXYZ CropBox { get; internal set; }
    }

    public partial class View3D : View
    {
        internal View3D(XYZ origin, XYZ rightDirection, XYZ upDirection, XYZ viewDirection)
            : base(ViewType.ThreeD, origin, rightDirection, upDirection, viewDirection) { }

        internal override View NewCopy() => new View3D(Origin, RightDirection, UpDirection, ViewDirection);
    }

    public partial class ViewPlan : View
    {
        internal ViewPlan(ViewType viewType, XYZ origin)
            : base(viewType, origin, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ) { }

        internal override View NewCopy() => new ViewPlan(ViewType, Origin) { LevelId = LevelId };
    }
}
