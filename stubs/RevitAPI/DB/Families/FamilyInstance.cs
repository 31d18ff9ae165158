// Stand-in for Autodesk Revit's API (RevitAPI.dll): family instances and their placement. Only what Simplicity calls.
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>An instance of a family type: model instances (columns, beams, foundations) with their
    /// body (Element.Solid), annotation instances owned by a view. Its instance parameters are held here,
    /// its type parameters on its Symbol.</summary>
    public partial class FamilyInstance : Element
    {
        internal StructuralType structuralType = StructuralType.NonStructural;

        public FamilySymbol Symbol => Document?.GetElement(GetTypeId()) as FamilySymbol;

        public StructuralMaterialType StructuralMaterialType { get; internal set; } = StructuralMaterialType.Undefined;

        /// <summary>Revit names an instance after its type.</summary>
        public override string Name
        {
            get => Symbol?.Name ?? base.Name;
            set => base.Name = value;
        }

        /// <summary>Beams and columns give their body itself, as Revit does for joined concrete members; other
        /// instances give their type's geometry (the body in the instance's own coordinates) placed by the
        /// instance's transform, as Revit does for instances that are not joined.</summary>
        public override GeometryElement get_Geometry(Options options)
        {
            if (Solid == null || structuralType == StructuralType.Beam || structuralType == StructuralType.Column)
                return base.get_Geometry(options);
            Transform toModel = GetTransform();
            Transform toSymbol = Transform.CreateTranslation(-toModel.Origin)
                .Multiply(Transform.CreateRotationAtPoint(XYZ.BasisZ, -Rotation, toModel.Origin));
            var symbolGeometry = GeometryElement.Create(new[] { Solid.TransformedObject(toSymbol) });
            return GeometryElement.Create(new GeometryObject[] { GeometryInstance.Create(symbolGeometry, toModel) });
        }

        private double Rotation => (Location as LocationPoint)?.Rotation ?? 0;

        /// <summary>From the type's coordinates to the model's: the location point, turned by its rotation.</summary>
        internal Transform GetTransform()
        {
            XYZ origin = (Location as LocationPoint)?.Point ?? XYZ.Zero;
            return Transform.CreateRotationAtPoint(XYZ.BasisZ, Rotation, origin).Multiply(Transform.CreateTranslation(origin));
        }

        /// <summary>Deleting its type deletes it.</summary>
        internal override bool DependsOn(ElementId id) => base.DependsOn(id) || GetTypeId() == id;

        /// <summary>A new instance of the type at the location, with the family's instance parameters.</summary>
        internal static FamilyInstance Place(FamilySymbol symbol, Location location)
        {
            var instance = new FamilyInstance { Category = symbol.Category, Location = location, typeId = symbol.Id };
            instance.AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "Comments", StorageType.String, "");
            instance.AddParameter(BuiltInParameter.ALL_MODEL_MARK, "Mark", StorageType.String, "");
            instance.AddParameter(BuiltInParameter.ALL_MODEL_IMAGE, "Image", StorageType.ElementId, ElementId.InvalidElementId);
            foreach (FamilyParameter p in symbol.Family.familyParameters.Where(p => p.IsInstance))
                p.GiveTo(instance, false);
            return symbol.Document.AddElement(instance);
        }
    }
}

namespace Autodesk.Revit.Creation
{
    using Autodesk.Revit.DB;

    public partial class Document
    {
        /// <summary>Places an instance of a view-specific type (annotation) in the view at the point.</summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, View specView)
        {
            document.CheckModifiable();
            if (symbol == null || symbol.Document != document) throw new Exceptions.ArgumentException("The symbol is not in the document.");
            if (specView == null || specView.Document != document) throw new Exceptions.ArgumentException("The view is not in the document.");
            if (!symbol.IsActive) throw new Exceptions.ArgumentException("The symbol is not active.");
            FamilyInstance instance = FamilyInstance.Place(symbol, new LocationPoint(location));
            instance.OwnerViewId = specView.Id;
            return instance;
        }
    }
}
