// Stand-in for Microsoft Word's interop assembly (Microsoft.Office.Interop.Word): Word is a host program that
// these machines lack. The application keeps the documents added to it and, when it is shown (Visible = true),
// writes their text to standard output, so a run shows what was written into them. Only what Simplicity calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        private bool visible;

        public Application()
        {
            Documents = new Documents();
        }

        public Documents Documents { get; }

        /// <summary>Showing Word writes out the text of every document it holds.</summary>
        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                if (!value) return;
                foreach (Document document in Documents.documenti)
                    document.Scrivi(Console.Out);
                Console.Out.Flush();
            }
        }
    }

    public class Documents
    {
        internal readonly List<Document> documenti = new List<Document>();

        /// <summary>A new blank document (template, type and visibility are not modelled).</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            Document document = new Document("Document" + (documenti.Count + 1));
            documenti.Add(document);
            return document;
        }
    }
}
