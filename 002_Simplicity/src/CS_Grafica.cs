/*
 * Turns rebar geometry into System.Drawing bitmaps, measures the extent of a detail family's guide
 * segments, and defines two helpers that resolve a grid coordinate or a level elevation through
 * links. CreteRebarShapeImage rotates a bar's centreline into its own plane, scales it uniformly
 * into a pixel square with margins, and draws each segment beside an offset copy from
 * GetOffsetCurve, lettering the straight ones. GetShapeImage draws a shape's straight browser
 * curves, centred in a fixed 500 by 250 image sized from GetShapeBound. CS_UtilityGrid and
 * CS_UtilityLevel either hold their own value or add an offset to the value of the object they
 * link to.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Structure;
using System.Windows.Media;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using Autodesk.Revit.UI.Events;
using System.CodeDom;
using System.Windows.Media.Media3D;
using WF = System.Windows.Forms;
using Image = System.Drawing.Image;
using Pen = System.Drawing.Pen;
using Transform = Autodesk.Revit.DB.Transform;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

#endregion

namespace Simplicity
{
    internal static class CS_Grafica
    {
        /// <summary>
        /// Returns {width, height} of the guide segments: for each of SegmentNumber segments it
        /// reads the start and end X and Y parameters, then takes max minus min per axis. Segments
        /// (0,0)-(2,1) and (2,1)-(3,4) give {3, 4}. With zero segments the lists are empty and LINQ
        /// Max throws.
        /// </summary>
        public static double[] GetDetailHW(FamilyInstance detail)
        {
            CS_ModuloComandi CS_ModuloComandi = new CS_ModuloComandi();
            List<Parameter> X = new List<Parameter>();
            List<Parameter> Y = new List<Parameter>();
            int segmenN = detail.get_Parameter(Cs_Costanti.GUIDE_SegmentNumber).AsInteger();
            for (int i = 0; i < segmenN; i++)
            {
                X.Add(detail.get_Parameter (Cs_Costanti.GUIDE_X1_Line [i]));
                X.Add(detail.get_Parameter(Cs_Costanti.GUIDE_Xf_Line[i]));
                Y.Add(detail.get_Parameter(Cs_Costanti.GUIDE_Y1_Line[i]));
                Y.Add(detail.get_Parameter(Cs_Costanti.GUIDE_Yf_Line[i]));
            }
            double Xmax = X.Max(e => e.AsDouble ());
            double Xmin = X.Min(e => e.AsDouble());
            double Ymax = Y.Max(e => e.AsDouble());
            double Ymin = Y.Min(e => e.AsDouble());
            double[] hw = new double[2] { Xmax-Xmin, Ymax-Ymin};
            return hw;
        }

        public static System.Drawing.Bitmap CreteRebarShapeImage(Rebar rebar)
        {
            string[] barName = new string[9] { "A", "B", "C", "D", "E", "F", "G", "H", "I" };
            // Centreline of bar position 0 with hooks and bend radii kept, so bends arrive as arcs
            // between straight lines.
            IList<Curve> orgCurve = rebar.GetCenterlineCurves(false, false, false, MultiplanarOption.IncludeOnlyPlanarCurves, 0);
            // The basis vectors are filled row-wise, so the transform maps a point p to (x·p, y·p,
            // z·p): curves lying in the bar plane end up with constant Z and can be drawn from X
            // and Y alone.
            Transform shapeTransform = new Transform(Transform.Identity);
            XYZ z = rebar.GetShapeDrivenAccessor().Normal;
            XYZ x;
            XYZ y;
            // x comes from a cross product with a world axis; a normal equal to world Z would
            // cross to a zero vector, so world Y is used in that case.
            if (!z.IsAlmostEqualTo(XYZ.BasisZ))
            {
                x = z.CrossProduct(XYZ.BasisZ).Normalize();
                y = x.CrossProduct(z).Normalize();
            }
            else
            {
                x = z.CrossProduct(XYZ.BasisY).Normalize();
                y = x.CrossProduct(z).Normalize();
            }
            shapeTransform.BasisX = new XYZ(x.X, y.X, z.X);
            shapeTransform.BasisY = new XYZ(x.Y, y.Y, z.Y);
            shapeTransform.BasisZ = new XYZ(x.Z, y.Z, z.Z);
            for (int count = 0; count < orgCurve.Count; count++)
                orgCurve[count] = orgCurve[count].CreateTransformed(shapeTransform);

            int scalF = 10;
            int size = 500 * scalF;
            int border = 30 * scalF;
            double xMax = orgCurve.Max(e => e.Tessellate().Max(ex => ex.X));
            double xMin = orgCurve.Min(e => e.Tessellate().Min(ex => ex.X));
            double yMax = orgCurve.Max(e => e.Tessellate().Max(ex => ex.Y));
            double yMin = orgCurve.Min(e => e.Tessellate().Min(ex => ex.Y));
            // Extents are floored at 0.05 so a bar that is straight along one axis does not make
            // the scale divide by zero.
            float x_tot = (float)Math.Max(xMax - xMin, 0.05);
            float y_tot = (float)Math.Max(yMax - yMin, 0.05);

            // One uniform scale fits the longer extent into size. For x_tot 2 and y_tot 1, the
            // scale is 2500, W is 5000 + 600 and H is 2500 + 600, before four font heights are
            // added to each.
            float scaleX = size / Math.Max(x_tot, y_tot);
            float scaleY = scaleX;
            int H = (int)(y_tot > x_tot ? size : size * y_tot / x_tot) + 2 * border;
            int W = (int)(y_tot < x_tot ? size : size * x_tot / y_tot) + 2 * border;
            int fontHeight = CS_Variabili.imageTxtHeight * scalF;
            W += 4 * fontHeight;
            H += 4 * fontHeight;
            // Moving the minima back by two font heights plus the border, converted to model
            // units, leaves that margin on the left and top of the drawing.
            xMin = xMin - (fontHeight * 2 + border) / scaleX;
            yMin = yMin - (fontHeight * 2 + border) / scaleY;
            System.Drawing.Bitmap shapeImage = new System.Drawing.Bitmap(W, H);
            shapeImage .SetResolution(300, 300);
            System.Drawing.Graphics graphics = System.Drawing.Graphics .FromImage(shapeImage);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.HighQuality;
            graphics.InterpolationMode =           InterpolationMode.HighQualityBicubic;

            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            Font font = new Font("Arial", (float)fontHeight , GraphicsUnit.Pixel);
            SolidBrush blackBrush = new SolidBrush(System.Drawing.Color.Black);

            Pen blackPen = new Pen(System.Drawing.Color.Blue, 5 * 1);
            // Offsetting each curve 0.04 feet along the local Z normal gives a parallel copy in
            // the same plane, drawn beside the original so the bar shows as a band.
            IList<Curve> offCurve = GetOffsetCurve(orgCurve, 0.04, XYZ.BasisZ);

            // nBar advances only on lines, so arcs take no letter; the first straight segment is
            // A, the next B.
            int nBar = 0;
            for (int i = 0; i < orgCurve.Count; i++)
            {
                Curve current = orgCurve[i];
                Curve CurrenOff = offCurve[i];
                if (current.GetType() == typeof(Line))
                {
                    Line LIN = current as Line;

                    PointF p0 = new System.Drawing.PointF((float)(LIN.GetEndPoint(0).X - xMin) * scaleX, (float)(LIN.GetEndPoint(0).Y - yMin) * scaleY);
                    PointF p1 = new System.Drawing.PointF((float)(LIN.GetEndPoint(1).X - xMin) * scaleX, (float)(LIN.GetEndPoint(1).Y - yMin) * scaleY);
                    PointF p01 = new System.Drawing.PointF(p1.X / 2 + p0.X / 2, p1.Y / 2 + p0.Y / 2);

                    graphics.DrawLine(blackPen, p0, p1);
                    // The label is drawn at an origin moved to the segment midpoint and turned to
                    // its angle; ResetTransform afterwards keeps later segments in plain pixel
                    // coordinates.
                    graphics.TranslateTransform(p01.X, p01.Y) ;
                    double angle  = Math.Atan2(p1.Y - p0.Y, p1.X - p0.X) * 180 / Math.PI;
                    // Folding the angle keeps labels from being drawn upside down: 135 becomes
                    // 315, the same as -45, and -135 becomes -315, the same as 45.
                    angle = angle > 90 ? angle + 180 : angle;
                    angle = angle <= -90 ? angle -180  : angle;
                    graphics.RotateTransform ((float)angle) ;
                    graphics.DrawString(barName[nBar], font, blackBrush, new PointF(0,0+0)  );
                    graphics .ResetTransform() ;

                    nBar++;
                    LIN = CurrenOff as Line;
                    p0 = new System.Drawing.PointF((float)(LIN.GetEndPoint(0).X - xMin) * scaleX, (float)(LIN.GetEndPoint(0).Y - yMin) * scaleY);
                    p1 = new System.Drawing.PointF((float)(LIN.GetEndPoint(1).X - xMin) * scaleX, (float)(LIN.GetEndPoint(1).Y - yMin) * scaleY);
                    p01 = new System.Drawing.PointF(p1.X / 2 + p0.X / 2, p1.Y / 2 + p0.Y / 2);
                    graphics.DrawLine(blackPen, p0, p1);
                }
                // Arcs are tessellated and drawn as a smooth curve through the points, first for
                // the bar and then for its offset copy.
                if (current.GetType() == typeof(Arc))
                {
                    Arc arc = current as Arc;
                    IList<XYZ> tess = arc.Tessellate().ToArray();
                    PointF[] points = new PointF[tess.Count];
                    for (int i1 = 0; i1 < points.Count(); i1++)
                    {
                        points[i1] = new System.Drawing.PointF((float)(tess[i1].X - xMin) * scaleX, (float)(tess[i1].Y - yMin) * scaleY);
                    }
                    graphics.DrawCurve(blackPen, points);

                    arc = CurrenOff as Arc;
                    tess = arc.Tessellate().ToArray();
                    PointF[] points1 = new PointF[tess.Count];
                    for (int i1 = 0; i1 < points1.Count(); i1++)
                    {
                        points1[i1] = new System.Drawing.PointF((float)(tess[i1].X - xMin) * scaleX, (float)(tess[i1].Y - yMin) * scaleY);

                    }
                    graphics.DrawCurve(blackPen, points1);

                }
            }
            // Two short lines join the start of the first curve to the start of its offset, and
            // the end of the last curve to its offset end, closing the band at both ends.
            Line line = Line.CreateBound(orgCurve.First().GetEndPoint(0), offCurve.First().GetEndPoint(0));
            PointF p00 = new PointF((float)(line.GetEndPoint(0).X - xMin) * scaleX, (float)(line.GetEndPoint(0).Y - yMin) * scaleY);
            PointF p11 = new PointF((float)(line.GetEndPoint(1).X - xMin) * scaleX, (float)(line.GetEndPoint(1).Y - yMin) * scaleY);
            graphics.DrawLine(blackPen, p00, p11);
            line = Line.CreateBound(orgCurve.Last().GetEndPoint(1), offCurve.Last().GetEndPoint(1));
            p00 = new PointF((float)(line.GetEndPoint(0).X - xMin) * scaleX, (float)(line.GetEndPoint(0).Y - yMin) * scaleY);
            p11 = new PointF((float)(line.GetEndPoint(1).X - xMin) * scaleX, (float)(line.GetEndPoint(1).Y - yMin) * scaleY);
            graphics.DrawLine(blackPen, p00, p11);
            return shapeImage;
        }

        /// <summary>
        /// Returns offset copies of lines and arcs only; other curve types are dropped, so the
        /// index match with the input that CreteRebarShapeImage relies on holds only when every
        /// curve is a line or an arc.
        /// </summary>
        static IList <Curve>  GetOffsetCurve(IList<Curve> curvs, double offset, XYZ normal)
        {
            IList<Curve> curve_1 = new List<Curve>() ;
            foreach(Curve curve in curvs)
            {
                if (curve.GetType() == typeof(Line))
                {
                    curve_1.Add(curve.CreateOffset(offset, normal));
                }
                else if (curve.GetType() == typeof(Arc))
                {
                    curve_1.Add(curve.CreateOffset(offset, normal));
                }
            }
            return curve_1;
        }

        /// <summary>
        /// Draws a rebar shape's browser curves into a 500 by 250 image: a light gray panel inset
        /// 12 px, then the shape centred on the image in blue. Only Line curves are drawn.
        /// </summary>
        internal static Bitmap GetShapeImage(RebarShape shape)
        {
            IList<Curve> curves = shape.GetCurvesForBrowser();
            int imageheightmax = 250;
            int imagewidthmax = 500;
            int imageheight = imageheightmax - 50;
            int imagewidth = imagewidthmax - 50;
            Bitmap shapeImage = new Bitmap(imagewidthmax, imageheightmax);
            Graphics graphics = Graphics.FromImage(shapeImage);
            Pen pen = new Pen(System.Drawing.Color.Beige, 9);
            //background drawing
            graphics.ResetTransform();
            Rectangle imageboundary = new Rectangle(12, 12, imagewidth + 25, imageheight + 25);
            graphics.DrawRectangle(pen, imageboundary);
            SolidBrush illustrationBrush = new SolidBrush(System.Drawing.Color.LightGray);
            graphics.FillRectangle(illustrationBrush, imageboundary);
            //draw shape
            RectangleF rect = GetShapeBound(curves);
            double xMin = rect.Left;
            double xMax = rect.Right;
            double yMin = rect.Top;
            double yMax = rect.Bottom;
            double xOffset= (xMax - xMin) / 2;
            double yOffset= (yMax - yMin) / 2;
            // The larger of the two model-units-per-pixel ratios lets the shape fit both 450 and
            // 200 px. A 10 by 2 shape gives ratios 0.0222 and 0.01, so it is drawn 450 by 90 px,
            // and the translation of 250 - 225 and 125 - 45 puts its centre at (250, 125).
            double XscaleCorrector = (xMax - xMin) / imagewidth; 
            double YscaleCorrector = (yMax - yMin) / imageheight; 
            double maxScaleCorrector= Math.Max(XscaleCorrector, YscaleCorrector);
            graphics.TranslateTransform((float)(imagewidthmax/2-xOffset/maxScaleCorrector), (float)(imageheightmax /2-yOffset / maxScaleCorrector));
            pen = new Pen(System.Drawing.Color.Blue, 6);
            foreach (Curve currentCurve in curves)
            {
                if (currentCurve is Autodesk.Revit.DB.Line)
                {
                    Autodesk.Revit.DB.Line L = currentCurve as Autodesk.Revit.DB.Line;
                    graphics.DrawLine(pen, (float)((L.GetEndPoint(0).X - xMin) / maxScaleCorrector), (float)((L.GetEndPoint(0).Y - yMin) / maxScaleCorrector), (float)((L.GetEndPoint(1).X - xMin) / maxScaleCorrector), (float)((L.GetEndPoint(1).Y - yMin) / maxScaleCorrector));
                }
            }
            return shapeImage;
        }

        /// <summary>
        /// Bounding rectangle of the curve end points, with Top holding the smallest Y; an arc
        /// bulging past its ends is not enclosed, and an empty list makes Max throw.
        /// </summary>
        internal static RectangleF GetShapeBound(IList<Curve> curves)
        {
            double maxx = curves.Max(t => t.GetEndPoint(0).X);
            maxx = Math.Max(curves.Max(t => t.GetEndPoint(1).X), maxx);
            double maxy = curves.Max(t => t.GetEndPoint(0).Y);
            maxy = Math.Max(curves.Max(t => t.GetEndPoint(1).Y), maxy);

            double minx = curves.Min(t => t.GetEndPoint(0).X);
            minx = Math.Min(curves.Min(t => t.GetEndPoint(1).X), minx);

            double miny = curves.Min(t => t.GetEndPoint(0).Y);
            miny = Math.Min(curves.Min(t => t.GetEndPoint(1).Y), miny);
            return new RectangleF((float)minx, (float)miny, (float)(maxx - minx), (float)(maxy - miny));
        }

    }

    /// <summary>
    /// A grid line that either has its own coordinate and name or is linked to another grid with an
    /// offset; linked grids report no name.
    /// </summary>
    internal class CS_UtilityGrid
    {
        public  CS_UtilityGrid linkedGrid;
        public double offsetFromGrid = 0;
        public double coord = 0;
        public string name = "";
        public System.Drawing.RectangleF recagleTag;
        public CS_UtilityGrid(CS_UtilityGrid grid, double offsetFromGrid)
        {
            this.linkedGrid = grid;
            this.offsetFromGrid = offsetFromGrid;
        }
        public CS_UtilityGrid(double coord, string name)
        {
            this.coord = coord;
            this.name = name;
        }
        /// <summary>
        /// Follows the chain of links, summing offsets: A at 10, B linked to A with 3 and C linked
        /// to B with 2 give 15 for C.
        /// </summary>
        public double getCoordinate()
        {
            if (linkedGrid != null) return linkedGrid.getCoordinate() + offsetFromGrid;
            return coord;
        }
        public string getname()
        {
            if (linkedGrid == null) return this.name;
            return "";
        }

        /// <summary>
        /// For a linked grid the offset is measured from the linked grid's stored coord field
        /// rather than its resolved coordinate; with A at 10, setting B to 14 stores an offset of
        /// 4.
        /// </summary>
        internal void setCoor(double x)
        {
            if (linkedGrid == null) coord = x;
            else offsetFromGrid = (x - linkedGrid.coord);
        }
    }
    /// <summary>
    /// A level whose link is a Revit Level, another CS_UtilityLevel or null; with no link it uses
    /// its own stored name and heights.
    /// </summary>
    public class CS_UtilityLevel
    {
        public object linkedLevel;
        public double offsetFromLevel = 0;
        public double hFittizio = 0;
        public double hreale = 0;
        public string nameFittizio = "";
        public bool fittizio;
        public CS_UtilityLevel(object level, bool fittizio)
        {
            this.linkedLevel = level;
            this.fittizio = fittizio;
        }
        public CS_UtilityLevel( Autodesk.Revit.DB.Level level, double h, double off, string name, bool fittizio)
        {   
            this.nameFittizio = name;
            this.linkedLevel = level;
            hFittizio = h;
            this.offsetFromLevel = off;
            this.fittizio = fittizio;
        }

        public string  Name
        {
            get
            {
                if (this.linkedLevel == null) return nameFittizio;
                if (linkedLevel.GetType() == typeof(Level))  return (linkedLevel as Level).Name;
                if (linkedLevel.GetType() == typeof(CS_UtilityLevel)) return (linkedLevel as CS_UtilityLevel).Name;
                return "";
            }
        }
        /// <summary>
        /// real chooses between hreale and hFittizio only when no link applies; a Revit Level gives
        /// its Elevation plus the offset, and a linked CS_UtilityLevel passes real on and adds the
        /// offset, so chains sum.
        /// </summary>
        public double getElevation(bool real)
        {
            if (this.linkedLevel == null)  return  real? hreale: hFittizio;
            if (this.linkedLevel.GetType() == typeof(Level)) return (this.linkedLevel as Level).Elevation + offsetFromLevel;
            if (this.linkedLevel.GetType() == typeof(CS_UtilityLevel)) return (this.linkedLevel as CS_UtilityLevel).getElevation(real) + offsetFromLevel;
            return real? hreale: hFittizio;
        }

    }
}
