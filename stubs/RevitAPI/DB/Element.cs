// Stand-in for Autodesk Revit's API (RevitAPI.dll): elements, types, categories, locations.
// Only what Simplicity calls, plus the model-building members marked "stand-in's own".
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        internal List<Parameter> parameters = new List<Parameter>();
        private string name = "";

        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public virtual string Name { get => name; set => name = value; }
        /// <summary>
        /// Category, Location, OwnerViewId and LevelId are all settable here; in Revit all four are
        /// read-only.
        /// </summary>
        public Category Category { get; set; }
        public Location Location { get; set; }
        public ElementId OwnerViewId { get; set; } = ElementId.InvalidElementId;
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;
        internal bool ViewSpecific => OwnerViewId != ElementId.InvalidElementId;

        /// <summary>Stand-in's own: the element's 3D body, as the model lays it out.</summary>
        public Solid Solid { get; set; }

        internal ElementId typeId = ElementId.InvalidElementId;
        public virtual ElementId GetTypeId() => typeId;

        /// <summary>
        /// Any id is taken unchecked; Revit throws ArgumentException for a type id that is not
        /// valid for the element.
        /// </summary>
        public Element ChangeTypeId(ElementId typeId)
        {
            Document?.CheckModifiable();
            this.typeId = typeId;
            return this;
        }

        public ParameterSet Parameters
        {
            get
            {
                Document?.MaterializeBoundParameters(this);
                var set = new ParameterSet();
                foreach (Parameter p in parameters) set.Insert(p);
                return set;
            }
        }

        public IList<Parameter> GetOrderedParameters()
        {
            Document?.MaterializeBoundParameters(this);
            return parameters.ToList();
        }

        public Parameter get_Parameter(BuiltInParameter parameterId) =>
            parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);

        public Parameter get_Parameter(Guid guid) =>
            parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid) ?? Document?.BoundParameter(this, guid);

        public Parameter get_Parameter(Definition definition) =>
            definition is ExternalDefinition e ? get_Parameter(e.GUID)
            : definition is InternalDefinition i && i.BuiltInParameter != BuiltInParameter.INVALID ? get_Parameter(i.BuiltInParameter)
            : LookupParameter(definition.Name);

        public Parameter LookupParameter(string name) => GetParameters(name).FirstOrDefault();

        public IList<Parameter> GetParameters(string name)
        {
            Document?.MaterializeBoundParameters(this);
            return parameters.Where(p => p.Definition.Name == name).ToList();
        }

        /// <summary>
        /// The view is not read, so the box is the same in every view; Revit gives the element's
        /// box as it is in that view, or null where it has none there.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            if (Solid != null) return BoundingBoxXYZ.Around(Solid.BoundingPoints());
            if (Location is LocationPoint lp)
                return new BoundingBoxXYZ { Min = lp.Point, Max = lp.Point };
            if (Location is LocationCurve lc)
            {
                XYZ a = lc.Curve.GetEndPoint(0), b = lc.Curve.GetEndPoint(1);
                return new BoundingBoxXYZ
                {
                    Min = new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z)),
                    Max = new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z))
                };
            }
            return null;
        }

        /// <summary>
        /// The options are not read; Revit honours settings in them such as the detail level and
        /// the view.
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options) =>
            Solid == null ? null : GeometryElement.Create(new GeometryObject[] { Solid });

        /// <summary>Stand-in's own: gives the element a parameter, as a family or the project would.</summary>
        public Parameter AddParameter(Definition definition, object value = null)
        {
            var p = new Parameter(this, definition);
            if (value != null) p.Init(value);
            parameters.Add(p);
            return p;
        }

        /// <summary>Stand-in's own: gives the element a built-in parameter.</summary>
        public Parameter AddParameter(BuiltInParameter id, string name, StorageType storage, object value = null) =>
            AddParameter(new InternalDefinition(name, storage, id), value);

        /// <summary>True when deleting <paramref name="id"/> deletes this element too.</summary>
        internal virtual bool DependsOn(ElementId id) => OwnerViewId == id;

        /// <summary>Brings what the element computes from its own data up to date, as Document.Regenerate does.</summary>
        internal virtual void Regenerate() { }

        /// <summary>What a transaction's rollback restores besides parameters and location.</summary>
        internal virtual object SaveState() => null;
        internal virtual void RestoreState(object state) { }
    }

    public partial class ElementType : Element
    {
        /// <summary>
        /// FamilyName can be set here; in Revit it is read-only.
        /// </summary>
        public string FamilyName { get; set; } = "";
    }

    public partial class Category
    {
        /// <summary>
        /// Revit has no public constructor for Category; categories come from Settings.Categories
        /// there.
        /// </summary>
        public Category(BuiltInCategory id, string name)
        {
            Id = new ElementId(id);
            Name = name;
        }

        public ElementId Id { get; }
        public string Name { get; }
        /// <summary>
        /// The kind is guessed from the name and one id, and only model or annotation can result;
        /// Revit reports the category's own type, which has other kinds such as analytical and
        /// internal.
        /// </summary>
        internal CategoryType CategoryType => Name.Contains("Tag") || Id.IntegerValue == (int)BuiltInCategory.OST_GenericAnnotation
            ? CategoryType.Annotation : CategoryType.Model;

        internal static Category GetCategory(Document document, ElementId categoryId) => document.Settings.Categories.get_Item((BuiltInCategory)categoryId.IntegerValue);
    }

    internal enum CategoryType { Model, Annotation }

    public partial class Categories : IEnumerable<Category>
    {
        private readonly Dictionary<BuiltInCategory, Category> items = new Dictionary<BuiltInCategory, Category>();

        public Category get_Item(BuiltInCategory id)
        {
            if (!items.TryGetValue(id, out Category c))
                items[id] = c = new Category(id, CategoryNames.Of(id));
            return c;
        }

        public IEnumerator<Category> GetEnumerator() => items.Values.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    internal static class CategoryNames
    {
        private static readonly Dictionary<BuiltInCategory, string> names = new Dictionary<BuiltInCategory, string>
        {
            { BuiltInCategory.OST_Rebar, "Structural Rebar" },
            { BuiltInCategory.OST_StructuralColumns, "Structural Columns" },
            { BuiltInCategory.OST_StructuralFraming, "Structural Framing" },
            { BuiltInCategory.OST_StructuralFoundation, "Structural Foundations" },
            { BuiltInCategory.OST_GenericAnnotation, "Generic Annotations" },
            { BuiltInCategory.OST_MultiCategoryTags, "Multi-Category Tags" },
            { BuiltInCategory.OST_DetailComponents, "Detail Items" },
            { BuiltInCategory.OST_Floors, "Floors" },
            { BuiltInCategory.OST_Walls, "Walls" },
            { BuiltInCategory.OST_Mass, "Mass" },
            { BuiltInCategory.OST_EdgeSlab, "Slab Edges" },
            { BuiltInCategory.OST_Views, "Views" },
            { BuiltInCategory.OST_Sections, "Views" },
            { BuiltInCategory.OST_Levels, "Levels" },
            { BuiltInCategory.OST_Grids, "Grids" },
            { BuiltInCategory.OST_ProjectInformation, "Project Information" },
        };

        internal static string Of(BuiltInCategory id) => names.TryGetValue(id, out string n) ? n : id.ToString().Replace("OST_", "");
    }

    public partial class CategorySet : IEnumerable<Category>
    {
        private readonly List<Category> items = new List<Category>();
        public bool Insert(Category category)
        {
            if (Contains(category)) return false;
            items.Add(category);
            return true;
        }
        public bool Contains(Category category) => items.Any(c => c.Id == category.Id);
        public IEnumerator<Category> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>What a command is handed besides its data; Simplicity's commands don't read it.</summary>
    public partial class ElementSet { }

    public abstract partial class Location
    {
        public abstract bool Move(XYZ translation);
        public abstract bool Rotate(Line axis, double angle);
        internal Location Copy() => (Location)MemberwiseClone();
    }

    public partial class LocationPoint : Location
    {
        public LocationPoint(XYZ point) { Point = point; }
        public XYZ Point { get; set; }
        /// <summary>
        /// Settable here; Revit's LocationPoint.Rotation is read-only.
        /// </summary>
        public double Rotation { get; set; }

        public override bool Move(XYZ translation)
        {
            Point = Point + translation;
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            Point = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin).OfPoint(Point);
            Rotation += angle;
            return true;
        }
    }

    public partial class LocationCurve : Location
    {
        public LocationCurve(Curve curve) { Curve = curve; }
        public Curve Curve { get; set; }

        public override bool Move(XYZ translation)
        {
            Curve = Curve.CreateTransformed(Transform.CreateTranslation(translation));
            return true;
        }

        public override bool Rotate(Line axis, double angle)
        {
            Curve = Curve.CreateTransformed(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
            return true;
        }
    }

    public partial class Reference
    {
        /// <summary>Stand-in's own: a reference to a whole element.</summary>
        public Reference(Element element)
        {
            ElementId = element.Id;
        }

        public ElementId ElementId { get; }
    }
}
