// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word): the enumerations Simplicity
// uses, with the members it uses and Word's values for them.
namespace Microsoft.Office.Interop.Word
{
    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1
    }

    public enum WdFieldType
    {
        wdFieldPage = 33
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphCenter = 1
    }

    public enum WdColorIndex
    {
        wdBlue = 2,
        wdDarkRed = 13
    }

    public enum WdColor
    {
        wdColorGray25 = 12632256
    }

    public enum WdCellVerticalAlignment
    {
        wdCellAlignVerticalCenter = 1
    }
}
