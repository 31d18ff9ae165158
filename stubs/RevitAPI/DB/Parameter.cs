// Stand-in for Autodesk Revit's API (RevitAPI.dll): parameters and their definitions.
// A parameter is a value held per element, with its StorageType. Only what Simplicity calls.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum StorageType { None, Integer, Double, String, ElementId }

    public abstract partial class Definition
    {
        protected Definition(string name, ForgeTypeId dataType)
        {
            Name = name;
            DataType = dataType ?? SpecTypeId.String.Text;
        }

        public string Name { get; }
        internal ForgeTypeId DataType { get; }
        public ForgeTypeId GetDataType() => DataType;
        internal StorageType StorageType => StorageTypes.Of(DataType);
    }

    public partial class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, StorageType storage, BuiltInParameter id)
            : base(name, StorageTypes.SpecOf(storage))
        {
            BuiltInParameter = id;
        }

        public BuiltInParameter BuiltInParameter { get; }
    }

    public partial class ExternalDefinition : Definition
    {
        internal ExternalDefinition(ExternalDefinitionCreationOptions options, DefinitionGroup group)
            : base(options.Name, options.Type)
        {
            GUID = options.GUID ?? Guid.NewGuid();
            OwnerGroup = group;
            Description = options.Description;
            Visible = options.Visible;
        }

        public Guid GUID { get; }
        public DefinitionGroup OwnerGroup { get; }
        public string Description { get; }
        public bool Visible { get; }
    }

    internal static class StorageTypes
    {
        internal static StorageType Of(ForgeTypeId spec)
        {
            if (spec == SpecTypeId.String.Text || spec == SpecTypeId.String.Url) return StorageType.String;
            if (spec == SpecTypeId.Int.Integer || spec == SpecTypeId.Boolean.YesNo) return StorageType.Integer;
            if (spec == SpecTypeId.Reference.Material || spec == SpecTypeId.Reference.Image) return StorageType.ElementId;
            return StorageType.Double;
        }

        internal static ForgeTypeId SpecOf(StorageType storage) =>
            storage == StorageType.String ? SpecTypeId.String.Text
            : storage == StorageType.Integer ? SpecTypeId.Int.Integer
            : storage == StorageType.ElementId ? SpecTypeId.Reference.Image
            : SpecTypeId.Number;
    }

    public partial class Parameter
    {
        internal object value;

        internal Parameter(Element element, Definition definition)
        {
            Element = element;
            Definition = definition;
            value = Default(definition.StorageType);
        }

        public Element Element { get; }
        public Definition Definition { get; }
        public StorageType StorageType => Definition.StorageType;
        public bool IsShared => Definition is ExternalDefinition;
        public Guid GUID => Definition is ExternalDefinition e ? e.GUID
            : throw new InvalidOperationException("The parameter is not a shared parameter.");
        public ElementId Id => Definition is InternalDefinition i && i.BuiltInParameter != BuiltInParameter.INVALID
            ? new ElementId(i.BuiltInParameter)
            : Element?.Document?.ParameterElementId(Definition) ?? ElementId.InvalidElementId;
        public bool IsReadOnly { get; internal set; }
        /// <summary>
        /// In this stub UserModifiable is only the negation of IsReadOnly, and the UserModifiable
        /// option given when a shared definition is created is not kept. In Revit the two are
        /// separate: a parameter the user may not modify in the interface can still be set through
        /// the API.
        /// </summary>
        public bool UserModifiable => !IsReadOnly;
        public bool HasValue { get; private set; }

        internal void Init(object initial)
        {
            value = initial;
            HasValue = true;
        }

        public int AsInteger() => value is int i ? i : 0;
        public double AsDouble() => value is double d ? d : 0;
        public string AsString() => StorageType == StorageType.String ? value as string : null;
        public ElementId AsElementId() => value as ElementId ?? ElementId.InvalidElementId;

        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    Units units = Element?.Document?.GetUnits() ?? new Units(UnitSystem.Metric);
                    return UnitFormatUtils.Format(units, Definition.GetDataType(), AsDouble(), false);
                case StorageType.Integer: return AsInteger().ToString();
                case StorageType.ElementId: return Element?.Document?.GetElement(AsElementId())?.Name ?? "";
                default: return AsString();
            }
        }

        public bool Set(int value) => Store(StorageType.Integer, value);
        public bool Set(double value) => Store(StorageType.Double, value);
        public bool Set(string value) => Store(StorageType.String, value);
        public bool Set(ElementId value) => Store(StorageType.ElementId, value);

        private bool Store(StorageType storage, object newValue)
        {
            if (IsReadOnly) throw new InvalidOperationException("The parameter is read-only.");
            Element?.Document?.CheckModifiable();
            if (StorageType != storage) return false;
            value = newValue;
            HasValue = true;
            return true;
        }

        /// <summary>A value not yet set: a text has none (AsString gives null, as in Revit).</summary>
        internal static object Default(StorageType storage) =>
            storage == StorageType.Integer ? 0
            : storage == StorageType.Double ? 0.0
            : storage == StorageType.ElementId ? (object)ElementId.InvalidElementId : null;
    }

    public partial class ParameterSet : IEnumerable<Parameter>
    {
        private readonly List<Parameter> items = new List<Parameter>();
        internal void Insert(Parameter parameter) => items.Add(parameter);
        public IEnumerator<Parameter> GetEnumerator() => items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
