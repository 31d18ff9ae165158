// Stand-in for Autodesk Revit's API (RevitAPI.dll): family documents, the family manager, family loading.
// Only what Simplicity calls.
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        /// <summary>The family manager of a family document; null in a project.</summary>
        public FamilyManager FamilyManager { get; internal set; }

        /// <summary>Opens a loaded family as a family document that holds its family parameters (their
        /// values unset until the family document sets them) and the names of its types.</summary>
        public Document EditFamily(Family loadedFamily)
        {
            if (loadedFamily == null) throw new ArgumentNullException(nameof(loadedFamily));
            if (loadedFamily.Document != this) throw new Exceptions.ArgumentException("The family is not in this document.");
            if (IsModifiable) throw new Exceptions.InvalidOperationException("The document has an open transaction.");
            return new FamilyDocument(Application, loadedFamily);
        }

        /// <summary>Loads this family document into <paramref name="targetDocument"/>: a family of the same name
        /// there gains the parameters it lacks (its types and instances with it), as when Revit reloads a
        /// family; otherwise the family is created with its types. Revit commits the load itself.</summary>
        public Family LoadFamily(Document targetDocument, IFamilyLoadOptions familyLoadOptions)
        {
            if (!(this is FamilyDocument source)) throw new Exceptions.InvalidOperationException("This document is not a family document.");
            if (targetDocument == null) throw new ArgumentNullException(nameof(targetDocument));
            if (targetDocument.IsModifiable) throw new Exceptions.InvalidOperationException("The target document has an open transaction.");
            Family owner = source.OwnerFamily;
            Family family = targetDocument.AllElements.OfType<Family>().FirstOrDefault(f => f.Name == owner.Name);
            bool overwrite = false;
            if (family == null)
            {
                family = targetDocument.NewFamily(owner.Name, owner.FamilyCategory);
                foreach (string typeName in owner.typeNames) family.NewSymbol(typeName);
            }
            else if (!familyLoadOptions.OnFamilyFound(family.Instances.Any(), out overwrite))
                return family;
            family.Merge(owner.familyParameters, overwrite);
            return family;
        }

        /// <summary>Loads a family file. The stand-in cannot read .rfa files: the family it loads is named after
        /// the file (without extension) and has one type of the same name, no category and no parameters. When a
        /// family of that name is already loaded, the load options are asked, as Revit does, and that family is
        /// given back.</summary>
        public bool LoadFamily(string filename, IFamilyLoadOptions familyLoadOptions, out Family family)
        {
            CheckModifiable();
            if (!System.IO.File.Exists(filename)) throw new Exceptions.ArgumentException("The file does not exist: " + filename);
            string name = System.IO.Path.GetFileNameWithoutExtension(filename);
            family = AllElements.OfType<Family>().FirstOrDefault(f => f.Name == name);
            if (family != null) return familyLoadOptions.OnFamilyFound(family.Instances.Any(), out _);
            family = NewFamily(name, null);
            family.NewSymbol(name);
            return true;
        }

        internal Family NewFamily(string name, Category category) => AddElement(new Family
        {
            Name = name,
            FamilyCategory = category == null ? null : Settings.Categories.get_Item((BuiltInCategory)category.Id.IntegerValue)
        });
    }

    /// <summary>A family document: its own family (Revit's OwnerFamily) keeps the family parameters.</summary>
    internal sealed class FamilyDocument : Document
    {
        internal FamilyDocument(Application application, Family family) : base(application, family.Name)
        {
            IsFamilyDocument = true;
            OwnerFamily = NewFamily(family.Name, family.FamilyCategory);
            OwnerFamily.familyParameters = family.familyParameters.Select(p => p.Copy(false)).ToList();
            OwnerFamily.typeNames = family.Symbols.Select(s => s.Name).ToList();
            FamilyManager = new FamilyManager(this, OwnerFamily);
        }

        internal Family OwnerFamily { get; }
    }

    /// <summary>A parameter of a family: in a family document its value is the current type's.</summary>
    public partial class FamilyParameter
    {
        internal object value;
        internal bool hasValue;

        internal FamilyParameter(Definition definition, BuiltInParameterGroup group, bool isInstance)
        {
            Definition = definition;
            Group = group;
            IsInstance = isInstance;
        }

        internal Definition Definition { get; }
        internal BuiltInParameterGroup Group { get; }
        internal bool IsInstance { get; }
        internal StorageType StorageType => Definition.StorageType;

        internal bool Matches(Definition d) => d is ExternalDefinition e
            ? Definition is ExternalDefinition mine && mine.GUID == e.GUID
            : Definition.Name == d.Name;

        internal FamilyParameter Copy(bool withValue) =>
            new FamilyParameter(Definition, Group, IsInstance) { value = withValue ? value : null, hasValue = withValue && hasValue };

        /// <summary>Gives an element of the family this parameter if it lacks it, or the family's value.</summary>
        internal void GiveTo(Element element, bool overwrite)
        {
            Parameter p = element.parameters.FirstOrDefault(q => Matches(q.Definition));
            if (p == null) element.AddParameter(Definition, hasValue ? value : null);
            else if (overwrite && hasValue) p.Init(value);
        }
    }

    /// <summary>The family parameters of a family document.</summary>
    public partial class FamilyManager
    {
        private readonly Document document;
        private readonly Family family;

        internal FamilyManager(Document document, Family family)
        {
            this.document = document;
            this.family = family;
        }

        public FamilyParameter AddParameter(ExternalDefinition familyDefinition, BuiltInParameterGroup parameterGroup, bool isInstance)
        {
            document.CheckModifiable();
            if (familyDefinition == null) throw new ArgumentNullException(nameof(familyDefinition));
            if (family.familyParameters.Any(p => p.Definition.Name == familyDefinition.Name))
                throw new Exceptions.ArgumentException("A family parameter named " + familyDefinition.Name + " already exists.");
            var parameter = new FamilyParameter(familyDefinition, parameterGroup, isInstance);
            family.familyParameters.Add(parameter);
            return parameter;
        }

        public FamilyParameter get_Parameter(Guid guid) =>
            family.familyParameters.FirstOrDefault(p => p.Definition is ExternalDefinition e && e.GUID == guid);

        public FamilyParameter get_Parameter(Definition definition) =>
            definition == null ? null : family.familyParameters.FirstOrDefault(p => p.Matches(definition));

        public void Set(FamilyParameter familyParameter, double value) => Store(familyParameter, StorageType.Double, value);
        public void Set(FamilyParameter familyParameter, int value) => Store(familyParameter, StorageType.Integer, value);
        public void Set(FamilyParameter familyParameter, string value) => Store(familyParameter, StorageType.String, value);
        public void Set(FamilyParameter familyParameter, ElementId value) => Store(familyParameter, StorageType.ElementId, value);

        /// <summary>The element parameter follows the family parameter's value from now on.</summary>
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter)
        {
            document.CheckModifiable();
            if (elementParameter == null) throw new ArgumentNullException(nameof(elementParameter));
            if (familyParameter != null && familyParameter.StorageType != elementParameter.StorageType)
                throw new Exceptions.ArgumentException("The family parameter's type does not match the element parameter's.");
            family.associations.RemoveAll(a => a.Item1 == elementParameter);
            if (familyParameter == null) return;
            family.associations.Add((elementParameter, familyParameter));
            if (familyParameter.hasValue) elementParameter.Init(familyParameter.value);
        }

        private void Store(FamilyParameter familyParameter, StorageType storage, object value)
        {
            document.CheckModifiable();
            if (familyParameter == null) throw new ArgumentNullException(nameof(familyParameter));
            if (familyParameter.StorageType != storage)
                throw new Exceptions.ArgumentException("The family parameter's storage type is not " + storage + ".");
            (familyParameter.value, familyParameter.hasValue) = (value, true);
            foreach (var (elementParameter, _) in family.associations.Where(a => a.Item2 == familyParameter))
                elementParameter.Init(value);
        }
    }

    /// <summary>A dimension; in a family document it may be labelled with a family parameter.</summary>
    public partial class Dimension : Element
    {
        private FamilyParameter familyLabel;

        public FamilyParameter FamilyLabel
        {
            get => familyLabel;
            set
            {
                Document.CheckModifiable();
                if (!Document.IsFamilyDocument) throw new Exceptions.InvalidOperationException("Only a family document's dimensions take labels.");
                familyLabel = value;
            }
        }

        internal override object SaveState() => familyLabel;
        internal override void RestoreState(object state) => familyLabel = (FamilyParameter)state;
    }
}
