// Stand-in for Autodesk Revit's API (RevitAPI.dll): views part.
// THE STAND-IN'S OWN: Revit has none of the members in this file. Simplicity never calls them; the example and
// the tests use them to lay out a model, as opening a project would (no transaction needed).
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ViewFamilyType
    {
        /// <summary>A view family type of the given family (e.g. a "Building Section" of ViewFamily.Section).</summary>
        public static ViewFamilyType Create(Document document, ViewFamily viewFamily, string name) =>
            document.AddElement(new ViewFamilyType(viewFamily) { Name = name });
    }

    public partial class View
    {
        /// <summary>A drafting view (looking down, right X, up Y).</summary>
        public static View CreateDraftingView(Document document, string name) =>
            AddView(document, new View(ViewType.DraftingView, XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ), name);
    }

    public partial class ViewPlan
    {
        /// <summary>A floor plan of a level (looking down, right X, up Y), its origin at the given elevation.</summary>
        public static ViewPlan CreateFloorPlan(Document document, string name, ElementId levelId = null, double elevation = 0) =>
            AddView(document, new ViewPlan(ViewType.FloorPlan, new XYZ(0, 0, elevation)) { LevelId = levelId ?? ElementId.InvalidElementId }, name);
    }

    public partial class View3D
    {
        /// <summary>A 3D view whose ViewDirection (towards the viewer) is the given one, with the up direction
        /// as near to Z as it can be and RightDirection = UpDirection x ViewDirection.</summary>
        public static View3D Create3D(Document document, string name, XYZ viewDirection)
        {
            XYZ d = viewDirection.Normalize();
            XYZ up = (XYZ.BasisZ - d * d.Z).Normalize();
            if (up.IsZeroLength()) up = XYZ.BasisY;
            return AddView(document, new View3D(XYZ.Zero, up.CrossProduct(d), up, d), name);
        }
    }

    public partial class ViewSection
    {
        /// <summary>A section view made from a box as ViewSection.CreateSection makes it, of the document's first
        /// section view family type (if any).</summary>
        public static ViewSection CreateAt(Document document, string name, BoundingBoxXYZ sectionBox)
        {
            CheckBox(sectionBox);
            ViewFamilyType type = document.AllElements.OfType<ViewFamilyType>().FirstOrDefault(t => t.ViewFamily == ViewFamily.Section);
            ViewSection view = Place(document, new ViewSection(ViewType.Section, sectionBox), type);
            view.Name = name;
            return view;
        }
    }

    public partial class ViewSchedule
    {
        /// <summary>A schedule of a category with a field for each of the given parameters (built-in parameter or
        /// parameter element ids, which must be schedulable).</summary>
        public static ViewSchedule CreateOfCategory(Document document, string name, BuiltInCategory category, params ElementId[] parameterIds)
        {
            ViewSchedule schedule = Place(document, new ViewSchedule(new ElementId(category)));
            schedule.Name = name;
            foreach (ElementId id in parameterIds)
                schedule.Definition.Add(schedule.Definition.GetSchedulableFields().FirstOrDefault(f => f.ParameterId == id)
                    ?? throw new System.ArgumentException("Parameter " + id + " is not schedulable for the category."));
            return schedule;
        }
    }
}
