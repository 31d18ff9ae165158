using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;
using ComboBox = System.Windows.Forms.ComboBox;
using static Simplicity.Tests.RebarSetTests;
using static Simplicity.Tests.TestModel;

namespace Simplicity.Tests
{
    /// <summary>Parameter scripts and rebar filters, behind the licence check.</summary>
    public class ScriptFilterTests
    {
        /// <summary>Binds text parameters ScriptCCP_1.. to the project information and a length "Output" to the rebars,
        /// from a shared parameter file of the test's own (the user adds them to the project).</summary>
        private static void ScriptParameters(Document doc, string file, int scripts)
        {
            // The file must exist before it becomes the shared parameter file, because the next
            // line points the application at it and OpenSharedParameterFile reads whatever that
            // names.
            File.WriteAllText(file, "");
            doc.Application.SharedParametersFilename = file;
            DefinitionGroup group = doc.Application.OpenSharedParameterFile().Groups.Create("Scripts");
            void Bind(string name, ForgeTypeId type, BuiltInCategory category)
            {
                // The set holds only this one category, so each parameter shows on instances of
                // that category alone: the scripts on the project information, Output on rebars.
                CategorySet categories = doc.Application.Create.NewCategorySet();
                categories.Insert(doc.Settings.Categories.get_Item(category));
                // ParameterBindings.Insert changes the document, so each binding needs its own
                // open transaction.
                using (var t = new Transaction(doc, "bind"))
                {
                    t.Start();
                    doc.ParameterBindings.Insert(group.Definitions.Create(new ExternalDefinitionCreationOptions(name, type)),
                        doc.Application.Create.NewInstanceBinding(categories), BuiltInParameterGroup.PG_DATA);
                    t.Commit();
                }
            }
            // Slots are 1-based and stored one per text parameter; the count must cover the
            // highest script number passed to EditScript.
            for (int i = 1; i <= scripts; i++) Bind("ScriptCCP_" + i, SpecTypeId.String.Text, BuiltInCategory.OST_ProjectInformation);
            // Output is a length, which is why OutputCm divides by Cm(1) to read it back in
            // centimetres.
            Bind("Output", SpecTypeId.Length, BuiltInCategory.OST_Rebar);
        }

        /// <summary>Writes the script with the editor FRM_DynamicScript, as the user does: the shapes, the output, the code.</summary>
        private static void EditScript(RevitSession s, int script, string shape, string output, string code, bool active = true)
        {
            using (var editor = new FRM_DynamicScript(s.UIDoc))
            {
                // The list is zero-based, so script 1 is row 0; the slot must be selected before
                // the fields are filled.
                RevitSession.Field<ListBox>(editor, "lstScript").SelectedIndex = script - 1;
                CheckedListBox shapes = RevitSession.Field<CheckedListBox>(editor, "clbForme");
                // IndexOf gives -1 for a shape not in the list, and SetItemChecked then throws, so
                // only listed shape names work.
                shapes.SetItemChecked(shapes.Items.IndexOf(shape), true);
                RevitSession.Field<ComboBox>(editor, "cbParametro").Text = output;
                RevitSession.Field<System.Windows.Forms.TextBox>(editor, "txtScript").Text = code;
                RevitSession.Field<CheckBox>(editor, "ckAttivo").Checked = active;
                // Saving through the button's handler is what writes the script into the
                // ScriptCCP_n parameter checked below.
                RevitSession.Invoke(editor, "btSalva_Click");
            }
        }

        /// <summary>
        /// Rounding to 6 places lets exact equality survive floating noise from the unit
        /// conversion; an Output never written reads 0.
        /// </summary>
        private static double OutputCm(Rebar bar) => System.Math.Round(bar.LookupParameter("Output").AsDouble() / Cm(1), 6);

        [Fact]
        public void ScriptSetAggiorna_ComputesTheOutputOfTheBarsOfTheScriptsShapes()
        {
            // GetTempFileName creates the file; the finally deletes it even when the session or an
            // assertion throws.
            string file = Path.GetTempFileName();
            try
            {
                using (var s = new RevitSession())
                {
                    Rebar straight = Bars(s.Doc, 10)[0];
                    Rebar l = TwoLegs(s.Doc, straight);
                    ScriptParameters(s.Doc, file, 2);
                    // Quantity is added as a plain integer in internal units, not centimetres:
                    // with A = 22 cm the expected value is (2 * Cm(22) + 1) / Cm(1).
                    EditScript(s, 1, "00", "Output", "[A].AsDouble() * 2 + [Quantity].AsInteger()");
                    // Script 2 is saved inactive, so the L bar's Output must stay 0 after the
                    // update.
                    EditScript(s, 2, "11", "Output", "[A].AsDouble()", false);
                    // The stored text tags each field; the shape is saved by its id, not its name,
                    // and an active script is flagged 1.
                    Assert.Equal("[<shape]" + straight.GetShapeId().IntegerValue + "[shape>] [<par]Output[par>] [<script][A].AsDouble() * 2 + [Quantity].AsInteger()[script>] [<activated]1[activated>]",
                        s.Doc.ProjectInformation.LookupParameter("ScriptCCP_1").AsString());

                    new CS_ModuloComandi().AggiornaTuttiScript(s.Doc);

                    Assert.Equal(System.Math.Round((2 * Cm(22) + 1) / Cm(1), 6), OutputCm(straight));
                    Assert.Equal(0, OutputCm(l));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>An L bar (200 cm down, 20 cm along X) of the straight bar's type and host.</summary>
        private static Rebar TwoLegs(Document doc, Rebar straight)
        {
            using (var t = new Transaction(doc, "bar"))
            {
                t.Start();
                // Both legs lie in the plane y = 0, so the plane normal is BasisY. The null hooks
                // give plain ends.
                Rebar l = Rebar.CreateFromCurves(doc, RebarStyle.Standard, doc.GetElement(straight.GetTypeId()) as RebarBarType, null, null,
                    doc.GetElement(straight.GetHostId()), XYZ.BasisY, new List<Curve> { Line.CreateBound(new XYZ(0, 0, Cm(200)), XYZ.Zero), Line.CreateBound(XYZ.Zero, new XYZ(Cm(20), 0, 0)) },
                    RebarHookOrientation.Left, RebarHookOrientation.Left, true, true);
                t.Commit();
                return l;
            }
        }

        [Fact]
        public void AttivaModificaDinamicaScript_On_TheScriptsRunWhenRevitIsIdleAfterAChange()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var s = new RevitSession())
                {
                    Rebar bar = Bars(s.Doc, 10)[0];
                    ScriptParameters(s.Doc, file, 1);
                    EditScript(s, 1, "00", "Output", "[A].AsDouble() / 2");
                    // The toggle sets a static flag, so it is switched back in the finally;
                    // otherwise it would leak into other tests.
                    Cs_PannelloSimplicity.Instance.ToggleAttivaDynamicScript();
                    try
                    {
                        Assert.True(CS_Variabili.dynamicScriptRefreshActivated);
                        using (var t = new Transaction(s.Doc, "user"))
                        {
                            t.Start();
                            bar.LookupParameter("A").Set(Cm(30));
                            t.Commit();
                        }
                        // The scripts run on Idling, not at commit, so the Output is checked only
                        // after Idling is raised. A = 30 cm gives 30 / 2 = 15.
                        s.Controlled.RaiseIdling(s.UIApp);
                        Assert.Equal(15, OutputCm(bar));
                    }
                    finally
                    {
                        Cs_PannelloSimplicity.Instance.ToggleAttivaDynamicScript();
                    }
                    Assert.False(CS_Variabili.dynamicScriptRefreshActivated);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Script_WithAWrongParameterName_LeavesItsOutputAndTheOtherScriptsRun()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var s = new RevitSession())
                {
                    Rebar bar = Bars(s.Doc, 10)[0];
                    ScriptParameters(s.Doc, file, 3);
                    // Script 1 reads a parameter the bar lacks, and script 2 writes to one it
                    // lacks. Both must leave Output at 0 without stopping script 3.
                    EditScript(s, 1, "00", "Output", "[Lenght].AsDouble()");
                    EditScript(s, 2, "00", "Outptu", "[A].AsDouble()");
                    EditScript(s, 3, "00", "Comments", "[A].AsDouble().ToString()");

                    new CS_ModuloComandi().AggiornaTuttiScript(s.Doc);

                    Assert.Equal(0, OutputCm(bar));
                    // Script 3 writes the raw internal value of A as text, so the expected string
                    // is Cm(22).ToString(), not "22".
                    Assert.Equal(Cm(22).ToString(), bar.LookupParameter("Comments").AsString());
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Filter3DRebar_IsolatesThenSelectsTheBarsWithTheChosenValues()
        {
            using (var s = new RevitSession())
            {
                View3D view = View3D.Create3D(s.Doc, "3D", new XYZ(-1, -1, 1));
                s.UIDoc.ActiveView = view;
                Rebar[] bars = Bars(s.Doc, 10, 100, 200, 290);
                new CS_ModuloComandi().CreateSharedParameterForRebarset(s.Doc);
                using (var t = new Transaction(s.Doc, "user"))
                {
                    t.Start();
                    for (int i = 0; i < 4; i++)
                    {
                        // i / 2 puts bars 0 and 1 in set 1 and bars 2 and 3 in set 2; i % 2 marks
                        // the control bar 0 or 1 alternately.
                        bars[i].get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Set(1 + i / 2);
                        bars[i].get_Parameter(Cs_Costanti.GUIDE_REBAR_SET_StepRef).Set(i % 2);
                    }
                    t.Commit();
                }
                s.App.ShowFormFiltra(s.UIApp);
                FRM_FiltraRebar form = Application.OpenForms.OfType<FRM_FiltraRebar>().Single();
                try
                {
                    RevitSession.Field<ComboBox>(form, "cbFiltro1").SelectedItem = "Rebar set";
                    RevitSession.Field<ComboBox>(form, "cbFiltro2").SelectedItem = "Rebar set control bar";
                    // The values are listed once each, as strings.
                    Assert.Equal(new[] { "1", "2" }, RevitSession.Field<ListBox>(form, "lstValori1").Items.Cast<string>());
                    RevitSession.Field<ListBox>(form, "lstValori1").SelectedItems.Add("2");
                    RevitSession.Field<ListBox>(form, "lstValori2").SelectedItems.Add("0");
                    RevitSession.Field<CheckBox>(form, "ckIsolate").Checked = true;

                    // The handler only raises an external event; RunPending executes it so the
                    // isolation happens before the check.
                    RevitSession.Invoke(form, "btFiltra_Click");
                    ExternalEvent.RunPending(s.UIApp);
                    // Only bars[2] is in set 2 with control bar 0, so isolation must leave it
                    // alone visible in the 3D view.
                    Assert.Equal(new[] { bars[2].Id }, new FilteredElementCollector(s.Doc, view.Id).OfClass(typeof(Rebar)).ToElementIds());

                    // Adding control bar 1 widens the match to bars[2] and bars[3]; the ids are
                    // sorted so the check ignores selection order.
                    RevitSession.Field<ListBox>(form, "lstValori2").SelectedItems.Add("1");
                    RevitSession.Invoke(form, "btSeleziona_Click");
                    ExternalEvent.RunPending(s.UIApp);
                    Assert.Equal(new[] { bars[2].Id, bars[3].Id }, s.UIDoc.Selection.GetElementIds().OrderBy(id => id.IntegerValue));
                }
                finally
                {
                    // The form is modeless and found through OpenForms with Single, so it must be
                    // closed even on failure or later tests would find two.
                    form.Close();
                }
            }
        }

        [Fact]
        public void Filter3DRebarPickAndAlign_SpacesTheBarsWithTheRibbonsParameterValueEvenly()
        {
            using (var s = new RevitSession())
            {
                Rebar[] bars = Bars(s.Doc, 10, 30, 200, 290, 150);
                new CS_ModuloComandi().CreateSharedParameterForRebarset(s.Doc);
                using (var t = new Transaction(s.Doc, "user"))
                {
                    t.Start();
                    bars[3].LookupParameter("A").Set(Cm(28));
                    // Only the first four join set 7; bars[4] stays out and must keep its position
                    // and A.
                    foreach (Rebar r in bars.Take(4)) r.get_Parameter(Cs_Costanti.GUIDE_REBAR_SET).Set(7);
                    t.Commit();
                }
                // The ribbon's text box names the parameter the pick-and-align command groups by.
                s.Controlled.GetRibbonPanels(Cs_PannelloSimplicity.Tab).SelectMany(p => p.GetItems()).OfType<Autodesk.Revit.UI.TextBox>().Single().Value = "Rebar set";

                // CMD_Filter3DRebarPickAndAlign with bars[0] picked: the bars sharing its value of the ribbon's parameter
                string name = Cs_PannelloSimplicity.GetSharedParameterFilter();
                int value = bars[0].LookupParameter(name).AsInteger();
                IList<Rebar> same = Cs_Filtri.getAllRebar(s.Doc).Where(r => r.LookupParameter(name).AsInteger() == value).ToList();
                using (var t = new Transaction(s.Doc, "tran"))
                {
                    t.Start();
                    new CS_ModuloComandi().AllineaRebarSet(same, s.Doc);
                    t.Commit();
                }

                // The set is spread evenly between its end bars: (290 - 10) / 3 = 93.333, giving
                // 103.333 and 196.667; bars[4] stays at 150.
                Assert.Equal(new double[] { 10, 103.333333, 196.666667, 290, 150 }, bars.Select(r => System.Math.Round(Start(r).Z / Cm(1), 6)));
                // A is interpolated from 22 to 28 cm across the set in steps of (28 - 22) / 3 = 2.
                Assert.Equal(new double[] { 22, 24, 26, 28, 22 }, bars.Select(r => System.Math.Round(r.LookupParameter("A").AsDouble() / Cm(1), 6)));
            }
        }
    }
}
