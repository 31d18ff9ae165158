/*
 * Tests rebar sets, clones, freezing and solid-view settings by calling the code the commands run
 * after their licence checks, each test in its own session. Control bars are made with Bars and
 * grouped with RebarSet, and raising Idling is what generates the bars between them.
 * AggiornaTuttiRebarset rebuilds the sets after a test edits their parameters. Generated returns
 * the non-control bars of any set sorted by height, and HeightsCm turns their start heights into
 * numbers that can be compared exactly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using static Simplicity.Tests.TestModel;

namespace Simplicity.Tests
{
    /// <summary>Rebar sets, clones, freeze and solid view, behind the licence check.</summary>
    public class RebarSetTests
    {
        /// <summary>Straight 22 cm bars of 16 mm along X in the column (laid out if not yet), at y = -11 cm, at the given heights (cm).</summary>
        internal static Rebar[] Bars(Document doc, params double[] heights)
        {
            // Reuses the first family instance in the model, creating the column only when there
            // is none, so repeated calls add bars to one column.
            FamilyInstance column = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().FirstOrDefault() ?? Column(doc);
            // Reuses a bar type named Ø16 when one exists, so that BarTypes does not run twice in
            // one model.
            RebarBarType d16 = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>().FirstOrDefault(t => t.Name == "Ø16") ?? BarTypes(doc);
            // Each bar runs from x -11 to x 11 at y -11 and at the given height.
            return heights.Select(z => StraightBar(doc, column, d16, new XYZ(Cm(-11), Cm(-11), Cm(z)), new XYZ(Cm(11), Cm(-11), Cm(z)), XYZ.BasisZ)).ToArray();
        }

        /// <summary>
        /// Unlike the detail tests, hooks and bend radii are suppressed before the start point of
        /// bar position 0 is read.
        /// </summary>
        internal static XYZ Start(Rebar bar) => bar.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0)[0].GetEndPoint(0);

        private static int Get(Element e, Guid guid) => e.get_Parameter(guid).AsInteger();

        private static void Change(Document doc, Action change)
        {
            using (var t = new Transaction(doc, "user"))
            {
                t.Start();
                change();
                t.Commit();
            }
        }

        /// <summary>CMD_RebarSet behind its licence check, with the bars selected.</summary>
        private static void RebarSet(Document doc, params Rebar[] bars)
        {
            // Selects the bars through a new UIDocument over the model; the command reads its bars
            // from this selection.
            new UIDocument(doc).Selection.SetElementIds(bars.Select(b => b.Id).ToList());
            Assert.Equal(Result.Succeeded, new CMD_RebarSet().RebarSet(doc));
        }

        /// <summary>A set between bars at 10 and 290 cm, its bars generated when Revit is idle.</summary>
        private static Rebar[] GeneratedSet(RevitSession s)
        {
            Rebar[] ab = Bars(s.Doc, 10, 290);
            RebarSet(s.Doc, ab);
            // The generated bars appear only once Idling is raised.
            s.Controlled.RaiseIdling(s.UIApp);
            return ab;
        }

        /// <summary>
        /// Control bars (step references) are left out, as are bars whose set id is 0.
        /// </summary>
        private static Rebar[] Generated(Document doc) =>
            Cs_Filtri.getRebarsNotStepRef(doc).Where(r => Get(r, Cs_Costanti.GUIDE_REBAR_SET) > 0).OrderBy(r => Start(r).Z).ToArray();

        private static double[] HeightsCm(params Rebar[] bars) => bars.Select(r => Math.Round(Start(r).Z / Cm(1), 6)).ToArray();

        [Fact]
        public void RebarSet_OfTwoBars_GeneratesTheBarsBetweenThemWhenRevitIsIdle()
        {
            using (var s = new RevitSession())
            {
                Rebar[] ab = Bars(s.Doc, 10, 290);
                RebarSet(s.Doc, ab);

                Assert.Equal(2, Cs_Filtri.getRebarset(s.Doc, 1).Count);
                // The span from 10 to 290 is 280 and the spacing is 56, so there are five gaps and
                // four bars at 66, 122, 178 and 234.
                Assert.Equal(Cm(56), ab[0].get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_spacing).AsDouble(), 9);
                s.Controlled.RaiseIdling(s.UIApp);

                Rebar[] generated = Generated(s.Doc);
                // The four generated bars lie at the heights worked out from the spacing.
                Assert.Equal(new double[] { 66, 122, 178, 234 }, HeightsCm(generated));
                Assert.All(generated, r => Assert.Equal(1, Get(r, Cs_Costanti.GUIDE_REBAR_SET)));
                Assert.All(generated, r => Assert.Equal(Cm(22), r.LookupParameter("A").AsDouble(), 9));
                Assert.Equal(new[] { 5, 4, 3, 2 }, generated.Select(r => Get(r, Cs_Costanti.GUIDE_REBAR_SET_index)));
                // Together with the line above, indices run from 1 at the top control bar to 6 at
                // the bottom one.
                Assert.Equal(new[] { 6, 1 }, ab.Select(r => Get(r, Cs_Costanti.GUIDE_REBAR_SET_index)));

                // three bars selected out of order: the set runs from the lowest to the highest, every bar kept
                Rebar[] c = Bars(s.Doc, 30, 270, 150);
                RebarSet(s.Doc, c);
                s.Controlled.RaiseIdling(s.UIApp);
                // The control bars that are selected keep their elements, so they are not deleted
                // and recreated.
                Assert.True(c[0].IsValidObject && c[1].IsValidObject);
                // The span from 30 to 270 is 240 and the spacing is 40, and the bar at 150 stays
                // in the set as a control bar.
                Assert.Equal(new double[] { 30, 70, 110, 150, 190, 230, 270 }, HeightsCm(Cs_Filtri.getRebarset(s.Doc, 2).OrderBy(r => Start(r).Z).ToArray()));
            }
        }

        [Fact]
        public void RebarSetRebuild_AfterAControlBarChanged_RegeneratesTheBarsBetween()
        {
            using (var s = new RevitSession())
            {
                Rebar[] ab = GeneratedSet(s);
                var before = Generated(s.Doc).Select(r => r.Id).ToList();
                Change(s.Doc, () => ab[1].LookupParameter("A").Set(Cm(30)));

                new CS_ModuloComandi().AggiornaTuttiRebarset(s.Doc);

                Rebar[] generated = Generated(s.Doc);
                // Every generated bar is a new element after the rebuild.
                Assert.Empty(generated.Select(r => r.Id).Intersect(before));
                // A goes from 22 at the bottom to 30 at the top across five gaps, a step of 1.6,
                // which gives 23.6, 25.2, 26.8 and 28.4.
                Assert.Equal(new[] { 23.6, 25.2, 26.8, 28.4 }, generated.Select(r => Math.Round(r.LookupParameter("A").AsDouble() / Cm(1), 6)));

                // distribution by number of bars instead of spacing
                Change(s.Doc, () =>
                {
                    ab[0].get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_type).Set(1);
                    ab[0].get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_Number).Set(3);
                });
                new CS_ModuloComandi().AggiornaTuttiRebarset(s.Doc);
                // Three bars in all, counting both control bars, leave one generated bar midway:
                // (10 + 290) / 2 = 150.
                Assert.Equal(new double[] { 150 }, HeightsCm(Generated(s.Doc)));
            }
        }

        [Fact]
        public void RebarSetAddRemoveControl_OnAGeneratedBar_MakesItAControlBarTheSetPassesThrough()
        {
            using (var s = new RevitSession())
            {
                Rebar[] ab = GeneratedSet(s);
                Rebar bar = Generated(s.Doc)[1];
                // A generated bar passes the rebar-set selection filter.
                Assert.True(new RebarSetSelectionFilter().AllowElement(bar));
                void Toggle(Rebar r) => Change(s.Doc, () =>
                {
                    Parameter control = r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef);
                    // Switches the control flag between 0 and 1.
                    control.Set(control.AsInteger() == 0 ? 1 : 0);
                });
                Toggle(bar);
                // 168 cm, three spacings, from the bar at 122 to the last control bar: the bar at 178 is there too
                new CS_ModuloComandi().AggiornaTuttiRebarset(s.Doc);
                Assert.Equal(new double[] { 66, 178, 234 }, HeightsCm(Generated(s.Doc)));
                // The new control bar is moved 6 along Y, from y -11 to y -5.
                Change(s.Doc, () => bar.Location.Move(new XYZ(0, Cm(6), 0)));

                // CMD_RebarSetAggiorna with a generated bar of the set selected
                s.UIDoc.Selection.SetElementIds(new[] { Generated(s.Doc)[0].Id });
                Assert.Equal(Result.Succeeded, new CMD_RebarSetAggiorna().Aggiorna(s.UIDoc));

                Assert.True(bar.IsValidObject);
                Rebar[] generated = Generated(s.Doc);
                Assert.Equal(new double[] { 66, 178, 234 }, HeightsCm(generated));
                // The bar at 66 is halfway between -11 and -5, giving -8; the bar at 178 is a
                // third of the way from -5 down to -11, giving -7, and the bar at 234 two thirds
                // of the way, giving -9.
                Assert.Equal(new[] { -8.0, -7.0, -9.0 }, generated.Select(r => Math.Round(Start(r).Y / Cm(1), 6)));

                // the set's first bar no longer a control bar: the set is rebuilt from the bar at 122
                Toggle(ab[0]);
                new CS_ModuloComandi().AggiornaTuttiRebarset(s.Doc);
                // The first bar is no longer a control bar, so the rebuild deletes it.
                Assert.False(ab[0].IsValidObject);
                Assert.Equal(new double[] { 178, 234 }, HeightsCm(Generated(s.Doc)));
            }
        }

        [Fact]
        public void RebarSetCopy_IsANewSetRebuiltOnItsOwn()
        {
            using (var s = new RevitSession())
            {
                GeneratedSet(s);
                // CMD_RebarSetCopy in a 3D view: the bars of the picked bar's set, 1 ft along normal x bar
                Change(s.Doc, () =>
                {
                    foreach (Rebar r in Cs_Filtri.getRebarset(s.Doc, 1))
                        s.Doc.GetElement(ElementTransformUtils.CopyElement(s.Doc, r.Id, XYZ.BasisY).First()).get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Set(2);
                });
                // Changing one bar of the copy must not alter set 1.
                Change(s.Doc, () => Cs_Filtri.getRebarset(s.Doc, 2).First().LookupParameter("A").Set(Cm(30)));

                new CS_ModuloComandi().AggiornaTuttiRebarset(s.Doc);

                Assert.Equal(6, Cs_Filtri.getRebarset(s.Doc, 1).Count);
                // Set 1 keeps its six bars, all with A of 22.
                Assert.All(Cs_Filtri.getRebarset(s.Doc, 1), r => Assert.Equal(Cm(22), r.LookupParameter("A").AsDouble(), 9));
                var copy = Cs_Filtri.getRebarset(s.Doc, 2).OrderBy(r => Start(r).Z).ToList();
                Assert.Equal(new double[] { 10, 66, 122, 178, 234, 290 }, HeightsCm(copy.ToArray()));
                // The copies lie 1 further along Y than the bars they came from.
                Assert.All(copy, r => Assert.Equal(Cm(-11) + 1, Start(r).Y, 9));
                // A goes from 30 at the bottom to 22 at the top, a step of 1.6 per gap.
                Assert.Equal(new[] { 30, 28.4, 26.8, 25.2, 23.6, 22 }, copy.Select(r => Math.Round(r.LookupParameter("A").AsDouble() / Cm(1), 6)));
            }
        }

        [Fact]
        public void RebarSetExplode_KeepsTheBarsOutsideAnySet()
        {
            using (var s = new RevitSession())
            {
                GeneratedSet(s);
                // CMD_RebarSetExplode with a bar of set 1 selected
                Change(s.Doc, () =>
                {
                    // Setting every set id to 0 leaves the bars in place but in no set.
                    foreach (Rebar r in Cs_Filtri.getRebarset(s.Doc, 1)) r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Set(0);
                });
                var bars = Cs_Filtri.getAllRebar(s.Doc).Select(r => r.Id).ToList();

                new CS_ModuloComandi().AggiornaTuttiRebarset(s.Doc);

                Assert.Equal(6, bars.Count);
                // No bar is added or deleted by the rebuild.
                Assert.Equal(bars, Cs_Filtri.getAllRebar(s.Doc).Select(r => r.Id));
                Assert.Empty(Cs_Filtri.getAllRebarset(s.Doc, null));
            }
        }

        [Fact]
        public void BarOutsideAnySetOrNotAControlBar_IsRefusedAndNothingIsRebuilt()
        {
            using (var s = new RevitSession())
            {
                Rebar alone = Bars(s.Doc, 150)[0];
                // A bar in no set is refused by the filter.
                Assert.False(new RebarSetSelectionFilter().AllowElement(alone));
                Rebar[] ab = GeneratedSet(s);
                Rebar generated = Generated(s.Doc)[0];
                Change(s.Doc, () => ab[1].LookupParameter("A").Set(Cm(30)));
                var bars = Cs_Filtri.getAllRebar(s.Doc).Select(r => r.Id).ToList();

                using (var t = new Transaction(s.Doc, "rebarSet"))
                {
                    t.Start();
                    new CS_ModuloComandi().AggiornaRebarSet(alone, s.Doc);
                    // Neither a bar outside any set nor a generated bar causes a rebuild.
                    new CS_ModuloComandi().AggiornaRebarSet(generated, s.Doc);
                    t.Commit();
                }

                Assert.False(new RebarSetSelectionFilter().AllowElement(alone));
                Assert.Equal(bars, Cs_Filtri.getAllRebar(s.Doc).Select(r => r.Id));
                // The generated bar still has A of 22 even though the top control bar now has 30,
                // so the set was not rebuilt.
                Assert.Equal(Cm(22), generated.LookupParameter("A").AsDouble(), 9);
                Assert.Single(Cs_Filtri.getAllRebarset(s.Doc, null));
            }
        }

        [Fact]
        public void RebarSetShowStepRefOnly_FilterFindsTheGeneratedBarsAndTheButtonCycles()
        {
            using (var s = new RevitSession())
            {
                GeneratedSet(s);
                Bars(s.Doc, 150);

                // Creates the filter under its default name.
                ParameterFilterElement filter = new CS_ModuloComandi().CreateRebarsetFilter(s.Doc, Properties.Resources.DEFAULT_RebarsetFilter);

                Assert.Same(filter, Cs_Filtri.GetFilter(s.Doc, Properties.Resources.DEFAULT_RebarsetFilter));
                // The filter passes exactly the generated bars, and neither the control bars nor
                // the lone bar at 150.
                Assert.Equal(Generated(s.Doc).Select(r => r.Id),
                    new FilteredElementCollector(s.Doc).OfClass(typeof(Rebar)).WherePasses(filter.GetElementFilter()).Cast<Rebar>().OrderBy(r => Start(r).Z).Select(r => r.Id));
                int[] states = Enumerable.Range(0, 3).Select(i =>
                {
                    Cs_PannelloSimplicity.Instance.ToggleRebarsetHideNotStepRef();
                    return CS_Variabili.HideNotStepRef;
                }).ToArray();
                // Three presses give 1, 2 and then 0, one step further each time and back to the
                // start.
                Assert.Equal(new[] { 1, 2, 0 }, states);
            }
        }

        [Fact]
        public void RebarSoildOscured_ControlBarsSolidInA3DView_GeneratedBarsAreSolidThereToo()
        {
            using (var s = new RevitSession())
            {
                View3D view = View3D.Create3D(s.Doc, "3D", new XYZ(-1, -1, 1));
                Rebar[] ab = Bars(s.Doc, 10, 290);
                // CMD_RebarSoildOscured with the two bars selected
                Change(s.Doc, () =>
                {
                    foreach (Rebar r in ab)
                    {
                        r.SetSolidInView(view, true);
                        // Both control bars are solid and not unobscured in the 3D view before the
                        // set is made.
                        r.SetUnobscuredInView(view, false);
                    }
                });

                RebarSet(s.Doc, ab);
                s.Controlled.RaiseIdling(s.UIApp);

                Assert.Equal(4, Generated(s.Doc).Length);
                // Every generated bar has the same view settings as the control bars.
                Assert.All(Generated(s.Doc), r => Assert.True(r.IsSolidInView(view) && !r.IsUnobscuredInView(view)));
            }
        }

        [Fact]
        public void RebarCreateClone_AChangeOfACloneIsCarriedToTheOthersWhenRevitIsIdle()
        {
            using (var s = new RevitSession())
            {
                Rebar[] bars = Bars(s.Doc, 10, 150, 290);
                var command = new CMD_RebarCreateClone();
                // no Clone id yet: the command binds it and numbers the picked bars 1
                Change(s.Doc, () => typeof(CMD_RebarCreateClone).GetMethod("CreaSharedParameter", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(command, new object[] { Cs_Costanti.GUIDE_CloneId, s.Doc }));
                Change(s.Doc, () =>
                {
                    bars[0].get_Parameter(Cs_Costanti.GUIDE_CloneId).Set(1);
                    // The first and third bars share clone id 1; the middle bar has no clone id
                    // and acts as the check.
                    bars[2].get_Parameter(Cs_Costanti.GUIDE_CloneId).Set(1);
                });

                Change(s.Doc, () => bars[2].LookupParameter("A").Set(Cm(18)));
                // Until Idling is raised the change has not reached the other clone.
                Assert.Equal(Cm(22), bars[0].LookupParameter("A").AsDouble(), 9);
                s.Controlled.RaiseIdling(s.UIApp);

                Assert.Equal(Cm(18), bars[0].LookupParameter("A").AsDouble(), 9);
                // The middle bar is not a clone and keeps its A of 22.
                Assert.Equal(Cm(22), bars[1].LookupParameter("A").AsDouble(), 9);
            }
        }

        [Fact]
        public void RebarFreez_WritesTheBarsGeometryIntoFreezedParameters()
        {
            string file = CS_FileUtility.GetSharedParameterFile();
            // Freezing adds parameters to the shared parameter file, so its text is saved here and
            // written back in finally.
            string content = File.ReadAllText(file);
            try
            {
                using (var s = new RevitSession())
                {
                    Rebar bar = Bars(s.Doc, 10)[0];
                    // Freez is private and is reached through reflection inside a transaction.
                    Change(s.Doc, () => typeof(CMD_RebarFreez).GetMethod("Freez", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(new CMD_RebarFreez(), new object[] { bar, s.Doc }));

                    Assert.Equal(1, Get(bar, Cs_Costanti.GUIDE_RebarFreezed));
                    // The frozen origin is the bar's start point: -11, -11 and 10.
                    Assert.Equal(new double[] { -11, -11, 10 }, new[] { Cs_Costanti.GUIDE_RebarX0Freezed, Cs_Costanti.GUIDE_RebarY0Freezed, Cs_Costanti.GUIDE_RebarZ0Freezed }
                        .Select(g => Math.Round(bar.get_Parameter(g).AsDouble() / Cm(1), 6)));
                    Assert.Equal(Cm(22), bar.LookupParameter("A_Freezed").AsDouble(), 9);
                    // The frozen A is bound in the RebarFreezParameter group.
                    Assert.Contains(SharedParameters(s.Doc, "RebarFreezParameter"), d => d.Name == "A_Freezed");
                }
            }
            finally
            {
                File.WriteAllText(file, content);
            }
        }

    }
}
