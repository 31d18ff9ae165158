/*
 * Moves family instances that are tied to rebars, placing each one in the active view's plane at
 * the start of its rebar's centerline plus an offset chosen with two scrollbars or four arrow
 * buttons. The constructor stores the picked references, the document and the view's direction
 * vectors. Every scroll or button click calls MoveDetail, which applies the current scrollbar
 * values inside one committed transaction. An instance moves only when its GUIDE_IDelemento
 * parameter holds the id of a Rebar whose shape-driven normal is parallel to the view direction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Simplicity
{
    public class FRM_MoveDetails : System.Windows.Forms.Form
    {
        private IList<Reference> hasPickOnes;

        private Document doc;

        /// <summary>
        /// View, right and up vectors of the view that is active at construction. They are never
        /// refreshed, so later moves keep using that view even if another becomes active.
        /// </summary>
        private XYZ nView;

        private XYZ rightView;

        private XYZ upView;

        private System.Windows.Forms.HScrollBar scrHorizzontal;

        private System.Windows.Forms.VScrollBar scrVertical;

        private System.Windows.Forms.Button btSu;

        private System.Windows.Forms.Button btGiu;

        private System.Windows.Forms.Button btSinistra;

        private System.Windows.Forms.Button btDestra;

        /// <summary>
        /// Center of the 1..7 scrollbar range; a scrollbar at this value adds no offset in
        /// MoveDetail.
        /// </summary>
        private int nMedio = 4;//DEFINITO NELLO SCROLLBAR (sarebbe il valore del centro)

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The limits match the designer's 1..7. With LargeChange 1 the user can reach 7, since the
        /// reachable maximum is Maximum - LargeChange + 1.
        /// </summary>
        public FRM_MoveDetails(IList<Reference> hasPickOnes, Document doc)
        {
            this.InitializeComponent();
            this.scrHorizzontal.Maximum = 7;
            this.scrHorizzontal.Minimum = 1;
            this.scrVertical.Maximum = 7;
            this.scrVertical.Minimum = 1;
            nView = doc.ActiveView.ViewDirection;
            rightView = doc.ActiveView.RightDirection;
            upView = doc.ActiveView.UpDirection;
            this.hasPickOnes = hasPickOnes;
            this.doc = doc;

        }
        /// <summary>
        /// Each arrow sets both scrollbars one step from the center rather than stepping from their
        /// current values, so repeated clicks on the same arrow move no further. Here vertical 3
        /// gives +2.5 along the up direction.
        /// </summary>
        private void btSu_Click(object sender, EventArgs e)
        {         
            this.scrHorizzontal.Value = nMedio;
            this.scrVertical.Value = nMedio - 1;
            MoveDetail();
        }
        private void btSinistra_Click(object sender, EventArgs e)
        {         
            this.scrHorizzontal.Value = nMedio - 1;
            this.scrVertical.Value = nMedio;
            MoveDetail();

        }
        private void btDestra_Click(object sender, EventArgs e)
        {         
            this.scrHorizzontal.Value = nMedio + 1;
            this.scrVertical.Value = nMedio;
            MoveDetail();

        }
        private void btGiu_Click(object sender, EventArgs e)
        {         

            this.scrHorizzontal.Value = nMedio;
            this.scrVertical.Value = nMedio + 1;
            MoveDetail();

        }
        /// <summary>
        /// The catch encloses the whole loop, so an exception on one element skips the remaining
        /// ones. Moves already made are still committed.
        /// </summary>
        private void MoveDetail()
        {
            using (Transaction transaction = new Transaction(doc))
            {
                transaction.Start("Move detail");
                try
                {
                    foreach (Reference hasPickOne in hasPickOnes)
                    {
                        Element element = doc.GetElement(hasPickOne.ElementId);
                        // The exact runtime type must be FamilyInstance; any other element in the
                        // selection is skipped.
                        if (element.GetType() != typeof(FamilyInstance))
                        {
                            continue;
                        }
                        FamilyInstance familyInstance = element as FamilyInstance;
                        LocationPoint locationPoint = (element as FamilyInstance).Location as LocationPoint;
                        XYZ point = locationPoint.Point;
                        // The instance's coordinates along the right and up axes. They are
                        // subtracted below to cancel its current in-plane position.
                        double x = point.DotProduct(rightView);
                        double y = point.DotProduct(upView);

                        Parameter par = familyInstance.get_Parameter(Cs_Costanti.GUIDE_IDelemento);
                        if (par == null)
                            continue;
                        // The parameter is read as an integer element id. An id that resolves to
                        // nothing, or to an element that is not a Rebar, fails the
                        // null-conditional type check and is skipped.
                        ElementId idRabrebar = new ElementId(par.AsInteger());
                        Element barEle = doc.GetElement(idRabrebar);
                        if (barEle?.GetType() != typeof(Rebar))
                            continue;
                        Rebar rebar = barEle as Rebar;
                        XYZ zRebarNormal = rebar.GetShapeDrivenAccessor().Normal;
                        // Only rebars drawn in the plane of the view are handled, meaning their
                        // normal equals the view direction or its opposite.
                        if (zRebarNormal.IsAlmostEqualTo(nView) || zRebarNormal.IsAlmostEqualTo((-1.0) * nView))
                        {
                            // The start of the first planar centerline curve becomes the anchor
                            // point.
                            Curve curve = rebar.GetCenterlineCurves(false, false, true, MultiplanarOption.IncludeOnlyPlanarCurves, 0).FirstOrDefault();
                            XYZ originalPoint = curve.GetEndPoint(0);

                            int scrVert = scrVertical.Value;
                            int scrhori = scrHorizzontal.Value;
                            // Vertical is inverted because the scrollbar value grows downward:
                            // value 2 gives +2 and value 6 gives -2.
                            int scrollVert= -1*scrVert + 4;
                            int scrollHori = scrhori - 4;

                            // Move takes a displacement. Subtracting x·right and y·up and adding
                            // the anchor and offsets puts the instance's right/up coordinates at
                            // the anchor's plus the offset. For example, horizontal 6 and vertical
                            // 4 give scrollHori 2 and scrollVert 0, which is 5.0 internal length
                            // units (feet) to the right of the anchor.
                            locationPoint.Move(originalPoint - x * rightView - y * upView + scrollHori * 2.5  * rightView + scrollVert * 2.5  * upView);

                        }
                    }
                }
                catch (System.Exception ex1)
                {
                } 
                transaction.Commit();
            }

        }

        /// <summary>
        /// Dragging either scrollbar re-applies the position from both current values.
        /// </summary>
        private void scrVertical_Scroll(object sender, ScrollEventArgs e)
        {
            MoveDetail();

        }

        private void scrHorizzontal_Scroll(object sender, ScrollEventArgs e)
        {
            MoveDetail();

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.scrHorizzontal = new System.Windows.Forms.HScrollBar();
            this.scrVertical = new System.Windows.Forms.VScrollBar();
            this.btSu = new System.Windows.Forms.Button();
            this.btGiu = new System.Windows.Forms.Button();
            this.btSinistra = new System.Windows.Forms.Button();
            this.btDestra = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // scrHorizzontal
            // 
            this.scrHorizzontal.LargeChange = 1;
            this.scrHorizzontal.Location = new System.Drawing.Point(9, 9);
            this.scrHorizzontal.Maximum = 7;
            this.scrHorizzontal.Minimum = 1;
            this.scrHorizzontal.Name = "scrHorizzontal";
            this.scrHorizzontal.Size = new System.Drawing.Size(122, 20);
            this.scrHorizzontal.TabIndex = 2;
            this.scrHorizzontal.Value = 4;
            this.scrHorizzontal.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrHorizzontal_Scroll);
            // 
            // scrVertical
            // 
            this.scrVertical.LargeChange = 1;
            this.scrVertical.Location = new System.Drawing.Point(131, 29);
            this.scrVertical.Maximum = 7;
            this.scrVertical.Minimum = 1;
            this.scrVertical.Name = "scrVertical";
            this.scrVertical.Size = new System.Drawing.Size(19, 130);
            this.scrVertical.TabIndex = 3;
            this.scrVertical.Value = 4;
            this.scrVertical.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrVertical_Scroll);
            // 
            // btSu
            // 
            this.btSu.Location = new System.Drawing.Point(46, 42);
            this.btSu.Name = "btSu";
            this.btSu.Size = new System.Drawing.Size(38, 30);
            this.btSu.TabIndex = 4;
            this.btSu.Text = "˄";
            this.btSu.UseVisualStyleBackColor = true;
            this.btSu.Click += new System.EventHandler(this.btSu_Click);
            // 
            // btGiu
            // 
            this.btGiu.Location = new System.Drawing.Point(46, 127);
            this.btGiu.Name = "btGiu";
            this.btGiu.Size = new System.Drawing.Size(38, 32);
            this.btGiu.TabIndex = 5;
            this.btGiu.Text = "˅";
            this.btGiu.UseVisualStyleBackColor = true;
            this.btGiu.Click += new System.EventHandler(this.btGiu_Click);
            // 
            // btSinistra
            // 
            this.btSinistra.Location = new System.Drawing.Point(9, 78);
            this.btSinistra.Name = "btSinistra";
            this.btSinistra.Size = new System.Drawing.Size(38, 39);
            this.btSinistra.TabIndex = 6;
            this.btSinistra.Text = "˂";
            this.btSinistra.UseVisualStyleBackColor = true;
            this.btSinistra.Click += new System.EventHandler(this.btSinistra_Click);
            // 
            // btDestra
            // 
            this.btDestra.Location = new System.Drawing.Point(87, 78);
            this.btDestra.Name = "btDestra";
            this.btDestra.Size = new System.Drawing.Size(37, 39);
            this.btDestra.TabIndex = 7;
            this.btDestra.Text = "˃";
            this.btDestra.UseVisualStyleBackColor = true;
            this.btDestra.Click += new System.EventHandler(this.btDestra_Click);
            // 
            // FRM_MoveDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(159, 169);
            this.Controls.Add(this.btDestra);
            this.Controls.Add(this.btSinistra);
            this.Controls.Add(this.btGiu);
            this.Controls.Add(this.btSu);
            this.Controls.Add(this.scrVertical);
            this.Controls.Add(this.scrHorizzontal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.Name = "FRM_MoveDetails";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Reorder";
            this.ResumeLayout(false);
        }
    }
}
