// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word): a document is one section
// (with its primary header and footer) and a body of paragraphs and tables kept in order.
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        internal readonly string nome;
        /// <summary>The body, in order: Paragraph and Table objects.</summary>
        internal readonly List<object> corpo = new List<object>();
        private readonly Section sezione;

        internal Document(string nome)
        {
            this.nome = nome;
            sezione = new Section(this);
            Sections = new Sections(sezione);
            Tables = new Tables(this);
        }

        public Sections Sections { get; }

        public Tables Tables { get; }

        /// <summary>The range of the whole body.</summary>
        public Range Content => new Range(this, null);

        internal Paragraph AggiungiParagrafo(int posizione)
        {
            Paragraph paragrafo = new Paragraph(this);
            corpo.Insert(posizione, paragrafo);
            return paragrafo;
        }

        /// <summary>Where a new block goes: before the paragraph the range belongs to, else at the end.</summary>
        internal int Posizione(Range range)
        {
            int i = range?.paragrafo == null ? -1 : corpo.IndexOf(range.paragrafo);
            return i < 0 ? corpo.Count : i;
        }

        /// <summary>Writes the document's text: header, body (paragraphs, tables row by row), footer.</summary>
        internal void Scrivi(TextWriter writer)
        {
            writer.WriteLine("--- Microsoft Word (stand-in): " + nome + " ---");
            writer.WriteLine("Header: " + sezione.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Contenuto());
            foreach (object blocco in corpo)
            {
                if (blocco is Paragraph paragrafo)
                {
                    writer.WriteLine(paragrafo.Range.Contenuto());
                    continue;
                }
                Table tabella = (Table)blocco;
                writer.WriteLine("Table " + tabella.Rows.righe.Count + " x " + tabella.colonne + ":");
                foreach (Row riga in tabella.Rows.righe)
                {
                    List<string> celle = new List<string>();
                    foreach (Cell cella in riga.Cells.celle)
                        celle.Add(cella.Range.Contenuto());
                    writer.WriteLine("| " + string.Join(" | ", celle) + " |");
                }
            }
            writer.WriteLine("Footer: " + sezione.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Contenuto());
            writer.WriteLine("--- end of " + nome + " ---");
        }
    }

    public class Sections : IEnumerable
    {
        private readonly List<Section> sezioni = new List<Section>();

        internal Sections(Section sezione)
        {
            sezioni.Add(sezione);
        }

        public IEnumerator GetEnumerator() => sezioni.GetEnumerator();
    }

    public class Section
    {
        internal Section(Document document)
        {
            Headers = new HeadersFooters(document);
            Footers = new HeadersFooters(document);
        }

        public HeadersFooters Headers { get; }

        public HeadersFooters Footers { get; }
    }

    public class HeadersFooters
    {
        private readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> elenco = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();
        private readonly Document document;

        internal HeadersFooters(Document document)
        {
            this.document = document;
        }

        public HeaderFooter this[WdHeaderFooterIndex Index]
        {
            get
            {
                if (!elenco.TryGetValue(Index, out HeaderFooter hf))
                    elenco[Index] = hf = new HeaderFooter(document);
                return hf;
            }
        }
    }

    public class HeaderFooter
    {
        internal HeaderFooter(Document document)
        {
            Range = new Range(document, null);
        }

        public Range Range { get; }
    }

    public class Paragraphs
    {
        private readonly Document document;

        internal Paragraphs(Document document)
        {
            this.document = document;
        }

        /// <summary>A new empty paragraph at the end of the body.</summary>
        public Paragraph Add(ref object Range)
        {
            // The Range argument is never read, so the paragraph always goes at the end of the
            // body; Word's Paragraphs.Add puts the new paragraph before the range it is given.
            return document.AggiungiParagrafo(document.corpo.Count);
        }
    }

    public class Paragraph
    {
        internal Paragraph(Document document)
        {
            Range = new Range(document, this);
        }

        public Range Range { get; }
    }
}
