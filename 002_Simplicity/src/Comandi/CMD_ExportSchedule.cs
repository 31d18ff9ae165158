/*
 * Copies a Revit schedule into a new Word document as a bordered table. Execute runs the licence
 * check and then calls Export. Export starts Word, puts a centred page number in each header and
 * formats each footer, then uses the active schedule view or asks the user to pick a schedule. It
 * builds a table sized to the schedule's body section and fills it. The first two rows and any
 * sorted or mixed schedule copy the displayed cell text, while an unsorted schedule of family
 * instances is filled from each instance's parameters. It ends by showing Word to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Microsoft.Office.Interop.Word;
using Document = Autodesk.Revit.DB.Document;
using View = Autodesk.Revit.DB.View;

namespace Simplicity
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for this command, and the code below opens none
    /// because it only reads the model.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    internal class CMD_ExportSchedule : IExternalCommand
    {
        /// <summary>
        /// Entry point Revit calls for the command. It returns Failed before anything is exported
        /// if the licence check refuses the "exportSchedule" key, and otherwise returns Export's
        /// result.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            CS_ModuloComandi mc = new CS_ModuloComandi();
            if (!CS_Variabili.licence.CheckLicenceAndInteragisci("exportSchedule"))
                return Result.Failed;

            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            return Export(uidoc);
        }

        /// <summary>The export, behind the licence check: the active schedule (or the one chosen) into Word.</summary>
        internal Result Export(UIDocument uidoc)
        {
            // The project units are read once and used later to turn stored double values into
            // display strings.
            Document doc = uidoc.Document;
            Units units = doc.GetUnits();

            // Any exception thrown in this block ends the export with a generic message box, and
            // the method still returns Succeeded afterwards.
            try
            {
                //打开word
                Microsoft.Office.Interop.Word.Application wordApp =
                    new Microsoft.Office.Interop.Word.Application();
                // Missing.Value stands in for every optional COM argument so Word applies its own
                // defaults.
                object unknow = System.Reflection.Missing.Value;
                Microsoft.Office.Interop.Word.Document wordDoc =
                    wordApp.Documents.Add(ref unknow, ref unknow, ref unknow, ref unknow);

                //添加页码
                foreach (Microsoft.Office.Interop.Word.Section headerSection in wordDoc.Sections)
                {
                    // Each section's primary header gets a PAGE field, so every page shows its
                    // number centred in small blue text.
                    Microsoft.Office.Interop.Word.Range headerRange =
                        headerSection.Headers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                    headerRange.Fields.Add(headerRange,
                        Microsoft.Office.Interop.Word.WdFieldType.wdFieldPage); //wdFieldPage 页码，wsFieldTime 时间
                    headerRange.ParagraphFormat.Alignment =
                        Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    headerRange.Font.ColorIndex = Microsoft.Office.Interop.Word.WdColorIndex.wdBlue;
                    headerRange.Font.Size = 10;
                }

                //添加说明页脚
                foreach (Microsoft.Office.Interop.Word.Section footsection in wordDoc.Sections)
                {
                    // The footer only gets colour, size and alignment here; nothing in this method
                    // writes footer text.
                    Microsoft.Office.Interop.Word.Range footerRange =
                        footsection.Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                    footerRange.Font.ColorIndex = Microsoft.Office.Interop.Word.WdColorIndex.wdDarkRed;
                    footerRange.Font.Size = 10;
                    footerRange.ParagraphFormat.Alignment =
                        Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                }

                //从第一行开始输入
                wordDoc.Content.SetRange(0, 0);

                //添加段落标志
                Microsoft.Office.Interop.Word.Paragraph WordPara1 = wordDoc.Content.Paragraphs.Add(ref unknow);
                // WordPara1's range later hosts the table, so the table sits ahead of the second
                // paragraph.
                WordPara1.Range.InsertParagraphAfter();

                //开始一段
                Microsoft.Office.Interop.Word.Paragraph WordPara2 = wordDoc.Content.Paragraphs.Add(ref unknow);
                WordPara2.Range.InsertParagraphAfter();

                View view = uidoc.ActiveView;
                // vs is null whenever the active view is not a schedule, and the branch below is
                // what replaces it.
                ViewSchedule vs = view as ViewSchedule;

                if (view.ViewType != ViewType.Schedule)
                {
                    // A small modal picker with a combo box and an OK button, built in code.
                    var form = new Form();

                    form.Size = new System.Drawing.Size(400, 150);

                    System.Windows.Forms.ComboBox cb = new System.Windows.Forms.ComboBox();
                    Button ok = new Button();
                    ok.Text = "OK";
                    ok.Size = new System.Drawing.Size(100, 20);
                    ok.DialogResult = DialogResult.OK;

                    cb.Size = new System.Drawing.Size(300, 50);


                    // Showing the Name property lists schedules by their names rather than by
                    // their type name.
                    cb.DisplayMember = "Name";

                    cb.Location = new System.Drawing.Point(15, 15);
                    ok.Location = new System.Drawing.Point(250, 50);

                    form.Controls.Add(cb);
                    form.Controls.Add(ok);

                    // Collects every schedule view in the document, not only the ones currently
                    // open.
                    IList<View> views = new List<View>
                    (
                        new FilteredElementCollector(doc).OfClass(typeof(View))
                            .Cast<View>()
                            .Where(e => e.ViewType == ViewType.Schedule)
                    );

                    if (views == null)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI),
                            Cs_PannelloSimplicity.rm.GetString("MESSAGE_NoShceduleFind",
                                Cs_PannelloSimplicity.cI));
                        return Result.Failed;
                    }

                    // With no schedules in the document, a resource-based warning is shown and the
                    // command reports Failed.
                    if (views.Count == 0)
                    {
                        TaskDialog.Show(Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI),
                            Cs_PannelloSimplicity.rm.GetString("MESSAGE_NoShceduleFind",
                                Cs_PannelloSimplicity.cI));
                        return Result.Failed;
                    }

                    foreach (View v in views)
                    {
                        cb.Items.Add(v);
                    }

                    // Preselecting the first entry means pressing OK without choosing exports the
                    // first schedule in collector order.
                    cb.SelectedIndex = 0;

                    DialogResult _result = form.ShowDialog();

                    // Only the OK button's result replaces vs; closing the window any other way
                    // leaves vs as it was.
                    if (_result == DialogResult.OK)
                    {
                        vs = cb.SelectedItem as ViewSchedule;
                    }

                    form.Dispose();
                }

                // Only the body section is read; the code treats its first two rows as headings
                // and the rest as data.
                TableSectionData section = vs.GetTableData().GetSectionData(SectionType.Body);

                int nRows = section.NumberOfRows;
                int nCols = section.NumberOfColumns;
                //添加表格，插入到第一段前面
                Microsoft.Office.Interop.Word.Table wordTable =
                    wordDoc.Tables.Add(WordPara1.Range, nRows, nCols, ref unknow, ref unknow);

                // Enabling Borders draws every cell border of the table.
                wordTable.Borders.Enable = 1;

                // A collector scoped to the schedule's view id returns the elements that schedule
                // lists.
                FilteredElementCollector fec = new FilteredElementCollector(doc, vs.Id);

                IList<Element> fecElements = fec.ToElements();

                wordTable.Borders.Enable = 1;

                FilteredElementCollector vvsfec = new FilteredElementCollector(doc, vs.Id);

                IList<Element> vsElements = vvsfec.ToElements();

                // the rows under the headings are the collected elements, one each, only in an unsorted schedule of family instances
                bool rowsAreElements = vs.Definition.GetSortGroupFieldCount() == 0 && vsElements.Count == nRows - 2 && vsElements.All(el => el is FamilyInstance);

                // the table's columns are the schedule's visible fields
                IList<ScheduleField> visibleFields = Enumerable.Range(0, vs.Definition.GetFieldCount()).Select(i => vs.Definition.GetField(i)).Where(f => !f.IsHidden).ToList();

                //遍历表格所有行
                foreach (Microsoft.Office.Interop.Word.Row Row in wordTable.Rows)
                {

                    foreach (Microsoft.Office.Interop.Word.Cell Column in Row.Cells)
                    {
                        // Word rows 1 and 2 are the headings: bold, centred, grey and filled with
                        // the schedule's own heading text.
                        if (Column.RowIndex < 3)
                        {
                            Column.Range.Font.Bold = 1;
                            //设置字体名称
                            Column.Range.Font.Name = "verdana";
                            //设置字体大小
                            Column.Range.Font.Size = 10;
                            Column.Shading.BackgroundPatternColor = WdColor.wdColorGray25;
                            Column.VerticalAlignment = WdCellVerticalAlignment.wdCellAlignVerticalCenter;
                            Column.Range.ParagraphFormat.Alignment = WdParagraphAlignment.wdAlignParagraphCenter;

                            try
                            {
                                // If the section cannot give text for this cell, the heading cell
                                // is left empty.
                                Column.Range.Text = section.GetCellText(Row.Index - 1, Column.ColumnIndex - 1);
                            }
                            catch (Exception)
                            {
                                // ignored
                            }
                        }
                        else if (!rowsAreElements)
                        {
                            // This is the general path: the cell gets exactly the text the
                            // schedule displays.
                            Column.Range.Text = section.GetCellText(Row.Index - 1, Column.ColumnIndex - 1);
                        }
                        else
                        {
                            // Word row 3 is the first data row, hence the offset of 3 into the
                            // element list.
                            FamilyInstance familyInstance = (FamilyInstance)vsElements[Row.Index - 3];
                            FamilySymbol familySymbol = familyInstance.Symbol;

                            // Any exception while filling this cell leaves it empty and moves on
                            // to the next cell.
                            try
                            {
                                ScheduleField scheduleField = visibleFields[Column.ColumnIndex - 1];

                                if (scheduleField.IsHidden)
                                {
                                    continue;
                                }
                                else
                                {
                                    ElementId parameterId = scheduleField.ParameterId;

                                    Autodesk.Revit.DB.Parameter parameter = null;

                                    // A non-negative id is a shared or project parameter, looked
                                    // up by the field's name on the instance. A negative id is a
                                    // built-in parameter, read from the type first and from the
                                    // instance when the type lacks it.
                                    if (parameterId.IntegerValue > -1)
                                    {
                                        parameter = familyInstance.LookupParameter(scheduleField.GetName());
                                    }
                                    else
                                    {
                                        parameter = familySymbol.get_Parameter((BuiltInParameter) scheduleField.ParameterId.IntegerValue) != null
                                            ? familySymbol.get_Parameter((BuiltInParameter) scheduleField.ParameterId.IntegerValue)
                                            : familyInstance.get_Parameter((BuiltInParameter) scheduleField.ParameterId.IntegerValue);
                                    }

                                    // A field with no matching parameter leaves the cell empty.
                                    if (parameter == null)
                                    {
                                        continue;
                                    }

                                    Autodesk.Revit.DB.StorageType storageType =
                                        parameter.StorageType;
                                    if (storageType
                                        .Equals(Autodesk.Revit.DB.StorageType.Double))
                                    {
                                        // Formats the internal double with the project's units for
                                        // this parameter's data type, as display text rather than
                                        // as text for editing.
                                        Column.Range.Text =
                                            UnitFormatUtils.Format(units, parameter.Definition.GetDataType(), 
                                                parameter.AsDouble(), false);
                                    }
                                    else if (storageType
                                        .Equals(Autodesk.Revit.DB.StorageType.Integer))
                                    {
                                        // Integer parameters are written as the raw number with no
                                        // unit formatting.
                                        Column.Range.Text = parameter.AsInteger().ToString();
                                    }
                                    else if (storageType
                                        .Equals(Autodesk.Revit.DB.StorageType.String))
                                    {
                                        Column.Range.Text = parameter.AsString();
                                    }
                                    else if (storageType
                                        .Equals(Autodesk.Revit.DB.StorageType.ElementId))
                                    {
                                        // For element-id parameters, only an image-type target
                                        // produces output; any other element leaves the cell
                                        // empty. An id with no element makes GetType throw, which
                                        // the catch turns into an empty cell.
                                        Element e = doc.GetElement(parameter.AsElementId());

                                        // ReSharper disable once InvertIf
                                        if (e.GetType() == typeof(ImageType))
                                        {
                                            ImageType imageType = e as ImageType;
                                            object oMissing = System.Reflection.Missing.Value;
                                            // The picture is inserted inline from the image's file
                                            // path, so that file must still exist on disk.
                                            Column.Range.InlineShapes.AddPicture(imageType.Path, ref oMissing,
                                                ref oMissing, ref oMissing);
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // ignored
                            }
                        }
                    }
                }

                // The confirmation appears while Word is still hidden.
                TaskDialog.Show("Simplicity", "Document created successfully !");

                // Word has run invisibly until now; making it visible hands the unsaved document
                // to the user.
                wordApp.Visible = true;
                // Clearing the locals drops the references but does not close Word or the
                // document.
                wordDoc = null;
                wordApp = null;
            }

            catch (Exception)
            {
                // Any failure ends with this single generic message, whatever its cause.
                TaskDialog.Show("Simplicity", "Some error occur !");
            }

            // Succeeded is returned even when the error message above was shown.
            return Result.Succeeded;
        }
    }
}
