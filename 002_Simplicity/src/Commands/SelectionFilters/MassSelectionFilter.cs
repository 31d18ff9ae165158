/*
 * Lets an interactive Revit pick accept only elements in the built-in mass category, while
 * reference-level picks such as faces or edges are refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public class MassSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_Mass))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returning false rejects every sub-element reference, so only whole masses can be picked.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
