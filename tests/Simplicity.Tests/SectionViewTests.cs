/*
 * Tests drive the section commands and the grouped-views tree against a RevitSession, checking
 * view names, types, group parameters, crop extents and which views end up open. Each test builds
 * its own model in a fresh session, and the Sections helper records existing section ids before
 * calling CreaSezioni so it returns only the views that call added. Frames projects an element's
 * bounding-box corners onto a view's right and up axes and checks that they fall inside the crop
 * box. UIApplication.TakePostedCommands is called before the step under test so later assertions
 * see only the commands that step posted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Xunit;
using ComboBox = System.Windows.Forms.ComboBox;
using TextBox = System.Windows.Forms.TextBox;
using View = Autodesk.Revit.DB.View;

namespace Simplicity.Tests
{
    /// <summary>Section views around a host (CMD_CreateSection) and the tree of grouped views (CMD_ElementsTree).</summary>
    public class SectionViewTests
    {
        /// <summary>
        /// One instance serves every test; each call receives the session's document or UI document
        /// as an argument.
        /// </summary>
        private static readonly CS_ModuloComandi Commands = new CS_ModuloComandi();

        /// <summary>The sections CreaSezioni makes for the host, of the first section type, no template.</summary>
        private static List<ViewSection> Sections(RevitSession session, Element host, string suffix, string group)
        {
            // Ids taken before the call let the filter below keep only the views CreaSezioni
            // added, so a second host in the same document doesn't return the first host's
            // sections too.
            var before = new FilteredElementCollector(session.Doc).OfClass(typeof(ViewSection)).ToElementIds();
            // First() throws when the document has no section view family type, so each test
            // creates one before using this helper.
            ViewFamilyType type = Cs_Filtri.getViewFamilySectionTypeList(session.Doc).First();
            // Passes no template, and false where the dialog flow passes closeALl.
            Commands.CreaSezioni(session.UIDoc, host, suffix, type, null, false, group);
            return new FilteredElementCollector(session.Doc).OfClass(typeof(ViewSection)).Cast<ViewSection>()
                .Where(v => !before.Contains(v.Id)).ToList();
        }

        /// <summary>
        /// Builds a new family named after the category, with one type "A", so test elements can be
        /// placed in that category.
        /// </summary>
        private static FamilySymbol Type(Document doc, BuiltInCategory category) => Family.Create(doc, category.ToString(), category).AddSymbol("A");

        /// <summary>
        /// The group type is stored as an integer parameter and compared with the Cs_Costanti
        /// element-type constants.
        /// </summary>
        private static int GroupType(View v) => v.get_Parameter(Cs_Costanti.GUIDE_ViewGroupType).AsInteger();

        /// <summary>The view's crop box holds the element across the view (along its right and up directions).</summary>
        private static void Frames(View v, Element element)
        {
            // A null view gives the model bounding box.
            BoundingBoxXYZ box = element.get_BoundingBox(null);
            // Only the Min and Max corners are projected, relative to the view origin; a corner at
            // Origin + 2·RightDirection projects to 2, which must lie between CropBox.Min.X and
            // CropBox.Max.X.
            foreach (XYZ p in new[] { box.Min - v.Origin, box.Max - v.Origin })
            {
                Assert.InRange(p.DotProduct(v.RightDirection), v.CropBox.Min.X, v.CropBox.Max.X);
                Assert.InRange(p.DotProduct(v.UpDirection), v.CropBox.Min.Y, v.CropBox.Max.Y);
            }
        }

        [Fact]
        public void CreateSection_ColumnGetsThreeSectionsOfTheChosenTypeInItsGroup()
        {
            using (var session = new RevitSession())
            {
                Document doc = session.Doc;
                FamilyInstance column = TestModel.Column(doc);
                // "Building Section" is created first, so the chosen "Wall Section" is not the
                // first type and the test shows the dialog's choice is used.
                ViewFamilyType.Create(doc, ViewFamily.Section, "Building Section");
                ViewFamilyType wall = ViewFamilyType.Create(doc, ViewFamily.Section, "Wall Section");
                View template = View.CreateDraftingView(doc, "Section template");
                template.IsTemplate = true;
                // A plan is active before the command, and the queue of posted commands is drained
                // so the final check sees only ID_TileWindows from this run.
                session.UIDoc.ActiveView = ViewPlan.CreateFloorPlan(doc, "Level 1");
                UIApplication.TakePostedCommands();

                // The queued column is what the next pick returns.
                Selection.QueuePick(column);
                Element host = Commands.SelectIstanzaElementHostRebar(doc);
                using (var form = new FRM_SectionTypeInputBox(Cs_Filtri.getViewFamilySectionTypeList(doc), Cs_Filtri.getViewTeplateList(doc)))
                {
                    // Controls are set through their field names, as a user would fill the dialog.
                    RevitSession.Field<ComboBox>(form, "cmbViewType").SelectedItem = wall;
                    RevitSession.Field<ComboBox>(form, "cmbViewTemplate").SelectedItem = template;
                    RevitSession.Field<TextBox>(form, "txtViewSuffix").Text = "C1-";
                    RevitSession.Field<TextBox>(form, "txtGrop").Text = "Column C1";
                    RevitSession.Invoke(form, "button1_Click");
                    Assert.Equal(DialogResult.OK, form.DialogResult); // only OK goes on to the sections, closing is a cancel
                    Commands.CreaSezioni(session.UIDoc, host, form.viewName, form.ViewFamilySectionType, form.ViewTemplate, form.closeALl, form.viewGroup);
                }

                // The document had no sections before, so every section found here is new.
                List<ViewSection> sections = new FilteredElementCollector(doc).OfClass(typeof(ViewSection)).Cast<ViewSection>().ToList();
                // Names are the suffix plus a 1-based index; a column yields three.
                Assert.Equal(new[] { "C1-1", "C1-2", "C1-3" }, sections.Select(v => v.Name));
                Assert.All(sections, v => Assert.Equal(wall.Id, v.GetTypeId()));
                Assert.All(sections, v => Assert.Equal("Column C1", v.get_Parameter(Cs_Costanti.GUIDE_ViewGroupName).AsString()));
                Assert.All(sections, v => Assert.Equal(Cs_Costanti.ElementTypeColumn, GroupType(v)));
                Assert.All(sections, v => Assert.Equal(template.Id, v.ViewTemplateId));
                // Only the new sections stay open, in creation order.
                Assert.Equal(sections.Select(v => v.Id), session.UIDoc.GetOpenUIViews().Select(v => v.ViewId));
                Assert.Contains(UIApplication.TakePostedCommands(), c => c.Name == "ID_TileWindows");
            }
        }

        [Fact]
        public void CreaSezioni_FootingBeamAndUpperColumn_SectionsFrameEachElement()
        {
            using (var session = new RevitSession())
            {
                Document doc = session.Doc;
                ViewFamilyType.Create(doc, ViewFamily.Section, "Building Section");
                Level level = TestModel.Level(doc);
                // m3 is 300 cm; the footing's top is at z = -1 and it is 60 cm deep, so its base
                // is at -1 - 60 cm.
                double m3 = TestModel.Cm(300), x = TestModel.Cm(200), y = TestModel.Cm(100);
                FamilyInstance footing = FamilyInstance.CreateFooting(Type(doc, BuiltInCategory.OST_StructuralFoundation), level,
                    new XYZ(x, y, -1), TestModel.Cm(120), TestModel.Cm(300), TestModel.Cm(60));
                FamilyInstance beam = FamilyInstance.CreateBeam(Type(doc, BuiltInCategory.OST_StructuralFraming), level,
                    Line.CreateBound(new XYZ(TestModel.Cm(500), 0, m3), new XYZ(TestModel.Cm(500), TestModel.Cm(600), m3)), TestModel.Cm(30), TestModel.Cm(50));
                FamilyInstance column = FamilyInstance.CreateColumn(Type(doc, BuiltInCategory.OST_StructuralColumns), level,
                    new XYZ(x, y, m3), TestModel.Cm(80), TestModel.Cm(25), m3);

                List<ViewSection> f = Sections(session, footing, "F", "F1");
                Assert.Equal(new[] { "F1", "F2" }, f.Select(v => v.Name));
                Assert.All(f, v => Assert.Equal(Cs_Costanti.ElementTypeFonda, GroupType(v)));
                // The crop bottom falls within one unit below the footing base, and the top within
                // one unit above its top.
                Assert.All(f, v => Assert.InRange(v.Origin.Z + v.CropBox.Min.Y, -2 - TestModel.Cm(60), -1 - TestModel.Cm(60)));
                Assert.All(f, v => Assert.InRange(v.Origin.Z + v.CropBox.Max.Y, -1, 0));
                Assert.All(f, v => Frames(v, footing));

                List<ViewSection> b = Sections(session, beam, "B", "B1");
                Assert.All(b, v => Assert.Equal(Cs_Costanti.ElementTypeFrame, GroupType(v)));
                // The beam runs from y = 0 to y = 600 cm at x = 500 cm, so both sections are
                // centred at its midpoint (500, 300) cm at height m3.
                Assert.All(b, v => Assert.True(v.Origin.IsAlmostEqualTo(new XYZ(TestModel.Cm(500), TestModel.Cm(300), m3))));
                // The first section looks across the beam and the second along it
                // (|ViewDirection.Y| = 1), both with Z as up.
                Assert.Equal(new[] { 0.0, 1.0 }, b.Select(v => System.Math.Abs(v.ViewDirection.Y)));
                Assert.All(b, v => Assert.Equal(1, v.UpDirection.Z, 9));
                Assert.All(b, v => Frames(v, beam));

                // The same suffix "B" as the beam: names 1 and 2 are already taken by B1 and B2,
                // so they come back as B1_Copy and B2_Copy, while B3 is new.
                List<ViewSection> c = Sections(session, column, "B", "");
                Assert.Equal(new[] { "B1_Copy", "B2_Copy", "B3" }, c.Select(v => v.Name));
                // The column stands on z = m3 and is m3 tall, so the first two crops span from its
                // base up to about 2·m3.
                Assert.All(c.Take(2), v => Assert.InRange(v.Origin.Z + v.CropBox.Min.Y, m3 - 1, m3));
                Assert.All(c.Take(2), v => Assert.InRange(v.Origin.Z + v.CropBox.Max.Y, 2 * m3, 2 * m3 + 1));
                // The third section sits at mid-height, m3 + m3/2 = 1.5·m3.
                Assert.Equal(1.5 * m3, c[2].Origin.Z, 9);
                Assert.All(c, v => Frames(v, column));
                // An empty group leaves the group-name parameter without a value.
                Assert.All(c, v => Assert.Null(v.get_Parameter(Cs_Costanti.GUIDE_ViewGroupName).AsString()));
            }
        }

        [Fact]
        public void CreateSection_NothingPickedOrNoHost_MakesNoSection()
        {
            using (var session = new RevitSession())
            {
                Document doc = session.Doc;
                ViewFamilyType.Create(doc, ViewFamily.Section, "Building Section");
                Grid grid = Grid.Create(doc, Line.CreateBound(XYZ.Zero, XYZ.BasisX));
                // With nothing queued, the pick cancels.
                Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => Commands.SelectIstanzaElementHostRebar(doc));
                Selection.QueuePick(grid);
                // A grid is picked but not accepted as a host, which also cancels.
                Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => Commands.SelectIstanzaElementHostRebar(doc));

                // a wall: the pick takes it as a host, but CreaSezioni makes sections only for columns, footings and beams
                FamilyInstance wall = FamilyInstance.CreateColumn(Type(doc, BuiltInCategory.OST_Walls), TestModel.Level(doc), XYZ.Zero, 1, 10, 10);
                Selection.QueuePick(wall);
                // The wall passes the pick, but no section is added for it.
                Assert.Empty(Sections(session, Commands.SelectIstanzaElementHostRebar(doc), "W", "W1"));
            }
        }

        [Fact]
        public void ElementsTree_ListsTheGroupedViewsAndIsolatesTheChosenOnes()
        {
            using (var session = new RevitSession())
            {
                Document doc = session.Doc;
                ViewFamilyType.Create(doc, ViewFamily.Section, "Building Section");
                Level level = TestModel.Level(doc);
                List<ViewSection> column = Sections(session, TestModel.Column(doc), "C", "Column C1");
                List<ViewSection> footing = Sections(session, FamilyInstance.CreateFooting(Type(doc, BuiltInCategory.OST_StructuralFoundation),
                    level, XYZ.Zero, 5, 5, 1), "F", "Footing F1");
                // The beam gets an empty group, so it must not appear in the tree.
                Sections(session, FamilyInstance.CreateBeam(Type(doc, BuiltInCategory.OST_StructuralFraming), level,
                    Line.CreateBound(XYZ.Zero, new XYZ(20, 0, 0)), 1, 2), "B", "");
                UIApplication.TakePostedCommands();

                using (var tree = new FRM_ElementsTree(session.UIDoc))
                {
                    tree.Show();
                    ListView list = RevitSession.Field<ListView>(tree, "lstView_elements");
                    // Only views with a group name make groups, in the order they were created.
                    Assert.Equal(new[] { "Column C1", "Footing F1" }, list.Groups.Cast<ListViewGroup>().Select(g => g.Header));
                    Assert.Equal(new[] { "Column C1", "Column C1", "Column C1", "Footing F1", "Footing F1" },
                        list.Items.Cast<ListViewItem>().Select(i => i.Group.Header));
                    // The first subitem shows the element kind and the second the view name.
                    Assert.Equal(new[] { "Column", "Column", "Column", "Foundation", "Foundation" },
                        list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text));
                    Assert.Equal(column.Concat(footing).Select(v => v.Name), list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));

                    // Items 0–2 are the column's views, so 3 and 4 are the footing's.
                    list.Items[3].Selected = list.Items[4].Selected = true;
                    RevitSession.Invoke(tree, "cmdIsolate_Click");
                    // Isolating closes every other view and tiles what is left.
                    Assert.Equal(footing.Select(v => v.Id), session.UIDoc.GetOpenUIViews().Select(v => v.ViewId));
                    Assert.Contains(UIApplication.TakePostedCommands(), c => c.Name == "ID_TileViews");

                    // The footing items are cleared first, so opening acts on item 0 alone.
                    list.Items[3].Selected = list.Items[4].Selected = false;
                    list.Items[0].Selected = true;
                    RevitSession.Invoke(tree, "cmdOpen_Click");
                    Assert.Equal(column[0].Id, session.UIDoc.ActiveView.Id);
                }
            }
        }
    }
}
