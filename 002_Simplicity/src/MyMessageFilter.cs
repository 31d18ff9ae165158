using System.Windows.Forms;

namespace Simplicity
{
    /// <summary>
    /// Filtro dei messaggi di Windows: durante i cicli lunghi (con FRM_ProgressBar e Application.DoEvents)
    /// segnala che l'utente ha premuto ESC.
    /// </summary>
    public class MyMessageFilter : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Diventa true quando l'utente preme ESC.
        /// </summary>
        public bool bCanceled = false;

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN && (int)m.WParam == (int)Keys.Escape)
            {
                bCanceled = true;
                // Returning true consumes the ESC key-down so no control receives it, and nothing
                // here ever sets bCanceled back to false.
                return true;
            }

            return false;
        }
    }
}
