using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Simplicity.Tests
{
    /// <summary>Lays out, with the stand-in's own members, the model pieces that the tests share: as opening a
    /// project in Revit would give them. Lengths in centimetres are turned into feet with Cm.</summary>
    internal static class TestModel
    {
        /// <summary>
        /// Revit's internal unit is the foot, so Cm(30) is about 0.984.
        /// </summary>
        internal static double Cm(double value) => UnitUtils.ConvertToInternalUnits(value, UnitTypeId.Centimeters);

        /// <summary>
        /// Every call creates a new level at elevation 0, so each column gets its own.
        /// </summary>
        internal static Level Level(Document doc) => Autodesk.Revit.DB.Level.Create(doc, 0);

        /// <summary>A 30 x 30 cm concrete column, 3 m high, standing on the origin, with 3 cm covers.</summary>
        internal static FamilyInstance Column(Document doc)
        {
            FamilySymbol type = Family.Create(doc, "Concrete column", BuiltInCategory.OST_StructuralColumns).AddSymbol("30x30");
            FamilyInstance column = FamilyInstance.CreateColumn(type, Level(doc), XYZ.Zero, Cm(30), Cm(30), Cm(300));
            ElementId cover = RebarCoverType.Create(doc, "3 cm", Cm(3)).Id;
            column.SetCoverTypes(cover, cover, cover);
            return column;
        }

        /// <summary>Bar types of 8 to 20 mm, a 90 degree hook, and the straight, L, U and stirrup shapes.</summary>
        internal static RebarBarType BarTypes(Document doc)
        {
            RebarBarType d16 = null;
            foreach (int mm in new[] { 8, 10, 12, 16, 20 })
            {
                RebarBarType type = RebarBarType.Create(doc, "Ø" + mm, UnitUtils.ConvertToInternalUnits(mm, UnitTypeId.Millimeters));
                // Only the 16 mm type is returned; the other sizes are created so that the
                // document holds them.
                if (mm == 16) d16 = type;
            }
            // PI / 2 radians is the 90 degree bend.
            RebarHookType.Create(doc, "Standard - 90 deg.", System.Math.PI / 2, 12);
            RebarShape.CreateStraight(doc, "00", Cm(100));
            RebarShape.CreateL(doc, "11", Cm(100), Cm(30));
            RebarShape.CreateU(doc, "21", Cm(30), Cm(100), Cm(30));
            // 24 x 24 cm is the 30 cm column side less the two 3 cm covers, so the stirrup follows
            // the covers set in Column.
            RebarShape.CreateStirrup(doc, "51", Cm(24), Cm(24));
            return d16;
        }

        /// <summary>A straight bar of the given type in the host, from a to b, drawn in the plane of normal n.</summary>
        internal static Rebar StraightBar(Document doc, Element host, RebarBarType type, XYZ a, XYZ b, XYZ n)
        {
            using (var t = new Transaction(doc, "bar"))
            {
                t.Start();
                Rebar bar = Rebar.CreateFromCurves(doc, RebarStyle.Standard, type, null, null, host, n,
                    new List<Curve> { Line.CreateBound(a, b) }, RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
                // The bar is returned only after Commit, so callers get it already in the model.
                t.Commit();
                return bar;
            }
        }

        /// <summary>The definitions of a group of Simplicity's shared parameter file (the one the add-in ships).</summary>
        internal static IList<Definition> SharedParameters(Document doc, string group)
        {
            // The file name has to be set before OpenSharedParameterFile, or the file named
            // earlier in the session is opened.
            doc.Application.SharedParametersFilename = CS_FileUtility.GetSharedParameterFile();
            return doc.Application.OpenSharedParameterFile().Groups.get_Item(group).Definitions.ToList();
        }

        /// <summary>Simplicity's rebar-detail family of the latest release, with its shared parameters.</summary>
        internal static FamilySymbol DetailFamily(Document doc) =>
            DetailFamily(doc, "Simplicity rebar detail", Properties.Resources.LAST_RELEASE);

        /// <summary>A rebar-detail family of the given release as Simplicity's family is (CS_createFamily): the release a
        /// type parameter, the other parameters of the group instance parameters, "Detail scale" 1 by default.</summary>
        internal static FamilySymbol DetailFamily(Document doc, string name, string release)
        {
            Family family = Family.Create(doc, name, BuiltInCategory.OST_GenericAnnotation);
            foreach (ExternalDefinition d in SharedParameters(doc, "Rebar detail").Cast<ExternalDefinition>())
                family.AddFamilyParameter(d, d.GUID != Cs_Costanti.GUIDE_RELEASE, d.GUID == Cs_Costanti.GUIDE_RELEASE ? release
                    : d.GUID == Cs_Costanti.GUIDE_showRealDim ? (object)1.0 : null);
            return family.AddSymbol(name, Properties.Resources.TYPE_COMMENT_DET_BAR);
        }
    }
}
