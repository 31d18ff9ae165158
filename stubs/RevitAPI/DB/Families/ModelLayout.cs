// Stand-in for Autodesk Revit's API (RevitAPI.dll): families, instances, levels, grids, images.
// THE STAND-IN'S OWN: Simplicity never calls the members in this file (Level.Create and Grid.Create
// borrow Revit's names). The example and the tests use them to lay out a model, as opening a project
// would, so they need no transaction. Lengths in feet.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    public partial class Family
    {
        /// <summary>A family of the category, loaded in the project, with no types yet.</summary>
        public static Family Create(Document document, string name, BuiltInCategory category) =>
            document.NewFamily(name, document.Settings.Categories.get_Item(category));

        /// <summary>A type of the family (not active until activated or placed), with its Type Comments and
        /// the family's type parameters.</summary>
        public FamilySymbol AddSymbol(string name, string typeComments = "")
        {
            FamilySymbol symbol = NewSymbol(name);
            symbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).Init(typeComments);
            return symbol;
        }

        /// <summary>A family parameter: the family's types (type parameter) or instances (instance parameter)
        /// get it, with the value when one is given.</summary>
        public FamilyParameter AddFamilyParameter(Definition definition, bool isInstance, object value = null)
        {
            var parameter = new FamilyParameter(definition, BuiltInParameterGroup.INVALID, isInstance) { value = value, hasValue = value != null };
            Keep(parameter);
            IEnumerable<Element> owners = isInstance ? Instances.Cast<Element>() : Symbols;
            foreach (Element e in owners.ToList()) parameter.GiveTo(e, false);
            return parameter;
        }
    }

    public partial class FamilyInstance
    {
        /// <summary>A model instance of the type with its location, body, level and material; structural
        /// instances get the three rebar-cover parameters (no cover type). The type becomes active.</summary>
        public static FamilyInstance Create(FamilySymbol symbol, Location location, Solid solid, Level level,
            StructuralType structuralType, StructuralMaterialType materialType)
        {
            FamilyInstance instance = Place(symbol, location);
            symbol.isActive = true;
            instance.Solid = solid;
            instance.LevelId = level?.Id ?? ElementId.InvalidElementId;
            instance.structuralType = structuralType;
            instance.StructuralMaterialType = materialType;
            if (structuralType == StructuralType.NonStructural) return instance;
            instance.AddParameter(BuiltInParameter.CLEAR_COVER_TOP, "Rebar Cover - Top Face", StorageType.ElementId, ElementId.InvalidElementId);
            instance.AddParameter(BuiltInParameter.CLEAR_COVER_BOTTOM, "Rebar Cover - Bottom Face", StorageType.ElementId, ElementId.InvalidElementId);
            instance.AddParameter(BuiltInParameter.CLEAR_COVER_OTHER, "Rebar Cover - Other Faces", StorageType.ElementId, ElementId.InvalidElementId);
            return instance;
        }

        /// <summary>A column standing on <paramref name="basePoint"/> (its location): a width (along X) by
        /// depth (along Y) box, <paramref name="height"/> high.</summary>
        public static FamilyInstance CreateColumn(FamilySymbol symbol, Level level, XYZ basePoint, double width, double depth,
            double height, StructuralMaterialType materialType = StructuralMaterialType.Concrete) =>
            Create(symbol, new LocationPoint(basePoint), Solid.CreateExtrusion(Rectangle(basePoint, XYZ.BasisX, XYZ.BasisY, width, depth),
                XYZ.BasisZ, height), level, StructuralType.Column, materialType);

        /// <summary>A horizontal beam along <paramref name="axis"/> (its location line, on the beam's top face):
        /// a width by height section centred across the axis.</summary>
        public static FamilyInstance CreateBeam(FamilySymbol symbol, Level level, Line axis, double width, double height,
            StructuralMaterialType materialType = StructuralMaterialType.Concrete)
        {
            XYZ start = axis.GetEndPoint(0), across = XYZ.BasisZ.CrossProduct(axis.Direction).Normalize();
            CurveLoop section = Rectangle(start - XYZ.BasisZ * (height / 2), across, XYZ.BasisZ, width, height);
            return Create(symbol, new LocationCurve(axis), Solid.CreateExtrusion(section, axis.Direction, axis.Length),
                level, StructuralType.Beam, materialType);
        }

        /// <summary>An isolated footing whose top face is centred on <paramref name="topCenter"/> (its location):
        /// a width (along X) by length (along Y) slab, <paramref name="thickness"/> thick.</summary>
        public static FamilyInstance CreateFooting(FamilySymbol symbol, Level level, XYZ topCenter, double width, double length,
            double thickness, StructuralMaterialType materialType = StructuralMaterialType.Concrete) =>
            Create(symbol, new LocationPoint(topCenter), Solid.CreateExtrusion(Rectangle(topCenter, XYZ.BasisX, XYZ.BasisY, width, length),
                -XYZ.BasisZ, thickness), level, StructuralType.Footing, materialType);

        /// <summary>The rebar cover types (RebarCoverType ids) of the top, bottom and other faces.</summary>
        public void SetCoverTypes(ElementId top, ElementId bottom, ElementId other)
        {
            get_Parameter(BuiltInParameter.CLEAR_COVER_TOP).Init(top);
            get_Parameter(BuiltInParameter.CLEAR_COVER_BOTTOM).Init(bottom);
            get_Parameter(BuiltInParameter.CLEAR_COVER_OTHER).Init(other);
        }

        private static CurveLoop Rectangle(XYZ center, XYZ u, XYZ v, double a, double b)
        {
            XYZ[] p = { center - u * (a / 2) - v * (b / 2), center + u * (a / 2) - v * (b / 2), center + u * (a / 2) + v * (b / 2), center - u * (a / 2) + v * (b / 2) };
            return CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(p[i], p[(i + 1) % 4])).ToList());
        }
    }

    public partial class Level
    {
        /// <summary>A level at the elevation, named "Level n".</summary>
        public static Level Create(Document document, double elevation) => document.AddElement(new Level
        {
            Elevation = elevation,
            Name = "Level " + (document.AllElements.OfType<Level>().Count() + 1),
            Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_Levels)
        });
    }

    public partial class Grid
    {
        /// <summary>A grid on the line, named "n".</summary>
        public static Grid Create(Document document, Line line) => document.AddElement(new Grid
        {
            Curve = line,
            Name = (document.AllElements.OfType<Grid>().Count() + 1).ToString(),
            Category = document.Settings.Categories.get_Item(BuiltInCategory.OST_Grids)
        });
    }

    public partial class ImageType
    {
        /// <summary>An image loaded from the file; named after the file, extension included.</summary>
        public static ImageType Create(Document document, string path) =>
            document.AddElement(new ImageType { Path = path, Name = System.IO.Path.GetFileName(path) });
    }
}
