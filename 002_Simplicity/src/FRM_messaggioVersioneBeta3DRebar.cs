/*
 * Shows a help window of link labels, each starting a tutorial video address when clicked. The
 * constructor lets the designer code create and place the controls, then replaces their
 * placeholder captions and the window title. The OK button only hides the window.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;

namespace Simplicity
{
    public partial class FRM_messaggioVersioneBeta3DRebar : Form
    {
        //---------------------------------------------------------

        public FRM_messaggioVersioneBeta3DRebar()
        {
            // Must run first: the controls assigned below are created here, so touching them
            // earlier would hit null fields.
            InitializeComponent();

            // These captions replace the designer's placeholder texts such as "linkLabel3". The
            // bold heading labels keep the text set in the designer.
            linkLabelMyFirstTime.Text = "Video 1";
            linkLabelFormat1.Text = "Video 1";
            linkLabelFormat2.Text = "Video 2";
            linkLabelFormat3.Text = "Video 3";
            linkLabelFormat4.Text = "Video 4";
            linkLabelCheckRelease.Text = "Video 1";
            linkLabel3DBarFonda.Text = "3D Foundation Rebars";
            linkLabel3DBarColumn.Text = "3D Column Rebars";
            linkLabel3DBarFrame.Text = "3D Frame Rebars";

            // Replaces the designer's "HELP VIDEO" title with the string that
            // Cs_PannelloSimplicity.rm returns for the key "MESSAGE_Warning".
            this.Text = Cs_PannelloSimplicity.rm.GetString("MESSAGE_Warning", Cs_PannelloSimplicity.cI);

            

        }
        private void ok_btn_Click_1(object sender, EventArgs e)
        {
           
            // Hides rather than closes, so the form is not disposed and the same instance can be
            // shown again.
            this.Visible = false;

        }
        private void FRM_messaggioVersioneBeta3DRebar_Load(object sender, EventArgs e)
        {
        }
        private void linkLabelMyFirstTime_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the link as visited so it is drawn in the visited-link colour from then on.
            // Each handler below flags its own label the same way before starting its address.
            linkLabelMyFirstTime.LinkVisited = true;
            // The address goes to Process.Start, so the system, not this form, chooses the program
            // that opens it.
            System.Diagnostics.Process.Start("https://youtu.be/l9EuUPSyluw");
        }
        private void linkLabelFormat1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabelFormat1.LinkVisited = true;
            System.Diagnostics.Process.Start("https://youtu.be/leGZAFsFACI");
        }

        private void linkLabelFormat2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabelFormat2.LinkVisited = true;
            System.Diagnostics.Process.Start("https://youtu.be/FytqmYfhds4");
        }

        private void linkLabelFormat3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabelFormat3.LinkVisited = true;
            System.Diagnostics.Process.Start("https://youtu.be/yvcGF26vhHk");
        }

        private void linkLabelCheckRelease_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabelCheckRelease.LinkVisited = true;
            System.Diagnostics.Process.Start("https://youtu.be/VhCtYg3B-bE");
        }

        private void linkLabel3DBarFonda_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabel3DBarFonda.LinkVisited = true;
            System.Diagnostics.Process.Start("https://youtu.be/U0ks59KsTQg");
        }

        private void linkLabel3DBarColumn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabel3DBarColumn.LinkVisited = true;
            System.Diagnostics.Process.Start("https://youtu.be/hTbdFkmXodQ");
        }

        private void linkLabel3DBarFrame_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void linkLabelFormat4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            linkLabelFormat4.LinkVisited = true;
            System.Diagnostics.Process.Start("https://youtu.be/3sGkLxDPfIM");
        }

        private void linkLabelSection_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // This handler leaves LinkVisited unset, so this label keeps its unvisited colour
            // after a click.
            System.Diagnostics.Process.Start("https://youtu.be/YnGsj7IwOmI");
        }
    }
}
