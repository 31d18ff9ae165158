// The small model the example opens, laid out with the stand-in's own model-building members: a level, a
// concrete column standing on a footing, a beam over it, their types, a floor plan and a section view type.
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace RevitHost
{
    internal static class SmallModel
    {
        private static double Cm(double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Centimeters);

        internal static Document Create(Application application)
        {
            var doc = new Document(application, "Small model");
            Level level = Level.Create(doc, 0);
            level.Name = "Level 0";

            FamilySymbol column = Family.Create(doc, "Concrete column", BuiltInCategory.OST_StructuralColumns).AddSymbol("30x30");
            FamilySymbol beam = Family.Create(doc, "Concrete beam", BuiltInCategory.OST_StructuralFraming).AddSymbol("30x50");
            FamilySymbol footing = Family.Create(doc, "Footing", BuiltInCategory.OST_StructuralFoundation).AddSymbol("150x150x50");

            FamilyInstance.CreateFooting(footing, level, XYZ.Zero, Cm(150), Cm(150), Cm(50));
            FamilyInstance.CreateColumn(column, level, XYZ.Zero, Cm(30), Cm(30), Cm(300));
            FamilyInstance.CreateBeam(beam, level, Line.CreateBound(new XYZ(0, 0, Cm(300)), new XYZ(Cm(400), 0, Cm(300))), Cm(30), Cm(50));

            ViewFamilyType.Create(doc, ViewFamily.Section, "Building Section");
            doc.SetActiveView(ViewPlan.CreateFloorPlan(doc, "Level 0", level.Id));
            return doc;
        }
    }
}
