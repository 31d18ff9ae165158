/*
 * Progress window that a caller drives. The caller sets the maximum, pushes step values and label
 * text, and polls the public esc flag to learn whether the user pressed Escape. It can also append
 * element ids to the error list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace Simplicity
{
    public partial class FRM_ProgressBar : Form
    {
        public bool esc = false;
        public FRM_ProgressBar()
        {
            InitializeComponent();
            progress.Minimum = 0;
            progress.Value = 0;
            lbl_pressEsc.Text = Cs_PannelloSimplicity.rm.GetString("FRM_ProgressPressEsc",
                                                                                 Cs_PannelloSimplicity.cI);
        }

        private void CS_ProgressBar_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Value must lie between Minimum (0) and the Maximum set by setProgressMax, so call that
        /// first; otherwise WinForms throws ArgumentOutOfRangeException.
        /// </summary>
        public void aggiornaBarra(int step)
        {
            progress.Value = step;
        }

        public void setLabelTxt(string s)
        {
            lblAvanzamanto.Text = s;
        }

        private void FRM_ProgressBar_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 27 is ASCII Escape; KeyPreview lets the form see it before the
            // focused control does.
            if (e.KeyChar == 27)
            {
                esc = true;
            }
        }

        public void setProgressMax(int max)
        {
            progress.Maximum = max;
        }

        public void aggiungierror(List<ElementId> em)
        {
            foreach (ElementId id in em)
                lstError.Items.Add(id.IntegerValue);
        }
    }
}
