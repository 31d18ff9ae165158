/*
 * Lets a pick accept only elements in the rebar category that are also Rebar objects. Any other
 * element in that category is rejected, and references are refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public class RebarSelectionFilter : ISelectionFilter
    {
        #region Properties
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            bool bCategory = element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_Rebar);
            bool bRebar = element is Rebar;

            // Both flags are computed before the & combines them.
            return bCategory & bRebar;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
        #endregion
    }
}
