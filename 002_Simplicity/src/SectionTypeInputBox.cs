using System.Windows.Forms;

namespace Simplicity
{
    /// <summary>
    /// Finestra di CMD_CreateSection: suffisso, tipo e modello delle viste di sezione, chiusura delle altre viste
    /// e gruppo. Costruttore, campi e gestori degli eventi stanno in SectionTypeInputBox.Designer.cs.
    /// </summary>
    public partial class FRM_SectionTypeInputBox : Form
    {
    }
}
