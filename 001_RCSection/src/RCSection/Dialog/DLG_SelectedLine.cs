using System.Windows.Forms;

namespace RCSection.Dialog
{
    /// <summary>
    /// dati di un lato del perimetro (solo lettura): componenti e lunghezza in mm
    /// </summary>
    public partial class DLG_SelectedLine : Form
    {
        /// <summary>
        /// Read-only; each value is shown rounded to one decimal, formatted for the current
        /// culture.
        /// </summary>
        public DLG_SelectedLine(double dx, double dy, double length)
        {
            InitializeComponent();
            txtDx.Text = dx.ToString("0.0");
            txtDy.Text = dy.ToString("0.0");
            txtLength.Text = length.ToString("0.0");
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
