// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word): a table of rows and cells
// (indices from 1, as in Word), each cell with its own range.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Tables
    {
        private readonly Document document;

        internal Tables(Document document)
        {
            this.document = document;
        }

        /// <summary>A NumRows x NumColumns table put before the paragraph of the range (at the end otherwise).</summary>
        public Table Add(Range Range, int NumRows, int NumColumns, ref object DefaultTableBehavior, ref object AutoFitBehavior)
        {
            Table table = new Table(document, NumRows, NumColumns);
            // The two behavior arguments are not read and the range keeps its text; Word puts the
            // table at the range itself, replacing the range's content when it is not collapsed.
            document.corpo.Insert(document.Posizione(Range), table);
            return table;
        }
    }

    public class Table
    {
        internal readonly int colonne;

        internal Table(Document document, int righe, int colonne)
        {
            this.colonne = colonne;
            Rows = new Rows();
            for (int r = 1; r <= righe; r++)
                Rows.righe.Add(new Row(document, r, colonne));
            Borders = new Borders();
        }

        public Rows Rows { get; }

        public Borders Borders { get; }
    }

    public class Borders
    {
        /// <summary>
        /// Enable is only stored here; in Word, setting it turns the table's borders on or off.
        /// </summary>
        public int Enable { get; set; }
    }

    public class Rows : IEnumerable
    {
        internal readonly List<Row> righe = new List<Row>();

        public IEnumerator GetEnumerator() => righe.GetEnumerator();
    }

    public class Row
    {
        internal Row(Document document, int index, int colonne)
        {
            Index = index;
            Cells = new Cells();
            for (int c = 1; c <= colonne; c++)
                Cells.celle.Add(new Cell(document, index, c));
        }

        public int Index { get; }

        public Cells Cells { get; }
    }

    public class Cells : IEnumerable
    {
        internal readonly List<Cell> celle = new List<Cell>();

        public IEnumerator GetEnumerator() => celle.GetEnumerator();
    }

    public class Cell
    {
        internal Cell(Document document, int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            Range = new Range(document, null);
            Shading = new Shading();
        }

        public int RowIndex { get; }

        public int ColumnIndex { get; }

        public Range Range { get; }

        public Shading Shading { get; }

        public WdCellVerticalAlignment VerticalAlignment { get; set; }
    }

    public class Shading
    {
        public WdColor BackgroundPatternColor { get; set; }
    }
}
