using GeometryClassLibrary;
using System.Collections.Generic;
using System.Drawing;
using Point = GeometryClassLibrary.Point;

namespace RCSection.Classi
{
    /// <summary>
    /// elemento della mesh di calcestruzzo: area e baricentro in mm, deformazione e tensione correnti
    /// </summary>
    public class CElementoCls
    {
        public Polygon areaPolygon { get; }
        public double area { get; }
        public double x { get; }
        public double y { get; }
        public double eps { get; set; }
        public double sig { get; set; }

        public CElementoCls(Polygon areaPolygon)
        {
            this.areaPolygon = areaPolygon;
            List<Point> v = areaPolygon.Vertices;
            double A2 = 0, Sx = 0, Sy = 0;
            for (int i = 0; i < v.Count; i++)
            {
                double x0 = v[i].X.ValueInMillimeters, y0 = v[i].Y.ValueInMillimeters;
                double x1 = v[(i + 1) % v.Count].X.ValueInMillimeters, y1 = v[(i + 1) % v.Count].Y.ValueInMillimeters;
                double c = x0 * y1 - x1 * y0;
                A2 += c;
                Sx += (x0 + x1) * c;
                Sy += (y0 + y1) * c;
            }
            area = System.Math.Abs(A2 / 2);
            x = Sx / (3 * A2);
            y = Sy / (3 * A2);
        }

        /// <summary>
        /// copia con deformazione e tensione di adesso (il calcolo successivo le riscrive nella mesh)
        /// </summary>
        internal CElementoCls copia() => (CElementoCls)MemberwiseClone();

        public PointF[] getPath()
        {
            return CSezione.getPathVerteces(areaPolygon);
        }
    }
}
