// Stand-in for Autodesk Revit's API (RevitAPI.dll): built-in categories, parameters and groups.
// Only the names Simplicity uses; the numbers are the stand-in's own.
namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Rebar = -2009000,
        OST_StructuralColumns = -2001330,
        OST_StructuralFraming = -2001320,
        OST_StructuralFoundation = -2001300,
        OST_GenericAnnotation = -2000150,
        OST_MultiCategoryTags = -2005013,
        OST_DetailComponents = -2002000,
        OST_Floors = -2000032,
        OST_Walls = -2000011,
        OST_Mass = -2003400,
        OST_EdgeSlab = -2001022,
        OST_Views = -2000279,
        OST_Sections = -2000200,
        OST_Levels = -2000240,
        OST_Grids = -2000220,
        OST_ProjectInformation = -2003101,
        OST_RebarShape = -2009001,
        OST_Schedules = -2000573,
    }

    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_TYPE_COMMENTS = -1002110,
        ALL_MODEL_INSTANCE_COMMENTS = -1010106,
        ALL_MODEL_IMAGE = -1001130,
        ALL_MODEL_MARK = -1001203,
        CLEAR_COVER_TOP = -1150551,
        CLEAR_COVER_BOTTOM = -1150552,
        CLEAR_COVER_OTHER = -1150553,
        DETAIL_LINE_LENGTH_PARAM = -1001305,
        NUMBER_PARTITION_PARAM = -1154614,
        REBAR_BAR_DIAMETER = -1006501,
        REBAR_ELEM_LENGTH = -1154611,
        REBAR_ELEM_BAR_SPACING = -1154612,
        REBAR_ELEM_QUANTITY_OF_BARS = -1154613,
        REBAR_ELEM_SCHEDULE_MARK = -1154617,
        REBAR_ELEM_HOOK_START_TYPE = -1154618,
        REBAR_ELEM_HOOK_END_TYPE = -1154619,
        REBAR_NUMBER = -1154616,
        REBAR_MIN_LENGTH = -1154621,
        REBAR_MAX_LENGTH = -1154622,
        VIEW_NAME = -1005110,
        SYMBOL_NAME_PARAM = -1002002,
    }

    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_DATA = -5000100,
        PG_DIVISION_GEOMETRY = -5000101,
        PG_ELECTRICAL_ENGINEERING = -5000102,
        PG_GEOMETRY = -5000103,
        PG_IDENTITY_DATA = -5000104,
        PG_REBAR_ARRAY = -5000105,
        PG_VISIBILITY = -5000106,
    }
}

namespace Autodesk.Revit.Attributes
{
    using System;

    public enum TransactionMode { Manual, ReadOnly }
    public enum RegenerationOption { Manual }
    public enum JournalingMode { UsingCommandData, NoCommandData }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class JournalingAttribute : Attribute
    {
        public JournalingAttribute(JournalingMode mode) { Mode = mode; }
        public JournalingMode Mode { get; }
    }
}

namespace Autodesk.Revit.Exceptions
{
    using System;

    /// <summary>Revit's own exceptions do not derive from the .NET ones of the same name.</summary>
    public class ApplicationException : Exception
    {
        public ApplicationException(string message) : base(message) { }
    }

    public class OperationCanceledException : ApplicationException
    {
        public OperationCanceledException(string message) : base(message) { }
    }

    public class InvalidOperationException : ApplicationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException(string message) : base(message) { }
    }

    public class ArgumentException : ApplicationException
    {
        public ArgumentException(string message) : base(message) { }
    }

    public class ArgumentsInconsistentException : ArgumentException
    {
        public ArgumentsInconsistentException(string message) : base(message) { }
    }
}
