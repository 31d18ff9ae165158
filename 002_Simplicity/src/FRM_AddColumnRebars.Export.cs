/*
 * Saves the form's column rebar setup to a line-based text file that the user picks.
 * btExport_Click asks for a path and passes it to export. export builds every line in memory and
 * writes them all in one call at the end, so an exception along the way leaves no file and is only
 * reported in a message box. The file opens with ten header lines whose counts tell a reader how
 * many lines each later section takes. The sections follow in fixed order: the rows of the three
 * grids, the checked level names, the utility levels, the staffe levels, and one final spacing
 * value. Most lines pack their fields as name<value>name tags.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Simplicity
{
    public partial class FRM_AddColumnRebars : Form
    {
        /// <summary>
        /// Builds the file as a list of lines and then writes them. A reader must consume the lines
        /// in this same order, because only the header counts mark where each section ends.
        /// </summary>
        private void export(string path)
        {
            try
            {
                List<string> toWrite = new List<string>();
                toWrite.Add(dtGrid1.RowCount.ToString()); //0
                toWrite.Add(dtGrid2.RowCount.ToString()); //1
                toWrite.Add(dtGrid_Staffe.RowCount.ToString()); //2
                toWrite.Add(ckLisBoxLevel.CheckedItems.Count.ToString()); //3
                // The cast truncates the decimal, so a value of 2.7 is stored as 2.
                toWrite.Add(((int)nmrUDX.Value).ToString()); //4
                toWrite.Add(((int)nmrUDY.Value).ToString()); //5
                toWrite.Add(lstLevelsUtility.Count.ToString()); //6
                toWrite.Add(lstLevelsStaffe.Count.ToString()); //7
                toWrite.Add(txtOffsetDir1.Text); //8
                toWrite.Add(txtOffsetDir2.Text); //9
                // One line per row. A null value in any of the fixed cells throws on ToString and
                // aborts the whole export.
                foreach (DataGridViewRow row in dtGrid1.Rows)
                {
                    string edit = "shape<" + row.Cells["shape"].Value.ToString() + ">shape";
                    edit += "barType<" + row.Cells["barType"].Value.ToString() + ">barType";
                    edit += "number<" + row.Cells["number"].Value.ToString() + ">number";
                    edit += "arrayLength<" + row.Cells["arrayLength"].Value.ToString() + ">arrayLength";
                    edit += "sameOf<" + row.Cells["sameOf"].Value.ToString() + ">sameOf";
                    edit += "hideFirstLast<" + row.Cells["hideFirstLast"].Value.ToString() + ">hideFirstLast";
                    edit += "rotation<" + row.Cells["rotation"].Value.ToString() + ">rotation";
                    edit += "mirror<" + row.Cells["mirror"].Value.ToString() + ">mirror";
                    edit += "barPos<" + row.Cells["barPosition"].Value.ToString() + ">barPos";
                    // A column missing from the grid or a null cell throws, and the catch skips
                    // that tag for this row only. A reader must therefore accept rows without some
                    // parameter tags.
                    foreach (string parameter in this.parameters)
                    {
                        try
                        {
                            edit += parameter + "<" + row.Cells[parameter].Value.ToString() + ">" + parameter;
                        }
                        catch (Exception)
                        {

                        }

                    }
                    // The cell must hold an int array with at least two elements; anything else
                    // throws and aborts the export.
                    int[] ints = (int[])row.Cells["linkPoint"].Value;
                    edit += "linkPoint0<" + ints[0].ToString() + ">linkPoint0";
                    edit += "linkPoint1<" + ints[1].ToString() + ">linkPoint1";
                    IList<Curve> curves = (IList<Curve>)row.Cells["curves"].Value;
                    edit += "nCurves<" + curves.Count.ToString() + ">nCurves";
                    // Each curve is cast to Line, so any other curve type throws. Only X and Y of
                    // the endpoints are written, and Z is dropped.
                    foreach (Line curve in curves)
                    {
                        // For example, a line from (0,0,0) to (1.5,2,0) gives 0/0:1.5/2. ToString
                        // uses the current culture, so the decimal separator may be a comma
                        // instead of a dot.
                        string xy = curve.GetEndPoint(0).X.ToString() + "/" + curve.GetEndPoint(0).Y.ToString() + ":" + curve.GetEndPoint(1).X.ToString() + "/" + curve.GetEndPoint(1).Y.ToString();
                        edit += "XY<" + xy + ">XY";
                    }
                    toWrite.Add(edit);
                }
                //second datagrid
                foreach (DataGridViewRow row in dtGrid2.Rows)
                {
                    // Same tag layout as the first grid, so both grids can be read with one
                    // routine.
                    string edit = "shape<" + row.Cells["shape"].Value.ToString() + ">shape";
                    edit += "barType<" + row.Cells["barType"].Value.ToString() + ">barType";
                    edit += "number<" + row.Cells["number"].Value.ToString() + ">number";
                    edit += "arrayLength<" + row.Cells["arrayLength"].Value.ToString() + ">arrayLength";
                    edit += "sameOf<" + row.Cells["sameOf"].Value.ToString() + ">sameOf";
                    edit += "hideFirstLast<" + row.Cells["hideFirstLast"].Value.ToString() + ">hideFirstLast";
                    edit += "rotation<" + row.Cells["rotation"].Value.ToString() + ">rotation";
                    edit += "mirror<" + row.Cells["mirror"].Value.ToString() + ">mirror";
                    edit += "barPos<" + row.Cells["barPosition"].Value.ToString() + ">barPos";
                    foreach (string parameter in parameters)
                    {
                        try
                        {
                            edit += parameter + "<" + row.Cells[parameter].Value.ToString() + ">" + parameter;
                        }
                        catch (Exception)
                        {

                        }

                    }
                    int[] ints = (int[])row.Cells["linkPoint"].Value;
                    edit += "linkPoint0<" + ints[0].ToString() + ">linkPoint0";
                    edit += "linkPoint1<" + ints[1].ToString() + ">linkPoint1";
                    IList<Curve> curves = (IList<Curve>)row.Cells["curves"].Value;
                    edit += "nCurves<" + curves.Count.ToString() + ">nCurves";
                    foreach (Line curve in curves)
                    {
                        string xy = curve.GetEndPoint(0).X.ToString() + "/" + curve.GetEndPoint(0).Y.ToString() + ":" + curve.GetEndPoint(1).X.ToString() + "/" + curve.GetEndPoint(1).Y.ToString();
                        edit += "XY<" + xy + ">XY";
                    }
                    toWrite.Add(edit);
                }
                //third datagrid
                foreach (DataGridViewRow row in dtGrid_Staffe.Rows)
                {
                    // Rows of this grid carry only shape, barType, rotation and mirror as fixed
                    // tags, followed by the extra parameters, linkPoint and curves.
                    string edit = "shape<" + row.Cells["shape"].Value.ToString() + ">shape";
                    edit += "barType<" + row.Cells["barType"].Value.ToString() + ">barType";
                    edit += "rotation<" + row.Cells["rotation"].Value.ToString() + ">rotation";
                    edit += "mirror<" + row.Cells["mirror"].Value.ToString() + ">mirror";
                    foreach (string parameter in parameters)
                    {
                        try
                        {
                            edit += parameter + "<" + row.Cells[parameter].Value.ToString() + ">" + parameter;
                        }
                        catch (Exception)
                        {

                        }

                    }
                    int[] ints = (int[])row.Cells["linkPoint"].Value;
                    edit += "linkPoint0<" + ints[0].ToString() + ">linkPoint0";
                    edit += "linkPoint1<" + ints[1].ToString() + ">linkPoint1";
                    IList<Curve> curves = (IList<Curve>)row.Cells["curves"].Value;
                    edit += "nCurves<" + curves.Count.ToString() + ">nCurves";
                    foreach (Line curve in curves)
                    {
                        string xy = curve.GetEndPoint(0).X.ToString() + "/" + curve.GetEndPoint(0).Y.ToString() + ":" + curve.GetEndPoint(1).X.ToString() + "/" + curve.GetEndPoint(1).Y.ToString();
                        edit += "XY<" + xy + ">XY";
                    }
                    toWrite.Add(edit);
                }
                //livelli
                foreach (Level item in ckLisBoxLevel.CheckedItems)
                {
                    // Only level names are stored, so a reader has to find the levels again by
                    // name.
                    toWrite.Add(item.Name);
                }
                //livelli utility
                foreach (CS_UtilityLevel level in FRM_AddColumnRebars.lstLevelsUtility)
                {
                    object t = level.linkedLevel;
                    // Matches the exact runtime type. A null link writes empty type and name tags.
                    // Any value whose type is not exactly Level is cast to CS_UtilityLevel, and
                    // that cast throws for any other type.
                    string edit = "linkedLevelType<" + ((t == null) ? "" : ((t.GetType() == typeof(Level)) ? "level" : "cs_utilitylevel")) + ">linkedLevelType";
                    edit += "linkedLevelName<" + ((t == null) ? "" : ((t.GetType() == typeof(Level)) ? ((Level)t).Name : ((CS_UtilityLevel)t).Name)) + ">linkedLevelName";
                    edit += "offSet<" + level.offsetFromLevel.ToString() + ">offSet";
                    edit += "hFittizio<" + level.hFittizio.ToString() + ">hFittizio";
                    edit += "hreale<" + level.hreale.ToString() + ">hreale";
                    edit += "nameFittizio<" + level.nameFittizio.ToString() + ">nameFittizio";
                    edit += "fittizio<" + level.fittizio.ToString() + ">fittizio";
                    toWrite.Add(edit);
                }
                //livelli utility staffe
                int i = 0;
                foreach (CS_UtilityLevel level in FRM_AddColumnRebars.lstLevelsStaffe)
                {
                    object t = level.linkedLevel;
                    string edit = "linkedLevelType<" + ((t == null) ? "" : ((t.GetType() == typeof(Level)) ? "level" : "cs_utilitylevel")) + ">linkedLevelType";
                    edit += "linkedLevelName<" + ((t == null) ? "" : ((t.GetType() == typeof(Level)) ? ((Level)t).Name : ((CS_UtilityLevel)t).Name)) + ">linkedLevelName";
                    edit += "offSet<" + level.offsetFromLevel.ToString() + ">offSet";
                    edit += "hFittizio<" + level.hFittizio.ToString() + ">hFittizio";
                    edit += "hreale<" + level.hreale.ToString() + ">hreale";
                    edit += "nameFittizio<" + level.nameFittizio.ToString() + ">nameFittizio";
                    edit += "fittizio<" + level.fittizio.ToString() + ">fittizio";
                    // lstStaffeSpacing is read by position alongside lstLevelsStaffe, so spacing i
                    // is stored on the line of level i.
                    edit += "passo<" + FRM_AddColumnRebars.lstStaffeSpacing[i].ToString() + ">passo";
                    toWrite.Add(edit);
                    i++;
                }
                // After the loop i equals the number of staffe levels, so lstStaffeSpacing must
                // hold one more entry than lstLevelsStaffe. For example, 3 levels need 4 spacings,
                // and the fourth becomes the last line of the file. With fewer entries the index
                // throws and nothing is written.
                toWrite.Add(FRM_AddColumnRebars.lstStaffeSpacing[i].ToString());

                // The file is written only after every line has been built.
                System.IO.File.WriteAllLines(path, toWrite);
            }
            catch (Exception ex)
            {
                // Errors are only shown to the user, and export returns normally.
                MessageBox.Show(ex.Message);
            }


        }

        private void btExport_Click(object sender, System.EventArgs e)
        {
            // Asks for a target path and runs export on it.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "column rebar set file  (*.clm)|*.clm|All files (*.*)|*.*";
            sfd.FilterIndex = 0;
            sfd.Title = Cs_PannelloSimplicity.rm.GetString("FRM_ColumnRebar_EXportDialogTitle", Cs_PannelloSimplicity.cI);
            sfd.ShowDialog();
            // Cancelling the dialog leaves FileName empty, so no export takes place.
            if (sfd.FileName != "")
                export(sfd.FileName);


        }
    }
}
