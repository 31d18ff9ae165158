using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Selection;
using RCSection.Classi;
using RCSection.Dialog;
using RCSection.FormClass;
using Xunit;

namespace Simplicity.Tests
{
    // RC Section's window, behind the licence check of CMD_RCSection: MDIParent and its menu, the sections imported
    // from the model (CS_SectionPopulating), their windows (MDIChild, CPanelGraphics) and the combinations dialog.
    public class RCSectionWindowTests
    {
        /// <summary>A 30 x 30 cm column (3 cm covers) with 20 mm bars in the +y corners and 16 mm bars in the -y ones, and a
        /// section view across it at 1.5 m that shows +y up.</summary>
        private static ViewSection ColumnAndSection(Document doc, out FamilyInstance column, out RebarBarType d16)
        {
            column = TestModel.Column(doc);
            d16 = TestModel.BarTypes(doc);
            RebarBarType d20 = new FilteredElementCollector(doc).OfClass(typeof(RebarBarType)).Cast<RebarBarType>().Single(t => t.Name == "Ø20");
            double c = TestModel.Cm(15 - 3 - 0.8), c20 = TestModel.Cm(15 - 3 - 1);
            foreach (XYZ p in new[] { new XYZ(c20, c20, 0), new XYZ(-c20, c20, 0), new XYZ(-c, -c, 0), new XYZ(c, -c, 0) })
                TestModel.StraightBar(doc, column, p.Y > 0 ? d20 : d16, p + XYZ.BasisZ * TestModel.Cm(5), p + XYZ.BasisZ * TestModel.Cm(295), XYZ.BasisX);
            var box = new BoundingBoxXYZ { Min = new XYZ(-1, -1, -1), Max = new XYZ(1, 1, 1), Transform = Transform.Identity };
            box.Transform.Origin = new XYZ(0, 0, TestModel.Cm(150));
            return ViewSection.CreateAt(doc, "Column cut", box);
        }

        /// <summary>The user's "New section from model...": the column then the section view are picked.</summary>
        private static MDIChild Import(MDIParent parent, FamilyInstance column, ViewSection view)
        {
            Selection.QueuePick(column);
            Selection.QueuePick(view);
            RevitSession.Invoke(parent, "mnuNuovaSezione_Click");
            return (MDIChild)parent.MdiChildren.Last();
        }

        private static MDIChild Import(RevitSession s, MDIParent parent)
        {
            ViewSection view = ColumnAndSection(s.Doc, out FamilyInstance column, out _);
            return Import(parent, column, view);
        }

        private static MDIParent Window(RevitSession s)
        {
            MDIParent.groupOfSection = new CGroupOfSectionBeam();
            var parent = new MDIParent { uidoc = s.UIDoc };
            parent.Show();
            return parent;
        }

        private static IList<GeometryClassLibrary.Polygon> Loop(params double[] xy) => new List<GeometryClassLibrary.Polygon> {
            new GeometryClassLibrary.Polygon(Enumerable.Range(0, xy.Length / 2)
                .Select(i => new GeometryClassLibrary.Point(CVariabili.distanceUnit, xy[2 * i], xy[2 * i + 1], 0))) };

        /// <summary>Bars as (x, y, diameter) from the section outline's lower left corner, in mm.</summary>
        private static IList<string> Bars(CSezione section)
        {
            double[,] a = section.armature.getAsVector();
            return Enumerable.Range(0, a.GetLength(0))
                .Select(i => $"{a[i, 0] - section.getXmin():0.0} {a[i, 1] - section.getYmin():0.0} {a[i, 2]:0}").OrderBy(b => b).ToList();
        }

        [Fact]
        public void NewSectionFromModel_HasTheColumnsOutlineAndBars()
        {
            using (var s = new RevitSession())
            using (MDIParent parent = Window(s))
            {
                RevitSession.Invoke(parent, "mnuNuovaSezione_Click"); // nothing picked: ESC, no window
                Assert.Empty(parent.MdiChildren);

                ViewSection view = ColumnAndSection(s.Doc, out FamilyInstance column, out RebarBarType d16);
                // neither a starter bar ending below the cut nor a bar of another column is in the section
                XYZ side = new XYZ(TestModel.Cm(11.2), 0, 0), z = XYZ.BasisZ;
                TestModel.StraightBar(s.Doc, column, d16, side + z * TestModel.Cm(5), side + z * TestModel.Cm(100), XYZ.BasisX);
                TestModel.StraightBar(s.Doc, TestModel.Column(s.Doc), d16, z * TestModel.Cm(5), z * TestModel.Cm(295), XYZ.BasisX);
                MDIChild child = Import(parent, column, view);
                Assert.Equal("Finestra 1", child.Text);

                CSezione section = child.sezione;
                Assert.Same(section, Assert.Single(MDIParent.groupOfSection.sezioni));
                Assert.Equal(4, Assert.Single(section.getSectionLoops).Vertices.Count);
                Assert.Equal(300, section.getXmax() - section.getXmin(), 6);
                Assert.Equal(300, section.getYmax() - section.getYmin(), 6);
                // bar centres 30 mm + their radius from the faces, where the view shows them, with their own diameters
                Assert.Equal(new[] { "260.0 260.0 20", "262.0 38.0 16", "38.0 38.0 16", "40.0 260.0 20" }, Bars(section));
                Assert.Equal(4, RevitSession.Field<DataGridView>(child, "gridArmature").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
                Assert.Equal(4, RevitSession.Field<DataGridView>(child, "gridPerimetro").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            }
        }

        [Fact]
        public void Combinations_OfTwoSections_AreTheLoadCasesFactoredOnceForAll()
        {
            using (var s = new RevitSession())
            using (MDIParent parent = Window(s))
            {
                var loads = MDIParent.groupOfSection.projectLoadCases;
                CLoadCase g = loads.getOrCreateLoadCase("G"), q = loads.getOrCreateLoadCase("Q");
                g.caseType = MDIParent.groupOfSection.cases.Single(c => c.caseName == "Perm");
                q.caseType = MDIParent.groupOfSection.cases.Single(c => c.caseName == "Var");
                var children = new List<MDIChild>();
                foreach (double[] nGQ in new[] { new[] { 100.0, 50 }, new[] { 200.0, 80 } })
                {
                    var section = new CSezione();
                    section.getOrCreateNMV_action(g).setNMV(nGQ[0], 10, 0, 0, 0, 0);
                    section.getOrCreateNMV_action(q).setNMV(nGQ[1], 0, 0, 0, 0, 0);
                    MDIParent.groupOfSection.sezioni.Add(section);
                    var child = new MDIChild(section) { MdiParent = parent };
                    child.Show();
                    children.Add(child);
                }

                // ULS factors: G 1.3 or 1.0, Q 1.5 or 0, psi 1 (the settings dialog writes them as they are typed)
                using (var settings = new DLG_CAutomaticCombo(MDIParent.groupOfSection.automaticComboSettings))
                {
                    DataGridView grid = RevitSession.Field<DataGridView>(settings, "gridValori");
                    Assert.DoesNotContain("SLA", grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[0].Value)); // a combination, not a load case
                    foreach (DataGridViewRow row in grid.Rows)
                        if ((string)row.Cells[0].Value == "Perm" || (string)row.Cells[0].Value == "Var")
                        {
                            row.Cells[1].Value = (string)row.Cells[0].Value == "Perm" ? 1.3 : 1.5;
                            row.Cells[2].Value = (string)row.Cells[0].Value == "Perm" ? 1.0 : 0.0;
                            row.Cells[3].Value = 1.0;
                        }
                }
                using (var dialog = new DLG_AutoCombineCases(loads.lstAzioni, parent))
                {
                    // "Exclude" unticked: each category's expression becomes all its load cases; Q's is given a factor 0.5
                    TextBox expressionQ = null;
                    foreach (GroupBox box in RevitSession.Field<SplitContainer>(dialog, "split").Panel1.Controls.OfType<GroupBox>())
                    {
                        box.Controls.OfType<CheckBox>().Single().CheckState = CheckState.Unchecked; // (Mono raises CheckStateChanged for CheckState only)
                        if (box.Text == "Var") expressionQ = box.Controls.OfType<TextBox>().Single();
                    }
                    expressionQ.Text = "{0.5[Q]}";
                    // OK again: the combinations are made anew, not added; the factor reads the same on every culture
                    CultureInfo culture = CultureInfo.CurrentCulture;
                    try
                    {
                        foreach (string name in new[] { "it-IT", "en-US" })
                        {
                            CultureInfo.CurrentCulture = new CultureInfo(name);
                            RevitSession.Invoke(dialog, "btnOK_Click");
                        }
                    }
                    finally { CultureInfo.CurrentCulture = culture; }

                    // a name in brackets that is no load case: the dialog's message, and the combinations stay
                    expressionQ.Text = "{0.5[Q]}|[X]";
                    dialog.Show();
                    Assert.Equal("Pay attention: wrong expression", RevitSession.MessageBoxText(() => RevitSession.Field<Button>(dialog, "btnCHECK").PerformClick()));
                    Assert.Equal("Pay attention: wrong expression", RevitSession.MessageBoxText(() => RevitSession.Invoke(dialog, "btnOK_Click")));
                }

                Assert.Equal(new[] { "G", "Q", "SLU1", "SLU2", "SLU3", "SLU4" }, loads.lstAzioni.Select(lc => lc.name));
                Assert.Equal("1.3·G + .75·Q", loads.lstAzioni[2].descrizione);
                var expected = new[] { new[] { 167.5, 130, 137.5, 100 }, new[] { 320.0, 260, 260, 200 } };
                for (int i = 0; i < 2; i++)
                {
                    CSezione section = children[i].sezione;
                    Assert.Equal(loads.lstAzioni, section.azioniN_M_Vs.Select(az => az.loadCase));
                    Assert.Equal(expected[i], section.azioniN_M_Vs.Skip(2).Select(az => Math.Round(az.N, 6)));
                    Assert.Equal(13.0, section.azioniN_M_Vs[2].Mx, 6);
                    DataGridView shown = RevitSession.Field<DataGridView>(children[i], "gridAzioni");
                    Assert.Equal(expected[i][0], Convert.ToDouble(shown.Rows[2].Cells[2].Value), 6);
                }
            }
        }

        /// <summary>A load case written by the user in a new row of the actions grid: name, type, N, Mx.</summary>
        private static void Write(MDIChild child, params object[] values)
        {
            DataGridView grid = RevitSession.Field<DataGridView>(child, "gridAzioni");
            DataGridViewRow row = grid.Rows[grid.Rows.Add()];
            for (int i = 0; i < values.Length; i++)
                row.Cells[i].Value = values[i];
        }

        [Fact]
        public void Calculation_FromTheWindow_GivesTheCoresResistingMoment()
        {
            using (var s = new RevitSession())
            using (MDIParent parent = Window(s))
            {
                MDIChild child = Import(s, parent);
                Write(child, "U1", "SLU", 500.0, 60.0, 0.0, 0.0, 100.0);
                Write(child, "R1", "SLE-rare", 300.0, 20.0);
                RevitSession.Field<ToolStripTextBox>(child, "txtAsw").Text = "100"; // stirrups: 100 mm² of legs every 200 mm
                RevitSession.Field<ToolStripTextBox>(child, "txtSw").Text = "200";
                RevitSession.Invoke(parent, "mnuCalcola_Click");

                CSezione core = new CSezione { getSectionLoops = child.sezione.getSectionLoops };
                double[,] bars = child.sezione.armature.getAsVector();
                for (int i = 0; i < bars.GetLength(0); i++)
                    core.armature.addTondino(bars[i, 0], bars[i, 1], bars[i, 2]);
                core.creaElementiCls();
                CMrd expected = core.calcolaMxrdMyrd(new CAzioniN_M_V(new CLoadCase("U"), 500, 60, 0, 0, 0, 0));
                CMrd result = Assert.Single(child.sezione.lstCMrd);
                Assert.True(expected.Mrdx > 60);
                Assert.Equal(expected.Mrdx, result.Mrdx, 9);
                Assert.Equal(expected.Mrdy, result.Mrdy, 9);
                string text = RevitSession.Field<TextBox>(child, "txtRisultati").Text;
                Assert.Contains($"U1: N = 500.0 kN, Mx = 60.0 kNm, My = 0.0 kNm  ->  MxRd = {expected.Mrdx:0.0} kNm", text);
                Assert.Single(child.sezione.alStatiSollecitazioneSLE);
                Assert.Contains("R1: N = 300.0 kN, Mx = 20.0 kNm", text);
                // shear across Vy: bw = 300 mm, d = 300 - 38 = 262 mm, k = 1.874, rho = 1030.4 / (300 * 262) = 0.01311,
                // sigma cp = 500 kN / 90000 mm² = 5.56 MPa (alfa c = 1.25), fcd = 17 MPa, fyd = 391.3 MPa:
                // VRd,c = (0.18 k (100 rho 30)^(1/3) / 1.5 + 0.15 sigma cp) bw d = 125.6 kN, VRd,s = 0.9 d 100 / 200 fyd = 46.1 kN,
                // VRd,max = 0.9 d bw 1.25 * 0.5 fcd / 2 = 375.8 kN
                Assert.Contains("U1: Vx = 0.0 kN, Vy = 100.0 kN  ->  VRd,c = 125.6 kN, VRd,s = 46.1 kN, VRd,max = 375.8 kN, VRd = 46.1 kN", text);
                Assert.True(child.sezione.runned);
            }
        }

        /// <summary>An event of the control raised as the user's mouse or keyboard raises it.</summary>
        private static void On(Control control, string e, EventArgs args) =>
            typeof(Control).GetMethod(e, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { args });

        /// <summary>The mouse on the panel at a pixel: moved there, and clicked when asked, as a user does.</summary>
        private static void Mouse(CPanelGraphics panel, System.Drawing.Point at, bool click = true)
        {
            foreach (string e in click ? new[] { "OnMouseMove", "OnMouseClick" } : new[] { "OnMouseMove" })
                On(panel, e, new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
        }

        /// <summary>The pixel of a point of the section, in mm from the outline's lower left corner.</summary>
        private static System.Drawing.Point Pixel(MDIChild child, double x, double y) =>
            (System.Drawing.Point)typeof(CPanelGraphics).GetMethod("toWindowCoordinate", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(RevitSession.Field<CPanelGraphics>(child, "pannello"), new object[] { x + child.sezione.getXmin(), y + child.sezione.getYmin() });

        [Fact]
        public void BarCommands_PlaceAndMoveBarsOnTheCoverLine()
        {
            using (var s = new RevitSession())
            using (MDIParent parent = Window(s))
            {
                MDIChild child = Import(s, parent);
                Application.DoEvents();
                CPanelGraphics panel = RevitSession.Field<CPanelGraphics>(child, "pannello");

                // single bar: near the cover line (30 mm in from the faces) it goes onto it; elsewhere where clicked
                RevitSession.Invoke(child, "btnSingolaBarra_Click");
                Mouse(panel, Pixel(child, 262, 150));
                Mouse(panel, new System.Drawing.Point(panel.Width / 2, panel.Height / 2));
                Assert.True(panel.Focused); // the keys go to the panel: ESC ends the command, a click then places nothing
                On(panel, "OnKeyDown", new KeyEventArgs(Keys.Escape));
                Mouse(panel, Pixel(child, 150, 220));
                RevitSession.Invoke(child, "btnVistaIniziale_Click");

                // bars on a side, 16 mm every 150 mm at most: from corner to corner of the cover line
                RevitSession.Field<ToolStripComboBox>(child, "cmbDiametro").Text = "16";
                RevitSession.Invoke(child, "btnBarreSuLato_Click");
                Mouse(panel, Pixel(child, 35, 25));
                Mouse(panel, Pixel(child, 265, 36));

                // move the first bar of the list to a corner of the cover line: it keeps its diameter
                DataGridView bars = RevitSession.Field<DataGridView>(child, "gridArmature");
                bars.CurrentCell = bars.Rows[0].Cells[0];
                RevitSession.Invoke(child, "btnSpostaBarra_Click");
                Mouse(panel, Pixel(child, 280, 280));

                Assert.Equal(new[] { "150.0 150.0 20", "150.0 30.0 16", "262.0 38.0 16", "270.0 150.0 20",
                    "270.0 270.0 20", "270.0 30.0 16", "30.0 30.0 16", "38.0 38.0 16", "40.0 260.0 20" }, Bars(child.sezione));
                Assert.Equal(9, bars.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow));
            }
        }

        [Fact]
        public void PerimeterBars_OfAClockwiseLShape_FollowTheCoverLineInside()
        {
            // L drawn clockwise; cover 30 mm: cover line (30,30) (30,370) (70,370) (70,70) (270,70) (270,30).
            // Bars every 100 mm at most along each side of it, a bar in every corner, also of the sides shorter than that.
            var section = new CSezione { getSectionLoops = Loop(0, 0, 0, 400, 100, 400, 100, 100, 300, 100, 300, 0) };
            section.addArmaturaPerimetrale(16, 100);
            Assert.Equal(new[] { "30.0 30.0 16", "30.0 115.0 16", "30.0 200.0 16", "30.0 285.0 16", "30.0 370.0 16", "70.0 370.0 16", "70.0 270.0 16",
                "70.0 170.0 16", "70.0 70.0 16", "170.0 70.0 16", "270.0 70.0 16", "270.0 30.0 16", "190.0 30.0 16", "110.0 30.0 16" }.OrderBy(b => b), Bars(section));
        }

        [Fact]
        public void Panel_DrawsSectionCoverAndBars_ThenTheStressesOfTheCalculatedCombination()
        {
            using (var s = new RevitSession())
            using (MDIParent parent = Window(s))
            {
                // a 300 x 500 section with a 20 mm bar in each corner
                var section = new CSezione { getSectionLoops = Loop(0, 0, 300, 0, 300, 500, 0, 500) };
                foreach (double[] bar in new[] { new[] { 38.0, 38 }, new[] { 262.0, 38 }, new[] { 38.0, 462 }, new[] { 262.0, 462 } })
                    section.armature.addTondino(bar[0], bar[1], 20);
                var child = new MDIChild(section) { MdiParent = parent };
                child.Show();
                CPanelGraphics panel = RevitSession.Field<CPanelGraphics>(child, "pannello");
                Bitmap drawing = null;
                Func<double, double, int, Color> near = (x, y, dx) =>
                {
                    System.Drawing.Point p = Pixel(child, x, y);
                    return drawing.GetPixel(p.X + dx, p.Y);
                };
                Func<double, double, Color> at = (x, y) => near(x, y, 0);
                Action draw = () =>
                {
                    drawing = new Bitmap(panel.Width, panel.Height);
                    using (Graphics g = Graphics.FromImage(drawing))
                        ((BufferedGraphics)typeof(CPanelGraphics).GetMethod("getBackingImage", BindingFlags.Instance | BindingFlags.NonPublic)
                            .Invoke(panel, null)).Render(g);
                };

                draw();
                Assert.Equal(Color.DarkGray.ToArgb(), at(150, 150).ToArgb()); // concrete
                Assert.Equal(Color.Black.ToArgb(), at(150, 30).ToArgb());     // cover line
                Assert.Equal(Color.Blue.ToArgb(), at(38, 38).ToArgb());       // bar
                Assert.Equal(Color.Black.ToArgb(), at(-20, 150).ToArgb());    // outside
                // the wheel zooms in; a double-click of the middle button shows the whole section again
                System.Drawing.Point left = Pixel(child, -20, 150);
                On(panel, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, left.X, left.Y, -600));
                draw();
                Assert.Equal(Color.DarkGray.ToArgb(), drawing.GetPixel(left.X, left.Y).ToArgb());
                On(panel, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Middle, 2, left.X, left.Y, 0));
                draw();
                Assert.Equal(Color.Black.ToArgb(), drawing.GetPixel(left.X, left.Y).ToArgb());

                RevitSession.Field<ToolStripComboBox>(child, "cmbVisualizzazione").SelectedIndex = 2; // the 50 mm mesh
                draw();
                Assert.Contains(Color.Blue.ToArgb(), new[] { -1, 0, 1 }.Select(dx => near(150, 175, dx).ToArgb()));
                Assert.Equal(Color.Black.ToArgb(), at(175, 175).ToArgb());

                // Mx > 0 compresses the top: the stresses at failure are red there, blue (none) at the bottom,
                // though the calculation goes on with other strain planes (domain, SLS) after this one
                Write(child, "U1", "SLU", 500.0, 60.0);
                RevitSession.Invoke(parent, "mnuCalcola_Click");
                draw();
                Color top = at(50, 480), bottom = at(250, 20);
                Assert.True(top.R > 200 && top.B < 50, top.ToString());
                Assert.True(bottom.B > 200 && bottom.R < 50, bottom.ToString());
                // the stress diagram runs along the strain direction through the centroid, on it where there is no stress:
                // below the neutral axis
                CMrd result = section.lstCMrd[0];
                double neutralAxis = section.getXg(result.alfaInt) - result.eg / result.chi;
                Assert.Equal(Color.Green.ToArgb(), at(150, 100).ToArgb());
                Assert.Equal(Color.Green.ToArgb(), at(150, neutralAxis - 15).ToArgb());
            }
        }
    }
}
