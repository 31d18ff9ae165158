using System;
using System.Collections.Generic;
using System.Linq;
using GeometryClassLibrary;
using RCSection.Classi;
using Xunit;
using Point = GeometryClassLibrary.Point;

namespace Simplicity.Tests
{
    // The section worked by hand: 300 x 500 mm, C25/30 (fck 25: fcd = 14.17 MPa, fctm = 2.565 MPa), B450C
    // (fyd = 391.3 MPa, eud = 0.009), 3+3 bars of 16 mm with centres 40 mm from the top and bottom faces
    // (x = 50, 150, 250): As = As' = 603.2 mm2, d = 460 mm. Mesh of 10 mm. Actions in kN and kNm.
    public class SectionCalculationTests
    {
        private static CSezione Section(bool bars = true)
        {
            var s = new CSezione();
            // One outer loop, corners in order round the rectangle, in mm.
            s.getSectionLoops = new List<Polygon> { Loop(0, 0, 300, 0, 300, 500, 0, 500) };
            s.calcestruzzo.fck = 25;
            if (bars)
                foreach (var x in new[] { 50.0, 150, 250 })
                {
                    // Bars sit at y = 40 and y = 460, so each layer is 40 mm from its face and d =
                    // 500 - 40 = 460 mm.
                    s.armature.addTondino(x, 40, 16);
                    s.armature.addTondino(x, 460, 16);
                }
            s.x_meshSize = s.y_meshSize = 10;
            // Meshing must come after the loops and mesh sizes are set, because it reads both.
            s.creaElementiCls();
            return s;
        }

        private static Polygon Loop(params double[] xy)
        {
            var p = new List<Point>();
            for (int i = 0; i < xy.Length; i += 2)
                p.Add(new Point(CVariabili.distanceUnit, xy[i], xy[i + 1], 0));
            return new Polygon(p);
        }

        private static CAzioniN_M_V Action(CSezione s, double N, double Mx, double Vy = 0)
        {
            // Actions go in as kN and kNm. The third number is the shear across x, the fourth the
            // moment about y, and the fifth Vy.
            var az = new CAzioniN_M_V(new CLoadCase("C"), N, Mx, 0, 0, Vy, 0);
            s.azioniN_M_Vs.Add(az);
            return az;
        }

        [Fact]
        public void Mesh_OfAnLShape_KeepsAreaAndCentroid()
        {
            // two 300 x 100 arms: A = 60000 mm2, centroid (100, 150); 70 mm squares cut the inner corner
            var s = new CSezione { x_meshSize = 70, y_meshSize = 70 };
            s.getSectionLoops = new List<Polygon> { Loop(0, 0, 300, 0, 300, 100, 100, 100, 100, 400, 0, 400) };
            s.creaElementiCls();
            // Area and centroid must be exact even though the 70 mm squares do not fit the arms.
            Assert.Equal(60000, s.Acls, 6);
            Assert.Equal(100, s.Xg, 6);
            Assert.Equal(150, s.Yg, 6);
        }

        [Fact]
        public void UlsMoment_UnderZeroAxialForce_IsTheHandValue()
        {
            // Bottom bars at eud (pivot A); top strain ec = 0.009 x / (460 - x) < ec2, so the concrete force is
            // psi b x fcd with psi = eta - eta^2/3, eta = ec/0.002; top bars elastic. C + As' ss' = As fyd = 236.0 kN
            // gives x = 66.3 mm, ec = 0.00152, C = 159.8 kN at 24.0 mm from the top, ss' = 126.5 MPa (76.3 kN).
            // MRd about the bottom bars = 159.8 (460 - 24.0) + 76.3 (460 - 40) = 101.7 kNm.
            var r = Section().calcolaMxrdMyrd(new CAzioniN_M_V(new CLoadCase("U"), 0, 50, 0, 0, 0, 0));
            // The 2% band allows for the 10 mm mesh against the continuous hand integration.
            Assert.InRange(r.Mrdx, 101.7 * 0.98, 101.7 * 1.02);
            // The section and bars are symmetric about the action plane, so no moment about y
            // arises.
            Assert.Equal(0, r.Mrdy, 3);

            // bars on two sides only, moment about y: the resisting moment lies along the action
            var s = new CSezione { getSectionLoops = new List<Polygon> { Loop(0, 0, 300, 0, 300, 500, 0, 500) }, x_meshSize = 10, y_meshSize = 10 };
            s.calcestruzzo.fck = 25;
            s.armature.addTondino(50, 40, 20);
            s.armature.addTondino(250, 40, 16);
            s.armature.addTondino(50, 460, 12);
            s.creaElementiCls();
            r = s.calcolaMxrdMyrd(new CAzioniN_M_V(new CLoadCase("U"), 0, 0, 0, 50, 0, 0));
            Assert.Equal(0, r.Mrdx, 1);
            Assert.True(r.Mrdy > 30);
        }

        [Fact]
        public void InteractionDomain_IsClosedAndHoldsTheHandPoint()
        {
            // N = 1500 kN, alfa = 90 deg: top at ecu = 0.0035 (pivot B), block 0.810 b x fcd at 0.416 x. Top bars yield
            // (236.0 kN), bottom bars -131.1 MPa (-79.1 kN): 1343.1 + 236.0 - 79.1 = 1500 gives x = 390.4 mm.
            // MRd about mid-depth = 1343.1 (250 - 162.4) + 236.0 * 210 + 79.1 * 210 = 183.8 kNm.
            var domain = Section().getInterazioneMxrdMyrd(1500e3).Cast<double[]>().ToList();
            // Each point carries 5 values, the first two being the two moments used for the angle
            // below.
            Assert.All(domain, p => Assert.Equal(5, p.Length));
            double turn = 0;
            for (int i = 0; i < domain.Count; i++)
            {
                double[] a = domain[i], b = domain[(i + 1) % domain.Count];
                double step = Math.Atan2(b[1], b[0]) - Math.Atan2(a[1], a[0]);
                // IEEERemainder brings each step into [-pi, pi], so crossing the branch cut of
                // Atan2 is not counted as a full turn.
                turn += Math.IEEERemainder(step, 2 * Math.PI);
            }
            // A total of 2 pi means the points wind once round the origin; Abs accepts either
            // direction.
            Assert.Equal(2 * Math.PI, Math.Abs(turn), 6);
            // Index 9 is taken as the alfa = 90 deg point of the hand calculation; dividing by 1e6
            // turns N mm into kNm.
            Assert.InRange(domain[9][0] / 1e6, 183.8 * 0.98, 183.8 * 1.02);
        }

        [Fact]
        public void ServiceStresses_BalanceTheAction()
        {
            // N = 200 kN (compression +), Mx = 60 kNm. With the code's laws, the two equilibrium equations give
            // ec = 0.000477, x = 227.4 mm and a bottom bar stress of -102.4 MPa.
            var s = Section();
            var st = s.calcolaStatoSollecitazione(Action(s, 200, 60), 1, 1e-4, -1e-4, CSezione.getAlfa(60, 0));
            // Stress in MPa times area in mm2 gives N, so N / 1e3 is compared in kN.
            double N = st.alElementiCls.Sum(e => e.sig * e.area);
            // Moments are taken about the section centroid Yg.
            double M = st.alElementiCls.Sum(e => e.sig * e.area * (e.y - s.Yg));
            double[,] bars = s.armature.getAsVector();
            for (int i = 0; i < st.sigmaAs.Length; i++)
            {
                N += st.sigmaAs[i] * s.armature.getAs(i);
                M += st.sigmaAs[i] * s.armature.getAs(i) * (bars[i, 1] - s.Yg);
            }
            Assert.InRange(N / 1e3, 198, 202);
            Assert.InRange(M / 1e6, 59.4, 60.6);
            // The minimum stress is tensile, hence negative, so the bounds swap to keep the lower
            // one first.
            Assert.InRange(st.getSigmaAsMin(), -102.4 * 1.02, -102.4 * 0.98);
        }

        [Fact]
        public void CrackCheck_OpensPastTheCrackingMomentWithTheHandWidth()
        {
            // Homogenised (n = 15): J = 300 500^3/12 + 15 * 1206.4 * 210^2 = 3.923e9 mm4, Mcr = fctm J / 250 = 40.2 kNm.
            // At 60 kNm: x = 126.1 mm, ss = 238.0 MPa; hc,ef = min(2.5 (500 - 460), (500 - x)/3, 250) = 100 mm,
            // rho = 603.2 / 30000 = 0.02011; esm - ecm = (238.0 - 0.4 * 2.565 / rho * (1 + 7 rho)) / 210000 = 0.000856;
            // k2 = 0.5 in bending, c = 40 (the code's cover, face to bar centre): sr = 3.4 * 40 + 0.8 * 0.5 * 0.425 * 16 / rho
            // = 271.3 mm; wk = 0.232 mm.
            var s = Section();
            var below = s.calcolaStatoFessurazione(s.calcolaStatoSollecitazione(Action(s, 0, 30), 1, 1e-4, -1e-4, Math.PI / 2));
            var above = s.calcolaStatoFessurazione(s.calcolaStatoSollecitazione(Action(s, 0, 60), 1, 1e-4, -1e-4, Math.PI / 2));
            Assert.Equal("Non fessurato", below.stato);
            Assert.Equal("Fessurato", above.stato);
            Assert.InRange(above.wd, 0.232 * 0.98, 0.232 * 1.02);
        }

        [Fact]
        public void Shear_ResistancesAreTheHandValues()
        {
            // Vy: d = 460 mm; bw = 300 mm, the width across Vy. k = 1 + sqrt(200/460) = 1.659, rho (all the bars, as the
            // code takes it) = 1206.4 / (300 * 460) = 0.008742: VRd,c = 0.18 k (100 rho 25)^(1/3) / 1.5 * 300 * 460 = 76.8 kN
            // (above vmin bw d = 51.6 kN). Stirrups 2 x 8 mm every 200 mm, theta 45 deg: VRd,s = 0.9 * 460 * 100.5 / 200 * 391.3
            // = 81.4 kN < VRd,max = 0.9 * 460 * 300 * 0.5 * 14.17 / 2 = 439.9 kN. The same across Vx (bw 500, d 250 mm):
            // VRd,max = 0.9 * 250 * 500 * 0.5 * 14.17 / 2 = 398.4 kN.
            var s = Section();
            // 2 * pi * 16 = 100.5 mm2, the area of two 8 mm legs (pi * 4^2 each).
            s.Asw = 2 * Math.PI * 16;
            s.sW = 200;
            var t = s.calcolaStatoTaglio(Action(s, 0, 0, 100));
            Assert.Equal(76.83, t.Vrd1 / 1e3, 1);
            Assert.Equal(81.43, t.Vrsd / 1e3, 1);
            Assert.Equal(439.88, t.Vrdc / 1e3, 1);
            // Vrd2 is the lesser of the stirrup resistance and the crushing limit: min(81.43,
            // 439.88).
            Assert.Equal(81.43, t.Vrd2 / 1e3, 1);
            Assert.Equal(398.44, s.calcolaStatoTaglio(new CAzioniN_M_V(new CLoadCase("C"), 0, 0, 100, 0, 0, 0)).Vrdc / 1e3, 1);
        }

        [Fact]
        public void MomentCurvature_AtTheServiceCurvature_GivesTheServiceMoment()
        {
            // The service state of N = 200 kN, Mx = 60 kNm has chi = ec / x = 0.000477 / 227.4 = 2.096e-6 1/mm.
            var p = Section().calcolaM_Chi(200e3, 0, 0, 2.0959e-6, Math.PI / 2, Math.PI / 2, 0);
            Assert.InRange(p[0] / 1e6, 59.4, 60.6);
        }

        [Fact]
        public void ActionOutsideTheDomain_GivesZeros()
        {
            // squash load 14.17 * 150000 + 1206.4 * 391.3 = 2597 kN; tension limit -1206.4 * 391.3 = -472 kN
            var s = Section();
            // 3000 kN lies above the 2597 kN squash load and -600 kN below the -472 kN tension
            // limit.
            foreach (var N in new[] { 3000.0, -600 })
            {
                var r = s.calcolaMxrdMyrd(new CAzioniN_M_V(new CLoadCase("U"), N, 50, 0, 0, 0, 0));
                Assert.Equal(0, r.Mrdx);
                Assert.Equal(0, r.Mrdy);
            }
        }

        [Fact]
        public void SectionWithoutBars_ResistsNoMomentAndHasNoServiceState()
        {
            var s = Section(bars: false);
            var r = s.calcolaMxrdMyrd(new CAzioniN_M_V(new CLoadCase("U"), 0, 50, 0, 0, 0, 0));
            Assert.Equal(0, r.Mrdx, 6);
            // Assert.Throws needs the exact type, so the plain Exception is required, not a
            // subclass.
            var e = Assert.Throws<Exception>(() => s.calcolaStatoSollecitazione(Action(s, 0, 30), 1, 1e-4, -1e-4, Math.PI / 2));
            Assert.Equal("non converge", e.Message);
        }
    }
}
