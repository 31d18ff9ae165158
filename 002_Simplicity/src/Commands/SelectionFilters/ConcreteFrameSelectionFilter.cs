/*
 * Lets an interactive Revit pick accept only structural framing members whose structural material
 * type is concrete; the category test and the material test must both hold.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;

namespace Simplicity
{
    public class ConcreteFrameSelectionFilter : ISelectionFilter
    {
        #region Properties
        public bool AllowElement(Autodesk.Revit.DB.Element element)
        {
            bool bCategory = element.Category.Id.IntegerValue.Equals((int)BuiltInCategory.OST_StructuralFraming);
            // The type test guards the cast, so an element that is not a family instance counts as
            // non-concrete instead of failing the cast.
            bool bConcrete = element is FamilyInstance && ((FamilyInstance)element).StructuralMaterialType == StructuralMaterialType.Concrete;

            return bCategory & bConcrete;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
        #endregion
    }
}
