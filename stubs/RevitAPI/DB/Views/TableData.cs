// Stand-in for Autodesk Revit's API (RevitAPI.dll): views part. A schedule's table (the title in the header
// section; in the body, the column headings, a blank row, then one row per element) and its text export.
// Only what Simplicity calls.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum SectionType { None, Header, Body, Summary, Footer }

    public partial class TableData
    {
        private readonly ViewSchedule schedule;
        internal TableData(ViewSchedule schedule) { this.schedule = schedule; }

        public TableSectionData GetSectionData(SectionType sectionType) => new TableSectionData(schedule.TableRows(sectionType));
    }

    public partial class TableSectionData
    {
        private readonly List<string[]> rows;
        internal TableSectionData(List<string[]> rows) { this.rows = rows; }

        public int NumberOfRows => rows.Count;
        public int NumberOfColumns => rows.Count == 0 ? 0 : rows[0].Length;

        public string GetCellText(int nRow, int nCol)
        {
            if (nRow < 0 || nRow >= NumberOfRows || nCol < 0 || nCol >= NumberOfColumns)
                throw new Exceptions.ArgumentException("The cell is outside the section.");
            return rows[nRow][nCol];
        }
    }

    public enum ExportTextQualifier { None, Quote, DoubleQuote }
    public enum ExportColumnHeaders { None, OneRow, MultipleRows }

    public partial class ViewScheduleExportOptions
    {
        public string FieldDelimiter { get; set; } = "\t";
        public ExportTextQualifier TextQualifier { get; set; } = ExportTextQualifier.DoubleQuote;
        public ExportColumnHeaders ColumnHeaders { get; set; } = ExportColumnHeaders.OneRow;
        public bool HeadersFootersBlanks { get; set; } = true;
        public bool Title { get; set; } = true;
    }

    public partial class ViewSchedule
    {
        /// <summary>The cell texts of a section of the table, row by row.</summary>
        internal List<string[]> TableRows(SectionType sectionType)
        {
            IList<ScheduleField> fields = Definition.VisibleFields();
            int columns = System.Math.Max(1, fields.Count);
            string[] Row(IEnumerable<string> cells) => cells.Concat(Enumerable.Repeat("", columns)).Take(columns).ToArray();
            var rows = new List<string[]>();
            if (sectionType == SectionType.Header)
                rows.Add(Row(new[] { Name }));
            if (sectionType == SectionType.Body)
            {
                rows.Add(Row(fields.Select(f => f.GetName())));
                rows.Add(Row(new string[0]));
                rows.AddRange(Rows().Select(e => Row(fields.Select(f => f.CellText(e)))));
            }
            return rows;
        }

        /// <summary>Writes the table to folder\name as delimited text.</summary>
        public void Export(string folder, string name, ViewScheduleExportOptions options)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                throw new Exceptions.ArgumentException("The folder does not exist.");
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                throw new Exceptions.ArgumentException("The file name is not valid.");
            string q = options.TextQualifier == ExportTextQualifier.Quote ? "'" : options.TextQualifier == ExportTextQualifier.DoubleQuote ? "\"" : "";
            string Line(IEnumerable<string> cells) => string.Join(options.FieldDelimiter, cells.Select(c => q + c + q));
            List<string[]> body = TableRows(SectionType.Body);
            var lines = new List<string>();
            if (options.Title) lines.Add(Line(new[] { Name }));
            // MultipleRows writes the same single heading row as OneRow here, because this stub
            // has no grouped headings; Revit writes one row for each level of grouped column
            // headings.
            if (options.ColumnHeaders != ExportColumnHeaders.None) lines.Add(Line(body[0]));
            // This stub only adds the blank row that follows the headings; in Revit this option
            // also writes the headers and footers of groups, which this stub never makes.
            if (options.HeadersFootersBlanks) lines.Add(Line(body[1]));
            lines.AddRange(body.Skip(2).Select(Line));
            File.WriteAllLines(Path.Combine(folder, name), lines);
        }
    }
}
