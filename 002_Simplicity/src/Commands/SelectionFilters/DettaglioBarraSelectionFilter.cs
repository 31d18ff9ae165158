/*
 * Lets a Revit pick accept only generic-annotation family instances whose type's comment parameter
 * equals Resources.TYPE_COMMENT_DET_BAR. References are refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Simplicity.Properties;

namespace Simplicity
{
    public class DettaglioBarraSelectionFilter : ISelectionFilter
    {
        #region Properties
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            // The tests are nested, so the cast and the parameter read happen only once the
            // category and class checks have both passed.
            if (element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_GenericAnnotation))
                if (element is FamilyInstance)
                    if (((FamilyInstance)element).Symbol.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS).AsString() == Resources.TYPE_COMMENT_DET_BAR)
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
