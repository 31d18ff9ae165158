/*
 * Lets an interactive Revit pick accept only rebar elements that carry the
 * Cs_Costanti.GUIDE_REBAR_SET parameter with a positive integer value; reference-level picks are
 * refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public class RebarSetSelectionFilter : ISelectionFilter
    {
        #region Properties
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            // The nested checks run in order: category first, then the parameter's presence, then
            // its value, so a rebar lacking the parameter returns false before AsInteger is
            // reached; a value of 0 is refused, while 1 is accepted.
            if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_Rebar))
                if (element.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET) != null)
                    if(element.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).AsInteger() > 0)
                        return true;

            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
        #endregion
    }
}
