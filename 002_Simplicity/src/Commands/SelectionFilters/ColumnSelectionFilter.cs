/*
 * Restricts an interactive Revit pick to structural columns by comparing each candidate's category
 * id with the built-in structural columns category; reference-level picks such as faces or edges
 * are refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public class ColumnSelectionFilter : ISelectionFilter
    {
        #region Properties
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralColumns))
                return true;

            return false;
        }

        /// <summary>
        /// Returning false rejects every sub-element reference, so only whole elements can be
        /// picked.
        /// </summary>
        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
        #endregion
    }
}
