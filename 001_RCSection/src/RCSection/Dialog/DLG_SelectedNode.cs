using GeometryClassLibrary;
using RCSection.Classi;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RCSection.Dialog
{
    /// <summary>
    /// modifica di un vertice del perimetro: coordinate in mm
    /// </summary>
    public partial class DLG_SelectedNode : Form
    {
        private Point node;
        private List<Point> vertices;

        /// <summary>
        /// nuovo poligono: i vertici dati con il vertice scelto spostato nelle coordinate scritte
        /// </summary>
        public Polygon polygon
        {
            get
            {
                // Works on a copy, so the caller's list stays unchanged. A node missing from it
                // gives index -1, and the indexer throws.
                List<Point> nuoviVertici = new List<Point>(vertices);
                nuoviVertici[vertices.IndexOf(node)] = new Point(CVariabili.distanceUnit, (double)numX.Value, (double)numY.Value, 0);
                return new Polygon(nuoviVertici);
            }
        }

        public DLG_SelectedNode(Point node, List<Point> vertices)
        {
            InitializeComponent();
            this.node = node;
            this.vertices = vertices;
            // Vertices are numbered from 1 in the title.
            Text = "Vertex " + (vertices.IndexOf(node) + 1);
        }

        public void setXYd(Point p)
        {
            numX.Value = (decimal)p.X.ValueInMillimeters;
            numY.Value = (decimal)p.Y.ValueInMillimeters;
        }
    }
}
