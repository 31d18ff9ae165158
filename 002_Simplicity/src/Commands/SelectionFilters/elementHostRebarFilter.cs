/*
 * Lets a pick accept any element in one of six categories: structural columns, structural framing,
 * structural foundations, walls, floors and slab edges. Unlike the filters that sit beside it,
 * this one does not check the element's class. References are refused.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public class elementHostRebarFilter : ISelectionFilter
    {
        #region Properties
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            int idCategoria = element.Category.Id.IntegerValue;

            // Any one matching category is enough; every other category falls through to false.
            if (idCategoria.Equals((int)BuiltInCategory.OST_StructuralColumns)
                || idCategoria.Equals((int)BuiltInCategory.OST_StructuralFraming)
                || idCategoria.Equals((int)BuiltInCategory.OST_StructuralFoundation)
                || idCategoria.Equals((int)BuiltInCategory.OST_Walls)
                || idCategoria.Equals((int)BuiltInCategory.OST_Floors)
                || idCategoria.Equals((int)BuiltInCategory.OST_EdgeSlab))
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
