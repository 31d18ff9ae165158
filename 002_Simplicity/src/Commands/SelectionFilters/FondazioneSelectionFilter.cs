/*
 * Lets a pick accept only elements in the structural-foundation category that are also family
 * instances. Elements in that category that are not family instances are rejected, and references
 * are refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public class FondazioneSelectionFilter : ISelectionFilter
    {
        #region Properties
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            bool bCategory = element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralFoundation);
            bool bFamilyInstance = element is FamilyInstance;

            // The non-short-circuit & evaluates both flags before combining them.
            return bCategory & bFamilyInstance;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
        #endregion
    }
}
