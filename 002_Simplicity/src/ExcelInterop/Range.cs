/*
 * Declares a COM dispatch interface, matched to the existing COM type by its GUID, that exposes
 * only the default indexed property, so calls go through IDispatch by dispatch ID.
 */
namespace Microsoft.Office.Interop.Excel
{
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// DispatchInterface Range
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("00020846-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface Range : IEnumerable
    {
        /// <summary>
        /// Both indexes are optional and marshaled as VARIANTs, so any index type passes through
        /// unchanged.
        /// </summary>
        [IndexerName("_Default")]
        [DispId(0)]
        object this[[In] [Optional] [MarshalAs(UnmanagedType.Struct)] object RowIndex, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object ColumnIndex]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Struct)]
            get;
            // Getter and setter share dispatch ID 0, so reads and writes both target the default
            // member.
            [DispId(0)]
            [param: In]
            [param: Optional]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }
    }
}
