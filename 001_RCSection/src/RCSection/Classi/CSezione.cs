/*
 * Models a reinforced-concrete cross-section made of polygon loops and point bars, meshes the
 * concrete into small elements, and evaluates axial force and biaxial moments for a linear strain
 * plane. The plane is given by a centroid strain eg, a curvature chid and an angle alfa, so a
 * point at projected coordinate x·cosα + y·sinα has strain eg + chid·(projection − projected
 * centroid). Ultimate resistance brackets the applied N between four limit planes, then runs
 * secant searches on the plane and on alfa. Service states run Newton on the top concrete strain
 * and the extreme steel strain. Shear and crack-width checks build on these results.
 * creaElementiCls must run before most calculations, because they read the shared mesh and Xg/Yg
 * directly and overwrite each element's eps and sig.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.Serialization;
using UnitClassLibrary;
using GeometryClassLibrary;
using Point = GeometryClassLibrary.Point;

namespace RCSection.Classi
{
    [Serializable]
    public partial class CSezione
    {
        /// <summary>
        /// Holds the root found by the bool-returning ZeriFunzionefN_MetodoSecanti; calcolaM_Chi
        /// reads it right after a successful call, and a failed call leaves 0 here.
        /// </summary>
        [NonSerialized]
        private double retValue;

        /// <summary>
        /// Cover in mm, set to 30 by the constructor; getPolygoniCopriferro offsets every loop
        /// inward by this distance.
        /// </summary>
        public double copriferro { get; set; }
        /// <summary>
        /// Mesh elements shared by the calculation methods and rebuilt by creaElementiCls; not
        /// serialized, so after deserialization it is null until getElementiCls or creaElementiCls
        /// runs.
        /// </summary>
        [NonSerialized]
        private IList<CElementoCls> alElementiCls;
        /// <summary>
        /// Filled only while serializing, from sectionLoops, and read back in OnDeserializedMethod
        /// to rebuild the polygons.
        /// </summary>
        public IList<IList<FormClass.PointDouble>> loopsSerialized;
        public CArmature armature { get; set; }

        /// <summary>
        /// Asw and sW enter shear only as the ratio Asw/sW in Vwd; a zero sW makes that ratio
        /// infinite, or NaN when Asw is also zero.
        /// </summary>
        public double Asw { get; set; }
        public double sW { get; set; }

        /// <summary>
        /// Grid step in mm used by creaElementiCls; the default 1000×1000 square with 50 mm steps
        /// gives 20×20 = 400 cells.
        /// </summary>
        public double x_meshSize { get; set; } = 50;
        public double y_meshSize { get; set; } = 50;
        /// <summary>
        /// Xg and Yg are the area-weighted centroid of the meshed concrete alone, set by
        /// creaElementiCls; every strain and moment is taken about this point.
        /// </summary>
        public double Xg { get; set; }
        public double Yg { get; set; }
        /// <summary>
        /// Total meshed concrete area, summed in creaElementiCls.
        /// </summary>
        public double Acls { get; set; }

        /// <summary>
        /// Calcestruzzo con la norma in uso
        /// </summary>
        public RCSection.Materiali.CMaterialeCls_Normativa calcestruzzo { get; set; }


        /// <summary>
        /// Acciaio con la norma in uso
        /// </summary>
        public RCSection.Materiali.CMaterialeAcciaio acciaio { get; set; }



        /// <summary>
        /// Turns each polygon loop into a plain list of (x, y) points in mm so it can be stored
        /// without the geometry library types.
        /// </summary>
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            // A new list is built on every serialization, so repeated saves do not accumulate
            // loops.
            loopsSerialized = new List<IList<FormClass.PointDouble>>();
            foreach (var path in sectionLoops)
            {
                IList<FormClass.PointDouble> point = new List<FormClass.PointDouble>();

                // Only each segment's base point is stored, giving one point per segment.
                foreach (var v in path.LineSegments)
                {
                    point.Add(new FormClass.PointDouble(
                        v.BasePoint.X.ValueInMillimeters,
                        v.BasePoint.Y.ValueInMillimeters));
                }
                loopsSerialized.Add(point);
            }
        }

        /// <summary>
        /// Rebuilds sectionLoops from the stored points in CVariabili.distanceUnit with z = 0; the
        /// concrete mesh is not rebuilt here.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            sectionLoops = new List<Polygon>();
            foreach (var path in loopsSerialized)
            {
                IList<Point> polyInd = new List<Point>();
                foreach (var point in path)
                {
                    polyInd.Add(new Point(CVariabili.distanceUnit, 
                                point.x0, 
                                point.y0, 
                                0));
                }
                sectionLoops.Add(new Polygon(polyInd));
            }
        }

        /// <summary>
        /// Concrete outline loops. The constructor starts with one 1000×1000 mm square, and every
        /// method that meshes, bounds or projects the section reads this list.
        /// </summary>
        [NonSerialized]
        private IList<Polygon> sectionLoops;
        /// <summary>
        /// Hands out and replaces the list itself. Assigning a new list does not rebuild the mesh
        /// or Xg/Yg, so creaElementiCls must be called afterwards.
        /// </summary>
        public IList<Polygon> getSectionLoops 
        {
            get
            {
                return sectionLoops;
            }
            set
            {
                sectionLoops = value;
            }
        }
        public bool runned { get; internal set; }

        public string SectionName = "Section 1";

        /// <summary>
        /// Load actions, at most one per load case when added through getOrCreateNMV_action.
        /// </summary>
        public IList<CAzioniN_M_V> azioniN_M_Vs = new List<CAzioniN_M_V>();


        /// <summary>
        /// Groups actions by N rounded to a whole number with Math.Round's default
        /// round-half-to-even, so 149.6 and 150.4 share key 150 while 2.5 maps to 2.
        /// </summary>
        public IList<IGrouping<double, CAzioniN_M_V>> groupN()
        {
            return azioniN_M_Vs.GroupBy(a => Math.Round(a.N, 0)).ToList();
        }
        public ArrayList alMrdxMrdy_interazione { get; set; } = new ArrayList();
        public IList<CMrd> lstCMrd { get; set; } = new List<CMrd>();
        public ArrayList alStatiSollecitazioneSLU { get; set; } = new ArrayList();
        public ArrayList alStatiSollecitazioneSLE { get; set; } = new ArrayList();
        public ArrayList alDiagrammiM_chid { get; set; } = new ArrayList();

        public ArrayList alStatoFessurazione { get; set; } = new ArrayList();
        public ArrayList alStatoTaglio { get; set; } = new ArrayList();
        public ArrayList alEpsilon { get; set; } = new ArrayList();

        /// <summary>
        /// Shear angles in radians: alfaW = 90° makes cot(alfaW) practically zero and sin(alfaW) =
        /// 1, and tetaW = 45° gives cot(tetaW) ≈ 1 in calcolaStatoTaglio.
        /// </summary>
        public double alfaW = Math.PI / 2;
        public double tetaW = Math.PI / 4;

        public CSezione()
        {
            // The default loop runs counterclockwise through (0,0), (1000,0), (1000,1000) and
            // (0,1000), so getPolygoniCopriferro sees a positive signed area.
            sectionLoops = new List<Polygon>();
            //Costruiamo la sezione in calcestruzzo
            Point P1 = new Point(CVariabili.distanceUnit, 0, 0, 0);
            Point P2 = new Point(CVariabili.distanceUnit, 1000, 0, 0);
            Point P3 = new Point(CVariabili.distanceUnit, 1000, 1000, 0);
            Point P4 = new Point(CVariabili.distanceUnit, 0, 1000, 0);

            LineSegment[] lineSegments = new LineSegment[] {
                        new LineSegment( P1,  P2),
                        new LineSegment( P2,  P3),
                        new LineSegment( P3,  P4),
                        new LineSegment( P4,  P1) };


            Polygon shape = new Polygon(lineSegments);
            sectionLoops.Add(shape);
            //Definiamo l'armatura
            armature = new CArmature();
            calcestruzzo = new RCSection.Materiali.CMaterialeCls_Normativa();
            acciaio = new RCSection.Materiali.CMaterialeAcciaio();
            copriferro = 30;
        }
        /// <summary>
        /// Builds the mesh lazily when it is missing or empty; a section whose loops yield no
        /// elements is re-meshed on every call.
        /// </summary>
        public IList<CElementoCls> getElementiCls()
        {
            if (alElementiCls == null || alElementiCls.Count == 0)
                creaElementiCls();
            return alElementiCls;
        }
        /// <summary>
        /// Smallest vertex X in mm over all loops. Any exception, such as Min on an empty loop
        /// list, yields 0; the other three bound methods follow the same pattern.
        /// </summary>
        public double getXmin()
        {
            double valoreMin;
            try
            {
                valoreMin = sectionLoops.Min(p => p.Vertices.Min(v => v.X.ValueInMillimeters));
            }
            catch (Exception)
            { return 0; }
            return valoreMin;
        }
        public double getXmax()
        {
            double valoreMax;
            try
            {
                valoreMax = sectionLoops.Max(p => p.Vertices.Max(v => v.X.ValueInMillimeters));
            }
            catch (Exception)
            {  return 0; }
            return valoreMax;
        }
        public double getYmin()
        {
            double valoreMin;
            try
            {
                valoreMin = sectionLoops.Min(p => p.Vertices.Min(v => v.Y.ValueInMillimeters));
            }
            catch (Exception)
            {  return 0; }
            return valoreMin;
        }
        public double getYmax()
        {
            double valoreMax;
            try
            {
                valoreMax = sectionLoops.Max(p => p.Vertices.Max(v => v.Y.ValueInMillimeters));
            }
            catch (Exception)
            { return 0; }
            return valoreMax;
        }
        /// <summary>
        /// Area-weighted centroid of the mesh, the same quantity creaElementiCls stores in Xg/Yg;
        /// an empty mesh gives 0/0 = NaN.
        /// </summary>
        private double[] getxyGsezione()
        {
            double sumXi = 0;
            double sumYi = 0;
            double sumAi = 0;
            for (int i = 0; i < alElementiCls.Count; i++)
            {
                CElementoCls e = alElementiCls[i];
                var Aei = e.area;
                sumXi += e.x * Aei;
                sumYi += e.y * Aei;
                sumAi += Aei;
            }
            return new double[] { sumXi / sumAi, sumYi / sumAi };
        }
        /// <summary>
        /// Projects the centroid onto direction alfa: alfa = 0 returns Xg, and alfa = π/2 returns
        /// Yg.
        /// </summary>
        public double getXg(double alfa) { return Xg * Math.Cos(alfa) + Yg * Math.Sin(alfa); }

        /// <summary>
        /// Builds four ultimate strain planes along the projected coordinate and returns their
        /// axial forces, with each plane's eg and chi in the out arrays. getMrd expects Nvector to
        /// rise from index 0 to 3 so it can bracket the applied N between neighbours.
        /// </summary>
        private double[] calcolaNinterno_LimitiCampoRottura(double alfa, out double[] eg, out double[] chi)
        {
            double[] Nvector = new double[4];
            eg = new double[4];
            chi = new double[4];
           
            double xg = getXg(alfa);
            double XminAccioa = getXminAcciao(alfa);
            double XmaxAccioa = getXmaxAcciao(alfa);
            double XmaxCls = getXmaxCls(alfa);
            double XminCls = getXminCls(alfa);
            double eud = -acciaio.getEud();
            // Both steel limits are negated, so tensile strains carry the sign opposite to ecu and
            // ec2.
            double euk = -acciaio.getEuk_maxSigma();

            // Primo Vertice di rottura--------
            chi[0] = (-eud + euk) / (XmaxAccioa - XminAccioa);
            // Plane 0 puts the extreme bars at -getEud() and +... the farthest bar at
            // -getEuk_maxSigma(), so the strain at any coordinate is eg + chi·(coordinate − xg).
            eg[0] = eud + chi[0] * (xg - XminAccioa);
            // If plane 0 would give the top concrete edge a positive strain, it pivots on the
            // lowest bar so that edge has exactly zero strain.
            if (eg[0] + chi[0] * (XmaxCls - xg) > 0)
            {
                chi[0] = (-eud + 0) / (XmaxCls - XminAccioa);
                eg[0] = eud + chi[0] * (xg - XminAccioa);
            }
            Nvector[0] = getNinterne(eg[0], chi[0], alfa);
            //--------------------------------

            // Secondo Vertice di rottura
            eud = -acciaio.getEud();
            double ecu = calcestruzzo.ecu;
            // Plane 1 joins -getEud() at the lowest bar with ecu at the top concrete edge.
            // Example: ecu = 0.0035, -getEud() = -0.01, span 950 mm gives chi ≈ 1.42e-5/mm; with
            // xg − XminAcciaio = 450, eg ≈ -0.00361.
            chi[1] = (ecu - eud) / (XmaxCls - XminAccioa);
            eg[1] = eud + chi[1] * (xg - XminAccioa);
            Nvector[1] = getNinterne(eg[1], chi[1], alfa);

            // Terzo Vertice di rottura
            double epsilonLibero = 0;
            ecu = calcestruzzo.ecu;
            // Plane 2 has zero strain at the lowest concrete edge and ecu at the top edge, so all
            // concrete is compressed.
            chi[2] = (ecu - epsilonLibero) / (XmaxCls - XminCls);
            eg[2] = epsilonLibero + chi[2] * (xg - XminCls);
            Nvector[2] = getNinterne(eg[2], chi[2], alfa);

            // Quarto Vertice di rottura
            chi[3] = 0;
            // Plane 3 is uniform strain ec2 with zero curvature.
            eg[3] = calcestruzzo.ec2;
            Nvector[3] = getNinterne(eg[3], chi[3], alfa);

            return Nvector;
        }
        /// <summary>
        /// Returns the curvature of the ultimate plane through centroid strain eg that pivots on
        /// -getEud() at the lowest bar. If that plane takes the top concrete edge past ecu, the
        /// curvature is instead chosen so the edge equals ecu. Example: eg = -0.005 and xg − xmin_s
        /// = 450 give chi ≈ 1.11e-5; with xmax_c − xg = 500 the edge strain is ≈ 0.00056, below
        /// ecu, so chi is kept.
        /// </summary>
        private double getChi_SLU(double alfa, double eg)
        {
            double xg = getXg(alfa);
            double xmin_s = getXminAcciao(alfa);
            double xmax_c = getXmaxCls(alfa);
            double e1 = -acciaio.getEud();
            double chi = (eg - e1) / (xg - xmin_s);
            double egc = eg + chi * (xmax_c - xg);
            if (egc > calcestruzzo.ecu)
                chi = (calcestruzzo.ecu - eg) / (xmax_c - xg);
            return chi;
        }

        /// <summary>
        /// Sums concrete and steel axial force for the plane. The concrete part overwrites eps and
        /// sig on the shared mesh elements as a side effect.
        /// </summary>
        private double getNinterne(double eg, double chid, double alfa)
        {
            double Nelementi = getNinternoCls(eg, chid, alfa);
            double Nacciaio = getNinternoAcciaio(eg, chid, alfa);
            return (Nelementi + Nacciaio);
        }

        /// <summary>
        /// Lowest projected bar coordinate, reading x and y from the first two columns of
        /// getAsVector. With no bars it returns Double.MaxValue, and getXmaxAcciao returns
        /// Double.MinValue.
        /// </summary>
        private double getXminAcciao(double alfa)
        {
            double[,] Xdis = armature.getAsVector();
            double minValue = Double.MaxValue;
            for (int i = 0; i < Xdis.GetLength(0); i++)
            {
                double x = Xdis[i, 0] * Math.Cos(alfa) + Xdis[i, 1] * Math.Sin(alfa);
                if (minValue > x)
                {
                    minValue = x;
                }
            }
            return minValue;
        }
        private double getXmaxAcciao(double alfa)
        {
            double[,] Xdis = armature.getAsVector();
            double maxValue = Double.MinValue;
            for (int i = 0; i < Xdis.GetLength(0); i++)
            {
                double x = Xdis[i, 0] * Math.Cos(alfa) + Xdis[i, 1] * Math.Sin(alfa);
                if (maxValue < x)
                {
                    maxValue = x;
                }
            }
            return maxValue;
        }
        /// <summary>
        /// Projected extreme concrete vertex; unlike getXmax, this has no catch, so an empty loop
        /// list throws.
        /// </summary>
        public double getXmaxCls(double alfa)
        {
            return sectionLoops.Max(p => p.Vertices.Max(v => v.X.ValueInMillimeters * Math.Cos(alfa) + v.Y.ValueInMillimeters * Math.Sin(alfa)));

        }
        public double getXminCls(double alfa)
        {
            return sectionLoops.Min(p => p.Vertices.Min(v => v.X.ValueInMillimeters * Math.Cos(alfa) + v.Y.ValueInMillimeters * Math.Sin(alfa)));
        }
        private double getXalfa(double alfa, double x, double y)
        {
            double xalfa = x * Math.Cos(alfa) + y * Math.Sin(alfa);
            return xalfa;
        }

        /// <summary>
        /// Concrete axial force as the sum of area × stress over the mesh, after
        /// getArrayEpsilonSigma has set every element's stress.
        /// </summary>
        private double getNinternoCls(double eg, double chid, double alfa)
        {
            double sum = 0;
            IList<CElementoCls> arrayCon_epsilonSigma = getArrayEpsilonSigma(eg, chid, alfa);
            for (int i = 0; i < arrayCon_epsilonSigma.Count; i++)
            {
                CElementoCls e = arrayCon_epsilonSigma[i];
                sum += e.area * e.sig;
            }
            return sum;
        }
        /// <summary>
        /// Converts each loop to float vertices in mm for System.Drawing, losing double precision.
        /// </summary>
        public IList<PointF[]> getPathVerteces()
        {
            IList<PointF[]> verteces = new List<PointF[]>();
            foreach (var p in sectionLoops)
            {
                List<Point> v = p.Vertices;
                PointF[] vert = new PointF[v.Count];
                for (int i = 0; i < v.Count; i++)
                    vert[i] = new PointF((float)v[i].X.ValueInMillimeters,
                        (float)v[i].Y.ValueInMillimeters);
                verteces.Add(vert);
            }
            return verteces;
        }
        public static PointF[] getPathVerteces(Polygon poligon)
        {
            List<Point> v = poligon.Vertices;
            PointF[] vert = new PointF[v.Count];
            for (int i = 0; i < v.Count; i++)
                vert[i] = new PointF((float)v[i].X.ValueInMillimeters,
                    (float)v[i].Y.ValueInMillimeters);
            return vert;
        }

        /// <summary>
        /// Writes eps and sig into every shared mesh element and returns the same list, not copies,
        /// so the next call overwrites these values. The strain eg + chid·(sinα·(y−Yg) +
        /// cosα·(x−Xg)) equals the projected form used by the limit planes. A null mesh throws
        /// NullReferenceException.
        /// </summary>
        private IList<CElementoCls> getArrayEpsilonSigma(double eg, double chid, double alfa)
        {
            double chiy = getChiy(chid, alfa);
            double chix = getChix(chid, alfa);

            for (int i = 0; i < alElementiCls.Count; i++)
            {
                CElementoCls e = alElementiCls[i];
                e.eps = eg + chiy * (e.y - Yg) + chix * (e.x - Xg);
                e.sig = calcestruzzo.getSigmaCls(e.eps, false);
            }
            return alElementiCls;
        }

        /// <summary>
        /// Float vertices of the inset loops from getPolygoniCopriferro, for drawing the cover
        /// line.
        /// </summary>
        internal IList<PointF[]> getPathCopriferroVerteces()
        {
            IList<Polygon> polyPathCopriferro = getPolygoniCopriferro();
            IList<PointF[]> verteces = new List<PointF[]>();
            foreach (var p in polyPathCopriferro)
            {
                List<Point> v = p.Vertices;
                PointF[] vert = new PointF[v.Count];
                for (int i = 0; i < v.Count; i++)
                    vert[i] = new PointF((float)v[i].X.ValueInMillimeters,
                        (float)v[i].Y.ValueInMillimeters);
                verteces.Add(vert);
            }
            return verteces;
        }
        /// <summary>
        /// poligoni del copriferro: ogni perimetro della sezione spostato verso l'interno di copriferro (mm)
        /// </summary>
        public IList<Polygon> getPolygoniCopriferro()
        {
            var path = new List<Polygon>();
            foreach (Polygon loop in sectionLoops)
            {
                List<Point> v = loop.Vertices;
                int n = v.Count;
                double[] x = v.Select(p => p.X.ValueInMillimeters).ToArray();
                double[] y = v.Select(p => p.Y.ValueInMillimeters).ToArray();
                // Shoelace sum, twice the signed area: positive when the loop runs
                // counterclockwise, for example +2e6 for the default square.
                double area2 = 0;
                for (int i = 0; i < n; i++)
                    area2 += x[i] * y[(i + 1) % n] - x[(i + 1) % n] * y[i];
                // normale verso l'interno del lato i -> i+1: a sinistra se il perimetro gira in senso antiorario
                double verso = area2 < 0 ? -1 : 1;
                // The left normal of edge i is (-dy, dx)/l, and verso flips it for clockwise loops
                // so it always points inward. The default square's bottom edge (0,0)→(1000,0) gets
                // (0, 1).
                double[] nx = new double[n], ny = new double[n];
                for (int i = 0; i < n; i++)
                {
                    double dx = x[(i + 1) % n] - x[i], dy = y[(i + 1) % n] - y[i];
                    double l = Math.Sqrt(dx * dx + dy * dy);
                    nx[i] = -verso * dy / l;
                    ny[i] = verso * dx / l;
                }
                // ogni vertice va dove i due lati spostati si incontrano
                var vertici = new List<Point>();
                for (int i = 0; i < n; i++)
                {
                    int h = (i + n - 1) % n;
                    // Moves the vertex to where both offset edges meet, using the scale
                    // copriferro/(1 + nh·ni). At a right angle the dot product is 0, so square
                    // corner (0,0) with cover 30 goes to (30, 30).
                    double k = copriferro / (1 + nx[h] * nx[i] + ny[h] * ny[i]);
                    vertici.Add(new Point(CVariabili.distanceUnit, x[i] + k * (nx[h] + nx[i]), y[i] + k * (ny[h] + ny[i]), 0));
                }
                path.Add(new Polygon(vertici));
            }
            return path;
        }
        /// <summary>
        /// Covers the bounding box with x_meshSize×y_meshSize squares, intersects each with every
        /// loop and keeps the non-empty overlaps as elements. It then sets Acls, Xg and Yg. Areas
        /// from all loops add together, and a cell touching two loops yields two elements.
        /// </summary>
        public void creaElementiCls()
        {
            if (alElementiCls == null) alElementiCls = new List<CElementoCls>();
            if (alElementiCls.Count != 0) alElementiCls.Clear();
            // The bounds come from getXmin and its companions, so an empty loop list gives a
            // zero-size box and no cells.
            var xmin_max = new double[] { getXmin(), getXmax() };
            var ymin_max = new double[] { getYmin(), getYmax() };
            double x = xmin_max[0]; double y = ymin_max[0];
            IList<Polygon> meshSquare = new List<Polygon>();

            // The last column and row can extend past the box, and the overlap clips them. Mesh
            // sizes must be positive or these loops never end.
            while (x < xmin_max[1])
            {
                while (y < ymin_max[1])
                {
                    Polygon poly2 = new Polygon(new List<Point>() {
                        new Point(CVariabili.distanceUnit, x,y, 0),
                        new Point(CVariabili.distanceUnit, x+x_meshSize,y,0),
                        new Point(CVariabili.distanceUnit, x+x_meshSize,y+y_meshSize,0),
                        new Point(CVariabili.distanceUnit, x,y+y_meshSize,0),
                }, true);
                    meshSquare.Add(poly2);
                    y += y_meshSize;
                }
                y = ymin_max[0];
                x += x_meshSize;
            }

            foreach (var polyLC in sectionLoops)
            { 
                foreach (var poly2 in meshSquare)
                {
                    var overlappedArea = poly2.OverlappingPolygon(polyLC);
                    // Skips cells with no overlap or zero overlap area; any positive area, however
                    // small, becomes an element.
                    if (overlappedArea == null || overlappedArea.Area.InSquareInches==0)
                        continue;
                    alElementiCls.Add(new CElementoCls(overlappedArea));
                }
            }
            // Example: the default square meshed at 50 mm gives 400 elements of 2500 mm², so Acls
            // = 1e6 and Xg = Yg = 500. With no elements, Acls is 0 and Xg/Yg become NaN.
            Acls = alElementiCls.Sum(el => el.area);
            double sumXi = alElementiCls.Sum(el => el.area * el.x);
            double sumYi = alElementiCls.Sum(el => el.area * el.y);
            Xg = sumXi / Acls;
            Yg = sumYi / Acls;
        }

        /// <summary>
        /// Moments about the concrete centroid, as the negated first moment of stress: My from
        /// x-offsets and Mx from y-offsets. Callers flip the sign back, as getMrd and getAlfa(-Mx,
        /// -My) do.
        /// </summary>
        public double[] getMxMy(double[] sigmaAcc, IList<CElementoCls> alSigm)
        {
            double Mx = 0;
            double My = 0;
            for (int i = 0; i < alSigm.Count; i++)
            {
                CElementoCls e = alSigm[i];
                My -= (e.x - Xg) * e.area * e.sig;
                Mx -= (e.y - Yg) * e.area * e.sig;
            }
            //Calcolo del contributo dell'acciaio
            double[,] Xdis = armature.getAsVector();

            // sigmaAcc[i] must match row i of getAsVector; the third column of that row is passed
            // to getAreaTondino to get the bar area.
            for (int i = 0; i < sigmaAcc.Length; i++)
            {
                double area = armature.getAreaTondino(Xdis[i, 2]);
                var MyAcc = (Xdis[i, 0] - Xg) * area * sigmaAcc[i];
                var MxAcc = (Xdis[i, 1] - Yg) * area * sigmaAcc[i];
                My -= MyAcc;
                Mx -= MxAcc;
            }
            return new double[] { Mx, My };
        }
        /// <summary>
        /// Moments are multiplied by 10^6 and N by 10^3 for the internal calculation, and the
        /// resistant moments are divided by 10^6 on return.
        /// </summary>
        public CMrd calcolaMxrdMyrd(CAzioniN_M_V azioni)
        {
            double Mx_daRagg = azioni.Mx * 1000 * 1000;
            double My_daRagg = azioni.My * 1000 * 1000;
            double Nx = azioni.N * 1000;
            double alfaInt = getAlfa(Mx_daRagg, My_daRagg);
            // Searches for the plane angle whose resistant moment points along the applied moment,
            // starting from the applied angle; the search returns 0 if it cannot bracket or if it
            // throws.
            double alfa = ZeriFunzionefAlfa_MetodoSecante(alfaInt, Nx, alfaInt, 100, 0.001);
            double[] MrdNrd = getMrd(alfa, Nx);
            CMrd mrdCalcolato = new CMrd(azioni, MrdNrd[0] / 1000000, MrdNrd[1] / 1000000);
            mrdCalcolato.alfaInt = alfa;
            mrdCalcolato.eg = MrdNrd[2];
            mrdCalcolato.chi = MrdNrd[3];
            // Copies the elements, because the list from getArrayEpsilonSigma is shared and later
            // calculations overwrite it.
            mrdCalcolato.alElementiCls = getArrayEpsilonSigma(MrdNrd[2], MrdNrd[3], alfa).Select(e => e.copia()).ToList();
            return mrdCalcolato;
        }
        /// <summary>
        /// Sweeps the neutral-axis angle in 10° steps from 0 toward 2π, collecting getMrd results
        /// for the same axial force.
        /// </summary>
        public ArrayList getInterazioneMxrdMyrd(double Next)
        {
            ArrayList alInterazione = new ArrayList();
            double alfa = 0;
            double dalfa = (2 * Math.PI) / 36;
            while (alfa < 2 * Math.PI)
            {
                var MrdNrd = getMrd(alfa, Next);
                alInterazione.Add(MrdNrd);
                alfa += dalfa;
            }
            return alInterazione;
        }

        /// <summary>
        /// Finds the ultimate plane that carries Next at angle alfaint. It picks the pair of
        /// neighbouring limit planes whose forces bracket Next, solves between them by secant, and
        /// returns {-Mx, -My, eg, chi, Next/1000}.
        /// </summary>
        private double[] getMrd(double alfaint, double Next)
        {
            double[] Nvector = calcolaNinterno_LimitiCampoRottura(alfaint, out double[] eg, out double[] chi);
            // Next outside the Nvector[0]..Nvector[3] range returns a four-element array of zeros,
            // one element shorter than the normal result.
            if (Next < Nvector[0])
            {
                return new double[4];
            }
            double eg0, eg1, chi0, chi1;
            if (Next >= Nvector[0] && Next <= Nvector[1])
            {
                eg0 = eg[0];
                eg1 = eg[1];
                chi0 = chi[0];
                chi1 = chi[1];
            }
            else if (Next > Nvector[1] && Next <= Nvector[2])
            {
                eg0 = eg[1];
                eg1 = eg[2];
                chi0 = chi[1];
                chi1 = chi[2];
            }
            else if (Next > Nvector[2] && Next <= Nvector[3])
            {
                eg0 = eg[2];
                eg1 = eg[3];
                chi0 = chi[2];
                chi1 = chi[3];
            }
            else
                return new double[4];

            // Allows 100 iterations, and the tolerance 20 is compared with the squared force
            // residual, so the search stops once |residual| ≤ about 4.5.
            double[] sol = ZeriFunzionefN_MetodoSecanti(FN_Next_AlfaInt_eg_chi, Next, alfaint, eg0, eg1, chi0, chi1, 100, 20);
            double ecF = sol[0];
            double chidF = sol[1];

            //Questo importante, serve per creare il diagramma del cls
            IList<CElementoCls> arrayEpsilonSigma = getArrayEpsilonSigma(ecF, chidF, alfaint);

            double[] EpAcciaio = getVettoreEpsilonAcciaio(ecF, chidF, alfaint);
            double[] sigAcciaio = getVettoreSigmaAcciaio(EpAcciaio);
            double[] MxMyAg = getMxMy(sigAcciaio, arrayEpsilonSigma);
            double[] sol2 = new double[] { -MxMyAg[0], -MxMyAg[1], ecF, chidF, Next / 1000 };
            return sol2;
        }
        
        /// <summary>
        /// Angle of a moment vector: atan2(-My, Mx) mapped into [0, 2π), turned by +π/2 and wrapped
        /// again. Mx = 1, My = 0 gives π/2; Mx = 0, My = 1 gives 3π/2 + π/2 = 2π, which wraps to 0.
        /// </summary>
        public static double getAlfa(double Mx, double My)
        { //Spostato per coerenza con Revit.
            double alfa = Math.Atan2(-My, Mx);
            if (alfa < 0) { alfa = 2 * Math.PI + alfa; }
            alfa += Math.PI / 2;
            if (alfa >= 2 * Math.PI)
                alfa = (-2 * Math.PI) + alfa;
            return alfa;
        }
        /// <summary>
        /// Signed difference between the failure moment's angle and alfaExt, wrapped into (-π, π];
        /// for example 350° − 10° = 340° becomes -20°.
        /// </summary>
        private double getfAlfa(double alfa, double Next, double alfaExt)
        {
            double[] MrdNrd = getMrd(alfa, Next);
            double alfaDiRottura = getAlfa(MrdNrd[0], MrdNrd[1]);
            var dalfa = alfaDiRottura - alfaExt;
            if (dalfa > Math.PI) { dalfa -= 2 * Math.PI; }
            else if (dalfa < -Math.PI) { dalfa += 2 * Math.PI; }
            return dalfa;
        }

        /// <summary>
        /// Equilibrium residual. Internal moments from getMxMy carry the opposite sign, so the sum
        /// is zero at equilibrium.
        /// </summary>
        private double[] getfMxMy(double eg, double chid, double alfa, double Mx, double My)
        {
            double[] MxMyint = getMxMy(eg, chid, alfa);
            double[] fMxMy = new double[2];
            fMxMy[0] = MxMyint[0] + Mx;
            fMxMy[1] = MxMyint[1] + My;
            return fMxMy;
        }

        /// <summary>
        /// Combines the axial residual with both moment residuals for the plane given by top
        /// concrete strain ec and lowest-bar strain es.
        /// </summary>
        private double[] getfN_fMx_fMy(double ec, double es, double alfa, double Next, double Mx, double My)
        {
            double[] fN_fMx_fMy = new double[3];
            double[] eg_chid = getEgChid2(ec, es, alfa);
            fN_fMx_fMy[0] = getfN(eg_chid[0], eg_chid[1], alfa, Next);
            var fMdx_Mdy = getfMxMy(eg_chid[0], eg_chid[1], alfa, Mx, My);
            fN_fMx_fMy[1] = fMdx_Mdy[0];
            fN_fMx_fMy[2] = fMdx_Mdy[1];
            return fN_fMx_fMy;
        }
        
        private double[] getMxMy(double eg, double chid, double alfa)
        { 
            IList<CElementoCls> arrayEpsilonSigma = getArrayEpsilonSigma(eg, chid, alfa);
            double[] epsAcciaio = getVettoreEpsilonAcciaio(eg, chid, alfa);
            double[] sigAcciaio = getVettoreSigmaAcciaio(epsAcciaio);
            double[] MxMyAg = getMxMy(sigAcciaio, arrayEpsilonSigma);
            return MxMyAg;
        }
        /// <summary>
        /// Positive when the applied force exceeds the internal force.
        /// </summary>
        private double getfN(double eg, double chid, double alfa, double Next)
        {
            double Ninterne = getNinterne(eg, chid, alfa);
            return (-Ninterne + Next );
        }

        /// <summary>
        /// Limits each bar strain to ±getEud() before reading the stress, so a strain of twice
        /// getEud() is treated as getEud().
        /// </summary>
        private double[] getVettoreSigmaAcciaio(double[] epsilon)
        {
            double[] sigma = new double[epsilon.Length];
            for (int i = 0; i < epsilon.Length; i++)
            {
                double eps;
                if (epsilon[i] > 0)
                    eps = Math.Min(epsilon[i], acciaio.getEud());
                else
                    eps = Math.Max(epsilon[i], -acciaio.getEud());
                sigma[i] = acciaio.getFs(eps);
            }
            return sigma;
        }

        /// <summary>
        /// Forward-difference Jacobian with a step of 1e-5 on ec and then es; rows are axial and
        /// moment residuals. An exception leaves the remaining entries zero.
        /// </summary>
        private double[,] getJacobianafN_fMd(double ec, double es, double alfa, double Next, double Mx, double My)
        {
            double[,] Jacobiana = new double[2, 2];
            double ec_0 = ec;
            double es_0 = es;
            try
            {
                //Variazione rispetto ad ec
                double[] fN_fMd_ec = getfN_fMd(ec, es, alfa, Next, Mx, My);
                ec_0 += 0.00001;
                double[] fN_fMd_ec_0 = getfN_fMd(ec_0, es, alfa, Next, Mx, My);
                Jacobiana[0, 0] = (fN_fMd_ec[0] - fN_fMd_ec_0[0]) / (ec - ec_0);
                Jacobiana[1, 0] = (fN_fMd_ec[1] - fN_fMd_ec_0[1]) / (ec - ec_0);

                //Variazione rispetto a es
                es_0 += 0.00001;
                fN_fMd_ec_0 = getfN_fMd(ec, es_0, alfa, Next, Mx, My);
                Jacobiana[0, 1] = (fN_fMd_ec[0] - fN_fMd_ec_0[0]) / (es - es_0);
                Jacobiana[1, 1] = (fN_fMd_ec[1] - fN_fMd_ec_0[1]) / (es - es_0);
            }
            catch (Exception)
            { }
            return Jacobiana;
        }

        /// <summary>
        /// Newton iteration on (ec, es) using the inverse 2×2 Jacobian times the residual. The
        /// iteration cap and a NaN solution both throw inside the try, so non-convergence returns
        /// null, which calcolaStatoSollecitazione turns into an exception.
        /// </summary>
        private double[] ZeriFunzionefN_fMd_MetodoNewton(double ec, double es, double alfa, double Next, double Mx, double My, int maxIter, double err)
        {
            int nIter = 0;
            double[] sol = new double[] { ec, es };
            try
            {
                do
                {
                    nIter += 1;
                    if (nIter >= maxIter)
                    {
                        throw new Exception("non converge");
                    }
                    double[] fN_fMd = getfN_fMd(ec, es, alfa, Next, Mx, My);
                    double[,] Jacobiana = getJacobianafN_fMd(ec, es, alfa, Next, Mx, My);
                    var Jacobiana_1 = CMatrici.InversaM2X2(Jacobiana);
                    var prodotto = CMatrici.prodottoMatrici(Jacobiana_1, fN_fMd);
                    sol = CMatrici.sottrazioneMatrici(sol, prodotto);
                    if (double.IsNaN(sol[0]) || double.IsNaN(sol[1]))
                    {
                        throw new Exception("non converge");
                    }
                    ec = sol[0];
                    es = sol[1];
                } while ((nIter < maxIter) & getNormafN_fMd(sol[0], sol[1], alfa, Next, Mx, My) > err);
                return sol;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Secant search on alfa: after a bracket is found, each step replaces the older point with
        /// the secant root, stopping when |fAlfa| ≤ err or after maxIter steps. A missing bracket
        /// or any exception returns 0.
        /// </summary>
        private double ZeriFunzionefAlfa_MetodoSecante(double alfaIni, double Next, double alfaExt, int maxIter, double err)
        { //Zeri della funzione a tramite il metodo delle secanti, restituisce l'alfa di rottura a cui applicare Next
            double[] alfaAalfaB = getAlfaAalfaB_MetodoSecanti(alfaIni, Next, alfaExt, maxIter);
            if (alfaAalfaB == null)
                return 0;
            double alfaA = alfaAalfaB[0];
            double alfaB = alfaAalfaB[1];
            double y2 = 0;
            int nIter = 0;
            try
            {
                do
                {
                    nIter += 1;
                    var yA = getfAlfa(alfaA, Next, alfaExt);
                    var yB = getfAlfa(alfaB, Next, alfaExt);
                    y2 = alfaB - (alfaB - alfaA) / (yB - yA) * yB;
                    alfaA = alfaB;
                    alfaB = y2;
                } while ((nIter < maxIter) & getNormafAlfa(y2, Next, alfaExt) > err);
                return y2;
            }
            catch (Exception)
            {
                return 0;
            }
        }
        private double FN_Next_AlfaInt_eg_chi(double Next, double alfaInt, double eg, double chi)
        {
            return Next - getNinterne(eg, chi, alfaInt);
        }

        /// <summary>
        /// Secant search for the plane between two limit planes. If their centroid strains differ,
        /// it iterates on eg and recomputes each curvature with getChi_SLU, keeping the plane on
        /// the failure boundary. If they are equal, it iterates on curvature with eg fixed. It
        /// stops when the squared residual at ecA ≤ err, and returns the ecA/chidA pair held after
        /// the last update.
        /// </summary>
        private double[] ZeriFunzionefN_MetodoSecanti(Func<double, double, double, double, double> FN, double Next, double alfaInt,
            double ega, double egb, double chia, double chib, int maxIter, double err)
        {
            int nIter = 0;
            double ecA = ega;
            double ecB = egb;
            double ecX;

            double chidA = chia;
            double chidB = chib;

            double FcX, chidX;

            do
            {
                nIter += 1;
                FcX = FN(Next, alfaInt, ecA, chidA);
                var FcB = FN(Next, alfaInt, ecB, chidB);
                if (ega != egb)
                {
                    ecX = ecB - (ecB - ecA) / (FcB - FcX) * FcB;
                    ecA = ecB;
                    ecB = ecX;
                    chidA = getChi_SLU(alfaInt, ecA);
                    chidB = getChi_SLU(alfaInt, ecB);
                }
                else
                {
                    chidX = chidB - (chidB - chidA) / (FcB - FcX) * FcB;
                    chidA = chidB;
                    chidB = chidX;
                }
            } while ((nIter < maxIter) & FcX * FcX > err);
            return new double[] { ecA, chidA };
        }
        /// <summary>
        /// Finds the centroid strain that balances Next for a fixed curvature. It first brackets a
        /// sign change with getXaXb_MetodoSecanti, then refines by secant. The root goes to
        /// retValue, and the method returns false when no bracket is found or an exception occurs.
        /// </summary>
        private bool ZeriFunzionefN_MetodoSecanti(double alfa, double Next, double egIni, double chid, int maxIter, double err)
        { //questa funzione apparte alla costruzione del diagramma M_chi, combinazioni corrette funzionano al 99%
            int nIter = 0;
            double[] xAxB = getXaXb_MetodoSecanti(alfa, egIni, Next, chid, maxIter);
            if (xAxB == null)
            {
                return false;
            }
            double A = xAxB[0];
            double B = xAxB[1];
            double diffA = err;
            try
            {
                do
                {
                    nIter += 1;
                    var fA = getfN(A, chid, alfa, Next);
                    var fB = getfN(B, chid, alfa, Next);
                    diffA = B - (B - A) / (fB - fA) * fB;
                    A = B;
                    B = diffA;
                } while ((nIter < maxIter) & getNormaFN(diffA, chid, alfa, Next) > err);
                retValue = diffA;
                return true;
            }
            catch (Exception)
            {
                retValue = 0;
                return false;
            }
        }

        /// <summary>
        /// Searches, with eg fixed, for the curvature that minimises the moment residual magnitude
        /// getffMd. It uses getChiaChib_MetodoSecanti for the starting pair and returns 0 when that
        /// fails or an exception occurs.
        /// </summary>
        private double ZeriFunzionefM_MetodoSecanti(double alfa, double eg, double Mx, double My, int maxIter, double err)
        { //questa funzione apparte alla costruzione del diagramma M_chi, combinazioni corrette funzionano al 99%
            int nIter = 0;
            double[] chiAchiB = getChiaChib_MetodoSecanti(alfa, eg, Mx, My, maxIter);
            if (chiAchiB == null)
            {
                return 0;
            }
            double A = chiAchiB[0];
            double B = chiAchiB[1];
            double diffA = 0;
            try
            {
                do
                {
                    nIter += 1;
                    var fA = getffMd(eg, A, alfa, Mx, My);
                    var fB = getffMd(eg, B, alfa, Mx, My);
                    diffA = B - (B - A) / (fB - fA) * fB;
                    A = B;
                    B = diffA;
                } while ((nIter < maxIter) & getNormaFM(eg, diffA, alfa, Mx, My) > err);
                return diffA;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        private double[] getXaXb_MetodoSecanti(double alfa, double Next, int nIter)
        {
            return null;
        }

        /// <summary>
        /// Walks curvature upward from -1e-5 in 1e-6 steps. It keeps the point of smallest |f| seen
        /// as Aprec and stops at the first sign change, returning null after nIter steps.
        /// </summary>
        private double[] getChiaChib_MetodoSecanti(double alfa, double eg, double Mx, double My, int nIter)
        { //restituisce un intervallo dove la funzione cambia di segno
            double chiA = -0.00001;
            double f = getffMd(eg, chiA, alfa, Mx, My);
            double Aprec = chiA;
            double fi = 1;
            double chiBf = 0;
            double chiBi = 0;
            while (Math.Sign(f) == Math.Sign(fi))
            {
                chiA += 0.000001;
                var fnext = getffMd(eg, chiA, alfa, Mx, My);
                if ((Math.Sign(fnext) != Math.Sign(f)))
                {
                    chiBf = chiA;
                    fi = fnext;
                }
                else
                {
                    if (Math.Abs(f) > Math.Abs(fnext))
                    {
                        Aprec = chiA;
                        f = fnext;
                    }
                }
                chiBi += 1;
                if (chiBi > nIter)
                {
                    return null;
                }
            }
            return new double[] { Aprec, chiBf };
        }
        
        /// <summary>
        /// Walks eg from egIni in 0.0002 steps in the direction of the sign of the axial residual.
        /// It returns the best point seen and the first point where the sign flips, {eg, eg} for an
        /// exact zero, and null after nIter steps. With 50 steps the walk covers 0.01 of strain.
        /// </summary>
        private double[] getXaXb_MetodoSecanti(double alfa, double egIni, double Next, double chid, int nIter)
        { //restituisce un intervallo dove la funzione cambia di segno
            double eg = egIni;
            double f = getfN(eg, chid, alfa, Next);
            if (f == 0) return new double[] { eg, eg };
            var step = Math.Sign(f);
            double Aprec = eg;
            double fi = step;
            double egBf = 0;
            double egBi = 0;
            while (Math.Sign(f) == Math.Sign(fi))
            {
                eg += 0.0002 * step;
                var fnext = getfN(eg, chid, alfa, Next);
                if ((Math.Sign(fnext) != Math.Sign(f)))
                {
                    egBf = eg;
                    fi = fnext;
                }
                else
                {
                    if (Math.Abs(f) > Math.Abs(fnext))
                    {
                        Aprec = eg;
                        f = fnext;
                    }
                }
                egBi += 1;
                if (egBi > nIter)
                {
                    return null;
                }
            }
            return new double[] { Aprec, egBf };
        }
        /// <summary>
        /// Walks alfa both ways from alfaIni in 2° steps (π/2/45) and returns the first angle where
        /// fAlfa's sign differs from its value at alfaIni. fB stays -1, so the loop ends only
        /// through one of the returns; 100 steps reach ±200°.
        /// </summary>
        private double[] getAlfaAalfaB_MetodoSecanti(double alfaIni, double Next, double alfaExt, int nIter)
        { //restituisce un intervallo dove la funzione cambia di segno
            double fAlfa = getfAlfa(alfaIni, Next, alfaExt);
            double A = alfaIni;
            double fB = -1;
            double alfaBf = 0;
            double alfaBi = 0;
            double dalfa = (Math.PI / 2) / 45;
            double alfa1 = alfaIni;
            double alfa2 = alfaIni;
            while (fB < 0)
            {
                alfa1 += dalfa;
                alfa2 -= dalfa;
                var f1 = getfAlfa(alfa1, Next, alfaExt);
                var f2 = getfAlfa(alfa2, Next, alfaExt);

                if ((Math.Sign(f1) != Math.Sign(fAlfa)))
                {
                    return new double[] { A, alfa1 };
                }
                else if ((Math.Sign(f2) != Math.Sign(fAlfa)))
                {
                    return new double[] { A, alfa2 };
                }
                alfaBi += 1;
                if (alfaBi > nIter)
                {
                    return null;
                }
            }
            return new double[] { A, alfaBf };
        }
        /// <summary>
        /// Euclidean norm of the scaled axial and moment residuals used as Newton's stop test; the
        /// single-value norms below reduce to absolute values.
        /// </summary>
        private double getNormafN_fMd(double xd, double es, double alfa, double Next, double Mx, double My)
        {
            var fN_Md = getfN_fMd(xd, es, alfa, Next, Mx, My);
            double normaQuadra = fN_Md[0] * fN_Md[0] + fN_Md[1] * fN_Md[1];
            return Math.Pow(normaQuadra, 0.5);
        }
        private double getNormaFRd(double Xd, double alfa, double Next)
        {
            return 0;
        }
        private double getNormaFN(double eg, double chid, double alfa, double Next)
        {
            double f = getfN(eg, chid, alfa, Next);
            double normaQuadra = f * f;
            return Math.Pow(normaQuadra, 0.5);
        }
        private double getNormaFM(double eg, double chid, double alfa, double Mx, double My)
        {
            double f = getffMd(eg, chid, alfa, Mx, My);
            double normaQuadra = f * f;
            return Math.Pow(normaQuadra, 0.5);
        }
        private double getNormafAlfa(double alfa, double Next, double alfaExt)
        {
            double f = getfAlfa(alfa, Next, alfaExt);
            double normaQuadra = f * f;
            return Math.Pow(normaQuadra, 0.5);
        }
        /// <summary>
        /// Steel axial force. Stress i pairs with getAs(i), so bar order must be the same in
        /// getArmatura, getAsVector and getAs.
        /// </summary>
        private double getNinternoAcciaio(double eg, double chid, double alfa)
        {
            double sum = 0;
            double[] sigA = getVettoreSigmaAcciaio(getVettoreEpsilonAcciaio(eg, chid, alfa));
            for (int i = 0; i < sigA.Length; i++)
            {
                sum += sigA[i] * armature.getAs(i);
            }
            return sum;
        }

        /// <summary>
        /// Curvature split into components along x (cos alfa) and y (sin alfa).
        /// </summary>
        private double getChix(double chid, double alfa) { return Math.Cos(alfa) * chid; }
        private double getChiy(double chid, double alfa) { return Math.Sin(alfa) * chid; }
        /// <summary>
        /// Strain at each bar centre from the plane, using the bar's x and y from its own
        /// getAsVector, measured from Xg/Yg.
        /// </summary>
        public double[] getVettoreEpsilonAcciaio(double eg, double chid, double alfa)
        {
            IList<Ctondino> alArmature = armature.getArmatura();
            var l = alArmature.Count;
            double[] eps = new double[l];
            double chiy = getChiy(chid, alfa);
            double chix = getChix(chid, alfa);
            for (int i = 0; i < l; i++)
            {
                double[] d = alArmature[i].getAsVector();
                eps[i] = eg + chiy * (d[1] - Yg) + chix * (d[0] - Xg);
            }
            return eps;
        }


        /// <summary>
        /// Neutral-axis depth from the top concrete edge, ec·d/(ec − es). For ec = 0.0035, es =
        /// -0.01 and d = 950 this is about 246 mm; ec equal to es divides by zero.
        /// </summary>
        private double getXd(double ec, double es, double alfa)
        {
            return ((ec * getd(alfa)) / (ec - es));
        }
        /// <summary>
        /// Section depth along alfa, from lowest to highest projected concrete vertex.
        /// </summary>
        private double getH(double alfa)
        {
            return getXmaxCls(alfa) - getXminCls(alfa);
        }
        /// <summary>
        /// Effective depth along alfa, from the top concrete edge to the lowest bar.
        /// </summary>
        private double getd(double alfa)
        {
            return getXmaxCls(alfa) - getXminAcciao(alfa);
        }
        /// <summary>
        /// Holds curvature chi fixed, solves axial balance for eg, takes the resulting moment
        /// direction and shifts the plane angle by the direction error. This repeats until the
        /// error is ≤ 0.01 rad, giving up with null after 50 passes or a failed axial solve. It
        /// returns {|M|, chi, angle, N, eg}.
        /// </summary>
        public double[] calcolaM_Chi(double N, double Mx, double My, double chi, double alfaExt, double alfaInt, double egIni)
        {            
            double alfaAttuale = alfaInt;
            double ea = 0;
            double[] MxMy_int;
            int i = 0;
            do
            {
                if (i >= 50)
                {
                    return null;
                }
                var sucXa = ZeriFunzionefN_MetodoSecanti(alfaAttuale, N, egIni, chi, 50, 0.001);
                if(sucXa == false) return null;
                ea = retValue;
                MxMy_int = getMxMy(ea, chi, alfaAttuale);
                // Internal moments are negated before getAlfa, so their angle is comparable with
                // the applied direction.
                alfaInt = getAlfa(-MxMy_int[0],  -MxMy_int[1]);
                i += 1;
                alfaAttuale -= alfaInt - alfaExt;
            } while (Math.Abs(alfaInt - alfaExt) > 0.01);
            double M = Math.Pow(MxMy_int[0] * MxMy_int[0] + MxMy_int[1] * MxMy_int[1], 0.5);
            double[] sol = new double[] { M, chi, alfaAttuale, N, ea };
            return sol;
        }

        
        /// <summary>
        /// Converts top-edge concrete strain ec and lowest-bar strain es into centroid strain and
        /// curvature. With ec = 0.0035, es = -0.01 and d = 950: chid ≈ 1.421e-5 and, with xg −
        /// xmin_s = 450, eg ≈ -0.00361.
        /// </summary>
        private double[] getEgChid2(double ec, double es, double alfa)
        {
            double xmin_s = getXminAcciao(alfa);
            double xmax_c = getXmaxCls(alfa);
            double d = xmax_c - xmin_s;
            double xg = getXg(alfa);

            double chid = (ec - es) / d;
            double xa = xg - xmin_s;
            double eg = es + chid * xa;
            return new double[] { eg, chid };
        }
        /// <summary>
        /// Newton residuals: the axial residual divided by 10^6, and the gap between the applied
        /// moment magnitude and the internal moment projected onto the applied direction, divided
        /// by 10^9. The scaling brings both terms to a comparable size for the 0.001 norm
        /// tolerance.
        /// </summary>
        private double[] getfN_fMd(double ec, double es, double alfa, double Next, double Mx, double My)
        {            
            //01
            double[] egChid = getEgChid2(ec, es, alfa);
            double eg = egChid[0]; double chid = egChid[1];
            double fNext = getfN(eg, chid, alfa, Next);

            //02
            double[] MxMy = getMxMy(eg, chid, alfa);
            double Md = Math.Pow(MxMy[0] * MxMy[0] + MxMy[1] * MxMy[1], 0.5);
            double M = Math.Pow(Mx * Mx + My * My, 0.5);
            var angolo1 = Math.Atan2((My), Mx);
            // The internal components are negated to follow the applied sign convention; cos(angle
            // difference)·Md is the share of the internal moment along the applied moment.
            var angolo2 = Math.Atan2(-MxMy[1], -MxMy[0]);
            var deltaAlfa = angolo2 - angolo1;
            var Mpr = Math.Cos(deltaAlfa) * Md;
            double dM = M - Mpr;

            //conversione
            double[] fN_fM = new double[] { fNext / 1000000, dM / 1000000000 };
            return fN_fM;
        }

        /// <summary>
        /// Magnitude of applied plus internal moment. The signs are opposite, so it is zero at
        /// equilibrium and never negative.
        /// </summary>
        private double getffMd(double eg, double chid, double alfa, double Mx, double My)
        {
            double[] MxMy = getMxMy(eg, chid, alfa);
            double[] MxMy_riferimento = new double[] { Mx + MxMy[0], My + MxMy[1] };
            double ffMd = Math.Pow(MxMy_riferimento[0] * MxMy_riferimento[0] + MxMy_riferimento[1] * MxMy_riferimento[1], 0.5);
            return ffMd;
        }

        /// <summary>
        /// Service stress state for the actions scaled by factor c. An outer loop reruns Newton
        /// from the previous ec/es and turns alfaIni by the mismatch between the resulting moment
        /// angle and the applied angle. It stops at 0.01 rad or after 50 passes, throwing if Newton
        /// fails.
        /// </summary>
        public RCSection.Sollecitazioni.CStatoSollecitazione calcolaStatoSollecitazione(CAzioniN_M_V azioni, double c, double ecini, double esini, double alfaIni)
        {
            double Mx = azioni.Mx * c * 1000000;
            double My = azioni.My * c * 1000000;
            double N = azioni.N * c * 1000;
            double alfa = getAlfa(Mx, My);
            double[] sol = null;
            double alfaCalcolato = alfaIni;
            int i = 0;
            do
            {
                // On the first pass alfaCalcolato equals the incoming alfaIni, so this sets
                // alfaIni to the applied angle alfa.
                alfaIni -= alfaCalcolato - alfa;
                // provo con il metodo di newton raphson
                sol = ZeriFunzionefN_fMd_MetodoNewton(ecini, esini, alfaIni, N, Mx, My, 50, 0.001);
                if (sol == null)
                {
                    throw new Exception("non converge");
                }
                // rifaccio il calcolo del momento Md con l'alfa trovato
                double[] el_chi = getEgChid2(sol[0], sol[1], alfaIni);

                var Mddx_y = getMxMy(el_chi[0], el_chi[1], alfaIni);
                alfaCalcolato = getAlfa(-Mddx_y[0], -Mddx_y[1]);

                ecini = sol[0];
                esini = sol[1];
                i += 1;
            }
            while (Math.Abs(alfaCalcolato - alfa) > 0.01 && i < 50);

            // The final plane is recomputed from the last Newton solution, and the mesh is left
            // holding its strains and stresses.
            double[] EgChid = getEgChid2(sol[0], sol[1], alfaIni);

            var eg_sol = EgChid[0];
            var chid_sol = EgChid[1];

            IList<CElementoCls> arrayEpsilonSigma = getArrayEpsilonSigma(eg_sol, chid_sol, alfaIni);

            double[] EpAcciaio = getVettoreEpsilonAcciaio(eg_sol, chid_sol, alfaIni);
            double[] sigAcciaio = getVettoreSigmaAcciaio(EpAcciaio);

            // Neutral-axis depth from the final ec and es; the state object receives the mesh list
            // itself, not copies.
            double x0 = getXd(sol[0], sol[1], alfaIni);
            return new RCSection.Sollecitazioni.CStatoSollecitazione(azioni.loadCase, sol[0], sol[1], alfaIni, arrayEpsilonSigma, x0, EpAcciaio, sigAcciaio);
        }

        /// <summary>
        /// Returns the first action whose loadCase compares equal with ==, or appends and returns a
        /// new one for that load case.
        /// </summary>
        internal CAzioniN_M_V getOrCreateNMV_action(CLoadCase loadcase)
        {
            CAzioniN_M_V solution = azioniN_M_Vs.Where(az => az.loadCase == loadcase).FirstOrDefault();
            if (solution != null)
                return solution;
            
            CAzioniN_M_V az2 = new CAzioniN_M_V(loadcase);
            azioniN_M_Vs.Add(az2);
            return az2;
        }

        /// <summary>
        /// Shear check along the direction of (Vx, Vy). It gives the resistance without shear
        /// reinforcement (Vrdc, with its lower bound), the reinforcement-governed Vwd, the
        /// strut-governed Vsd, and the smaller of the last two.
        /// </summary>
        public RCSection.Sollecitazioni.CStatoTaglio calcolaStatoTaglio(CAzioniN_M_V azioni)
        {
            var N = azioni.N;
            var Vx = azioni.Vx;
            var Vy = azioni.Vy;
            var alfa = (Math.Atan2(Vy, Vx));
            var Vrd = Math.Pow(Vx*Vx+Vy*Vy,0.5);
            //calcestruzzo
            var fck = calcestruzzo.fck;
            var fcd = calcestruzzo.getFcd();
            var fctd = calcestruzzo.getFctd();
            var gammac = calcestruzzo.gammac;
            //acciaio
            var fyd = acciaio.getFyd();
            //sezione
            var d = this.getd(alfa);
            // Example: d = 950 gives 1 + √(200/950) ≈ 1.459, below the cap of 2; with fck = 30,
            // vmin ≈ 0.035·1.762·5.477 ≈ 0.338.
            var kd = Math.Min(1 + Math.Pow(200 / d, 0.5), 2);
            var vmin = 0.035 * Math.Pow(kd, 1.5) * Math.Pow(fck, 0.5);
            var bwmin = getBmin(alfa);
            // The reinforcement ratio uses the total area of all bars and the minimum width across
            // the shear direction.
            var asl = armature.getAsTot(); //calcola area armatura
            var ro = asl / (bwmin * d);
            var Ac = getAc();
            // Axial force is scaled by 1000 like elsewhere, so positive N gives positive sigCp,
            // which raises Vrdc and feeds getAlfaC.
            var sigCp = 1000 * N / Ac;
            var Vrdc = (0.18 * kd * Math.Pow(100 * ro * fck, 1.0 / 3.0) / gammac + 0.15 * sigCp) * bwmin * d;
            Vrdc = Math.Max(Vrdc, (vmin + 0.15 * sigCp) * bwmin * d);
            var cotA =1.0/Math.Tan(this.alfaW);
            var cotB =1.0/Math.Tan( tetaW);

            var alfaC = getAlfaC(sigCp, fcd);
            // Vwd = 0.9·d·(Asw/sW)·fyd·(cotα + cotθ)·sinα and Vsd = 0.9·d·bw·αc·0.5·fcd·(cotα +
            // cotθ)/(1 + cot²θ).
            double Vwd = 0.9* d * ( Asw / sW) * fyd * (cotA + cotB) * Math.Sin(alfaW);           
            double Vsd = (0.9 * d * bwmin * alfaC * 0.5 * fcd * (cotA + cotB)) / (1 + cotB * cotB);

            var Vmin = Math.Min(Vwd, Vsd);

            var statoTaglio = new RCSection.Sollecitazioni.CStatoTaglio(azioni, Vrdc, Vmin, Vwd, Vsd, kd, vmin, bwmin, ro, sigCp, alfaC, d);
            return statoTaglio;
        }

        /// <summary>
        /// Crack check. The action for the state's combination is looked up, and appended if
        /// absent, then the lowest homogenized-section stress is computed. A positive value returns
        /// "Decompressione", and a magnitude below fctm returns "Non fessurato". Otherwise the
        /// crack width is computed as mean strain times crack spacing.
        /// </summary>
        public RCSection.Sollecitazioni.CStatoFessurazione calcolaStatoFessurazione(RCSection.Sollecitazioni.CStatoSollecitazione sol)
        {
            CAzioniN_M_V az = getOrCreateNMV_action(sol.combo);
            var N = az.N;
            var Mx=az.Mx;
            var My=az.My;
            var sigCmin = this.getSigmaMinSezioneOmogeneizzata(N * 1e3, Mx * 1e6, My * 1e6);
            var fcm = calcestruzzo.getFctm();
            if (sigCmin > 0)
            {
                return new RCSection.Sollecitazioni.CStatoFessurazione(sol, "Decompressione");
            }
            else if (Math.Abs(sigCmin) < fcm)
            {
                return new RCSection.Sollecitazioni.CStatoFessurazione(sol, "Non fessurato");
            }
            else
            {
                // The steel stress used is the magnitude of the state's minimum bar stress.
                var sigs = sol.getSigmaAsMin();
                sigs = Math.Abs(sigs);
                var kt = getktFessurazione();
                //parte relaiva al rapporto medio armatura
                var Ec = calcestruzzo.Ec;
                var Es = acciaio.Es;
                var n = Es / Ec;
                var x0 = sol.xd;
                var alfa = sol.alfa;
                var Asl = sol.getAsTesa(armature);
                var hcefRapMed = gethcEfFessurazione(x0, alfa);
                var Acefrap = getAceffFessurazione(hcefRapMed, alfa);
                // Same ratio that getRoEfficace computes again below for the spacing term.
                var ro = Asl / Acefrap;
                // Example: σs = 200, Es = 200000, kt = 0.4, fctm = 2.9, ρ = 0.02, n = 6.67 gives
                // (200 − 58·1.133)/200000 ≈ 6.7e-4, above the 0.6·σs/Es = 6e-4 floor, so it is
                // kept.
                var eps = (sigs - kt * fcm/ ro * (1 + n * ro))/Es;
                eps = Math.Max(eps, 0.6 * sigs / Es); //0.6 coeff svi
                //parte relativa alla lunghezza di riferimento.
                double k1 = 3.4; //coeff sv0
                double k2 = 0.425;
                double k3 = 0.8;
                var k4 = getK2Fessurazione(sol);
                var cover = getCopriferro(alfa);
                var fieq = sol.getFiEquivalente(armature);
                var Ractual = getRoEfficace(sol);
                // Example: cover 40, φ = 16, ρ = 0.02, k4 = 0.5 gives 3.4·40 +
                // 0.8·0.5·0.425·16/0.02 = 136 + 136 = 272, so wk ≈ 6.7e-4·272 ≈ 0.18.
                var sr = k1 * cover + k3 * k4 * k2 * fieq / Ractual;
                var wk = eps * sr;
                var ris = new RCSection.Sollecitazioni.CStatoFessurazione(sol, sigs,Ractual, Acefrap,Asl,kt, k3,k4,k1,k2,fieq,cover, eps,sr,wk );
                return ris;
            }
        }

        /// <summary>
        /// Matches N exactly, so this suits values that are already grouped or rounded.
        /// </summary>
        public IList<CAzioniN_M_V> getComboSLU(double Ngroup)
        {
           return azioniN_M_Vs.Where(az => az.loadCase.caseType.isSLU && az.N == Ngroup).ToList();
        }

        /// <summary>
        /// Keeps actions with Nmin − round &lt; N ≤ Nmax + round; Nmax = 100, Nmin = 50, round = 1
        /// keeps 49 &lt; N ≤ 101.
        /// </summary>
        public IList<CAzioniN_M_V> getlaodCase_Nvalue(double Nmax, double Nmin, double round)
        {
            return azioniN_M_Vs.Where(az => az.N <= Nmax + round && az.N > Nmin - round).ToList();
        }

        /// <summary>
        /// Effective reinforcement ratio: tensile bar area from the state divided by the concrete
        /// area inside the effective tension depth.
        /// </summary>
        private double getRoEfficace(RCSection.Sollecitazioni.CStatoSollecitazione sol)
        {
            var x0 = sol.xd;
            var alfa = sol.alfa;
            var AsTesa = sol.getAsTesa(armature);
            var hcefRisApprSemp = gethcEfFessurazione(x0, alfa);
            var Acefrap = getAceffFessurazione(hcefRisApprSemp, alfa);
            var Ractual = AsTesa / Acefrap;
            return Ractual;
        }

        private double getktFessurazione()
        {
            return 0.4;
        }
        /// <summary>
        /// calcola l'area di cls efficace per rapp. medio di armatura
        /// </summary>
        /// <param name="hcef"> altezza della zona di cubo in tensione</param>
        /// <param name="alfa"> angolo di orientazione</param>
        /// <returns></returns>
        private double getAceffFessurazione(double hcef, double alfa)
        {
            // An element counts fully when its centroid lies within hcef of the lowest concrete
            // edge along alfa; an element straddling the limit counts only by its centroid.
            var minXclsPerAlfa = getXminCls(alfa);
            double sumTot = 0;
            for(int i=0;i< alElementiCls.Count;i++)
            {
                CElementoCls elem = alElementiCls[i];
                var xalfa = getXalfa(alfa, elem.x, elem.y);
                var z = xalfa - minXclsPerAlfa;
                if (z <= hcef)
                    sumTot += elem.area;
            }
            return sumTot;
        }

        /// <summary>
        /// Effective tension depth min(2.5·(h − d), (h − xd)/3, h/2). With h = 1000, d = 950 and xd
        /// = 246 this is min(125, 251, 500) = 125.
        /// </summary>
        private double gethcEfFessurazione(double xd, double alfa)
        {
            var h = getH(alfa);
            var d = getd(alfa);
            double hcef =Math.Min( 2.5 * (h - d), (h - xd) / 3);
            hcef = Math.Min(hcef, h / 2);
            return hcef;
        }
        /// <summary>
        /// Distance along alfa from the lowest concrete edge to the nearest bar centre.
        /// </summary>
        private double getCopriferro(double alfa)
        {
            return getXminAcciao(alfa) - getXminCls(alfa);
        }
        /// <summary>
        /// Strain-distribution factor: 0.5 whenever epsMax ≥ 0. With both strains negative, -0.001
        /// and -0.003 give 0.667, and uniform tension gives 1.
        /// </summary>
        private double getK2Fessurazione(RCSection.Sollecitazioni.CStatoSollecitazione sol)
        {
            var epsMax = sol.getEpsilonMax();
            var epsMin = sol.getEpsilonMin();
            double val = (Math.Min(epsMax, 0) + epsMin) / (2 * epsMin);
            return val;
        }

        /// <summary>
        /// Stress at the lowest concrete edge along the moment angle: N over the homogenized area
        /// plus the resultant moment over the homogenized inertia times that edge's offset from the
        /// concrete centroid.
        /// </summary>
        private double getSigmaMinSezioneOmogeneizzata(double N,double Mx,double My)
        {
            var Ast = this.getAcOmogeneizzata();
            var alfa = getAlfa(Mx, My);
            var Mdir = Math.Pow(Mx * Mx + My * My, 0.5);
            double Jst = getJcOmogeneizzata(alfa);
            var xg = getXg(alfa);
            var xminCls = getXminCls(alfa);
            var sigCmin = N / Ast+ Mdir/Jst*(-xg+xminCls);
            return sigCmin;
        }
        /// <summary>
        /// Second moment about the axis through the concrete centroid normal to alfa; bars add
        /// n·As·offset² with n from getNomogeneizzazione.
        /// </summary>
        private double getJcOmogeneizzata(double alfa)
        {
            double Jst = 0;
            var xg = getXg(alfa);
            for(int i=0;i< alElementiCls.Count;i++)
            {
                CElementoCls c = alElementiCls[i];
                var xalfa = getXalfa(alfa, c.x, c.y);
                Jst += c.area * Math.Pow(xalfa - xg, 2);
            }
            //acciaio
            double[,] xy = armature.getAsVector();
            var n = calcestruzzo.getNomogeneizzazione();
            for (int i = 0; i < xy.GetLength(0); i++)
            {
                var As = armature.getAs(i);
                var xalfa = getXalfa(alfa, xy[i, 0], xy[i, 1]);
                Jst +=  n * As * Math.Pow(xalfa - xg, 2);
            }

            return Jst;
        }

        private double getAcOmogeneizzata()
        {
            var Ac = getAc();
            var Asl = armature.getAsTot(); //calcola area armatura
            var n = calcestruzzo.getNomogeneizzazione();
            return  Ac+Asl* n;
        }

        /// <summary>
        /// Sum of mesh element areas, equal to Acls right after creaElementiCls.
        /// </summary>
        private double getAc()
        {
            double Ac=0;
            //materiale calcestruzzo
            for(int i=0;i< alElementiCls.Count;i++)
            {
                CElementoCls e = alElementiCls[i];
                Ac += e.area;
            }
            return Ac;
        }

 
        /// <summary>
        /// Finds the distinct projected vertex levels, rounded to 3 decimals. In each gap it
        /// samples just inside both ends and intersects the level line with every crossing edge.
        /// The sorted crossings are paired into inside widths, and the smallest total is kept. At
        /// alfa = 0 the default square gives levels 0 and 1000, so the width is 1000. Fewer than
        /// two levels leave double.MaxValue.
        /// </summary>
        private double getBmin(double alfa)
        {
            // larghezza minima a traverso di alfa: lineare tra le quote dei vertici, il minimo è appena dentro una di esse
            Func<Point, double> quota = v => getXalfa(alfa, v.X.ValueInMillimeters, v.Y.ValueInMillimeters);
            Func<Point, double> trasv = v => getXalfa(alfa + Math.PI / 2, v.X.ValueInMillimeters, v.Y.ValueInMillimeters);
            var quote = sectionLoops.SelectMany(p => p.Vertices).Select(v => Math.Round(quota(v), 3)).Distinct().OrderBy(q => q).ToList();
            double bmin = double.MaxValue;
            for (int i = 1; i < quote.Count; i++)
                foreach (double t in new[] { quote[i - 1] + 1e-6 * (quote[i] - quote[i - 1]), quote[i] - 1e-6 * (quote[i] - quote[i - 1]) })
                {
                    double b = 0;
                    foreach (Polygon poly in sectionLoops)
                    {
                        // The strict sign test skips edges that lie on or only touch the level,
                        // which is why samples sit slightly inside each gap.
                        var u = poly.LineSegments.Where(l => (quota(l.BasePoint) - t) * (quota(l.EndPoint) - t) < 0)
                            .Select(l => trasv(l.BasePoint) + (t - quota(l.BasePoint)) / (quota(l.EndPoint) - quota(l.BasePoint)) * (trasv(l.EndPoint) - trasv(l.BasePoint)))
                            .OrderBy(x => x).ToList();
                        // Crossings are paired in order as entry and exit points; an odd leftover
                        // crossing adds nothing.
                        for (int j = 1; j < u.Count; j += 2) b += u[j] - u[j - 1];
                    }
                    bmin = Math.Min(bmin, b);
                }
            return bmin;
        }

        /// <summary>
        /// Piecewise factor on the mean axial stress. Tension gives 1; below 0.25·fcd it is 1 +
        /// σ/fcd (fcd = 17, σ = 2 gives ≈ 1.118); up to 0.5·fcd it is 1.25; it then falls linearly
        /// toward 0 at fcd. The final else, including σ ≥ fcd, returns 1.
        /// </summary>
        private double getAlfaC(double sigCp, double fcd)
        {
            if (sigCp < 0)
            {
                return 1;
            }
            else if (sigCp >= 0 & sigCp <0.25*fcd)
            {
                return (1 + sigCp / fcd);
            }
            else if (sigCp >= 0.25 * fcd & sigCp < 0.5 * fcd)
            {
                return 1.25;
            }
            else if (sigCp > 0.5*fcd & sigCp < fcd)
            {
                return 2.5 * (1 - sigCp / fcd);
            }
            else return 1;
        }
    }
}
