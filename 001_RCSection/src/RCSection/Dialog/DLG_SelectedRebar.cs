using System.Windows.Forms;

namespace RCSection.Dialog
{
    /// <summary>
    /// modifica di una barra: posizione e diametro in mm
    /// </summary>
    public partial class DLG_SelectedRebar : Form
    {
        public double x => (double)numX.Value;
        public double y => (double)numY.Value;
        public double diam => (double)numDiam.Value;

        /// <summary>
        /// barIndex is zero-based and shown from 1. x and y must lie within ±1000000 and diam
        /// within 0 to 100, or setting Value throws.
        /// </summary>
        public DLG_SelectedRebar(int barIndex, double x, double y, double diam)
        {
            InitializeComponent();
            Text = "Bar " + (barIndex + 1);
            numX.Value = (decimal)x;
            numY.Value = (decimal)y;
            numDiam.Value = (decimal)diam;
        }
    }
}
