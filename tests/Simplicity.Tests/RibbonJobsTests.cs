/*
 * Tests the commands behind the ribbon's utility buttons by calling CS_ModuloComandi methods
 * directly, each test in its own RevitSession. Most tests start from Layout, which gives a column
 * with two bars, a section view and details linked to the bars. The job runs inside InTransaction,
 * and results are read back through Cs_Filtri queries and parameter values. Jobs that open modal
 * forms are driven by WithForm, which acts on the form from Application.Idle while the job is
 * blocked. Picks and TaskDialog answers are queued before the call. Tests that touch the file
 * system create only what is missing and remove it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Xunit;
using static Simplicity.Tests.TestModel;
using ComboBox = System.Windows.Forms.ComboBox;
using View = Autodesk.Revit.DB.View;

namespace Simplicity.Tests
{
    /// <summary>The jobs behind the ribbon's utility buttons (tags, links, clean-up, checks, images, schedule,
    /// families, detail and rebar-set updates, licence dialogs), from behind the licence check.</summary>
    public class RibbonJobsTests
    {
        /// <summary>
        /// A single instance serves all the calls within one test.
        /// </summary>
        private readonly CS_ModuloComandi jobs = new CS_ModuloComandi();

        /// <summary>A column with two vertical bars (16 and 20 mm), a section on them made the active view, Simplicity's
        /// detail family and a detail on each of the first <paramref name="detailed"/> bars, placed by the project.</summary>
        private static (Rebar[] bars, List<FamilyInstance> details) Layout(RevitSession s, int detailed = 2)
        {
            Document doc = s.Doc;
            FamilyInstance column = Column(doc);
            RebarBarType d16 = BarTypes(doc);
            RebarBarType d20 = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>().Single(t => t.Name == "Ø20");
            FamilySymbol detail = DetailFamily(doc);
            // View up (BasisY) becomes world Z and the view direction (BasisZ) becomes -Y, so the
            // section is a vertical cut in the XZ plane through the column.
            var t = new Transform(Transform.Identity) { BasisY = XYZ.BasisZ, BasisZ = -XYZ.BasisY };
            s.UIDoc.ActiveView = ViewSection.CreateAt(doc, "Column", new BoundingBoxXYZ { Min = new XYZ(-5, -5, -1), Max = new XYZ(5, 15, 1), Transform = t });
            // Both bars run vertically from Cm(5) to Cm(295), one at x Cm(-11) and one at x
            // Cm(11), and both use BasisY as normal.
            Rebar[] bars =
            {
                StraightBar(doc, column, d16, new XYZ(Cm(-11), 0, Cm(5)), new XYZ(Cm(-11), 0, Cm(295)), XYZ.BasisY),
                StraightBar(doc, column, d20, new XYZ(Cm(11), 0, Cm(5)), new XYZ(Cm(11), 0, Cm(295)), XYZ.BasisY)
            };
            // Output swallows what the placement writes. With detailed = 1, bars[1] is left
            // without a detail, which CheckUnDetailed and CollegaDettaglio rely on.
            RevitSession.Output(() => { foreach (Rebar bar in bars.Take(detailed)) new CS_ModuloComandi().CheckAndAddDetailRebar(doc, bar, detail); });
            return (bars, Cs_Filtri.getAllRebarDetails(doc));
        }

        /// <summary>
        /// Makes a multi-category tag family with one type of the same name. Whether the name
        /// carries PREFISSO_FAM_TAG decides if the jobs treat the type as Simplicity's.
        /// </summary>
        private static FamilySymbol TagType(Document doc, string name) =>
            Family.Create(doc, name, BuiltInCategory.OST_MultiCategoryTags).AddSymbol(name);

        private static void InTransaction(Document doc, Action action)
        {
            // If the action throws, Commit is skipped and the exception propagates out of the
            // using block.
            using (var t = new Transaction(doc, "test"))
            {
                t.Start();
                action();
                t.Commit();
            }
        }

        /// <summary>Runs a job that shows a modal form of type T, doing in the form, once it is up, what the user does.</summary>
        private static void WithForm<T>(Action<T> user, Action job) where T : Form
        {
            // The user's exception is carried out of the Idle handler and rethrown only after the
            // modal job has returned.
            Exception failed = null;
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                // Idle fires once the modal form's message loop is empty. Before the form is
                // visible, the handler returns and waits for the next Idle.
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                // Unsubscribing before acting makes the user's part run once, even if the form
                // stays open.
                Application.Idle -= idle;
                try { user(form); }
                catch (Exception ex) { failed = ex; form.Close(); }
            };
            Application.Idle += idle;
            try { job(); }
            finally { Application.Idle -= idle; }
            if (failed != null) throw new Exception("The user's part failed", failed);
        }

        /// <summary>
        /// Finds the designer's button field by name and clicks it, just as the user would.
        /// </summary>
        private static void Click(Form form, string button) => RevitSession.Field<Button>(form, button).PerformClick();

        /// <summary>
        /// Reads the linked element id stored on a detail; after unlinking it reads -1.
        /// </summary>
        private static int Link(FamilyInstance detail) => detail.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger();

        [Fact]
        public void TagAll_TagsTheUntaggedDetailsWithTheTypeTheUserChooses()
        {
            using (var s = new RevitSession())
            {
                var (_, details) = Layout(s);
                // Two prefixed tag types and one unprefixed type; only the prefixed ones may be
                // offered, in the order asserted below.
                FamilySymbol a = TagType(s.Doc, Properties.Resources.PREFISSO_FAM_TAG + "A"), b = TagType(s.Doc, Properties.Resources.PREFISSO_FAM_TAG + "B");
                TagType(s.Doc, "Structural tag");
                View view = s.Doc.ActiveView;
                // details[0] is tagged in advance, so TagAll has only details[1] left to tag.
                InTransaction(s.Doc, () => jobs.InserisciTagDettaglioArmatura(s.Doc, a, XYZ.Zero, new Reference(details[0]), view));
                var offered = new List<string>();

                // With button2 clicked, the count of IndependentTag stays at the single pre-made
                // tag.
                WithForm<UserComboSelection>(f => Click(f, "button2"), () => InTransaction(s.Doc, () => jobs.TagAll(s.Doc)));
                Assert.Single(new FilteredElementCollector(s.Doc).OfClass(typeof(IndependentTag)));
                // The second run picks type b in cmbB1 and confirms with button1.
                WithForm<UserComboSelection>(f =>
                {
                    var combo = RevitSession.Field<ComboBox>(f, "cmbB1");
                    offered.AddRange(combo.Items.Cast<Element>().Select(e => e.Name));
                    combo.SelectedItem = combo.Items.Cast<Element>().Single(e => e.Id == b.Id);
                    Click(f, "button1");
                }, () => InTransaction(s.Doc, () => jobs.TagAll(s.Doc)));

                Assert.Equal(new[] { a.Name, b.Name }, offered);
                IndependentTag tag = Cs_Filtri.getDetailTag(s.Doc, details[1]);
                Assert.Equal(b.Id, tag.GetTypeId());
                XYZ at = ((LocationPoint)details[1].Location).Point;
                // The tag head lands 1.5 up and 1.5 left of the detail's point, in view
                // directions. The leader is free and ends on the detail's point.
                Assert.True(tag.TagHeadPosition.IsAlmostEqualTo(at + 1.5 * view.UpDirection - 1.5 * view.RightDirection));
                Assert.Equal(LeaderEndCondition.Free, tag.LeaderEndCondition);
                Assert.True(tag.LeaderEnd.IsAlmostEqualTo(at));
                // Two tags in total: the pre-made tag with type a plus the new one with type b.
                Assert.Equal(2, Cs_Filtri.getAllRebarDetailTags(s.Doc).Count);
            }
        }

        [Fact]
        public void AddTag_TagsThePickedDetail_AndEscapeTagsNothing()
        {
            using (var s = new RevitSession())
            {
                var (_, details) = Layout(s);
                FamilySymbol a = TagType(s.Doc, Properties.Resources.PREFISSO_FAM_TAG + "A");

                // Only one pick is queued. The second AddTag finds none and throws
                // OperationCanceledException, as an Escape would, and adds no tag.
                Selection.QueuePick(details[1]);
                InTransaction(s.Doc, () => Assert.True(jobs.AddTag(s.Doc, a)));
                Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => InTransaction(s.Doc, () => jobs.AddTag(s.Doc, a)));

                IndependentTag tag = Assert.IsType<IndependentTag>(Cs_Filtri.getAllRebarDetailTags(s.Doc).Single());
                Assert.Equal(details[1].Id, tag.TaggedLocalElementId);
                Assert.Equal(a.Id, tag.GetTypeId());
                // AddTag leaves the active view with a sketch plane whose normal is the view
                // direction.
                Assert.True(s.Doc.ActiveView.SketchPlane.GetPlane().Normal.IsAlmostEqualTo(s.Doc.ActiveView.ViewDirection));
            }
        }

        [Fact]
        public void RimuoviTutteEtichette_DeletesSimplicitysTagsOnly()
        {
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s);
                FamilySymbol a = TagType(s.Doc, Properties.Resources.PREFISSO_FAM_TAG + "A"), other = TagType(s.Doc, "Rebar tag");
                View view = s.Doc.ActiveView;
                InTransaction(s.Doc, () =>
                {
                    foreach (FamilyInstance d in details) jobs.InserisciTagDettaglioArmatura(s.Doc, a, XYZ.Zero, new Reference(d), view);
                    // A tag with an unprefixed type on a rebar must survive the clean-up.
                    jobs.InserisciTagDettaglioArmatura(s.Doc, other, XYZ.Zero, new Reference(bars[0]), view);
                });

                InTransaction(s.Doc, () => jobs.RimuoviTutteEtichette(s.Doc));

                // Only the unprefixed tag remains, and the details themselves are kept.
                IndependentTag left = new FilteredElementCollector(s.Doc).OfClass(typeof(IndependentTag)).Cast<IndependentTag>().Single();
                Assert.Equal(other.Id, left.GetTypeId());
                Assert.Equal(2, Cs_Filtri.getAllRebarDetails(s.Doc).Count);
            }
        }

        [Fact]
        public void RimuoviTuttiLink_UnlinksEveryDetail()
        {
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s);
                // Layout links each detail to its bar's integer id, in bar order.
                Assert.Equal(bars.Select(b => b.Id.IntegerValue), details.Select(Link));

                InTransaction(s.Doc, () => jobs.RimuoviTuttiLink(s.Doc));

                Assert.All(details, d => Assert.Equal(-1, Link(d)));
            }
        }

        [Fact]
        public void RimuoviTutto_DeletesTheDetailsAndTheirTags_NotOtherAnnotations()
        {
            using (var s = new RevitSession())
            {
                var (_, details) = Layout(s);
                FamilySymbol a = TagType(s.Doc, Properties.Resources.PREFISSO_FAM_TAG + "A");
                // An unrelated generic annotation, which RimuoviTutto must not delete.
                FamilySymbol arrow = Family.Create(s.Doc, "North arrow", BuiltInCategory.OST_GenericAnnotation).AddSymbol("North arrow");
                View view = s.Doc.ActiveView;
                InTransaction(s.Doc, () =>
                {
                    // A type must be activated before instances of it are placed.
                    arrow.Activate();
                    s.Doc.Create.NewFamilyInstance(XYZ.Zero, arrow, view);
                    jobs.InserisciTagDettaglioArmatura(s.Doc, a, XYZ.Zero, new Reference(details[0]), view);
                });

                InTransaction(s.Doc, () => jobs.RimuoviTutto(s.Doc));

                Assert.Empty(Cs_Filtri.getAllRebarDetails(s.Doc));
                Assert.Empty(new FilteredElementCollector(s.Doc).OfClass(typeof(IndependentTag)));
                Assert.Equal(arrow.Id, new FilteredElementCollector(s.Doc).OfCategory(BuiltInCategory.OST_GenericAnnotation)
                    .OfClass(typeof(FamilyInstance)).Single().GetTypeId());
            }
        }

        [Fact]
        public void CheckUnLinked_ListsTheDetailsWhoseRebarIsGone_AndDeletesThoseChosen()
        {
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s);
                // A third detail for bars[0] is added and then relinked to the column host, so its
                // link points at an element that is not a rebar.
                RevitSession.Output(() => jobs.CheckAndAddDetailRebar(s.Doc, bars[0], details[0].Symbol));
                FamilyInstance onColumn = Cs_Filtri.getAllRebarDetails(s.Doc).Last();
                InTransaction(s.Doc, () =>
                {
                    onColumn.get_Parameter(Cs_Costanti.GUIDE_IDelemento).Set(bars[0].GetHostId().IntegerValue);
                    // Deleting bars[1] leaves details[1] pointing at a missing element.
                    s.Doc.Delete(bars[1].Id);
                });
                var listed = new List<ElementId>();

                // The answer is queued for a TaskDialog the job may show while deleting.
                TaskDialog.QueueAnswer(TaskDialogResult.Yes);
                WithForm<FRM_checkResult>(f =>
                {
                    var list = RevitSession.Field<ListBox>(f, "lstUnLink");
                    listed.AddRange(list.Items.Cast<Element>().Select(e => e.Id));
                    // Every listed entry is selected before btDelete, so all of them are deleted.
                    for (int i = 0; i < list.Items.Count; i++) list.SetSelected(i, true);
                    Click(f, "btDelete");
                }, () => InTransaction(s.Doc, () => jobs.CheckUnLinked(s.Doc, s.UIDoc)));

                // Both broken links are listed, the deleted rebar first, and only details[0]
                // survives.
                Assert.Equal(new[] { details[1].Id, onColumn.Id }, listed);
                Assert.Equal(details[0].Id, Cs_Filtri.getAllRebarDetails(s.Doc).Single().Id);
            }
        }

        [Fact]
        public void CheckUnDetailed_ListsTheRebarsWithoutDetail_AndDetailsTheOneChosen()
        {
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s, detailed: 1);
                // Changes the release of the existing detail type, so the type DetailFamily
                // returns next is the one the form should preselect.
                InTransaction(s.Doc, () => details[0].Symbol.get_Parameter(Cs_Costanti.GUIDE_RELEASE).Set("R1"));
                FamilySymbol latest = DetailFamily(s.Doc);
                var listed = new List<ElementId>();
                ElementId type = null;
                int answer = 0;

                WithForm<FRM_CheckUnDetailde>(f =>
                {
                    var list = RevitSession.Field<ListBox>(f, "lstUnDetailed");
                    listed.AddRange(list.Items.Cast<Element>().Select(e => e.Id));
                    // Read before anything changes, so it is the combo's default selection.
                    type = (RevitSession.Field<ComboBox>(f, "cmbDetailType").SelectedItem as Element)?.Id;
                    list.SelectedIndex = 0;
                    Click(f, "btAdd");
                }, () => RevitSession.Output(() => answer = jobs.CheckUnDetailed(s.Doc, s.UIDoc)));

                Assert.Equal(new[] { bars[1].Id }, listed);
                Assert.Equal(latest.Id, type);
                // The job returns 1 here, with one bar chosen and detailed.
                Assert.Equal(1, answer);
                Assert.Equal(latest.Id, Cs_Filtri.getAllRebarDetailFromLinkedID(s.Doc, bars[1].Id).Single().GetTypeId());
            }
        }

        [Fact]
        public void CollegaDettaglio_LinksThePickedDetailToThePickedRebar_AndUpdatesIt()
        {
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s, detailed: 1);

                // The second pick the job asks for is missing, so it cancels and the link stays on
                // bars[0].
                Selection.QueuePick(details[0]);
                Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => jobs.CollegaDettaglio(s.Doc));
                Assert.Equal(bars[0].Id.IntegerValue, Link(details[0]));
                Selection.QueuePick(details[0]);
                Selection.QueuePick(bars[1]);
                jobs.CollegaDettaglio(s.Doc);

                Assert.Equal(bars[1].Id.IntegerValue, Link(details[0]));
                // Relinking also copies the new bar type's diameter into the detail, compared to 9
                // digits.
                Assert.Equal(s.Doc.GetElement(bars[1].GetTypeId()).get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER).AsDouble(),
                    details[0].get_Parameter(Cs_Costanti.GUIDE_DiametroBarra).AsDouble(), 9);
            }
        }

        [Fact]
        public void AggiornaImmagini_GivesEachDetailTheImageOfItsRebarsShape()
        {
            // Whether the folder existed decides whether cleanup removes it.
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Local\Autodesk\Revit\Simplicity\";
            bool existed = Directory.Exists(folder);
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s);
                try
                {
                    jobs.AggiornaImmagini(s.Doc);
                    // The second run must reuse the image, which Single below checks.
                    jobs.AggiornaImmagini(s.Doc);
                    Message esc = Message.Create(IntPtr.Zero, 0x0100, (IntPtr)Keys.Escape, IntPtr.Zero);
                    // FilterMessage returns false when no installed message filter consumes the
                    // Escape key message, so the job leaves no such filter behind.
                    Assert.False(Application.FilterMessage(ref esc));

                    ImageType image = new FilteredElementCollector(s.Doc).OfClass(typeof(ImageType)).Cast<ImageType>().Single();
                    // The image is named after the bar's shape element and stored as a png in the
                    // folder.
                    Assert.Equal(folder + s.Doc.GetElement(bars[0].GetShapeId()).Name + ".png", image.Path);
                    Assert.True(File.Exists(image.Path));
                    Assert.All(details, d => Assert.Equal(image.Id, d.get_Parameter(BuiltInParameter.ALL_MODEL_IMAGE).AsElementId()));
                }
                finally
                {
                    foreach (ImageType i in new FilteredElementCollector(s.Doc).OfClass(typeof(ImageType))) File.Delete(i.Path);
                    // Directory.Delete without recursion needs the folder empty, so the images are
                    // deleted first.
                    if (!existed) Directory.Delete(folder);
                }
            }
        }

        [Fact]
        public void AddSchedule_SchedulesSimplicitysDetailItemsWithTheirFields()
        {
            using (var s = new RevitSession())
            {
                Document doc = s.Doc;
                View view = View.CreateDraftingView(doc, "Details");
                // The family gets the shared parameters of the "Rebar detail" group; its
                // TYPE_COMMENT_DET_BAR type comment is what marks it as Simplicity's.
                Family family = Family.Create(doc, "Simplicity rebar detail item", BuiltInCategory.OST_DetailComponents);
                foreach (Definition d in SharedParameters(doc, "Rebar detail")) family.AddFamilyParameter(d, true);
                FamilySymbol simplicity = family.AddSymbol("Simplicity rebar detail item", Properties.Resources.TYPE_COMMENT_DET_BAR);
                FamilySymbol breakLine = Family.Create(doc, "Break line", BuiltInCategory.OST_DetailComponents).AddSymbol("Break line");
                InTransaction(doc, () =>
                {
                    // One instance of each type, then a second Simplicity instance with Pos set to
                    // "P7".
                    foreach (FamilySymbol type in new[] { simplicity, breakLine }) { type.Activate(); doc.Create.NewFamilyInstance(XYZ.Zero, type, view); }
                    doc.Create.NewFamilyInstance(XYZ.Zero, simplicity, view).get_Parameter(Cs_Costanti.GUIDE_Pos).Set("P7");
                });
                bool made = false;

                // The captured output doubles as the assertion message when the job fails.
                string output = RevitSession.Output(() => InTransaction(doc, () => made = jobs.AddSchedule(doc)));

                Assert.True(made, output);
                ViewSchedule schedule = new FilteredElementCollector(doc).OfClass(typeof(ViewSchedule)).Cast<ViewSchedule>().Single();
                Assert.Contains(schedule.Name, output);
                TableSectionData body = schedule.GetTableData().GetSectionData(SectionType.Body);
                var guids = new[] { Cs_Costanti.GUIDE_DiametroBarra, Cs_Costanti.GUIDE_Interasse, Cs_Costanti.GUIDE_RebarNumber,
                    Cs_Costanti.GUIDE_Partition, Cs_Costanti.GUIDE_Pos, Cs_Costanti.GUIDE_RebarRadius }.Concat(Cs_Costanti.GUIDE_ATxt);
                // Header cells follow the shared parameters in this order, then the GUIDE_ATxt
                // ones, then "Image".
                Assert.Equal(guids.Select(g => SharedParameterElement.Lookup(doc, g).Name).Concat(new[] { "Image" }),
                    Enumerable.Range(0, body.NumberOfColumns).Select(c => body.GetCellText(0, c)));
                // Two rows precede the data, row 0 holding the headers; the two data rows are the
                // Simplicity instances only, and the break line is left out.
                Assert.Equal(2 + 2, body.NumberOfRows);
                // Column 4 is GUIDE_Pos, which is the fifth GUID in the list.
                Assert.Equal(new[] { "", "P7" }, new[] { 2, 3 }.Select(r => body.GetCellText(r, 4)));
            }
        }

        [Fact]
        public void LoadFamilies_LoadsTheFamiliesOfTheShapeTagAndDetailFolders()
        {
            string root = Path.Combine(CS_FileUtility.GetAddinDirectory(), "Families");
            bool existed = Directory.Exists(root);
            string detail = Path.Combine(CS_FileUtility.GetAddinDirectory(), Properties.Resources.DEFAULT_DetBarFamilyPath, Properties.Resources.DEFAULT_DetailName + ".rfa");
            // Only files that do not yet exist are listed, so cleanup never touches files that
            // were already there.
            var files = new[]
            {
                Path.Combine(CS_FileUtility.GetPathShape(), "M_00.rfa"), Path.Combine(CS_FileUtility.GetPathShape(), "Stirrups", "M_51.rfa"),
                Path.Combine(CS_FileUtility.GetPathDetailTag(), "SMP_TAG_Pos.rfa"), detail
            }.Where(f => !File.Exists(f)).ToList();
            try
            {
                // Empty placeholders are enough for this test.
                foreach (string file in files) { Directory.CreateDirectory(Path.GetDirectoryName(file)); File.WriteAllText(file, ""); }
                using (var s = new RevitSession())
                {
                    string output = RevitSession.Output(() => InTransaction(s.Doc, () => jobs.LoadFamilies(s.Doc, detail)));

                    Assert.Contains(Cs_PannelloSimplicity.rm.GetString("MESSAGE_WellDone"), output);
                    // Each created file's name must be among the document's family names.
                    Assert.Subset(new FilteredElementCollector(s.Doc).OfClass(typeof(Family)).Select(f => f.Name).ToHashSet(),
                        files.Select(Path.GetFileNameWithoutExtension).ToHashSet());
                }
            }
            finally
            {
                // If Families already existed, only the created files go; otherwise the whole tree
                // is removed.
                if (existed) files.ForEach(File.Delete);
                else Directory.Delete(root, true);
            }
        }

        [Fact]
        public void AggiornaDettaglibarreRiduciDimensioni_ShrinksTheDetailsOfRebars()
        {
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s);
                Guid originX = Cs_Costanti.GUIDE_X_asseOrigin;
                InTransaction(s.Doc, () =>
                {
                    // Both details get origin X 3, and details[1] is relinked to the column host
                    // so it no longer points at a rebar.
                    foreach (FamilyInstance d in details) d.get_Parameter(originX).Set(3.0);
                    details[1].get_Parameter(Cs_Costanti.GUIDE_IDelemento).Set(bars[0].GetHostId().IntegerValue);
                });

                jobs.AggiornaDettaglibarreRiduciDimensioni(s.Doc, details);

                // The rebar's detail has its origin reset to 0 and GUIDE_x2LineChiusura1 set to 5,
                // while the column-linked detail keeps 3.
                Assert.Equal(0, details[0].get_Parameter(originX).AsDouble());
                Assert.Equal(5, details[0].get_Parameter(Cs_Costanti.GUIDE_x2LineChiusura1).AsDouble());
                Assert.Equal(3, details[1].get_Parameter(originX).AsDouble());
            }
        }

        [Fact]
        public void AggiornaTuttiDettaglibarre_UpdatesEveryDetailFromItsRebar()
        {
            using (var s = new RevitSession())
            {
                var (bars, details) = Layout(s);
                // Zeroing the diameters makes the update visible as a rewrite.
                InTransaction(s.Doc, () => { foreach (FamilyInstance d in details) d.get_Parameter(Cs_Costanti.GUIDE_DiametroBarra).Set(0.0); });

                bool failures = false;
                // If FRM_FailureList opens, the update reported failures; it is closed at once so
                // the job can return.
                WithForm<FRM_FailureList>(f => { failures = true; f.Close(); }, () => jobs.AggiornaTuttiDettaglibarre(s.Doc));

                Assert.False(failures);
                for (int i = 0; i < 2; i++)
                    Assert.Equal(s.Doc.GetElement(bars[i].GetTypeId()).get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER).AsDouble(),
                        details[i].get_Parameter(Cs_Costanti.GUIDE_DiametroBarra).AsDouble(), 9);
            }
        }

        [Fact]
        public void AggiornaTuttiRebarset_FillsEverySetBetweenItsControlBars()
        {
            using (var s = new RevitSession())
            {
                Document doc = s.Doc;
                FamilyInstance column = Column(doc);
                RebarBarType d16 = BarTypes(doc);
                // The rebar-set shared parameters must exist before the bars below can set them.
                jobs.CreateSharedParameterForRebarset(doc);
                foreach (int z in new[] { 50, 100, 150, 200 })
                {
                    // Four horizontal bars at z 50, 100, 150 and 200. The first two form set 1 and
                    // the last two set 2; each is a control bar (StepRef 1) with spacing Cm(12).
                    Rebar bar = StraightBar(doc, column, d16, new XYZ(Cm(-11), 0, Cm(z)), new XYZ(Cm(11), 0, Cm(z)), XYZ.BasisZ);
                    InTransaction(doc, () =>
                    {
                        bar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Set(z <= 100 ? 1 : 2);
                        bar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).Set(1);
                        bar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing).Set(Cm(12));
                        bar.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Linear).Set(1);
                    });
                }

                jobs.AggiornaTuttiRebarset(doc);
                // Running twice must not add a second fill, since the exact list asserted below
                // would grow.
                jobs.AggiornaTuttiRebarset(doc);

                // Fill bars have StepRef 0. Their start heights are divided by Cm(1) and rounded
                // to 3 decimals.
                var filled = Cs_Filtri.getAllRebar(doc).Where(b => b.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).AsInteger() == 0)
                    .Select(b => Math.Round(b.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0].GetEndPoint(0).Z / Cm(1), 3));
                // Each 50-unit gap comes out as four equal steps of 12.5, giving 62.5, 75 and 87.5
                // in set 1, and 162.5, 175 and 187.5 in set 2.
                Assert.Equal(new[] { 62.5, 75, 87.5, 162.5, 175, 187.5 }, filled.OrderBy(z => z));
            }
        }

        [Fact]
        public void DettagliLicenza_ShowsThatThereIsNoLicence()
        {
            using (new RevitSession())
            {
                var shown = new List<string>();

                WithForm<FRM_DettagliLicenza>(f =>
                {
                    // Label texts are read before ok_btn closes the form.
                    shown.AddRange(new[] { "lblCode", "lblUser", "lblDaysLeft" }.Select(l => RevitSession.Field<Label>(f, l).Text));
                    Click(f, "ok_btn");
                }, jobs.DettagliLicenza);

                // Without a licence, the code label holds only its caption, and the days left read
                // 0.
                Assert.Equal(new[] { Cs_PannelloSimplicity.rm.GetString("DLGActivate_Name") + ": ",
                    Properties.Resources.FRM_Licence_CurrentUser + Environment.UserName, "Days left: 0" }, shown);
            }
        }

        [Fact]
        public void AttivaLicenza_WithoutLicence_OpensTheActivationForm()
        {
            using (new RevitSession())
            {
                bool shown = false;

                // The test passes as soon as the activation form becomes visible.
                WithForm<FRM_AttivaLicenza>(f => { shown = true; f.Close(); }, jobs.AttivaLicenza);

                Assert.True(shown);
            }
        }
    }
}
