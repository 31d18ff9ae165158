using RCSection.Materiali;
using Xunit;

namespace Simplicity.Tests
{
    // Hand values from the laws' formulas with C25/30 (fck 25, alfa 0.85, gammac 1.5: fcd = 14.1667 MPa)
    // and B450C (fyk 450, gammas 1.15, Es 210000: fyd = 391.30 MPa, eyd = 0.0018634).
    public class MaterialLawTests
    {
        /// <summary>
        /// Written as the expression the law uses, so the 9-digit comparisons don't depend on how a
        /// rounded literal such as 14.1667 was typed.
        /// </summary>
        private const double Fcd = 0.85 * 25 / 1.5;

        private static CMaterialeCls_Normativa Concrete(int law) =>
            new CMaterialeCls_Normativa { fck = 25, diagramma = law };

        [Fact]
        public void ParabolaRectangle_GivesEachBranch()
        {
            var c = Concrete(CMaterialeCls_Normativa.PARABOLA_RETTANGOLO);
            // Negative strain is tension, which concrete is given no stress for.
            Assert.Equal(0, c.getSigmaCls(-0.001, true));
            // parabola: e/ec2 (2 - e/ec2) fcd, at e = 0.001 -> 0.75 fcd
            Assert.Equal(0.75 * Fcd, c.getSigmaCls(0.001, true), 9);
            // At ec2 = 0.002 the parabola meets the plateau: 0.002/0.002 (2 - 1) = 1, so fcd.
            Assert.Equal(Fcd, c.getSigmaCls(0.002, true), 9);
            // a peak strain of 0.0025 given to the constructor: the parabola reaches fcd there
            Assert.Equal(Fcd, new CMaterialeCls_Normativa(0.0025, 0.0035, 25).getSigmaCls(0.0025, true), 9);
            Assert.Equal(Fcd, c.getSigmaCls(0.003, true), 9);
            // past ecu = 0.0035 the concrete is crushed at rupture, kept at fcd otherwise
            Assert.Equal(0, c.getSigmaCls(0.004, true));
            // The flag only matters past ecu: true treats the strain as rupture (0), false keeps
            // the plateau.
            Assert.Equal(Fcd, c.getSigmaCls(0.004, false), 9);
        }

        [Fact]
        public void Bilinear_GivesEachBranch()
        {
            var c = Concrete(CMaterialeCls_Normativa.BILINEARE);
            Assert.Equal(0, c.getSigmaCls(-0.001, true));
            // linear up to ec3 = 0.00175: alfa e fck / ec3 / gammac
            Assert.Equal(0.85 * 0.001 * 25 / 0.00175 / 1.5, c.getSigmaCls(0.001, true), 9);
            Assert.Equal(Fcd, c.getSigmaCls(0.003, true), 9);
            // 0.0036 is just past ecu = 0.0035.
            Assert.Equal(0, c.getSigmaCls(0.0036, true));
            Assert.Equal(Fcd, c.getSigmaCls(0.0036, false), 9);
        }

        [Fact]
        public void StressBlock_GivesEachBranch()
        {
            var c = Concrete(CMaterialeCls_Normativa.STRESS_BLOCK);
            // no stress up to ec4 = 0.0007, then fcd up to ecu
            Assert.Equal(0, c.getSigmaCls(0.0005, true));
            Assert.Equal(Fcd, c.getSigmaCls(0.002, true), 9);
            Assert.Equal(0, c.getSigmaCls(0.0036, true));
            Assert.Equal(Fcd, c.getSigmaCls(0.0036, false), 9);
        }

        [Fact]
        public void Concrete_DerivedStrengths()
        {
            var c = Concrete(CMaterialeCls_Normativa.PARABOLA_RETTANGOLO);
            Assert.Equal(Fcd, c.getFcd(), 9);
            // fctm = 0.3 * 25^(2/3) = 0.3 * 8.55 = 2.565 MPa; fctd = 0.7 * 2.565 / 1.5 = 1.197
            // MPa.
            Assert.Equal(0.3 * System.Math.Pow(25, 2.0 / 3.0), c.getFctm(), 9);
            Assert.Equal(0.7 * 0.3 * System.Math.Pow(25, 2.0 / 3.0) / 1.5, c.getFctd(), 9);
        }

        [Fact]
        public void Steel_GivesEachBranchAndItsUltimateLimits()
        {
            var s = new CMaterialeAcciaio();
            double fyd = 450 / 1.15, eyd = fyd / 210000;
            // Elastic branch, the same in tension and compression: 0.001 * 210000 = 210 MPa.
            Assert.Equal(0.001 * 210000, s.getFs(0.001), 9);
            Assert.Equal(-0.001 * 210000, s.getFs(-0.001), 9);
            Assert.Equal(fyd, s.getFs(0.005), 9);
            Assert.Equal(-fyd, s.getFs(-0.005), 9);
            // just past euk = 0.010 the bar is held at euk; past euk + 3e-3 it has failed
            Assert.Equal(fyd, s.getFs(0.012), 9);
            Assert.Equal(0, s.getFs(0.014));
            // The design limit eud is 0.009, below euk = 0.010.
            Assert.Equal(0.009, s.getEud(), 12);
            Assert.Equal(eyd, s.getEuk_maxSigma(), 12);
            Assert.Equal(fyd, s.getFyd(), 9);
            // hardening diagram: from fyd at eyd up to k fyd = 540/450 fyd at eud
            Assert.Equal(1.2 * fyd, new CMaterialeAcciaio(450, 540, 0.010, 210000, 1.15, 1).getFs(0.009), 9);
        }
    }
}
