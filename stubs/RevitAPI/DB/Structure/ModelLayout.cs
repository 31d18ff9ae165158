// Stand-in for Autodesk Revit's API (RevitAPI.dll): structure.
// THE STAND-IN'S OWN: Simplicity never calls the members in this file. The example and the tests use them to lay
// out a model (bar, hook and cover types, rebar shapes), as opening a project would. Lengths in feet, angles in radians.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    public partial class RebarBarType
    {
        /// <summary>A bar type of the given diameter; its bends (and hooks) have the given inner diameter,
        /// four bar diameters when not given.</summary>
        public static RebarBarType Create(Document doc, string name, double diameter, double bendDiameter = -1)
        {
            var type = doc.AddElement(new RebarBarType
            {
                Name = name,
                FamilyName = "Rebar Bar",
                Category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Rebar),
                BendDiameter = bendDiameter < 0 ? 4 * diameter : bendDiameter
            });
            type.AddParameter(BuiltInParameter.REBAR_BAR_DIAMETER, "Bar Diameter", StorageType.Double, diameter);
            return type;
        }
    }

    public partial class RebarHookType
    {
        /// <summary>A hook type bending by <paramref name="angle"/>, whose straight part is
        /// <paramref name="straightLineMultiplier"/> bar diameters long.</summary>
        public static RebarHookType Create(Document doc, string name, double angle, double straightLineMultiplier) =>
            doc.AddElement(new RebarHookType { Name = name, FamilyName = "Rebar Hook", HookAngle = angle, StraightLineMultiplier = straightLineMultiplier });
    }

    public partial class RebarCoverType
    {
        public static RebarCoverType Create(Document doc, string name, double coverDistance) =>
            doc.AddElement(new RebarCoverType { Name = name, FamilyName = "Rebar Cover Settings", CoverDistance = coverDistance });
    }

    public partial class RebarShape
    {
        /// <summary>A shape of straight segments in its XY plane: the first leaves at <paramref name="startAngle"/> from
        /// X, each next turns by its turn (counter-clockwise positive). Each segment's length is the shape parameter
        /// named for it (the same name on two segments keeps them equal), with its default length. Hooks, if any, are
        /// the rebar's hooks when made from the shape.</summary>
        public static RebarShape Create(Document doc, string name, RebarStyle style, double startAngle,
            IList<string> parameterNames, IList<double> defaultLengths, IList<double> turns,
            RebarHookType startHook = null, RebarHookType endHook = null,
            RebarHookOrientation startHookOrientation = RebarHookOrientation.Left, RebarHookOrientation endHookOrientation = RebarHookOrientation.Left)
        {
            RebarShape shape = Build(doc, name, style, startAngle, parameterNames, defaultLengths, turns);
            shape.startHookTypeId = startHook?.Id ?? ElementId.InvalidElementId;
            shape.endHookTypeId = endHook?.Id ?? ElementId.InvalidElementId;
            shape.startHookOrientation = startHookOrientation;
            shape.endHookOrientation = endHookOrientation;
            return shape;
        }

        /// <summary>A straight bar: segment "A" along X.</summary>
        public static RebarShape CreateStraight(Document doc, string name, double a) =>
            Create(doc, name, RebarStyle.Standard, 0, new[] { "A" }, new[] { a }, new double[0]);

        /// <summary>An L: "A" down, then "B" to the right.</summary>
        public static RebarShape CreateL(Document doc, string name, double a, double b) =>
            Create(doc, name, RebarStyle.Standard, -Math.PI / 2, new[] { "A", "B" }, new[] { a, b }, new[] { Math.PI / 2 });

        /// <summary>A U open upwards: "A" down, "B" to the right, "C" up.</summary>
        public static RebarShape CreateU(Document doc, string name, double a, double b, double c) =>
            Create(doc, name, RebarStyle.Standard, -Math.PI / 2, new[] { "A", "B", "C" }, new[] { a, b, c }, new[] { Math.PI / 2, Math.PI / 2 });

        /// <summary>A closed rectangular stirrup, counter-clockwise from its lower left corner: "B" wide, "C" high,
        /// both ends at that corner with the given hook (if any) turning inwards.</summary>
        public static RebarShape CreateStirrup(Document doc, string name, double b, double c, RebarHookType hook = null) =>
            Create(doc, name, RebarStyle.StirrupTie, 0, new[] { "B", "C", "B", "C" }, new[] { b, c, b, c },
                Enumerable.Repeat(Math.PI / 2, 3).ToList(), hook, hook);
    }
}
