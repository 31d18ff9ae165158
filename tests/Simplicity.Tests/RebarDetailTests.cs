/*
 * Tests the rebar-detail commands by calling the code each command runs after its licence check.
 * Each test gets a fresh session, a column, a section of the column's XZ plane and four bars of
 * one bar type, all built by the constructor. AddAll and UpdateSelected reproduce the command
 * bodies, and Value reads detail parameters with doubles rounded so that exact equality holds.
 * Picks are queued with Selection.QueuePick before the code under test asks for them, and dialogs
 * are driven by calling their private handlers through reflection. Dispose puts back the static
 * switches and the shared parameter file so that every test starts from the same state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Xunit;
using static Simplicity.Tests.TestModel;
using View = Autodesk.Revit.DB.View;

namespace Simplicity.Tests
{
    /// <summary>The 2D rebar details, from behind the licence check, on a 30 x 30 cm column seen in
    /// a section of its XZ plane: an L bar (the first rebar), a bar across the column and one up it, all three in the
    /// view's plane, and one edge-on to the view.</summary>
    public class RebarDetailTests : IDisposable
    {
        private readonly RevitSession s;
        private readonly Document doc;
        private readonly FamilyInstance column;
        private readonly RebarBarType d16;
        private readonly View view;
        private readonly Rebar lBar, across, up, edgeOn;
        /// <summary>
        /// Every test object gets its own command module, and its methods are the ones under test.
        /// </summary>
        private readonly CS_ModuloComandi modulo = new CS_ModuloComandi();
        /// <summary>
        /// A field initializer, so the file is read before the constructor body runs and before any
        /// detail can add parameters to it; Dispose writes this text back.
        /// </summary>
        private readonly string sharedParameters = File.ReadAllText(CS_FileUtility.GetSharedParameterFile());

        public RebarDetailTests()
        {
            (CS_Variabili.RebarLengthUnitTypeId, CS_Variabili.RebarLengthDecimalPlace) = (UnitTypeId.Centimeters, 1);   // the default settings
            s = new RevitSession();
            doc = s.Doc;
            // Queued picks and the two static lists outlive a test object, so they are cleared to
            // stop one test's leftovers from showing up in the next test's assertions.
            Selection.ClearPicks();
            CS_ModuloComandi.Lst_exception.Clear();
            CS_ModuloComandi.Lst_failur.Clear();
            column = Column(doc);
            d16 = BarTypes(doc);
            // The section's transform maps its local Y to world Z and its local Z to world -Y, so
            // the view looks at the world XZ plane in which the column's bars are drawn.
            Transform t = Transform.Identity;
            (t.BasisY, t.BasisZ) = (XYZ.BasisZ, -XYZ.BasisY);
            // The box spans -5..5 across, -1..12 upward and -1..1 in depth, in the section's local
            // axes.
            view = ViewSection.CreateAt(doc, "Column", new BoundingBoxXYZ { Min = new XYZ(-5, -1, -1), Max = new XYZ(5, 12, 1), Transform = t });
            // AddAll filters bars against doc.ActiveView.ViewDirection, so the section must be
            // active before any detail is added.
            s.UIDoc.ActiveView = view;
            using (var bar = new Transaction(doc, "L bar"))
            {
                bar.Start();
                // Single throws unless exactly one loaded rebar shape has this name, so the test
                // fails at once if the shape is missing or duplicated.
                lBar = Rebar.CreateFromRebarShape(doc, new FilteredElementCollector(doc).OfClass(typeof(RebarShape)).Cast<RebarShape>()
                    .Single(r => r.Name == "11"), d16, column, new XYZ(Cm(-11), 0, Cm(100)), XYZ.BasisX, XYZ.BasisZ);
                bar.Commit();
            }
            // Horizontal at height 150 from x -11 to x 11, so its one segment is 22 long, which
            // gives the "22" text asserted later.
            across = StraightBar(doc, column, d16, new XYZ(Cm(-11), 0, Cm(150)), new XYZ(Cm(11), 0, Cm(150)), XYZ.BasisY);
            // Vertical at x -11 from 5 to 295, so its length is 290, the "290" text asserted
            // later.
            up = StraightBar(doc, column, d16, new XYZ(Cm(-11), 0, Cm(5)), new XYZ(Cm(-11), 0, Cm(295)), XYZ.BasisY);
            // Built with BasisX where the other straight bars use BasisY; AddAll's dot-product
            // test then leaves this bar without a detail.
            edgeOn = StraightBar(doc, column, d16, new XYZ(Cm(11), 0, Cm(5)), new XYZ(Cm(11), 0, Cm(295)), XYZ.BasisX);
        }

        /// <summary>Puts back the shared parameter file (adding a detail adds the bars' parameters to it) and the switches tests turn.</summary>
        public void Dispose()
        {
            File.WriteAllText(CS_FileUtility.GetSharedParameterFile(), sharedParameters);
            CS_Variabili.dynamicDetailRefreshActivated = true;
            CS_ModuloComandi.stopBoringMe = false;
            s.Dispose();
        }

        private void SetComments(params Rebar[] bars)
        {
            // Turned off first so the comment change does not reach the details by itself; only
            // the code under test can then carry it across. Dispose turns it back on.
            CS_Variabili.dynamicDetailRefreshActivated = false;
            using (var t = new Transaction(doc, "comments"))
            {
                t.Start();
                foreach (Rebar bar in bars) bar.get_Parameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS).Set("changed");
                t.Commit();
            }
        }

        /// <summary>What CMD_AggiornaSelected does after the licence check.</summary>
        private void UpdateSelected()
        {
            ICollection<ElementId> selected = s.UIDoc.Selection.GetElementIds();
            // Only rebar details whose ids are in the selection are passed on, so a selected bar
            // contributes nothing, as the last test checks.
            modulo.AggiornaDettaglibarre(doc, Cs_Filtri.getAllRebarDetails(doc).Where(e => selected.Contains(e.Id)).ToList());
        }

        /// <summary>
        /// Loads the detail family at the latest release, and its symbol is what
        /// FindDefaultFamilySymbol returns; tests call it before adding details.
        /// </summary>
        private FamilySymbol Latest() => DetailFamily(doc, "Rebar detail", Properties.Resources.LAST_RELEASE);

        /// <summary>
        /// Single throws when a bar has no detail or has more than one, so each call also asserts
        /// that the bar has exactly one detail.
        /// </summary>
        private static FamilyInstance DetailOf(Document doc, Rebar bar) => Cs_Filtri.getAllRebarDetails(doc, bar.Id.IntegerValue).Single();

        private static XYZ At(Element e) => ((LocationPoint)e.Location).Point;

        /// <summary>
        /// Hooks and bend radii are not suppressed here; the start point is taken from the first
        /// curve of bar position 0.
        /// </summary>
        private static XYZ Start(Rebar bar) => bar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0].GetEndPoint(0);

        private static object Value(Element e, Guid guid)
        {
            Parameter p = e.get_Parameter(guid);
            // Doubles are rounded to 9 places so they can be compared with Assert.Equal; an
            // integer is boxed, and any other value is read as a string, which is null when the
            // parameter holds no value.
            return p.StorageType == StorageType.Double ? Math.Round(p.AsDouble(), 9) : p.StorageType == StorageType.Integer ? (object)p.AsInteger() : p.AsString();
        }

        private void Move(Element e, XYZ by)
        {
            using (var t = new Transaction(doc, "move"))
            {
                t.Start();
                e.Location.Move(by);
                t.Commit();
            }
        }

        /// <summary>What CMD_AddAll does for one picked host after the licence check.</summary>
        private void AddAll(params Element[] picked)
        {
            Selection.QueuePick(picked);
            // The host comes from the queued picks; if the queue holds only a bar, this call ends
            // in OperationCanceledException, as the last test shows.
            Element host = modulo.SelectIstanzaElementHostRebar(doc);
            FamilySymbol type = modulo.FindDefaultFamilySymbol(doc);
            foreach (Rebar bar in Cs_Filtri.getAllRebarFromHostID(doc, host.Id))
                if (Math.Abs(bar.GetShapeDrivenAccessor().Normal.DotProduct(doc.ActiveView.ViewDirection)) >= 0.001)
                    modulo.CheckAndAddDetailRebar(doc, bar, type);
        }

        /// <summary>
        /// Calls a private instance handler by name, with the form itself as the sender.
        /// </summary>
        private static void Handler(object form, string method, EventArgs e) =>
            form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, e });

        [Fact]
        public void AddAll_PlacesALinkedFilledDetailBesideEachBarInTheViewPlane()
        {
            Latest();
            using (var t = new Transaction(doc, "partition"))
            {
                t.Start();
                // The vertical bar becomes a set of 3 bars spaced 20 apart, with the first and
                // last positions included.
                up.GetShapeDrivenAccessor().SetLayoutAsFixedNumber(3, Cm(20), true, true, true);
                foreach (Rebar bar in new[] { up, edgeOn })
                {
                    // The vertical bar and the edge-on bar get the same partition and number, and
                    // this shared value is what the total partition number counts.
                    bar.get_Parameter(BuiltInParameter.NUMBER_PARTITION_PARAM).Set("P");
                    bar.get_Parameter(BuiltInParameter.REBAR_NUMBER).Set("3");
                }
                t.Commit();
            }
            // The bar is queued ahead of the column, yet the host is still the column, and details
            // appear for all three bars that lie in the view plane.
            AddAll(across, column);

            // Details come back in creation order, and the edge-on bar has none.
            Assert.Equal(new[] { lBar.Id, across.Id, up.Id }, Cs_Filtri.getAllRebarDetails(doc).Select(d => new ElementId(d.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger())));
            FamilyInstance detail = DetailOf(doc, across);
            Assert.Equal(view.Id, detail.OwnerViewId);
            // The detail sits at the bar's start, moved along X by 1.2 times the bar length
            // asserted two lines below.
            Assert.True(At(detail).IsAlmostEqualTo(Start(across) + XYZ.BasisX * Cm(22) * 1.2));
            Assert.Equal(Math.Round(d16.get_Parameter(BuiltInParameter.REBAR_BAR_DIAMETER).AsDouble(), 9), Value(detail, Cs_Costanti.GUIDE_DiametroBarra));
            Assert.Equal(Math.Round(Cm(22), 9), Value(detail, Cs_Costanti.GUIDE_RebarLenght));
            Assert.Equal("22", Value(detail, Cs_Costanti.GUIDE_ATxt[0]));
            // Line endpoints run from (0.5, 0.5) to (0.5 + length, 0.5), which is a horizontal
            // line as long as the bar, with its view flag set to 1.
            Assert.Equal(new object[] { 0.5, 0.5, Math.Round(0.5 + Cm(22), 9), 0.5, 1 }, new[] { Cs_Costanti.GUIDE_X1_Line[0], Cs_Costanti.GUIDE_Y1_Line[0],
                Cs_Costanti.GUIDE_Xf_Line[0], Cs_Costanti.GUIDE_Yf_Line[0], Cs_Costanti.GUIDE_viewLine[0] }.Select(g => Value(detail, g)));
            Assert.Equal("290", Value(DetailOf(doc, up), Cs_Costanti.GUIDE_ATxt[0]));
            // The vertical bar's 4 is its three laid-out bars plus the single edge-on bar that
            // shares its partition and number.
            Assert.Equal(new object[] { 1, 1, 4 }, new[] { lBar, across, up }.Select(b => Value(DetailOf(doc, b), Cs_Costanti.GUIDE_TOTAL_PARTITION_NUMBER)));
            Assert.Empty(CS_ModuloComandi.Lst_exception);
        }

        [Fact]
        public void UpdateSelected_RefreshesTheSelectedDetailsAndGivesTheFamilyTheFirstBarsSharedParameters()
        {
            Latest();
            AddAll(column);
            SetComments(lBar, across, up);
            using (var t = new Transaction(doc, "detail scale"))
            {
                t.Start();
                // One detail's own setting is changed before the update, so the refreshed values
                // in the assertions must still come out as shown.
                DetailOf(doc, lBar).get_Parameter(Cs_Costanti.GUIDE_showRealDim).Set(0.5);
                t.Commit();
            }
            // Set beforehand to the value that ticking the failure dialog's ck_StopBoring gives in
            // the old-release test.
            CS_ModuloComandi.stopBoringMe = true;
            s.UIDoc.Selection.SetElementIds(new[] { DetailOf(doc, lBar).Id, DetailOf(doc, across).Id });

            UpdateSelected();

            // The vertical bar's detail was not selected, so its comment stays empty even though
            // the bar's comment changed.
            Assert.Equal(new object[] { "changed", "changed", "" }, new[] { lBar, across, up }.Select(b => Value(DetailOf(doc, b), Cs_Costanti.GUIDE_commento)));
            Assert.Equal(lBar.LookupParameter("B").AsDouble(), DetailOf(doc, lBar).LookupParameter("B").AsDouble());
            Assert.Equal(new object[] { "101", "31", Math.Round(Cm(131.6), 9) }, new[] { Cs_Costanti.GUIDE_ATxt[0], Cs_Costanti.GUIDE_ATxt[1], Cs_Costanti.GUIDE_RebarLenghtAprox }.Select(g => Value(DetailOf(doc, lBar), g)));
            // The family gets the shared parameters A and B, which come from the first bar (the L
            // bar), not from every bar.
            Assert.Equal(new[] { "A", "B" }, SharedParameters(doc, "ExternalParameter").Select(d => d.Name));
            Assert.Empty(CS_ModuloComandi.Lst_exception);
        }

        [Fact]
        public void MoveDetails_ArrowsPutTheDetailsOfBarsInTheViewPlaneBesideTheirBar()
        {
            Latest();
            AddAll(column);
            modulo.CheckAndAddDetailRebar(doc, edgeOn, Latest());
            XYZ edgeOnAt = At(DetailOf(doc, edgeOn));
            // A bar is queued between the two details, and the picks are made through the detail
            // selection filter.
            Selection.QueuePick(DetailOf(doc, across), across, DetailOf(doc, edgeOn));

            using (var form = new FRM_MoveDetails(s.UIDoc.Selection.PickObjects(ObjectType.Element, new DettaglioBarraSelectionFilter(), " "), doc))
            {
                RevitSession.Invoke(form, "btSu_Click");
                // The Su button puts the detail 2.5 above the bar start.
                Assert.True(At(DetailOf(doc, across)).IsAlmostEqualTo(Start(across) + XYZ.BasisZ * 2.5));
                RevitSession.Invoke(form, "btSinistra_Click");
                // The result is measured from the bar start again and not from the position left
                // by Su, so each button sets the position instead of adding to it.
                Assert.True(At(DetailOf(doc, across)).IsAlmostEqualTo(Start(across) - XYZ.BasisX * 2.5));
            }
            // The edge-on bar's detail was picked too, but it stays where it was.
            Assert.True(At(DetailOf(doc, edgeOn)).IsAlmostEqualTo(edgeOnAt));
        }

        [Fact]
        public void MoveDetails_SkipsADetailLinkedToNoBarAndMovesTheOthers()
        {
            Latest();
            AddAll(column);
            FamilyInstance toColumn = DetailOf(doc, lBar), orphan = DetailOf(doc, up);
            using (var t = new Transaction(doc, "relink"))
            {
                t.Start();
                // One detail now points at the column, which is not a bar, and deleting the
                // vertical bar leaves its detail pointing at nothing; the move must get past both.
                toColumn.get_Parameter(Cs_Costanti.GUIDE_IDelemento).Set(column.Id.IntegerValue);
                doc.Delete(up.Id);
                t.Commit();
            }
            Selection.QueuePick(toColumn, orphan, DetailOf(doc, across));

            using (var form = new FRM_MoveDetails(s.UIDoc.Selection.PickObjects(ObjectType.Element, new DettaglioBarraSelectionFilter(), " "), doc))
                RevitSession.Invoke(form, "btSu_Click");

            Assert.True(At(DetailOf(doc, across)).IsAlmostEqualTo(Start(across) + XYZ.BasisZ * 2.5));
        }

        [Fact]
        public void UpdateSelected_GivesTheFamilyTheFirstBarsOneMissingSharedParameter()
        {
            using (var t = new Transaction(doc, "delete"))
            {
                t.Start();
                doc.Delete(lBar.Id);
                t.Commit();
            }
            Latest();
            AddAll(column);
            CS_ModuloComandi.stopBoringMe = true;
            s.UIDoc.Selection.SetElementIds(new[] { DetailOf(doc, across).Id });

            UpdateSelected();

            // With the L bar deleted, the first bar is the one across, so its A is the parameter
            // the family gains.
            Assert.Equal(across.LookupParameter("A").AsDouble(), DetailOf(doc, across).LookupParameter("A")?.AsDouble());
        }

        [Fact]
        public void ReorderOneTouch_AlignsThePickedDetailWithItsBarAlongTheNearerAxis()
        {
            Latest();
            AddAll(column);
            FamilyInstance detail = DetailOf(doc, across);
            // The move is 0.3 along X and 2 along Z, on top of the offset the detail was given
            // when it was placed.
            Move(detail, new XYZ(0.3, 0, 2));
            XYZ before = At(detail);
            Selection.QueuePick(across, detail);

            Reference picked = s.UIDoc.Selection.PickObject(ObjectType.Element, new DettaglioBarraSelectionFilter(), " ");
            using (var t = new Transaction(doc, "muovi"))
            {
                t.Start();
                modulo.ReorderOnetouch(doc.GetElement(picked.ElementId), s.UIDoc);
                t.Commit();
            }

            // The detail takes the bar start's X and keeps its own Z.
            Assert.True(At(detail).IsAlmostEqualTo(new XYZ(Start(across).X, 0, before.Z)));
        }

        [Fact]
        public void ReorderAll_AlignsEveryDetailOfThePickedHost()
        {
            Latest();
            AddAll(column);
            // The move of 5 in Z is the part each detail should keep once it is aligned.
            foreach (Rebar bar in new[] { across, up }) Move(DetailOf(doc, bar), new XYZ(0.3, 0, 5));
            Selection.QueuePick(column);

            Element host = modulo.SelectIstanzaElementHostRebar(doc);
            foreach (Rebar bar in Cs_Filtri.getAllRebarFromHostID(doc, host.Id))
                foreach (FamilyInstance det in Cs_Filtri.getAllRebarDetails(doc, bar.Id.IntegerValue))
                    using (var t = new Transaction(doc, "muovi"))
                    {
                        t.Start();
                        modulo.ReorderOnetouch(det, s.UIDoc);
                        t.Commit();
                    }

            Assert.True(At(DetailOf(doc, across)).IsAlmostEqualTo(new XYZ(Start(across).X, 0, Start(across).Z + 5)));
            // For the vertical bar the X offset is removed as well, which leaves the detail
            // exactly 5 above the bar start.
            Assert.True(At(DetailOf(doc, up)).IsAlmostEqualTo(Start(up) + XYZ.BasisZ * 5));
        }

        [Fact]
        public void SelectLinked_SelectsTheDetailsOfAPickedBarAndTheBarOfAPickedDetail()
        {
            Latest();
            AddAll(column);
            FamilyInstance detail = DetailOf(doc, across);

            Selection.QueuePick(detail, across);
            // The detail is queued before the bar, and the pick goes through the rebar filter.
            int rebId = doc.GetElement(s.UIDoc.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter())).Id.IntegerValue;
            s.UIDoc.Selection.SetElementIds(Cs_Filtri.getAllRebarDetails(doc).Where(det => det.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger() == rebId).Select(d => d.Id).ToList());
            Assert.Equal(new[] { detail.Id }, s.UIDoc.Selection.GetElementIds());

            Selection.QueuePick(up, detail);
            // The detail's link parameter holds the linked bar's integer id, which is then matched
            // against every bar's id.
            int linked = doc.GetElement(s.UIDoc.Selection.PickObject(ObjectType.Element, new DettaglioBarraSelectionFilter(), " ").ElementId).get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger();
            s.UIDoc.Selection.SetElementIds(Cs_Filtri.getAllRebar(doc).Where(reb => reb.Id.IntegerValue == linked).Select(r => r.Id).ToList());
            Assert.Equal(new[] { across.Id }, s.UIDoc.Selection.GetElementIds());
        }

        [Fact]
        public void Updater_ChangingABarsTypeCarriesItsDiameterToTheLinkedDetail()
        {
            Latest();
            AddAll(column);
            // Single throws unless the model has exactly one bar type with this name.
            RebarBarType d20 = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>().Single(b => b.Name == "Ø20");

            using (var t = new Transaction(doc, "bar type"))
            {
                t.Start();
                across.ChangeTypeId(d20.Id);
                t.Commit();
            }

            // The updater writes the new type's diameter, 20 mm in internal units, into the linked
            // detail.
            Assert.Equal(Math.Round(UnitUtils.ConvertToInternalUnits(20, UnitTypeId.Millimeters), 9), Value(DetailOf(doc, across), Cs_Costanti.GUIDE_DiametroBarra));
            // Only the detail linked to the changed bar is touched; the detail of the vertical bar
            // keeps its diameter.
            Assert.NotEqual(Value(DetailOf(doc, across), Cs_Costanti.GUIDE_DiametroBarra), Value(DetailOf(doc, up), Cs_Costanti.GUIDE_DiametroBarra));
        }

        [Fact]
        public void CheckRelease_ListsTheOldDetailsAndUpdateGivesThemTheLatestType()
        {
            FamilySymbol old = DetailFamily(doc, "Rebar detail 1", "1.0");
            // When only the old release is loaded, no default detail type is found.
            Assert.Null(modulo.FindDefaultFamilySymbol(doc));
            modulo.CheckAndAddDetailRebar(doc, across, old);
            FamilySymbol latest = Latest();
            AddAll(column);

            using (var form = new FRM_CheckDetailsRelease(doc, s.UIDoc))
            {
                ListView list = RevitSession.Field<ListView>(form, "lstDettagli");
                // Only the detail of release 1.0 is listed; the release is read from the third
                // column.
                Assert.Equal(new[] { "1.0" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
                FamilyInstance oldDetail = (FamilyInstance)list.Items[0].Tag;
                // The old detail's text parameter exists but has never been filled in.
                Assert.Null(Value(oldDetail, Cs_Costanti.GUIDE_ATxt[0]));

                RevitSession.Invoke(form, "btAggiorna_Click");

                Assert.Equal(latest.Id, oldDetail.GetTypeId());
                Assert.Equal("22", Value(oldDetail, Cs_Costanti.GUIDE_ATxt[0]));
                // After the update no detail on an old release is left.
                Assert.Empty(Cs_Filtri.getAllRebarDetailsNotUpdated(doc));
            }
        }

        [Fact]
        public void CheckShapeParameters_ListsTheShapeParametersTheDetailsLack()
        {
            // The shape's parameters L1 and L2 are not in the detail family, so they should appear
            // as missing.
            RebarShape shape = RebarShape.Create(doc, "L custom", RebarStyle.Standard, 0, new[] { "L1", "L2" }, new[] { Cm(20), Cm(10) }, new[] { Math.PI / 2 });
            using (var t = new Transaction(doc, "bar"))
            {
                t.Start();
                Rebar.CreateFromRebarShape(doc, shape, d16, column, new XYZ(Cm(-11), 0, Cm(50)), XYZ.BasisX, XYZ.BasisZ);
                t.Commit();
            }
            Latest();
            AddAll(column);

            using (var form = new FRM_CheckShapeSharedParameter(doc, s.UIDoc))
            {
                ListView list = RevitSession.Field<ListView>(form, "lstParametri");
                Assert.Equal(new[] { "L custom L1 1", "L custom L2 1" }, list.Items.Cast<ListViewItem>()
                    .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text))));
                form.Show();
                list.Items[0].Selected = true;
                string shown = RevitSession.Output(() => Handler(form, "lstParametri_MouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0)));
                // The last detail created, the one on the custom-shape bar, is the one shown for
                // the row double-clicked.
                Assert.Contains("shows elements " + Cs_Filtri.getAllRebarDetails(doc).Last().Id, shown);
            }
        }

        [Fact]
        public void ErrorList_ShowsTheOldReleaseDetailAndPostsCheckRelease()
        {
            FamilySymbol old = DetailFamily(doc, "Rebar detail 1", "1.0");
            modulo.CheckAndAddDetailRebar(doc, across, old);
            FamilyInstance detail = DetailOf(doc, across);

            using (var form = new FRM_FailureList(CS_ModuloComandi.Lst_failur, CS_ModuloComandi.Lst_exception, doc))
            {
                ListView list = RevitSession.Field<ListView>(form, "lstFailure");
                // A row holds the element id, the source name, the issue kind, and the description
                // and solution read from the resources in the current culture.
                Assert.Equal(new[] { detail.Id.ToString(), "Simplicity", RebarDetailException.notUpdateIssues,
                    Cs_PannelloSimplicity.rm.GetString("EXCEPTION_notUpdated_description", Cs_PannelloSimplicity.cI),
                    Cs_PannelloSimplicity.rm.GetString("EXCEPTION_notUpdated_Solution", Cs_PannelloSimplicity.cI) },
                    list.Items.Cast<ListViewItem>().Single().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(x => x.Text));
                form.Show();
                list.Items[0].Selected = true;
                Assert.Contains("shows elements " + detail.Id, RevitSession.Output(() => Handler(form, "lstFailure_MouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0))));

                // Any commands posted earlier are taken off first, so the next call returns only
                // what the button posts.
                UIApplication.TakePostedCommands();
                RevitSession.Invoke(form, "btn_CheckUpdated_Click");
                Assert.EndsWith("%Check%splitChek%Checkrelease", UIApplication.TakePostedCommands().Single().Name);
            }
        }

        [Fact]
        public void UpdateSelected_LeavesAnOldReleaseDetailAsItIsAndListsItInTheErrorDialog()
        {
            modulo.CheckAndAddDetailRebar(doc, across, DetailFamily(doc, "Rebar detail 1", "1.0"));
            modulo.CheckAndAddDetailRebar(doc, up, Latest());
            FamilyInstance old = DetailOf(doc, across), good = DetailOf(doc, up);
            using (var t = new Transaction(doc, "unfill"))
            {
                t.Start();
                // The good detail's text is blanked so that the update must write "290" again.
                good.get_Parameter(Cs_Costanti.GUIDE_ATxt[0]).Set("");
                t.Commit();
            }
            string[] listed = null;
            // The update shows the failure dialog modally, so an idle handler records its rows,
            // ticks ck_StopBoring and closes it so that the call can return.
            EventHandler close = (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<FRM_FailureList>().FirstOrDefault();
                if (dialog == null) return;
                listed = RevitSession.Field<ListView>(dialog, "lstFailure").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                RevitSession.Field<CheckBox>(dialog, "ck_StopBoring").Checked = true;
                dialog.Close();
            };
            Application.Idle += close;
            try
            {
                modulo.AggiornaDettaglibarre(doc, new List<FamilyInstance> { old, good });
            }
            finally
            {
                // Removed in finally so the handler cannot fire in later tests, even if the update
                // throws.
                Application.Idle -= close;
            }

            Assert.Equal(new[] { old.Id.ToString() }, listed);
            // Ticking the dialog's box sets this static switch to true.
            Assert.True(CS_ModuloComandi.stopBoringMe);
            // The old-release detail is left unfilled.
            Assert.Null(Value(old, Cs_Costanti.GUIDE_ATxt[0]));
            Assert.Equal("290", Value(good, Cs_Costanti.GUIDE_ATxt[0]));
        }

        [Fact]
        public void NothingPickedOrSelectedOrABarWithoutDetail_ChangesNothing()
        {
            Latest();
            AddAll(column);
            Selection.QueuePick(across);
            // A bar is not taken as a host, and once the queued picks run out the pick is
            // cancelled.
            Assert.Throws<Autodesk.Revit.Exceptions.OperationCanceledException>(() => modulo.SelectIstanzaElementHostRebar(doc));

            SetComments(across);
            s.UIDoc.Selection.SetElementIds(new[] { across.Id });
            // Only a bar is selected, so no detail is updated and its comment stays empty.
            UpdateSelected();
            Assert.Equal("", Value(DetailOf(doc, across), Cs_Costanti.GUIDE_commento));

            Selection.QueuePick(edgeOn);
            int rebId = doc.GetElement(s.UIDoc.Selection.PickObject(ObjectType.Element, new RebarSelectionFilter())).Id.IntegerValue;
            s.UIDoc.Selection.SetElementIds(Cs_Filtri.getAllRebarDetails(doc).Where(det => det.get_Parameter(Cs_Costanti.GUIDE_IDelemento).AsInteger() == rebId).Select(d => d.Id).ToList());
            // The edge-on bar has no detail, so nothing ends up selected.
            Assert.Empty(s.UIDoc.Selection.GetElementIds());
            // With refresh back on, a type change on a bar without a detail must go through
            // without recording an exception.
            CS_Variabili.dynamicDetailRefreshActivated = true;
            using (var t = new Transaction(doc, "bar type"))
            {
                t.Start();
                edgeOn.ChangeTypeId(up.GetTypeId());
                t.Commit();
            }
            Assert.Empty(CS_ModuloComandi.Lst_exception);
        }
    }
}
