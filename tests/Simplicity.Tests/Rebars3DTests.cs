/*
 * Drives the 3D rebar forms for footings, columns and beams from tests, and checks the Rebar
 * elements they create in a RevitSession model. Each test builds hosts and bar types, opens a form
 * with its preset dialog, and sets controls or grid cells. Private handlers are reached by
 * reflection through Field, Invoke and Call, and PresetOk chains the preset's OK into the form's
 * OK. The created bars are then read back through the static helpers, which give shape, type,
 * spacing, host and centreline end points, and checked against the numbers the covers and spacings
 * imply. Presets and files are written, reloaded and compared by a per-bar signature string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Xunit;
using static Simplicity.Tests.RevitSession;
using static Simplicity.Tests.TestModel;

namespace Simplicity.Tests
{
    /// <summary>3D rebars of beams, columns and foundations through their forms, and the presets. The tests
    /// begin behind the licence check, where CS_Add3DRebars opens the forms: a preset's OK then the form's OK is what
    /// sendPreset() runs when the preset dialog answers OK.</summary>
    public class Rebars3DTests
    {
        /// <summary>
        /// Absolute tolerance in internal length units, used for point, hash-free double and bound
        /// comparisons where an exact match would fail on floating-point rounding.
        /// </summary>
        private const double Tol = 1.0e-6;

        /// <summary>
        /// With no host every Rebar in the document is returned; with one, only bars whose host id
        /// matches, so a test can split the bars of two columns.
        /// </summary>
        private static List<Rebar> Rebars(Document doc, Element host = null) => new FilteredElementCollector(doc).OfClass(typeof(Rebar))
            .Cast<Rebar>().Where(r => host == null || r.GetHostId() == host.Id).ToList();

        /// <summary>
        /// Shape names such as "00", "11", "21" and "51" are what the tests group bars by; the
        /// stirrups are the "51" ones throughout.
        /// </summary>
        private static string ShapeName(Rebar r) => r.Document.GetElement(r.GetShapeId()).Name;
        private static string TypeName(Rebar r) => r.Document.GetElement(r.GetTypeId()).Name;
        /// <summary>
        /// AsDouble returns the spacing in Revit's internal units, which is why the tests compare
        /// it with Cm(...) values, not with the numbers typed into the forms.
        /// </summary>
        private static double Spacing(Rebar r) => r.get_Parameter(BuiltInParameter.REBAR_ELEM_BAR_SPACING).AsDouble();

        /// <summary>Every point of every bar position.</summary>
        private static List<XYZ> Points(Rebar r) => Enumerable.Range(0, r.NumberOfBarPositions)
            .SelectMany(i => r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, i))
            .SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) }).ToList();

        /// <summary>
        /// Creates a footing family with one symbol "F", places it with its top centre at
        /// topCenter, and gives it a single cover type on all three cover faces, so every face has
        /// the same cover.
        /// </summary>
        private static FamilyInstance Footing(Document doc, XYZ topCenter, double width, double length, double thickness, double cover)
        {
            // Footing width ends up along X and length along Y, as the bounds checks in the
            // footing tests show.
            FamilySymbol type = Family.Create(doc, "Footing", BuiltInCategory.OST_StructuralFoundation).AddSymbol("F");
            FamilyInstance footing = FamilyInstance.CreateFooting(type, Level(doc), topCenter, width, length, thickness);
            ElementId c = RebarCoverType.Create(doc, "cover", cover).Id;
            footing.SetCoverTypes(c, c, c);
            return footing;
        }

        /// <summary>
        /// Sets the combo's selected item to the single item of type T with that name and returns
        /// it; Single throws if the name is missing or appears twice, which fails the test early
        /// instead of picking a wrong bar type.
        /// </summary>
        private static T Pick<T>(ComboBox combo, string name) where T : Element => (T)(combo.SelectedItem = combo.Items.Cast<T>().Single(t => t.Name == name));

        /// <summary>
        /// Builds a foundation form for one footing and the preset dialog bound to that form's two
        /// bar grids, the same pairing CS_Add3DRebars uses, so preset OK fills these grids.
        /// </summary>
        private static (FRM_AddFoundationRebars, FRM_FoundationPreset) FoundationForms(Document doc, FamilyInstance footing)
        {
            var form = new FRM_AddFoundationRebars(doc, new List<FamilyInstance> { footing });
            // The preset gets the form's own grid instances, not copies, so rows it writes are
            // what the form's OK later turns into bars.
            return (form, new FRM_FoundationPreset(form, doc, Field<DataGridView>(form, "dtGrid1"), Field<DataGridView>(form, "dtGrid2")));
        }

        /// <summary>
        /// The column preset also gets the stirrup grid, because its OK fills longitudinal bars and
        /// stirrup zones at once.
        /// </summary>
        private static (FRM_AddColumnRebars, FRM_PilastriPreset) ColumnForms(Document doc, params FamilyInstance[] columns)
        {
            var form = new FRM_AddColumnRebars(doc, columns);
            return (form, new FRM_PilastriPreset(form, doc, Field<DataGridView>(form, "dtGrid1"), Field<DataGridView>(form, "dtGrid2"), Field<DataGridView>(form, "dtGrid_Staffe")));
        }

        /// <summary>A click on the button: the form takes the button's DialogResult, then the handlers run.</summary>
        private static void Click(Form form, string button) =>
            typeof(Button).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Field<Button>(form, button), new object[] { EventArgs.Empty });

        /// <summary>The preset dialog's OK, then, as sendPreset() does when the dialog closes with OK, the form's OK.</summary>
        private static void PresetOk(Form preset, Form form)
        {
            Click(preset, "btm_OK");
            // The preset's OK handler must leave DialogResult at OK; a validation failure resets
            // it, and then the form's OK would run on an empty grid.
            Assert.Equal(DialogResult.OK, preset.DialogResult);
            Invoke(form, "ok_btn_Click");
        }

        /// <summary>
        /// Finds the first non-public instance method with that name and that many parameters, so
        /// overloads are told apart only by argument count, and a public method is never found
        /// here.
        /// </summary>
        private static object Call(object owner, string method, params object[] args) =>
            owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(owner, args);

        /// <summary>The user drags with the left button, in a drawing panel, from one drawing point (feet) to another.</summary>
        private static void Drag(Form form, string panel, Func<XYZ, XYZ> pixel, XYZ from, XYZ to)
        {
            // Each mouse handler is named after the panel plus the event, for example
            // pn_grafica_MouseDown, and receives the panel as its sender.
            Panel pn = Field<Panel>(form, panel);
            // The order matters: a move without buttons lets the form find what lies under the
            // cursor, the press grabs it, the move with the left button drags it, and the release
            // drops it at the target.
            foreach (var (what, button, at) in new[] { ("MouseMove", MouseButtons.None, from), ("MouseDown", MouseButtons.Left, from),
                ("MouseMove", MouseButtons.Left, to), ("MouseUp", MouseButtons.Left, to) })
            {
                XYZ p = pixel(at);
                // Pixel coordinates are rounded to whole pixels, so the drop can land a little off
                // the intended point; the form's snapping is what brings it back onto a cover
                // corner.
                Call(form, panel + "_" + what, pn, new MouseEventArgs(button, 0, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0));
            }
        }

        [Fact]
        public void FoundationPresetLaysUBarsBothWaysInsideTheFooting()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                // Footing 200 by 150 with 50 thickness and 5 cover, top centre at the origin, so
                // the bars must lie inside X ±100, Y ±75 and Z between 0 and -50.
                FamilyInstance footing = Footing(s.Doc, XYZ.Zero, Cm(200), Cm(150), Cm(50), Cm(5));
                var (form, preset) = FoundationForms(s.Doc, footing);
                Pick<RebarBarType>(Field<ComboBox>(preset, "cmb_BarType1"), "Ø12");
                Field<TextBox>(preset, "txtSpacing1").Text = "250";          // mm, the project's unit; direction 2 keeps 200
                PresetOk(preset, form);

                List<Rebar> bars = Rebars(s.Doc);
                // Each direction gets a bottom U and a top upside-down U, so two directions give
                // four bars.
                Assert.Equal(4, bars.Count);                                  // a U and an upside-down U each way
                Assert.All(bars, r => Assert.Equal(footing.Id, r.GetHostId()));
                Assert.All(bars, r => Assert.Equal("21", ShapeName(r)));
                List<Rebar> dir1 = bars.Where(r => TypeName(r) == "Ø12").ToList(), dir2 = bars.Where(r => TypeName(r) == "Ø8").ToList();
                Assert.Equal(2, dir1.Count);
                // Direction 1 bars lie in planes normal to Y, so they run along X, the 200 side.
                Assert.All(dir1, r => Assert.True(r.GetShapeDrivenAccessor().Normal.IsAlmostEqualTo(XYZ.BasisY) || r.GetShapeDrivenAccessor().Normal.IsAlmostEqualTo(-XYZ.BasisY)));
                // Inside the covers the Y side is 150 - 2·5 = 140; at most 25 apart needs ceil(140
                // / 25) = 6 gaps, so 7 positions, and the spacing becomes 140 / 6 ≈ 23.3, not 25.
                Assert.All(dir1, r => Assert.Equal(7, r.NumberOfBarPositions));   // 140 cm at most 25 cm apart
                Assert.All(dir1, r => Assert.Equal(Cm(140) / 6, Spacing(r), 6));
                // Along X, 200 - 2·5 = 190; at most 20 apart needs ceil(190 / 20) = 10 gaps, so 11
                // positions exactly 19 apart.
                Assert.All(dir2, r => Assert.Equal(11, r.NumberOfBarPositions));  // 190 cm at most 20 cm apart
                Assert.All(dir2, r => Assert.Equal(Cm(19), Spacing(r), 6));
                // the bars stand square (no stray turn) inside the footing
                foreach (Rebar r in bars)
                {
                    foreach (Curve c in r.GetCenterlineCurves(false, true, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0))
                    {
                        // A segment is square to the axes when exactly two of its three direction
                        // components are zero; a slanted segment has fewer zeros and fails.
                        XYZ d = c.GetEndPoint(1) - c.GetEndPoint(0);
                        Assert.Equal(2, new[] { d.X, d.Y, d.Z }.Count(v => Math.Abs(v) < Tol));
                    }
                    // Strict bounds: touching a footing face or the top plane would fail, so every
                    // end point must lie within the covers.
                    Assert.All(Points(r), p => Assert.True(Math.Abs(p.X) < Cm(100) && Math.Abs(p.Y) < Cm(75) && p.Z < 0 && p.Z > -Cm(50)));
                }
            }
        }

        [Fact]
        public void FoundationDirection1RunsAlongTheLongerSideWhereverTheFootingStands()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                // Footing moved off the origin and raised to catch any placement that ignores the
                // footing's own location.
                XYZ c = new XYZ(Cm(500), Cm(300), Cm(20));
                // Width 150 along X and length 200 along Y, so the longer side now runs along Y.
                FamilyInstance footing = Footing(s.Doc, c, Cm(150), Cm(200), Cm(50), Cm(5));   // the longer side along Y
                var (form, preset) = FoundationForms(s.Doc, footing);
                Pick<RebarBarType>(Field<ComboBox>(preset, "cmb_BarType1"), "Ø12");
                PresetOk(preset, form);

                List<Rebar> bars = Rebars(s.Doc), dir1 = bars.Where(r => TypeName(r) == "Ø12").ToList();
                Assert.Equal(4, bars.Count);
                Assert.Equal(2, dir1.Count);
                // Direction 1 follows the longer side wherever it points, so here its planes are
                // normal to X and the bars run along Y.
                Assert.All(dir1, r => Assert.True(r.GetShapeDrivenAccessor().Normal.IsAlmostEqualTo(XYZ.BasisX) || r.GetShapeDrivenAccessor().Normal.IsAlmostEqualTo(-XYZ.BasisX)));
                // Inside covers 150 - 10 = 140 across X; with the default 20 maximum, ceil(140 /
                // 20) = 7 gaps give 8 positions.
                Assert.All(dir1, r => Assert.Equal(8, r.NumberOfBarPositions));                           // 140 cm at most 20 cm apart
                Assert.All(bars.Except(dir1), r => Assert.Equal(11, r.NumberOfBarPositions));             // 190 cm
                // Bounds are taken relative to the footing centre c: X within ±75, Y within ±100
                // and Z between c.Z and c.Z - 50.
                Assert.All(bars, r => Assert.All(Points(r), p => Assert.True(Math.Abs(p.X - c.X) < Cm(75) && Math.Abs(p.Y - c.Y) < Cm(100)
                    && p.Z < c.Z && p.Z > c.Z - Cm(50))));
            }
        }

        [Fact]
        public void FoundationCoverOffsetIsTypedInTheProjectsCoverUnit()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                var form = new FRM_AddFoundationRebars(s.Doc, new List<FamilyInstance> { Footing(s.Doc, new XYZ(Cm(-300), Cm(700), 0), Cm(180), Cm(160), Cm(60), Cm(6)) });
                // Setting Text alone must update the form's cover fields, since nothing else runs
                // before coprif1 and coprif2 are read.
                Field<TextBox>(form, "txtOffsetDir1").Text = "20";                                  // mm
                Field<TextBox>(form, "txtOffsetDir2").Text = "35";
                // OK moves the bars in by coprif - coprifStart, in feet
                Assert.Equal(Cm(2), Field<double>(form, "coprif1") - FRM_AddFoundationRebars.coprifStart, 9);
                Assert.Equal(Cm(3.5), Field<double>(form, "coprif2") - FRM_AddFoundationRebars.coprifStart, 9);
            }
        }

        [Fact]
        public void AFoundationFileLoadsAgainIntoTheSameForm()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                var (form, preset) = FoundationForms(s.Doc, Footing(s.Doc, XYZ.Zero, Cm(200), Cm(150), Cm(50), Cm(5)));
                // Only the preset's own OK handler runs, so the form's grids are filled but no
                // bars are created before the export.
                Invoke(preset, "btm_OK_Click");
                string fnd = Path.GetTempFileName();
                try
                {
                    // ExportFileFnn returns true on a successful write; the second argument is
                    // passed as true.
                    Assert.True((bool)Call(form, "ExportFileFnn", fnd, true));
                    // A second import into the same form checks that existing row counts are
                    // replaced, not added to; two rows each time means nothing doubled.
                    for (int k = 0; k < 2; k++)              // the second time the row counters already show the file's counts
                    {
                        // MessageBoxText returning null is asserted, so the import must show no
                        // message box in either pass.
                        Assert.Null(RevitSession.MessageBoxText(() =>
                        {
                            using (Stream stream = File.OpenRead(fnd))
                                form.importFileFnd(stream);
                        }));
                        Assert.Equal(2, Field<DataGridView>(form, "dtGrid1").RowCount);
                        Assert.Equal(2, Field<DataGridView>(form, "dtGrid2").RowCount);
                    }
                }
                finally
                {
                    File.Delete(fnd);
                }
            }
        }

        [Fact]
        public void ColumnPresetCagesATopColumnWithClosingBarsAndThreeStirrupZones()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                // Column(s.Doc) gives a column with nothing above or below it, so closing bars are
                // expected at the top and no starter bars at the bottom.
                FamilyInstance column = Column(s.Doc);
                var (form, preset) = ColumnForms(s.Doc, column);
                Pick<RebarBarType>(Field<ComboBox>(preset, "cmb_BarType1_FerriChiusura"), "Ø16");
                // With ckSameOf checked, direction 2 copies direction 1's settings, which is why
                // all longitudinal bars share the Ø16 type.
                Field<CheckBox>(preset, "ckSameOf").Checked = true;          // direction 2 as direction 1
                PresetOk(preset, form);

                List<Rebar> bars = Rebars(s.Doc);
                Assert.All(bars, r => Assert.Equal(column.Id, r.GetHostId()));
                // nothing stands on it: closing bars (L bent at the top, and straight ones), no starter bars
                List<Rebar> longitudinal = bars.Where(r => ShapeName(r) != "51").ToList();
                // Four "00" straight sets and four "11" bent sets, one per face, sorted by name so
                // the order of creation does not matter.
                Assert.Equal(new[] { "00", "00", "00", "00", "11", "11", "11", "11" }, longitudinal.Select(ShapeName).OrderBy(n => n));
                Assert.All(longitudinal, r => Assert.Equal("Ø16", TypeName(r)));
                // The longitudinal bars stay within the column height: nothing below zero, since
                // there is no footing, and nothing at or above 300.
                Assert.All(longitudinal, r => Assert.True(Points(r).Min(p => p.Z) > -Tol && Points(r).Max(p => p.Z) < Cm(300)));
                // Sorted quantities: 5 per face in direction 1 and 3 in direction 2, the 5 minus
                // its two corner bars already placed by direction 1.
                Assert.Equal(new[] { 3, 3, 3, 3, 5, 5, 5, 5 }, longitudinal.Select(r => r.Quantity).OrderBy(q => q));   // direction 2 hides its corner bars
                // stirrups: 15 cm in the bottom and top metre, 20 cm between
                List<Rebar> stirrups = bars.Where(r => ShapeName(r) == "51").OrderBy(r => Points(r).Min(p => p.Z)).ToList();
                // With 300 height split into 100-high zones: ends at most 15 apart need ceil(100 /
                // 15) = 7 gaps, 8 positions; the middle at 20 needs 5 gaps, 6 positions.
                Assert.Equal(new[] { 8, 6, 8 }, stirrups.Select(r => r.NumberOfBarPositions));
                // The end zones therefore have spacing 100 / 7 ≈ 14.3, compared through
                // DoubleComparer since exact equality would fail on rounding.
                Assert.Equal(new[] { Cm(100) / 7, Cm(20), Cm(100) / 7 }, stirrups.Select(Spacing), new DoubleComparer());
                Assert.All(stirrups, r => Assert.Equal("Ø8", TypeName(r)));
            }
        }

        [Fact]
        public void ColumnOnAFootingGetsStarterBarsAndTheColumnAboveItTheClosingOnes()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                // 40 (X) x 30 (Y) cm columns with 3 cm covers on a footing with 6 cm covers
                FamilySymbol type = Family.Create(s.Doc, "Concrete column", BuiltInCategory.OST_StructuralColumns).AddSymbol("40x30");
                // Two stacked 40 by 30 columns, 300 each, so the lower one has a footing under it
                // and a column above it.
                FamilyInstance lower = FamilyInstance.CreateColumn(type, Level(s.Doc), XYZ.Zero, Cm(40), Cm(30), Cm(300));
                FamilyInstance upper = FamilyInstance.CreateColumn(type, Level(s.Doc), new XYZ(0, 0, Cm(300)), Cm(40), Cm(30), Cm(300));
                ElementId cover = RebarCoverType.Create(s.Doc, "3 cm", Cm(3)).Id;
                lower.SetCoverTypes(cover, cover, cover);
                upper.SetCoverTypes(cover, cover, cover);
                // The footing's top lies at zero under the lower column; with 60 thickness and 6
                // cover its bottom cover sits at -54.
                Footing(s.Doc, XYZ.Zero, Cm(180), Cm(160), Cm(60), Cm(6));
                var (form, preset) = ColumnForms(s.Doc, lower, upper);
                PresetOk(preset, form);

                List<Rebar> below = Rebars(s.Doc, lower).Where(r => ShapeName(r) != "51").ToList();
                List<Rebar> above = Rebars(s.Doc, upper).Where(r => ShapeName(r) != "51").ToList();
                // lower column: starter bars anchored in the footing down to its bottom cover, straight bars lapping into the column above
                Assert.Equal(4, below.Count(r => Math.Abs(Points(r).Min(p => p.Z) + Cm(54)) < Tol));
                Assert.All(below, r => Assert.True(Points(r).Min(p => p.Z) > -Cm(54) - Tol));
                // Four bar sets reach above 300, into the upper column, as lapping bars.
                Assert.Equal(4, below.Count(r => Points(r).Max(p => p.Z) > Cm(300)));
                // upper column: closing bars bent under its top cover, nothing into the footing
                Assert.Equal(4, above.Count(r => ShapeName(r) == "11" && Math.Abs(Points(r).Max(p => p.Z) - Cm(597)) < Tol));
                // No upper column bar goes below its base at 300, so it adds nothing into the
                // footing.
                Assert.All(above, r => Assert.True(Points(r).Min(p => p.Z) > Cm(300) - Tol));
                // each grid spread, along its bars' normal, between the covers of that side of the column
                foreach (Rebar r in below.Concat(above))
                {
                    XYZ n = r.GetShapeDrivenAccessor().Normal;
                    // A normal along X means the bars spread across the 40 side, half 20;
                    // otherwise across the 30 side, half 15.
                    double half = Math.Abs(n.X) > 0.5 ? Cm(20) : Cm(15);
                    // The farthest point along the normal must sit between the side face minus 4
                    // and minus 3, so for the 40 side between 16 and 17, inside the 3 cover.
                    Assert.InRange(Points(r).Max(p => Math.Abs(p.DotProduct(n))), half - Cm(4), half - Cm(3));
                }
            }
        }

        [Fact]
        public void ColumnPresetMakesDirection2BarsWhateverTheStarterBarsTypeOfDirection2()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                var (form, preset) = ColumnForms(s.Doc, Column(s.Doc));
                // Index 1 picks the second entry in the direction 2 starter bar type list.
                Field<ComboBox>(preset, "cmbTypeDir2").SelectedIndex = 1;   // the starter bars' other type, direction 2
                PresetOk(preset, form);
                // Eight longitudinal sets must still appear, four per direction, whichever starter
                // bar type direction 2 has.
                Assert.Equal(8, Rebars(s.Doc).Count(r => ShapeName(r) != "51"));
            }
        }

        [Fact]
        public void AStirrupTurnedThenMirroredAndBackIsTurnedOnce()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                FamilySymbol type = Family.Create(s.Doc, "Concrete beam", BuiltInCategory.OST_StructuralFraming).AddSymbol("30x50");
                FamilyInstance beam = FamilyInstance.CreateBeam(type, Level(s.Doc), Line.CreateBound(XYZ.Zero, new XYZ(Cm(500), 0, 0)), Cm(30), Cm(50));
                var beamForm = new FRM_AddFrameRebars(s.Doc, new List<FamilyInstance> { beam });
                // One stirrup row in the beam form's stirrup grid, which the loop then edits.
                Field<NumericUpDown>(beamForm, "numericUpDownStaffe").Value = 1;
                var (columnForm, _) = ColumnForms(s.Doc, Column(s.Doc));
                Field<NumericUpDown>(columnForm, "numericUpDownStaffe").Value = 1;
                foreach (Form form in new Form[] { beamForm, columnForm })
                {
                    DataGridViewRow row = Field<DataGridView>(form, "dtGrid_Staffe").Rows[0];
                    // Setting the shape first gives the row curves before rotation and mirroring
                    // change them.
                    row.Cells["shape"].Value = "51";
                    row.Cells["rotation"].Value = 90.0;
                    // Start points after a 90 degree turn, read back from the curves cell the form
                    // recomputes.
                    List<XYZ> turned = ((IList<Curve>)row.Cells["curves"].Value).Select(c => c.GetEndPoint(0)).ToList();
                    row.Cells["mirror"].Value = true;
                    // Mirroring on and then off must restore the turned curves; turning again on
                    // each change would give a 180 degree stirrup and the comparison would fail.
                    row.Cells["mirror"].Value = false;
                    List<XYZ> back = ((IList<Curve>)row.Cells["curves"].Value).Select(c => c.GetEndPoint(0)).ToList();
                    // The form's type name is the failure message, so a failure shows which of the
                    // two forms went wrong.
                    Assert.True(turned.Count == back.Count && turned.Zip(back, (a, b) => a.IsAlmostEqualTo(b)).All(same => same), form.GetType().Name);
                }
            }
        }

        [Fact]
        public void BeamRebarsGoWhereTheUserDraggedThemAtTheBeamsLevel()
        {
            using (var s = new RevitSession())
            {
                Document doc = s.Doc;
                BarTypes(doc);
                FamilySymbol type = Family.Create(doc, "Concrete beam", BuiltInCategory.OST_StructuralFraming).AddSymbol("30x50");
                // Beam from (0, 500, 300) to (500, 500, 300), 30 by 50, so its top is at 300 and
                // its bottom at 250.
                FamilyInstance beam = FamilyInstance.CreateBeam(type, Level(doc), Line.CreateBound(new XYZ(0, Cm(500), Cm(300)), new XYZ(Cm(500), Cm(500), Cm(300))), Cm(30), Cm(50));
                ElementId cover = RebarCoverType.Create(doc, "3 cm", Cm(3)).Id;
                beam.SetCoverTypes(cover, RebarCoverType.Create(doc, "5 cm", Cm(5)).Id, cover);     // 5 cm at the bottom
                s.UIDoc.Selection.SetElementIds(new[] { beam.Id, Column(doc).Id });
                // The selection holds a beam and a column; the filter must return only the beam.
                IList<FamilyInstance> picked = Cs_Filtri.filstraTraviDaSelezione(doc, s.UIDoc.Selection);   // the command's pre-selection
                Assert.Equal(new[] { beam.Id }, picked.Select(b => b.Id));

                var form = new FRM_AddFrameRebars(doc, picked);
                // One row in the longitudinal grid and one in the stirrup grid, so row 0 of each
                // is what the drags move.
                Field<NumericUpDown>(form, "numUpDown").Value = 1;
                Field<NumericUpDown>(form, "numericUpDownStaffe").Value = 1;
                DataGridView grid = Field<DataGridView>(form, "dtGrid1"), stirrups = Field<DataGridView>(form, "dtGrid_Staffe");
                grid.Rows[0].Cells["shape"].Value = "00";
                grid.Rows[0].Cells["barType"].Value = "Ø16";
                grid.Rows[0].Cells["number"].Value = 3;
                stirrups.Rows[0].Cells["shape"].Value = "51";
                // Both rows are selected so the drawing panels show, and let the user drag, those
                // two bars.
                grid.Rows[0].Selected = stirrups.Rows[0].Selected = true;
                Panel elevation = Field<Panel>(form, "pn_grafica"), section = Field<Panel>(form, "pn_graficaStaffe");
                // Redrawing each panel first sets the scales and offsets that the coordinate
                // conversions use.
                Call(form, "ridisegna", elevation);
                Call(form, "ridisegna", section);
                // the bar's start onto the top cover's corner (drawing: along the beam, elevation), the stirrup's corner
                // a few pixels off the section's bottom cover corner (drawing: across the beam, elevation), where it snaps
                Drag(form, "pn_grafica", p => (XYZ)Call(form, "toWindowCoordinate", p.X, p.Y, elevation), new XYZ(0, Cm(300), 0), new XYZ(Cm(3), Cm(297), 0));
                // The stirrup drop at (-11, 256) is one unit off in each axis from the bottom
                // cover corner: half width 15 minus 3 cover gives -12, bottom 250 plus 5 cover
                // gives 255.
                Drag(form, "pn_graficaStaffe", p => (XYZ)Call(form, "toWindowCoordinateStaffe", p.X, p.Y, Field<double>(form, "f2"), section), XYZ.Zero, new XYZ(-Cm(11), Cm(256), 0));
                // The stirrup's first curve must start exactly at (-12, 255), which only holds if
                // the drop snapped to that corner.
                Assert.True(((IList<Curve>)stirrups.Rows[0].Cells["curves"].Value)[0].GetEndPoint(0).IsAlmostEqualTo(new XYZ(-Cm(12), Cm(255), 0)));
                Invoke(form, "ok_btn_Click");

                List<Rebar> bars = Rebars(doc);
                Assert.All(bars, r => Assert.Equal(beam.Id, r.GetHostId()));
                Rebar bar = bars.Single(r => ShapeName(r) == "00"), stirrup = bars.Single(r => ShapeName(r) == "51");
                Assert.Equal("Ø16", TypeName(bar));
                Assert.Equal(3, bar.NumberOfBarPositions);
                // along the top cover line (Z in the drawing is the model's elevation)
                Assert.All(Points(bar), p => Assert.True(p.Z > Cm(296) && p.Z < Cm(297) + Tol));
                // The bar starts 3 along X, the end cover the drag landed on.
                Assert.Equal(Cm(3), Points(bar).Min(p => p.X), 6);
                // stirrups every 20 cm along the whole beam, in the section, from the bottom cover up
                Assert.Equal(26, stirrup.NumberOfBarPositions);
                Assert.Equal(Cm(20), Spacing(stirrup), 6);
                // Stirrup planes face -X, across the beam, as in the section drawing.
                Assert.True(stirrup.GetShapeDrivenAccessor().Normal.IsAlmostEqualTo(-XYZ.BasisX));
                // Stirrups stay between 255 and the top, and within 15 of the beam's axis at Y =
                // 500, the half width.
                Assert.All(Points(stirrup), p => Assert.True(p.Z > Cm(255) - Tol && p.Z < Cm(300) && Math.Abs(p.Y - Cm(500)) < Cm(15)));
                // Some stirrup point lies below 256, so the stirrup starts on the bottom cover
                // line and not only near it.
                Assert.True(Points(stirrup).Min(p => p.Z) < Cm(256));
            }
        }

        [Fact]
        public void PresetsSavedInThePresetFolderLoadBackTheSameRebars()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                FamilyInstance column = Column(s.Doc);
                FamilyInstance footing = Footing(s.Doc, new XYZ(Cm(500), 0, 0), Cm(200), Cm(150), Cm(50), Cm(5));
                // Both files go into the preset folder under fixed names, where the presets'
                // template lists look for them; the finally block removes them.
                string clm = Path.Combine(CS_FileUtility.GetPresetDirectory(), "column test.clm");
                string fnd = Path.Combine(CS_FileUtility.GetPresetDirectory(), "footing test.fnd");
                try
                {
                    var (cForm, cPreset) = ColumnForms(s.Doc, column);
                    Pick<RebarBarType>(Field<ComboBox>(cPreset, "cmb_BarType1_FerriChiusura"), "Ø20");
                    // Stirrup end zones at most 10 apart and the middle at 25, giving 10/25/10
                    // zones.
                    Field<TextBox>(cPreset, "txt_Spacing_ST").Text = "100";      // stirrups 10/25/10 cm
                    Field<TextBox>(cPreset, "txt_Spacing2_ST").Text = "250";
                    Invoke(cPreset, "btm_OK_Click");
                    // The column form's export writes the grids the preset just filled, before OK
                    // turns them into bars.
                    Call(cForm, "export", clm);                                 // what Create Template writes after its file dialog
                    Invoke(cForm, "ok_btn_Click");
                    var (fForm, fPreset) = FoundationForms(s.Doc, footing);
                    Pick<RebarBarType>(Field<ComboBox>(fPreset, "cmb_BarType2"), "Ø10");
                    // Index 1 switches direction 2 to a fixed number of bars instead of a spacing.
                    Field<ComboBox>(fPreset, "cmbLayout2").SelectedIndex = 1;   // fixed number
                    Field<TextBox>(fPreset, "txtNumber2").Text = "6";
                    Invoke(fPreset, "btm_OK_Click");
                    Assert.True((bool)Call(fForm, "ExportFileFnn", fnd, true));
                    Invoke(fForm, "ok_btn_Click");
                    // Signatures of all bars made from the two presets, kept for comparison after
                    // reloading.
                    List<string> made = Rebars(s.Doc).Select(Signature).ToList();
                    // A second column run with different stirrups creates bars that differ from
                    // the saved ones, so the reload cannot pass by matching old settings.
                    var (cOther, pOther) = ColumnForms(s.Doc, column);           // another job: stirrups 15/30/15 cm
                    Field<TextBox>(pOther, "txt_Spacing2_ST").Text = "300";
                    PresetOk(pOther, cOther);
                    // Bars made so far, skipped later so only bars from the reloaded files are
                    // compared.
                    int done = Rebars(s.Doc).Count;

                    var (cForm2, cPreset2) = ColumnForms(s.Doc, column);
                    Field<CheckBox>(cPreset2, "ckTemplate").Checked = true;
                    // The template combo lists file names only, so the path is stripped before
                    // selecting.
                    Field<ComboBox>(cPreset2, "cmbTemplate").SelectedItem = Path.GetFileName(clm);
                    PresetOk(cPreset2, cForm2);
                    var (fForm2, fPreset2) = FoundationForms(s.Doc, footing);
                    Field<CheckBox>(fPreset2, "ckUserDefined").Checked = true;
                    Field<ComboBox>(fPreset2, "cmbUserDefined").SelectedItem = Path.GetFileName(fnd);
                    PresetOk(fPreset2, fForm2);

                    // The reloaded bars must match the saved ones in the same order, by shape,
                    // type, positions, host, spacing and first six points.
                    Assert.Equal(made, Rebars(s.Doc).Skip(done).Select(Signature));
                    // End zones of 100 at most 10 apart need 10 gaps, so 11 stirrups per end zone.
                    Assert.Contains(made, m => m.StartsWith("51 Ø8 11 "));     // the stirrups' 10 and 25 cm spacings came back
                    // The middle zone of 100 at 25 gives 4 gaps, 5 stirrups 25 apart, on the
                    // column.
                    Assert.Contains(made, m => m.StartsWith("51 Ø8 5 " + column.Id + " " + Cm(25).ToString("F6") + " "));
                    // The fixed direction 2 layout of 6 Ø10 bars came back for the footing.
                    Assert.Contains(made, m => m.StartsWith("21 Ø10 6 "));
                }
                finally
                {
                    File.Delete(clm);
                    File.Delete(fnd);
                }
            }
        }

        /// <summary>
        /// A bar's identity for comparison: shape, type, positions, host id, spacing to six
        /// decimals and up to six centreline end points.
        /// </summary>
        private static string Signature(Rebar r) => ShapeName(r) + " " + TypeName(r) + " " + r.NumberOfBarPositions + " " + r.GetHostId() + " " + Spacing(r).ToString("F6") + " "
            + string.Join(";", Points(r).Take(6).Select(p => p.ToString()));

        [Fact]
        public void NonNumericFieldsAreRefusedWithAWarning()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                var (fForm, fPreset) = FoundationForms(s.Doc, Footing(s.Doc, XYZ.Zero, Cm(200), Cm(150), Cm(50), Cm(5)));
                // A unit after the number makes the text non-numeric.
                Field<TextBox>(fPreset, "txtSpacing1").Text = "20 cm";
                // The warning must appear in the text Output returns for the click.
                Assert.Contains("Check the values: enter a valid number.", Output(() => Click(fPreset, "btm_OK")));
                Assert.Equal(DialogResult.None, fPreset.DialogResult);      // the dialog stays open
                // No rows reach the form when validation fails, so a later OK would create
                // nothing.
                Assert.Equal(0, Field<DataGridView>(fForm, "dtGrid1").RowCount);

                var (cForm, cPreset) = ColumnForms(s.Doc, Column(s.Doc));
                // A word instead of a digit in the column preset's bar count.
                Field<TextBox>(cPreset, "txtNumber1_FerriLong").Text = "five";
                Assert.Contains("Check the values: enter a valid number.", Output(() => Click(cPreset, "btm_OK")));
                Assert.Equal(DialogResult.None, cPreset.DialogResult);
                Assert.Equal(0, Field<DataGridView>(cForm, "dtGrid1").RowCount);

                // the stirrup spacing dialog of the editors: project units in, internal units out
                var spacing = new FRM_ImpostaPassoStaffe(s.Doc, Cm(20));
                Field<TextBox>(spacing, "txtPasso").Text = "abc";
                // The stirrup spacing dialog warns on non-numeric text instead of throwing.
                Assert.Contains("The value entered is not a number.", Output(() => Invoke(spacing, "button1_Click")));
                // A rejected entry leaves retVal at the Cm(20) the dialog was created with.
                Assert.Equal(Cm(20), spacing.retVal, 9);
                Field<TextBox>(spacing, "txtPasso").Text = "125";
                Invoke(spacing, "button1_Click");
                Assert.Equal(DialogResult.OK, spacing.DialogResult);
                // 125 typed in the project's millimetres gives Cm(12.5) in internal units.
                Assert.Equal(Cm(12.5), spacing.retVal, 9);
            }
        }

        [Fact]
        public void NonRectangularFoundationsAndAnEmptyPickLeaveNothingToDo()
        {
            using (var s = new RevitSession())
            {
                BarTypes(s.Doc);
                // a plinth whose section tapers: 200 cm wide at the bottom, 100 at the top
                XYZ[] p = { new XYZ(-Cm(100), -Cm(75), -Cm(50)), new XYZ(Cm(100), -Cm(75), -Cm(50)), new XYZ(Cm(50), -Cm(75), 0), new XYZ(-Cm(50), -Cm(75), 0) };
                CurveLoop profile = CurveLoop.Create(Enumerable.Range(0, 4).Select(i => (Curve)Line.CreateBound(p[i], p[(i + 1) % 4])).ToList());
                FamilySymbol type = Family.Create(s.Doc, "Plinth", BuiltInCategory.OST_StructuralFoundation).AddSymbol("Tapered");
                FamilyInstance plinth = FamilyInstance.Create(type, new LocationPoint(XYZ.Zero), Solid.CreateExtrusion(profile, XYZ.BasisY, Cm(150)),
                    Level(s.Doc), Autodesk.Revit.DB.Structure.StructuralType.Footing, StructuralMaterialType.Concrete);
                FRM_AddFoundationRebars foundations = null;
                // The constructor writes its messages while running, so it is wrapped in Output
                // and its result kept through the closure.
                string said = Output(() => foundations = new FRM_AddFoundationRebars(s.Doc, new List<FamilyInstance> { plinth }));
                Assert.Contains("Tapered: the section is not rectangular, so the element is skipped.", said);
                Assert.Contains("No valid foundation selected.", said);
                // A foundation form with no valid element disposes itself, so the command never
                // shows it.
                Assert.True(foundations.IsDisposed);
                // a ridge with no flat top: no section at all, skipped as well
                XYZ[] q = { new XYZ(-Cm(100), -Cm(75), -Cm(50)), new XYZ(Cm(100), -Cm(75), -Cm(50)), new XYZ(0, -Cm(75), 0) };
                FamilyInstance ridge = FamilyInstance.Create(Family.Create(s.Doc, "Ridge", BuiltInCategory.OST_StructuralFoundation).AddSymbol("Ridged"),
                    new LocationPoint(XYZ.Zero), Solid.CreateExtrusion(CurveLoop.Create(Enumerable.Range(0, 3).Select(i => (Curve)Line.CreateBound(q[i], q[(i + 1) % 3])).ToList()), XYZ.BasisY, Cm(150)),
                    Level(s.Doc), Autodesk.Revit.DB.Structure.StructuralType.Footing, StructuralMaterialType.Concrete);
                said = Output(() => foundations = new FRM_AddFoundationRebars(s.Doc, new List<FamilyInstance> { ridge }));
                Assert.Contains("Ridged: the section is not rectangular, so the element is skipped.", said);
                Assert.True(foundations.IsDisposed);

                FRM_AddColumnRebars columns = null;
                // An empty column list yields a warning and a disposed form instead of an
                // exception.
                Assert.Contains("No valid column selected.", Output(() => columns = new FRM_AddColumnRebars(s.Doc, new List<FamilyInstance>())));
                Assert.True(columns.IsDisposed);
                // None of the refused inputs created any rebar.
                Assert.Empty(Rebars(s.Doc));
            }
        }

        [Fact]
        public void OffsetDialogsLinkAStirrupGridOrALevelAtAnOffset()
        {
            using (var s = new RevitSession())
            {
                // Two grids at 0 and 500; the stirrup grid starts linked to the first at offset 0.
                var grids = new List<CS_UtilityGrid> { new CS_UtilityGrid(0, "Grid 0"), new CS_UtilityGrid(Cm(500), "Grid 1") };
                var grid = new CS_UtilityGrid(grids[0], 0);
                var gridDialog = new FRM_UtilityGridSet(s.Doc, grids, grid);
                Field<ComboBox>(gridDialog, "cmbB1").SelectedItem = grids[1];
                // An offset of -1000 in the project's millimetres is -100 in Cm terms.
                Field<TextBox>(gridDialog, "txtOffset").Text = "-1000";          // mm
                Invoke(gridDialog, "button1_Click");
                Assert.Same(grids[1], grid.linkedGrid);
                // Linked to the grid at 500 with -100 offset, the coordinate becomes 400.
                Assert.Equal(Cm(400), grid.getCoordinate(), 9);

                Level first = Level(s.Doc), second = Autodesk.Revit.DB.Level.Create(s.Doc, Cm(300));
                // The column bottom entry has no Revit Level behind it, only a name and zero
                // elevation.
                var bottom = new CS_UtilityLevel(null, 0, 0, "Column bottom", true);
                var levels = new List<CS_UtilityLevel> { bottom, new CS_UtilityLevel(first, false), new CS_UtilityLevel(second, false) };
                var level = new CS_UtilityLevel(bottom, true);
                var levelDialog = new FRM_UtilityLevelSet(s.Doc, levels, level);
                Field<ComboBox>(levelDialog, "cmbB1").SelectedItem = levels[2];
                // -500 millimetres is -50 in Cm terms.
                Field<TextBox>(levelDialog, "txtOffset").Text = "-500";
                Invoke(levelDialog, "button1_Click");
                Assert.Equal(DialogResult.OK, levelDialog.DialogResult);
                Assert.Same(second, level.linkedLevel);
                // The second level at 300 plus -50 offset gives an elevation of 250.
                Assert.Equal(Cm(250), level.getElevation(true), 9);
            }
        }

        [Fact]
        public void BetaNoticeShowsTheVideosAndOkHidesIt()
        {
            using (new RevitSession())
            using (var notice = new FRM_messaggioVersioneBeta3DRebar())
            {
                // Shown for real so that Visible can be checked after OK.
                notice.Show();
                Assert.Equal("3D Foundation Rebars", Field<LinkLabel>(notice, "linkLabel3DBarFonda").Text);
                Assert.Equal("3D Column Rebars", Field<LinkLabel>(notice, "linkLabel3DBarColumn").Text);
                // The OK handler must hide the notice, not close it, since the using block
                // disposes it afterwards.
                Invoke(notice, "ok_btn_Click_1");
                Assert.False(notice.Visible);
            }
        }

        /// <summary>
        /// Compares doubles within Tol so the stirrup spacings can be compared as sequences with
        /// Assert.Equal.
        /// </summary>
        private class DoubleComparer : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < Tol;
            /// <summary>
            /// A constant hash keeps values that compare equal within Tol from getting different
            /// hash codes, as the comparer contract requires.
            /// </summary>
            public int GetHashCode(double d) => 0;
        }
    }
}
