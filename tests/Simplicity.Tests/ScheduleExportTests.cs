/*
 * Tests of the schedule export commands, run through RevitSession with their message and Word
 * output captured as text. ColumnSchedule builds the shared model: two columns carrying bound
 * shared parameters, and a schedule of them with one hidden field. CMD_ExportSchedule.Export is
 * checked on that schedule, on the same schedule after sorting, and on a rebar schedule. It is
 * also checked with a non-schedule active view: it fails when the document has no schedule, and
 * otherwise offers the schedules in a dialog. Further tests run CMD_ExportExcelSchedule, which
 * needs a schedule of one particular name, and the Forms and Robot commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;

namespace Simplicity.Tests
{
    public class ScheduleExportTests
    {
        /// <summary>Two columns with a type comment and four of Simplicity's shared parameters bound to the
        /// category (two lengths, an integer, an image), and a schedule of them whose second field is hidden.</summary>
        private static ViewSchedule ColumnSchedule(Document doc)
        {
            // The symbol's second argument reappears as the columns' Type Comments value, C30/37,
            // in the exported table.
            FamilySymbol c30 = Family.Create(doc, "Concrete column", BuiltInCategory.OST_StructuralColumns).AddSymbol("30x30", "C30/37");
            Level level = TestModel.Level(doc);
            var columns = new[] { XYZ.Zero, new XYZ(10, 0, 0) }
                .Select(p => FamilyInstance.CreateColumn(c30, level, p, TestModel.Cm(30), TestModel.Cm(30), TestModel.Cm(300))).ToList();
            IList<Definition> detail = TestModel.SharedParameters(doc, "Rebar detail");
            // The order here fixes the schedule's field indices: 0 Type Comments, 1 Rebar length,
            // 2 Bar diameter, 3 Rebar quantity, 4 Shape image.
            Definition[] bound = new[] { "Rebar length", "Bar diameter", "Rebar quantity", "Shape image" }.Select(n => detail.Single(d => d.Name == n)).ToArray();
            ImageType image = ImageType.Create(doc, "/images/shape 11.png");
            using (var t = new Transaction(doc, "bind"))
            {
                t.Start();
                CategorySet categories = doc.Application.Create.NewCategorySet();
                categories.Insert(doc.Settings.Categories.get_Item(BuiltInCategory.OST_StructuralColumns));
                // The parameters must be bound to the column category before LookupParameter below
                // can find them on the instances, so both steps share this one transaction.
                foreach (Definition d in bound) doc.ParameterBindings.Insert(d, doc.Application.Create.NewInstanceBinding(categories));
                for (int i = 0; i < 2; i++)
                {
                    // Column 0 gets 1.6 cm bars and 4 of them, column 1 gets 2.0 cm bars and 8;
                    // the export shows these as 16 and 20, in mm.
                    columns[i].LookupParameter("Bar diameter").Set(TestModel.Cm(1.6 + 0.4 * i));
                    columns[i].LookupParameter("Rebar quantity").Set(4 * (i + 1));
                    columns[i].LookupParameter("Shape image").Set(image.Id);
                }
                t.Commit();
            }
            ViewSchedule schedule = ViewSchedule.CreateOfCategory(doc, "Column rebars", BuiltInCategory.OST_StructuralColumns,
                new[] { new ElementId(BuiltInParameter.ALL_MODEL_TYPE_COMMENTS) }
                    .Concat(bound.Select(d => SharedParameterElement.Lookup(doc, ((ExternalDefinition)d).GUID).Id)).ToArray());
            // Hiding Rebar length leaves four visible fields, so the table is 4 wide; its 4 rows
            // are the headings, an empty row, and one row per column.
            schedule.Definition.GetField(1).IsHidden = true;
            return schedule;
        }

        [Fact]
        public void ExportSchedule_WordTableGetsTheHeadingsAndEachElementsValues()
        {
            using (var session = new RevitSession())
            {
                ViewSchedule schedule = ColumnSchedule(session.Doc);
                session.UIDoc.ActiveView = schedule;
                Result result = Result.Failed;
                // Output returns the captured text, so the command's Result is taken out through
                // the lambda.
                string output = RevitSession.Output(() => result = new CMD_ExportSchedule().Export(session.UIDoc));
                Assert.Equal(Result.Succeeded, result);
                Assert.Contains("[TaskDialog] Simplicity: Document created successfully !", output);
                Assert.Contains("Table 4 x 4:\n| Type Comments | Bar diameter | Rebar quantity | Shape image |\n|  |  |  |  |\n"
                    + "| C30/37 | 16 | 4 | [picture: /images/shape 11.png] |\n| C30/37 | 20 | 8 | [picture: /images/shape 11.png] |",
                    output.Replace("\r", ""));

                // sorted by quantity, largest first: each row keeps the values that the schedule shows in it
                using (var t = new Transaction(session.Doc, "sort"))
                {
                    t.Start();
                    // Index 3 still counts the hidden field, so this sorts on Rebar quantity, and
                    // descending puts the 8-bar column first.
                    schedule.Definition.AddSortGroupField(new ScheduleSortGroupField(schedule.Definition.GetField(3).FieldId, ScheduleSortOrder.Descending));
                    t.Commit();
                }
                output = RevitSession.Output(() => new CMD_ExportSchedule().Export(session.UIDoc)).Replace("\r", "");
                Assert.Contains("|  |  |  |  |\n| C30/37 | 20 | 8 | shape 11.png |\n| C30/37 | 16 | 4 |", output);

                // a schedule of bars, which are no family instances
                Element column = new FilteredElementCollector(session.Doc).OfClass(typeof(FamilyInstance)).First();
                // A bar inside the first column, from height 1 to 5 along its axis.
                Rebar bar = TestModel.StraightBar(session.Doc, column, TestModel.BarTypes(session.Doc), new XYZ(0, 0, 1), new XYZ(0, 0, 5), XYZ.BasisX);
                using (var t = new Transaction(session.Doc, "mark"))
                {
                    t.Start();
                    bar.get_Parameter(BuiltInParameter.REBAR_ELEM_SCHEDULE_MARK).Set("A1");
                    t.Commit();
                }
                // A schedule of the Rebar category whose only field is the schedule mark, giving a
                // 3 x 1 table: headings, the empty row, and bar A1.
                session.UIDoc.ActiveView = ViewSchedule.CreateOfCategory(session.Doc, "Bars", BuiltInCategory.OST_Rebar, new ElementId(BuiltInParameter.REBAR_ELEM_SCHEDULE_MARK));
                output = RevitSession.Output(() => new CMD_ExportSchedule().Export(session.UIDoc)).Replace("\r", "");
                Assert.Contains("Document created successfully !", output);
                Assert.Contains("Table 3 x 1:\n| Schedule Mark |\n|  |\n| A1 |", output);
            }
        }

        [Fact]
        public void ExportSchedule_ActiveViewNotASchedule_AsksForOneOrWarnsThereIsNone()
        {
            using (var session = new RevitSession())
            {
                // The document has no schedule yet, so the command can offer none: it fails with
                // the resource message and writes nothing to Word.
                session.UIDoc.ActiveView = ViewPlan.CreateFloorPlan(session.Doc, "Level 1");
                Result result = Result.Succeeded;
                string output = RevitSession.Output(() => result = new CMD_ExportSchedule().Export(session.UIDoc));
                Assert.Equal(Result.Failed, result);
                Assert.Contains(Cs_PannelloSimplicity.rm.GetString("MESSAGE_NoShceduleFind"), output);
                Assert.DoesNotContain("Microsoft Word", output);

                ViewSchedule schedule = ColumnSchedule(session.Doc);
                var offered = new List<string>();
                // Export blocks in a modal dialog, so this timer works it from the message loop.
                // It finds the open form with a combo box, records the views offered, and clicks
                // that form's only button. The timer stops first so that a later tick cannot act
                // on the dialog again.
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
                    {
                        var combo = f.Controls.OfType<System.Windows.Forms.ComboBox>().FirstOrDefault();
                        if (combo == null) continue;
                        timer.Stop();
                        offered.AddRange(combo.Items.Cast<View>().Select(v => v.Name));
                        f.Controls.OfType<System.Windows.Forms.Button>().Single().PerformClick();
                        return;
                    }
                };
                timer.Start();
                output = RevitSession.Output(() => result = new CMD_ExportSchedule().Export(session.UIDoc));
                timer.Dispose();
                // Only the one schedule is offered, and the export then goes on to write its rows.
                Assert.Equal(new[] { schedule.Name }, offered);
                Assert.Contains("| C30/37 | 20 | 8 |", output);
            }
        }

        [Fact]
        public void ExportExcelSchedule_DuplicatesTheNamedScheduleAndWritesItsTextToTheDesktop()
        {
            using (var session = new RevitSession())
            {
                ViewSchedule schedule = ColumnSchedule(session.Doc);
                Assert.Equal(Result.Succeeded, session.Run("CMD_ExportExcelSchedule"));
                // Without a schedule of the required name the command still succeeds, but it makes
                // no duplicate.
                Assert.Single(new FilteredElementCollector(session.Doc).OfClass(typeof(ViewSchedule)));
                // Renaming the schedule to the name the command looks for, so the next run has
                // something to duplicate.
                schedule.Name = "Dove_Migliora_Battij_table";
                string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop), file = Path.Combine(desktop, schedule.Name + ".txt");
                // The desktop folder may be missing on a test machine; it is created here and
                // removed afterwards only if this test made it.
                bool made = !Directory.Exists(desktop);
                Directory.CreateDirectory(desktop);
                try
                {
                    Assert.Equal(Result.Succeeded, session.Run("CMD_ExportExcelSchedule"));
                    Assert.Equal(2, new FilteredElementCollector(session.Doc).OfClass(typeof(ViewSchedule)).Count());
                    // The text file holds each cell in quotes, with tabs between cells.
                    Assert.Contains("\"C30/37\"\t\"20\"\t\"8\"", File.ReadAllText(file));
                }
                finally
                {
                    File.Delete(file);
                    if (made) Directory.Delete(desktop);
                }
            }
        }

        [Fact]
        public void Forms_ShowsItsWindow_ExportFemFromRobot_IsCancelled()
        {
            using (var session = new RevitSession())
            {
                Assert.Equal(Result.Cancelled, session.Run("CMD_EsportFEMFromRobot"));
                Assert.Equal(Result.Succeeded, session.Run("CMD_Forms"));
                System.Windows.Forms.Form window = System.Windows.Forms.Application.OpenForms.OfType<FRM_forms>().Single();
                Assert.True(window.Visible);
                // Disposing the form takes it off Application.OpenForms, so later tests that scan
                // the open forms do not find it.
                window.Dispose();
            }
        }
    }
}
