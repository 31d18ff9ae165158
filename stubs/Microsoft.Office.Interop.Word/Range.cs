// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word): a range keeps its text, the
// fields and pictures put into it and its formatting. Positions inside the text are not modelled.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        private readonly Document document;
        /// <summary>The paragraph this is the range of, or null (body, header, footer, cell).</summary>
        internal readonly Paragraph paragrafo;
        private string testo = "";
        /// <summary>Fields and pictures, in the order they were put in.</summary>
        private readonly List<object> inserti = new List<object>();

        internal Range(Document document, Paragraph paragrafo)
        {
            this.document = document;
            this.paragrafo = paragrafo;
            Font = new Font();
            ParagraphFormat = new ParagraphFormat();
            Fields = new Fields();
            InlineShapes = new InlineShapes(this);
        }

        /// <summary>Setting the text replaces what the range held, as in Word.</summary>
        public string Text
        {
            get => testo;
            set
            {
                testo = value ?? "";
                inserti.Clear();
            }
        }

        public Font Font { get; }

        public ParagraphFormat ParagraphFormat { get; }

        public Fields Fields { get; }

        public Paragraphs Paragraphs => new Paragraphs(document);

        public InlineShapes InlineShapes { get; }

        /// <summary>A new empty paragraph after this range's paragraph (at the end of the body otherwise).</summary>
        public void InsertParagraphAfter()
        {
            int i = paragrafo == null ? -1 : document.corpo.IndexOf(paragrafo);
            document.AggiungiParagrafo(i < 0 ? document.corpo.Count : i + 1);
        }

        /// <summary>Positions are not modelled: the body keeps its blocks in order.</summary>
        public void SetRange(int Start, int End)
        {
        }

        internal void Inserisci(object inserto)
        {
            inserti.Add(inserto);
        }

        /// <summary>The text as written out: the text, then the fields and pictures.</summary>
        internal string Contenuto()
        {
            string s = testo;
            foreach (object inserto in inserti)
                s += inserto.ToString();
            return s;
        }
    }

    public class Font
    {
        public int Bold { get; set; }

        public string Name { get; set; } = "";

        public float Size { get; set; }

        public WdColorIndex ColorIndex { get; set; }
    }

    public class ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }
    }

    public class Fields
    {
        /// <summary>A field put into the given range; it is written out as {code}, e.g. {PAGE}.</summary>
        public Field Add(Range Range, object Type = null, object Text = null, object PreserveFormatting = null)
        {
            Field field = new Field(Type is WdFieldType.wdFieldPage ? "PAGE" : Type?.ToString());
            Range.Inserisci(field);
            return field;
        }
    }

    public class Field
    {
        private readonly string codice;

        internal Field(string codice)
        {
            this.codice = codice;
        }

        public override string ToString() => "{" + codice + "}";
    }

    public class InlineShapes
    {
        private readonly Range range;

        internal InlineShapes(Range range)
        {
            this.range = range;
        }

        /// <summary>A picture of the file put into this range; it is written out as [picture: file].</summary>
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            InlineShape shape = new InlineShape(FileName);
            range.Inserisci(shape);
            return shape;
        }
    }

    public class InlineShape
    {
        private readonly string file;

        internal InlineShape(string file)
        {
            this.file = file;
        }

        public override string ToString() => "[picture: " + file + "]";
    }
}
