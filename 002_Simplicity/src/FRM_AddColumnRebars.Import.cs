/*
 * Reads a saved rebar setup from a line-based text stream and loads it back into the form: three
 * rebar grids, two spinners, two offset text boxes, the checked levels and three level lists. The
 * stream opens with ten header lines (eight integers, then two offset strings). Counts in that
 * header decide how many record lines each later section takes, so the sections must come in
 * exactly this order. Record values are wrapped as name<value>name, cut out by position and parsed
 * with TryParse; a failed parse, a missing tag or any other exception ends the import with a
 * message box. Grid event handlers are detached for the whole load and reattached at one exit
 * label, which is reached after success, after the catch and by each goto.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.IO;
using static System.Net.Mime.MediaTypeNames;
using System.Collections;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace Simplicity
{
    public partial class FRM_AddColumnRebars : Form
    {
        /// <summary>
        /// Replaces the grid contents with the records in myStream and refills the level lists. The
        /// StreamReader below disposes the stream when reading ends, so the caller cannot read from
        /// it again. Whatever was loaded before a failure or an early exit stays in the form,
        /// because nothing is rolled back.
        /// </summary>
        public void import(Stream myStream)
        {
            // The handlers come off before any row is cleared or filled. DataGridView raises
            // CellValueChanged and RowStateChanged for programmatic changes too, so otherwise
            // Rows.Clear, addDefaultRow and every cell assignment below would invoke those
            // handlers on rows that are still only partly filled.
            dtGrid1.CellValueChanged -= new DataGridViewCellEventHandler(dtGrid_CellValueChanged);
            dtGrid1.CurrentCellDirtyStateChanged -= new EventHandler(dtGrid_CurrentCellDirtyStateChanged);
            dtGrid1.RowStateChanged -= new DataGridViewRowStateChangedEventHandler(dtGrid_RowStateChanged);

            // dtGrid2 uses the same handler methods as dtGrid1. Removing with a new delegate
            // instance works because delegate equality compares target and method, so each -= here
            // must name exactly the method that the matching += at restoreHandlers adds back.
            dtGrid2.CellValueChanged -= new DataGridViewCellEventHandler(dtGrid_CellValueChanged);
            dtGrid2.CurrentCellDirtyStateChanged -= new EventHandler(dtGrid_CurrentCellDirtyStateChanged);
            dtGrid2.RowStateChanged -= new DataGridViewRowStateChangedEventHandler(dtGrid_RowStateChanged);

            // The Staffe grid has its own set of six handlers. Any handler added to or removed
            // from this list must also be changed in the block after restoreHandlers, or it stays
            // detached after the import.
            dtGrid_Staffe.CellContentClick -= new DataGridViewCellEventHandler(dtGrid_CellContentClick);
            dtGrid_Staffe.CellValueChanged -= new DataGridViewCellEventHandler(dtGrid_Staffe_CellValueChanged);
            dtGrid_Staffe.ColumnWidthChanged -= new DataGridViewColumnEventHandler(dtGrid_Staffe_ColumnWidthChanged);
            dtGrid_Staffe.CurrentCellDirtyStateChanged -= new EventHandler(dtGrid_Staffe_CurrentCellDirtyStateChanged);
            dtGrid_Staffe.RowStateChanged -= new DataGridViewRowStateChangedEventHandler(dtGrid_Staffe_RowStateChanged);
            dtGrid_Staffe.Enter -= new EventHandler(dtGrid_Staffe_Enter);

            // Emptying all three grids first makes row index i in each record loop refer to the
            // row created for record i.
            dtGrid1.Rows.Clear();
            dtGrid2.Rows.Clear();
            dtGrid_Staffe.Rows.Clear();

            // Every parse failure below throws a plain Exception, so the catch handles bad
            // numbers, missing tags and end-of-stream in the same way.
            try
            {
                // Disposing the reader at the end of the using block also closes myStream. The
                // goto jumps out of the block, and the reader is still disposed on that path.
                using (StreamReader sr = new StreamReader(myStream))
                {
                    int n1;
                    if (!int.TryParse(sr.ReadLine(), out n1)) throw new Exception();
                    int n2;
                    if (!int.TryParse(sr.ReadLine(), out n2)) throw new Exception();

                    int nStaffe;
                    if (!int.TryParse(sr.ReadLine(), out nStaffe)) throw new Exception();

                    int nLevels;
                    if (!int.TryParse(sr.ReadLine(), out nLevels)) throw new Exception();

                    int m = 0;
                    if (!int.TryParse(sr.ReadLine(), out m)) throw new Exception();

                    int r = 0;
                    if (!int.TryParse(sr.ReadLine(), out r)) throw new Exception();

                    // NumericUpDown throws ArgumentOutOfRangeException when a value lies outside
                    // Minimum..Maximum. The outer catch then reports it, and nothing after this
                    // point is read.
                    nmrUDX.Value = (decimal)m;
                    nmrUDY.Value = (decimal)r;

                    // The file stores copriRicOrTrasl before tipoApply, the reverse of the
                    // declaration order. copriRicOrTrasl counts the records for lstLevelsUtility,
                    // and tipoApply counts the records for lstLevelsStaffe and their spacings.
                    int tipoApply = 0;
                    int copriRicOrTrasl = 0;
                    if (!int.TryParse(sr.ReadLine(), out copriRicOrTrasl)) throw new Exception();

                    if (!int.TryParse(sr.ReadLine(), out tipoApply)) throw new Exception();
                    // The two offset lines are copied into the text boxes as raw text, without any
                    // parsing or check.
                    txtOffsetDir1.Text = sr.ReadLine();
                    txtOffsetDir2.Text = sr.ReadLine();

                    // Each dtGrid1 record takes exactly one line, holding all of its tagged values
                    // in any order.
                    for (int i = 0; i < n1; i++)
                    {
                        // The row is added before its line is read, so an empty row remains in the
                        // grid if this record then fails to parse.
                        addDefaultRow(dtGrid1);

                        // At end of stream str is null, and the first IndexOf call below throws,
                        // which ends the import through the catch.
                        string str = sr.ReadLine();

                        string shape = str;
                        shape = shape.Substring(shape.IndexOf("shape<"), shape.IndexOf(">shape"));
                        shape = shape.Replace("shape<", "");
                        shape = shape.Replace("shape>", "");

                        // Substring starts at the opening tag and runs up to the closing tag,
                        // which gives "barType<value"; the first Replace strips the prefix, and
                        // the second finds nothing in well-formed input. If a tag is missing,
                        // IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
                        // When a tag occurs twice, only the first occurrence is read.
                        string barType = str;
                        barType = barType.Substring(barType.IndexOf("barType<"), barType.IndexOf(">barType") - barType.IndexOf("barType<"));
                        barType = barType.Replace("barType<", "");
                        barType = barType.Replace(">barType", "");

                        // Worked example: for "number<4>number" the opening index is 0 and the
                        // closing index is 8, so Substring(0, 8) gives "number<4" and the Replace
                        // leaves "4".
                        string number = str;
                        number = number.Substring(number.IndexOf("number<"), number.IndexOf(">number") - number.IndexOf("number<"));
                        number = number.Replace("number<", "");
                        number = number.Replace(">number", "");

                        string arrayLength = str;
                        arrayLength = arrayLength.Substring(arrayLength.IndexOf("arrayLength<"), arrayLength.IndexOf(">arrayLength") - arrayLength.IndexOf("arrayLength<"));
                        arrayLength = arrayLength.Replace("arrayLength<", "");
                        arrayLength = arrayLength.Replace(">arrayLength", "");

                        string sameOf = str;
                        sameOf = sameOf.Substring(sameOf.IndexOf("sameOf<"), sameOf.IndexOf(">sameOf") - sameOf.IndexOf("sameOf<"));
                        sameOf = sameOf.Replace("sameOf<", "");
                        sameOf = sameOf.Replace(">sameOf", "");

                        string hideFirstLast = str;
                        hideFirstLast = hideFirstLast.Substring(hideFirstLast.IndexOf("hideFirstLast<"), hideFirstLast.IndexOf(">hideFirstLast") - hideFirstLast.IndexOf("hideFirstLast<"));
                        hideFirstLast = hideFirstLast.Replace("hideFirstLast<", "");
                        hideFirstLast = hideFirstLast.Replace(">hideFirstLast", "");

                        string rotation = str;
                        rotation = rotation.Substring(rotation.IndexOf("rotation<"), rotation.IndexOf(">rotation") - rotation.IndexOf("rotation<"));
                        rotation = rotation.Replace("rotation<", "");
                        rotation = rotation.Replace(">rotation", "");

                        string mirror = str;
                        mirror = mirror.Substring(mirror.IndexOf("mirror<"), mirror.IndexOf(">mirror") - mirror.IndexOf("mirror<"));
                        mirror = mirror.Replace("mirror<", "");
                        mirror = mirror.Replace(">mirror", "");

                        string barPos = str;
                        barPos = barPos.Substring(barPos.IndexOf("barPos<"), barPos.IndexOf(">barPos") - barPos.IndexOf("barPos<"));
                        barPos = barPos.Replace("barPos<", "");
                        barPos = barPos.Replace(">barPos", "");

                        // nCurves holds the count of XY segments that the inner loop below takes
                        // from this same line.
                        string nCurves = str;
                        nCurves = nCurves.Substring(nCurves.IndexOf("nCurves<"), nCurves.IndexOf(">nCurves") - nCurves.IndexOf("nCurves<"));
                        nCurves = nCurves.Replace("nCurves<", "");
                        nCurves = nCurves.Replace(">nCurves", "");

                        // The two linkPoint values are read as text here and must later parse as
                        // integers.
                        string linkPoint0 = str;
                        linkPoint0 = linkPoint0.Substring(linkPoint0.IndexOf("linkPoint0<"), linkPoint0.IndexOf(">linkPoint0") - linkPoint0.IndexOf("linkPoint0<"));
                        linkPoint0 = linkPoint0.Replace("linkPoint0<", "");
                        linkPoint0 = linkPoint0.Replace(">linkPoint0", "");

                        string linkPoint1 = str;
                        linkPoint1 = linkPoint1.Substring(linkPoint1.IndexOf("linkPoint1<"), linkPoint1.IndexOf(">linkPoint1") - linkPoint1.IndexOf("linkPoint1<"));
                        linkPoint1 = linkPoint1.Replace("linkPoint1<", "");
                        linkPoint1 = linkPoint1.Replace(">linkPoint1", "");

                        // A count of zero or less skips the segment loop and leaves
                        // curvesNotDefault empty.
                        int nLines = 0;
                        if (!int.TryParse(nCurves, out nLines)) throw new Exception();

                        // The empty curvesCostrain list created here is replaced by the result of
                        // getCurveConstrains before it is stored.
                        IList<Curve> curvesNotDefault = new List<Curve>();
                        IList<Curve> curvesCostrain = new List<Curve>();

                        // str1 is a working copy of the line, and each segment is removed from it
                        // once read, so the next IndexOf("XY<") finds the following one.
                        String str1 = str;
                        for (int j = 0; j < nLines; j++)
                        {
                            string str2 = str1;
                            // The +3 keeps the closing ">XY" inside str2. For "XY<0/0:1.5/0>XY" at
                            // index 0, the closing tag starts at 12, so the length is 15 and str2
                            // becomes the whole segment.
                            str2 = str2.Substring(str2.IndexOf("XY<"), str2.IndexOf(">XY") - str2.IndexOf("XY<") + 3);
                            // Replace removes every identical copy of this segment from str1 at
                            // once, not only the first.
                            str1 = str1.Replace(str2, "");
                            str2 = str2.Replace("XY<", "");
                            str2 = str2.Replace(">XY", "");

                            // With the tags stripped, the text reads x0/y0:x1/y1. For "0/0:1.5/0",
                            // str3 is "0/0" and str4 is "1.5/0", which gives x0=0, y0=0, x1=1.5
                            // and y1=0.
                            String str3 = str2.Substring(0, str2.IndexOf(":"));
                            String str4 = str2.Substring(str2.IndexOf(":") + 1, str2.Length - (str2.IndexOf(":") + 1));
                            String str5 = str3.Substring(0, str3.IndexOf("/"));

                            String str6 = str3.Substring(str3.IndexOf("/") + 1, str3.Length - (str3.IndexOf("/") + 1));

                            String str7 = str4.Substring(0, str4.IndexOf("/"));

                            String str8 = str4.Substring(str4.IndexOf("/") + 1, str4.Length - (str4.IndexOf("/") + 1));

                            double x0, y0, x1, y1;
                            // double.TryParse uses the current culture, so the decimal separator
                            // in the file must match the separator of the machine that reads it.
                            // The order of these four parses does not change the result.
                            if (!double.TryParse(str5, out x0)) throw new Exception();
                            if (!double.TryParse(str7, out x1)) throw new Exception();
                            if (!double.TryParse(str6, out y0)) throw new Exception();
                            if (!double.TryParse(str8, out y1)) throw new Exception();

                            // Each segment becomes a line in the Z=0 plane. Line.CreateBound
                            // throws when the two points are too close to make a valid curve, and
                            // that ends the import through the outer catch.
                            Line l = Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0));
                            curvesNotDefault.Add(l);
                        }

                        // This indexing assumes that addDefaultRow appended exactly one row for
                        // this record.
                        DataGridViewRow row = dtGrid1.Rows[i];
                        // The shape name must match an entry in lstShape exactly, with case
                        // counted. If none matches, the goto leaves the reading at once: rows
                        // already filled stay, later sections are not read, and no message is
                        // shown.
                        RebarShape s = lstShape.Find(rh => rh.Name.Equals(shape));
                        if (s == null) { goto restoreHandlers; }
                        row.Cells["shape"].Value = shape;
                        RebarBarType rbt = lstBarTypes.Find(rh => rh.Name.Equals(barType));
                        if (s == null) { goto restoreHandlers; }
                        // The cell receives the bar type name text as read from the line.
                        row.Cells["barType"].Value = barType;

                        // Only the exact text "True" gives true, which is what bool.ToString
                        // writes. "true", "1" or any other text gives false.
                        if (sameOf.Equals("True"))
                            row.Cells["sameOf"].Value = true;
                        else
                            row.Cells["sameOf"].Value = false;

                        if (hideFirstLast.Equals("True"))
                            row.Cells["hideFirstLast"].Value = true;
                        else
                            row.Cells["hideFirstLast"].Value = false;

                        if (mirror.Equals("True"))
                            row.Cells["mirror"].Value = true;
                        else
                            row.Cells["mirror"].Value = false;

                        // The bar position is stored as the raw string from the line.
                        row.Cells["barPosition"].Value = barPos;

                        int n;
                        // number must be a whole integer, so "4.0" fails here and ends the import.
                        if (!int.TryParse(number, out n)) throw new Exception();
                        row.Cells["number"].Value = n;

                        double arrayL;
                        if (!double.TryParse(arrayLength, out arrayL)) throw new Exception();
                        row.Cells["arrayLength"].Value = arrayL;

                        double rot;
                        if (!double.TryParse(rotation, out rot)) throw new Exception();
                        row.Cells["rotation"].Value = rot;
                        // The cell holds the list object itself, and getCurveConstrains is called
                        // next with the same list.
                        row.Cells["curves"].Value = curvesNotDefault;

                        // The constraint curves are derived from the matched shape and the curves
                        // just read, so this call needs s to be non-null. The goto above ensures
                        // that.
                        curvesCostrain = getCurveConstrains(s, curvesNotDefault);

                        row.Cells["curvesCostrain"].Value = curvesCostrain;

                        int lp0;
                        int lp1;
                        if (!int.TryParse(linkPoint0, out lp0)) throw new Exception();
                        if (!int.TryParse(linkPoint1, out lp1)) throw new Exception();

                        // Both link point indices are stored together as a two-element int array
                        // in one cell.
                        row.Cells["linkPoint"].Value = new int[] { lp0, lp1 };

                        // Each parameter of this one shape is looked up in the same line, as a tag
                        // named after the parameter.
                        List<String> paraNames = getAllRebarShapeParameter(doc, new List<RebarShape> { s });
                        foreach (String paraName in paraNames)
                        {
                            // A missing tag, an unparseable value or a missing column with that
                            // name is swallowed here. The cell keeps whatever addDefaultRow gave
                            // it, and the next parameter is tried.
                            try
                            {
                                String str9 = str;
                                // The value is searched by paraName + "<", and the first
                                // occurrence in the line is used.
                                str9 = str9.Substring(str9.IndexOf(paraName + "<"), str9.IndexOf(">" + paraName) - str9.IndexOf(paraName + "<"));
                                str9 = str9.Replace(paraName + "<", "");
                                str9 = str9.Replace(">" + paraName, "");
                                double val;
                                if (!double.TryParse(str9, out val)) throw new Exception();
                                row.Cells[paraName].Value = val;
                            }
                            catch (Exception ec)
                            {

                            }
                        }
                    }

                    // dtGrid2 records use the same line layout and tags as dtGrid1 records, and
                    // they fill the same named columns.
                    for (int i = 0; i < n2; i++)
                    {
                        addDefaultRow(dtGrid2);
                        // A null line at end of stream makes the parsing below throw, just as in
                        // the first grid.
                        string str = sr.ReadLine();

                        string shape = str;
                        shape = shape.Substring(shape.IndexOf("shape<"), shape.IndexOf(">shape"));
                        shape = shape.Replace("shape<", "");
                        shape = shape.Replace("shape>", "");

                        string barType = str;
                        barType = barType.Substring(barType.IndexOf("barType<"), barType.IndexOf(">barType") - barType.IndexOf("barType<"));
                        barType = barType.Replace("barType<", "");
                        barType = barType.Replace(">barType", "");

                        string number = str;
                        number = number.Substring(number.IndexOf("number<"), number.IndexOf(">number") - number.IndexOf("number<"));
                        number = number.Replace("number<", "");
                        number = number.Replace(">number", "");

                        string arrayLength = str;
                        arrayLength = arrayLength.Substring(arrayLength.IndexOf("arrayLength<"), arrayLength.IndexOf(">arrayLength") - arrayLength.IndexOf("arrayLength<"));
                        arrayLength = arrayLength.Replace("arrayLength<", "");
                        arrayLength = arrayLength.Replace(">arrayLength", "");

                        string sameOf = str;
                        sameOf = sameOf.Substring(sameOf.IndexOf("sameOf<"), sameOf.IndexOf(">sameOf") - sameOf.IndexOf("sameOf<"));
                        sameOf = sameOf.Replace("sameOf<", "");
                        sameOf = sameOf.Replace(">sameOf", "");

                        string hideFirstLast = str;
                        hideFirstLast = hideFirstLast.Substring(hideFirstLast.IndexOf("hideFirstLast<"), hideFirstLast.IndexOf(">hideFirstLast") - hideFirstLast.IndexOf("hideFirstLast<"));
                        hideFirstLast = hideFirstLast.Replace("hideFirstLast<", "");
                        hideFirstLast = hideFirstLast.Replace(">hideFirstLast", "");

                        string rotation = str;
                        rotation = rotation.Substring(rotation.IndexOf("rotation<"), rotation.IndexOf(">rotation") - rotation.IndexOf("rotation<"));
                        rotation = rotation.Replace("rotation<", "");
                        rotation = rotation.Replace(">rotation", "");

                        string mirror = str;
                        mirror = mirror.Substring(mirror.IndexOf("mirror<"), mirror.IndexOf(">mirror") - mirror.IndexOf("mirror<"));
                        mirror = mirror.Replace("mirror<", "");
                        mirror = mirror.Replace(">mirror", "");

                        string nCurves = str;
                        nCurves = nCurves.Substring(nCurves.IndexOf("nCurves<"), nCurves.IndexOf(">nCurves") - nCurves.IndexOf("nCurves<"));
                        nCurves = nCurves.Replace("nCurves<", "");
                        nCurves = nCurves.Replace(">nCurves", "");

                        string linkPoint0 = str;
                        linkPoint0 = linkPoint0.Substring(linkPoint0.IndexOf("linkPoint0<"), linkPoint0.IndexOf(">linkPoint0") - linkPoint0.IndexOf("linkPoint0<"));
                        linkPoint0 = linkPoint0.Replace("linkPoint0<", "");
                        linkPoint0 = linkPoint0.Replace(">linkPoint0", "");

                        string linkPoint1 = str;
                        linkPoint1 = linkPoint1.Substring(linkPoint1.IndexOf("linkPoint1<"), linkPoint1.IndexOf(">linkPoint1") - linkPoint1.IndexOf("linkPoint1<"));
                        linkPoint1 = linkPoint1.Replace("linkPoint1<", "");
                        linkPoint1 = linkPoint1.Replace(">linkPoint1", "");

                        string barPos = str;
                        barPos = barPos.Substring(barPos.IndexOf("barPos<"), barPos.IndexOf(">barPos") - barPos.IndexOf("barPos<"));
                        barPos = barPos.Replace("barPos<", "");
                        barPos = barPos.Replace(">barPos", "");

                        int nLines = 0;
                        if (!int.TryParse(nCurves, out nLines)) throw new Exception();

                        // The curve list is new for each record, so rows never share a list
                        // instance.
                        IList<Curve> curvesNotDefault = new List<Curve>();
                        IList<Curve> curvesCostrain = new List<Curve>();

                        String str1 = str;
                        for (int j = 0; j < nLines; j++)
                        {
                            string str2 = str1;
                            // As in the first grid, the +3 keeps the closing tag, so the Replace
                            // on the next line removes the whole segment from str1.
                            str2 = str2.Substring(str2.IndexOf("XY<"), str2.IndexOf(">XY") - str2.IndexOf("XY<") + 3);
                            str1 = str1.Replace(str2, "");
                            str2 = str2.Replace("XY<", "");
                            str2 = str2.Replace(">XY", "");

                            // The split into x0/y0 and x1/y1 is the same as in the first grid.
                            // Here y0 is parsed before x1, which gives the same values.
                            String str3 = str2.Substring(0, str2.IndexOf(":"));
                            String str4 = str2.Substring(str2.IndexOf(":") + 1, str2.Length - (str2.IndexOf(":") + 1));
                            String str5 = str3.Substring(0, str3.IndexOf("/"));
                            String str6 = str3.Substring(str3.IndexOf("/") + 1, str3.Length - (str3.IndexOf("/") + 1));
                            String str7 = str4.Substring(0, str4.IndexOf("/"));
                            String str8 = str4.Substring(str4.IndexOf("/") + 1, str4.Length - (str4.IndexOf("/") + 1));

                            double x0, y0, x1, y1;
                            if (!double.TryParse(str5, out x0)) throw new Exception();
                            if (!double.TryParse(str6, out y0)) throw new Exception();
                            if (!double.TryParse(str7, out x1)) throw new Exception();
                            if (!double.TryParse(str8, out y1)) throw new Exception();

                            // The lines lie in the Z=0 plane, and coincident endpoints make
                            // CreateBound throw.
                            Line l = Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0));
                            curvesNotDefault.Add(l);
                        }

                        // Row i of dtGrid2 is the row that addDefaultRow created for this record.
                        DataGridViewRow row = dtGrid2.Rows[i];

                        // A shape name that does not match exactly stops the whole import early
                        // here too, without a message.
                        RebarShape s = lstShape.Find(rh => rh.Name.Equals(shape));
                        if (s == null) { goto restoreHandlers; }
                        row.Cells["shape"].Value = shape;


                        RebarBarType rbt = lstBarTypes.Find(rh => rh.Name.Equals(barType));
                        if (s == null) { goto restoreHandlers; }
                        row.Cells["barType"].Value = barType;

                        int n;
                        if (!int.TryParse(number, out n)) throw new Exception();
                        row.Cells["number"].Value = n;

                        double arrayL;
                        if (!double.TryParse(arrayLength, out arrayL)) throw new Exception();
                        row.Cells["arrayLength"].Value = arrayL;

                        // Only the exact text "True" sets each of these check cells to true.
                        if (sameOf.Equals("True"))
                            row.Cells["sameOf"].Value = true;
                        else
                            row.Cells["sameOf"].Value = false;

                        if (hideFirstLast.Equals("True"))
                            row.Cells["hideFirstLast"].Value = true;
                        else
                            row.Cells["hideFirstLast"].Value = false;

                        if (mirror.Equals("True"))
                            row.Cells["mirror"].Value = true;
                        else
                            row.Cells["mirror"].Value = false;

                        row.Cells["curves"].Value = curvesNotDefault;

                        // getCurveConstrains receives the matched shape and this record's own
                        // curve list.
                        curvesCostrain = getCurveConstrains(s, curvesNotDefault);
                        row.Cells["curvesCostrain"].Value = curvesCostrain;
                        row.Cells["barPosition"].Value = barPos;

                        double rot;
                        if (!double.TryParse(rotation, out rot)) throw new Exception();
                        row.Cells["rotation"].Value = rot;

                        int lp0;
                        int lp1;
                        if (!int.TryParse(linkPoint0, out lp0)) throw new Exception();
                        if (!int.TryParse(linkPoint1, out lp1)) throw new Exception();

                        // The link points are stored as a pair, as in the first grid.
                        row.Cells["linkPoint"].Value = new int[] { lp0, lp1 };

                        // Shape parameters missing from the line leave their default cell values,
                        // as in the first grid.
                        List<String> paraNames = getAllRebarShapeParameter(doc, new List<RebarShape> { s });
                        foreach (String paraName in paraNames)
                        {
                            try
                            {
                                String str9 = str;
                                str9 = str9.Substring(str9.IndexOf(paraName + "<"), str9.IndexOf(">" + paraName) - str9.IndexOf(paraName + "<"));
                                str9 = str9.Replace(paraName + "<", "");
                                str9 = str9.Replace(">" + paraName, "");
                                double val;
                                if (!double.TryParse(str9, out val)) throw new Exception();
                                row.Cells[paraName].Value = val;
                            }
                            catch (Exception ec)
                            {

                            }
                        }
                    }

                    // Staffe records carry only shape, barType, rotation, mirror, nCurves,
                    // linkPoint0, linkPoint1, the XY segments and shape parameters. Tags such as
                    // number or arrayLength are not read here, so they need not be present.
                    for (int i = 0; i < nStaffe; i++)
                    {
                        // The row is added before parsing, so a failed record still leaves one
                        // default row in this grid.
                        addDefaultRow(dtGrid_Staffe);
                        string str = sr.ReadLine();

                        string shape = str;
                        shape = shape.Substring(shape.IndexOf("shape<"), shape.IndexOf(">shape"));
                        shape = shape.Replace("shape<", "");
                        shape = shape.Replace("shape>", "");

                        string barType = str;
                        barType = barType.Substring(barType.IndexOf("barType<"), barType.IndexOf(">barType") - barType.IndexOf("barType<"));
                        barType = barType.Replace("barType<", "");
                        barType = barType.Replace(">barType", "");

    
                        string rotation = str;
                        rotation = rotation.Substring(rotation.IndexOf("rotation<"), rotation.IndexOf(">rotation") - rotation.IndexOf("rotation<"));
                        rotation = rotation.Replace("rotation<", "");
                        rotation = rotation.Replace(">rotation", "");

                        string mirror = str;
                        mirror = mirror.Substring(mirror.IndexOf("mirror<"), mirror.IndexOf(">mirror") - mirror.IndexOf("mirror<"));
                        mirror = mirror.Replace("mirror<", "");
                        mirror = mirror.Replace(">mirror", "");

                        string nCurves = str;
                        nCurves = nCurves.Substring(nCurves.IndexOf("nCurves<"), nCurves.IndexOf(">nCurves") - nCurves.IndexOf("nCurves<"));
                        nCurves = nCurves.Replace("nCurves<", "");
                        nCurves = nCurves.Replace(">nCurves", "");

                        string linkPoint0 = str;
                        linkPoint0 = linkPoint0.Substring(linkPoint0.IndexOf("linkPoint0<"), linkPoint0.IndexOf(">linkPoint0") - linkPoint0.IndexOf("linkPoint0<"));
                        linkPoint0 = linkPoint0.Replace("linkPoint0<", "");
                        linkPoint0 = linkPoint0.Replace(">linkPoint0", "");

                        string linkPoint1 = str;
                        linkPoint1 = linkPoint1.Substring(linkPoint1.IndexOf("linkPoint1<"), linkPoint1.IndexOf(">linkPoint1") - linkPoint1.IndexOf("linkPoint1<"));
                        linkPoint1 = linkPoint1.Replace("linkPoint1<", "");
                        linkPoint1 = linkPoint1.Replace(">linkPoint1", "");

                        int nLines = 0;
                        if (!int.TryParse(nCurves, out nLines)) throw new Exception();

                        IList<Curve> curvesNotDefault = new List<Curve>();
                        IList<Curve> curvesCostrain = new List<Curve>();

                        // Consumed segments are removed from this copy, so each pass reads the
                        // next segment.
                        String str1 = str;
                        for (int j = 0; j < nLines; j++)
                        {
                            string str2 = str1;
                            str2 = str2.Substring(str2.IndexOf("XY<"), str2.IndexOf(">XY") - str2.IndexOf("XY<") + 3);
                            str1 = str1.Replace(str2, "");
                            str2 = str2.Replace("XY<", "");
                            str2 = str2.Replace(">XY", "");

                            // Same split as above: the text before the colon is the start point
                            // and the text after it is the end point, each written as x/y.
                            String str3 = str2.Substring(0, str2.IndexOf(":"));
                            String str4 = str2.Substring(str2.IndexOf(":") + 1, str2.Length - (str2.IndexOf(":") + 1));
                            String str5 = str3.Substring(0, str3.IndexOf("/"));
                            String str6 = str3.Substring(str3.IndexOf("/") + 1, str3.Length - (str3.IndexOf("/") + 1));
                            String str7 = str4.Substring(0, str4.IndexOf("/"));
                            String str8 = str4.Substring(str4.IndexOf("/") + 1, str4.Length - (str4.IndexOf("/") + 1));


                            double x0, y0, x1, y1;
                            if (!double.TryParse(str5, out x0)) throw new Exception();
                            if (!double.TryParse(str6, out y0)) throw new Exception();
                            if (!double.TryParse(str7, out x1)) throw new Exception();
                            if (!double.TryParse(str8, out y1)) throw new Exception();

                            // The Staffe curves are also built in the Z=0 plane.
                            Line l = Line.CreateBound(new XYZ(x0, y0, 0), new XYZ(x1, y1, 0));
                            curvesNotDefault.Add(l);
                        }

                        // Row i of dtGrid_Staffe is the row that addDefaultRow just created.
                        DataGridViewRow row = dtGrid_Staffe.Rows[i];

                        // The Staffe shape must also match lstShape exactly, or reading stops here
                        // with all later sections skipped.
                        RebarShape s = lstShape.Find(rh => rh.Name.Equals(shape));
                        if (s == null) { goto restoreHandlers; }
                        row.Cells["shape"].Value = shape;


                        RebarBarType rbt = lstBarTypes.Find(rh => rh.Name.Equals(barType));
                        if (s == null) { goto restoreHandlers; }
                        row.Cells["barType"].Value = barType;

                      // mirror is true only for the exact text "True".
                      if (mirror.Equals("True"))
                            row.Cells["mirror"].Value = true;
                        else
                            row.Cells["mirror"].Value = false;

                        row.Cells["curves"].Value = curvesNotDefault;

                        // The constraint curves for this row are derived from the matched shape
                        // and its parsed curves.
                        curvesCostrain = getCurveConstrains(s, curvesNotDefault);

                        row.Cells["curvesCostrain"].Value = curvesCostrain;

                        int lp0;
                        int lp1;
                        if (!int.TryParse(linkPoint0, out lp0)) throw new Exception();
                        if (!int.TryParse(linkPoint1, out lp1)) throw new Exception();

                        // The link points are stored as a two-element array, as in the other
                        // grids.
                        row.Cells["linkPoint"].Value = new int[] { lp0, lp1 };

                        double rot;
                        if (!double.TryParse(rotation, out rot)) throw new Exception();
                        row.Cells["rotation"].Value = rot;

                        // Missing or unparseable shape parameters are skipped one by one and do
                        // not stop the import.
                        List<String> paraNames = getAllRebarShapeParameter(doc, new List<RebarShape> { s });
                        foreach (String paraName in paraNames)
                        {
                            try
                            {
                                String str9 = str;
                                str9 = str9.Substring(str9.IndexOf(paraName + "<"), str9.IndexOf(">" + paraName) - str9.IndexOf(paraName + "<"));
                                str9 = str9.Replace(paraName + "<", "");
                                str9 = str9.Replace(">" + paraName, "");
                                double val;
                                if (!double.TryParse(str9, out val)) throw new Exception();
                                row.Cells[paraName].Value = val;

                            }
                            catch (Exception ec)
                            {

                            }
                        }

                    }

                    // LIVELLI DI APPLICAZIONE
                    for (int i = 0; i < nLevels; i++)
                    {
                        // Each of the nLevels lines holds one level name and nothing else.
                        String str = sr.ReadLine();
                        // The checked index is the level's position in lstLevels, so this needs
                        // ckLisBoxLevel items in the same order as lstLevels. Names with no match
                        // are skipped, and items that were already checked stay checked.
                        Level l = lstLevels.Find(p => p.Name.Equals(str));
                        if (l != null)
                            ckLisBoxLevel.SetItemChecked(lstLevels.IndexOf(l), true);
                    }

                    // CSLEVELS ZONA TESA E COMPRESSA
                    for (int i = 0; i < copriRicOrTrasl; i++)
                    {
                        // Each of the copriRicOrTrasl lines becomes one CS_UtilityLevel appended
                        // to lstLevelsUtility. That list is not cleared in this method, so the new
                        // entries add to whatever it already holds.
                        string str = sr.ReadLine();
                        string linkedElemType = str;
                        linkedElemType = linkedElemType.Substring(linkedElemType.IndexOf("linkedLevelType<"), linkedElemType.IndexOf(">linkedLevelType"));
                        linkedElemType = linkedElemType.Replace("linkedLevelType<", "");
                        linkedElemType = linkedElemType.Replace("linkedLevelType>", "");

                        // The linked level name is used below to find the level object in one of
                        // two lists, chosen by the type tag.
                        string linkedLevelName = str;
                        linkedLevelName = linkedLevelName.Substring(linkedLevelName.IndexOf("linkedLevelName<"), linkedLevelName.IndexOf(">linkedLevelName") - linkedLevelName.IndexOf("linkedLevelName<"));
                        linkedLevelName = linkedLevelName.Replace("linkedLevelName<", "");
                        linkedLevelName = linkedLevelName.Replace(">linkedLevelName", "");

                        string offset = str;
                        offset = offset.Substring(offset.IndexOf("offSet<"), offset.IndexOf(">offSet") - offset.IndexOf("offSet<"));
                        offset = offset.Replace("offSet<", "");
                        offset = offset.Replace(">offSet", "");

                        string hFit = str;
                        hFit = hFit.Substring(hFit.IndexOf("hFittizio<"), hFit.IndexOf(">hFittizio") - hFit.IndexOf("hFittizio<"));
                        hFit = hFit.Replace("hFittizio<", "");
                        hFit = hFit.Replace(">hFittizio", "");

                        string hRea = str;
                        hRea = hRea.Substring(hRea.IndexOf("hreale<"), hRea.IndexOf(">hreale") - hRea.IndexOf("hreale<"));
                        hRea = hRea.Replace("hreale<", "");
                        hRea = hRea.Replace(">hreale", "");

                        string nameFit = str;
                        nameFit = nameFit.Substring(nameFit.IndexOf("nameFittizio<"), nameFit.IndexOf(">nameFittizio") - nameFit.IndexOf("nameFittizio<"));
                        nameFit = nameFit.Replace("nameFittizio<", "");
                        nameFit = nameFit.Replace(">nameFittizio", "");

                        string isFit = str;
                        isFit = isFit.Substring(isFit.IndexOf("fittizio<"), isFit.IndexOf(">fittizio") - isFit.IndexOf("fittizio<"));
                        isFit = isFit.Replace("fittizio<", "");
                        isFit = isFit.Replace(">fittizio", "");

                        // linked stays null when the type text matches neither case or the name is
                        // not found, and the constructor then receives null.
                        object linked = null;

                        // "level" searches lstLevels and "cs_utilitylevel" searches
                        // lstLevelsSelected. Both are exact, case-sensitive comparisons.
                        if (linkedElemType == "level")
                        {
                            linked = lstLevels.Find(rh => rh.Name.Equals(linkedLevelName));
                        }
                        else if (linkedElemType == "cs_utilitylevel")
                        {
                            linked = lstLevelsSelected.Find(rh => rh.Name.Equals(linkedLevelName));
                        }

                        // isFit is true only for the exact text "True".
                        bool isF = isFit.Equals("True");

                        CS_UtilityLevel cul = new CS_UtilityLevel(linked, isF);

                        double h;
                        // hFittizio, hreale and offSet must each parse as a double in the current
                        // culture, or the import stops.
                        if (!double.TryParse(hFit, out h)) throw new Exception();
                        cul.hFittizio = h;

                        double hr;
                        if (!double.TryParse(hRea, out hr)) throw new Exception();
                        cul.hreale = hr;

                        double off;
                        if (!double.TryParse(offset, out off)) throw new Exception();
                        cul.offsetFromLevel = off;

                        // nameFittizio is copied as raw text with no check.
                        cul.nameFittizio = nameFit;

                        lstLevelsUtility.Add(cul);
                    }

                    // Unlike lstLevelsUtility, these two lists are emptied first, so after a full
                    // read they hold only the imported values.
                    lstLevelsStaffe.Clear();
                    lstStaffeSpacing.Clear();
                    // The tipoApply records use the same tags as the records above, plus a passo
                    // value for each record.
                    for (int i = 0; i < tipoApply; i++)
                    {
                        string str = sr.ReadLine();
                        string linkedElemType = str;
                        linkedElemType = linkedElemType.Substring(linkedElemType.IndexOf("linkedLevelType<"), linkedElemType.IndexOf(">linkedLevelType"));
                        linkedElemType = linkedElemType.Replace("linkedLevelType<", "");
                        linkedElemType = linkedElemType.Replace("linkedLevelType>", "");

                        string linkedLevelName = str;
                        linkedLevelName = linkedLevelName.Substring(linkedLevelName.IndexOf("linkedLevelName<"), linkedLevelName.IndexOf(">linkedLevelName") - linkedLevelName.IndexOf("linkedLevelName<"));
                        linkedLevelName = linkedLevelName.Replace("linkedLevelName<", "");
                        linkedLevelName = linkedLevelName.Replace(">linkedLevelName", "");

                        string offset = str;
                        offset = offset.Substring(offset.IndexOf("offSet<"), offset.IndexOf(">offSet") - offset.IndexOf("offSet<"));
                        offset = offset.Replace("offSet<", "");
                        offset = offset.Replace(">offSet", "");

                        String hFit = str;
                        hFit = hFit.Substring(hFit.IndexOf("hFittizio<"), hFit.IndexOf(">hFittizio") - hFit.IndexOf("hFittizio<"));
                        hFit = hFit.Replace("hFittizio<", "");
                        hFit = hFit.Replace(">hFittizio", "");

                        String hRea = str;
                        hRea = hRea.Substring(hRea.IndexOf("hreale<"), hRea.IndexOf(">hreale") - hRea.IndexOf("hreale<"));
                        hRea = hRea.Replace("hreale<", "");
                        hRea = hRea.Replace(">hreale", "");

                        String nameFit = str;
                        nameFit = nameFit.Substring(nameFit.IndexOf("nameFittizio<"), nameFit.IndexOf(">nameFittizio") - nameFit.IndexOf("nameFittizio<"));
                        nameFit = nameFit.Replace("nameFittizio<", "");
                        nameFit = nameFit.Replace(">nameFittizio", "");

                        String isFit = str;
                        isFit = isFit.Substring(isFit.IndexOf("fittizio<"), isFit.IndexOf(">fittizio") - isFit.IndexOf("fittizio<"));
                        isFit = isFit.Replace("fittizio<", "");
                        isFit = isFit.Replace(">fittizio", "");

                        // The passo value becomes this record's entry in lstStaffeSpacing.
                        String cslev = str;
                        cslev = cslev.Substring(cslev.IndexOf("passo<"), cslev.IndexOf(">passo") - cslev.IndexOf("passo<"));
                        cslev = cslev.Replace("passo<", "");
                        cslev = cslev.Replace(">passo", "");

                        object linked = null;

                        // The linked level is resolved the same way as above; an unknown type or
                        // name leaves it null.
                        if (linkedElemType == "level")
                        {
                            linked = lstLevels.Find(rh => rh.Name.Equals(linkedLevelName));
                        }
                        else if (linkedElemType == "cs_utilitylevel")
                        {
                            linked = lstLevelsSelected.Find(rh => rh.Name.Equals(linkedLevelName));
                        }

                        bool isF = isFit.Equals("True");

                        // The utility level is built from the linked object and the flag, and the
                        // parsed fields are set on it afterwards.
                        CS_UtilityLevel cul = new CS_UtilityLevel(linked, isF);

                        double h;
                        if (!double.TryParse(hFit, out h)) throw new Exception();
                        cul.hFittizio = h;

                        double hr;
                        if (!double.TryParse(hRea, out hr)) throw new Exception();
                        cul.hreale = hr;
                        cul.nameFittizio = nameFit;

                        double off;
                        if (!double.TryParse(offset, out off)) throw new Exception();
                        cul.offsetFromLevel = off;

                        // The spacing is added just before its level, so lstStaffeSpacing[i] pairs
                        // with lstLevelsStaffe[i].
                        double cp;
                        if (!double.TryParse(cslev, out cp)) throw new Exception();
                        lstStaffeSpacing.Add(cp);

                        lstLevelsStaffe.Add(cul);

                    }
                    // One more spacing line follows the loop, so lstStaffeSpacing ends one longer
                    // than lstLevelsStaffe. For example, with tipoApply = 2 there are two levels
                    // and three spacings. If this line is missing or bad, the lists keep the
                    // records already added.
                    if (!double.TryParse(sr.ReadLine(), out double cpTop)) throw new Exception();
                    lstStaffeSpacing.Add(cpTop);
                }
            }
            catch (Exception ex)
            {
                // The message shows a fixed prefix followed by the exception text. Grids, lists
                // and controls keep everything filled before the failure.
                MessageBox.Show("File non valido " + ex.Message);
            }

            // The label is reached three ways: after a full read, after the catch, and by the goto
            // when a shape name is not found.
            restoreHandlers:
            dtGrid1.CellValueChanged += new DataGridViewCellEventHandler(dtGrid_CellValueChanged);
            dtGrid1.CurrentCellDirtyStateChanged += new EventHandler(dtGrid_CurrentCellDirtyStateChanged);
            dtGrid1.RowStateChanged += new DataGridViewRowStateChangedEventHandler(dtGrid_RowStateChanged);

            dtGrid2.CellValueChanged += new DataGridViewCellEventHandler(dtGrid_CellValueChanged);
            dtGrid2.CurrentCellDirtyStateChanged += new EventHandler(dtGrid_CurrentCellDirtyStateChanged);
            dtGrid2.RowStateChanged += new DataGridViewRowStateChangedEventHandler(dtGrid_RowStateChanged);


            // All six Staffe handlers come back in the same set that was removed, so the grid
            // behaves as before the import.
            dtGrid_Staffe.CellContentClick += new DataGridViewCellEventHandler(dtGrid_CellContentClick);
            dtGrid_Staffe.CellValueChanged += new DataGridViewCellEventHandler(dtGrid_Staffe_CellValueChanged);
            dtGrid_Staffe.ColumnWidthChanged += new DataGridViewColumnEventHandler(dtGrid_Staffe_ColumnWidthChanged);
            dtGrid_Staffe.CurrentCellDirtyStateChanged += new EventHandler(dtGrid_Staffe_CurrentCellDirtyStateChanged);
            dtGrid_Staffe.RowStateChanged += new DataGridViewRowStateChangedEventHandler(dtGrid_Staffe_RowStateChanged);
            dtGrid_Staffe.Enter += new EventHandler(dtGrid_Staffe_Enter);
        }

    }
}
